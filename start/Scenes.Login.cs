// The login part of "Merged": the login/register panel that LoginAgentController and the markets drive.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// "login register panel": the choice (guest or phone), the phone page (IntegratedLogin) and
    /// the activation-code page. LoginRegisterPanel opens and closes the whole panel.
    /// </summary>
    static LoginAgentController BuildLogin(GameObject menu)
    {
        var login = Node("LoginAgentController", menu).AddComponent<LoginAgentController>();
        var panel = Node("login register panel", menu, false);
        login.LoginRegisterPanel = PlayTween(login.gameObject, "LoginRegisterPanel", panel);
        PlayTween(Node("Back button", panel), "back", panel, false);

        login.LoginRegisterUI = Node("LoginRegisterUI", panel);
        login.LoginRegisterUI.AddComponent<UIWidget>();
        Button(login.LoginRegisterUI, "Guest button", login, "SafeGuestLogin");

        login.LoginPage = Node("LoginPage", panel, false);
        login.LoginPage.AddComponent<TweenAlpha>().enabled = false;
        login.LoginPage.AddComponent<TweenPosition>().enabled = false;
        var register = ButtonObject(login.LoginRegisterUI, "Register button");
        register.AddComponent<UIPlayTween>().tweenTarget = login.LoginPage;
        var phone = login.LoginPage.AddComponent<IntegratedLogin>();
        phone.LoginPanel = new IntegratedLogin.PhonePanel { Input = Node("phone", login.LoginPage).AddComponent<UIInput>() };
        phone.LoginPanel.State = Node("state", phone.LoginPanel.Input.gameObject, false).AddComponent<UISprite>();
        Button(login.LoginPage, "Register button", login, "Register");

        login.ActivationPage = Node("ActivationPage", panel, false);
        login.ActivationCode = Node("code", login.ActivationPage).AddComponent<UIInput>();
        login.VerifyStat = Node("state", login.ActivationCode.gameObject, false).AddComponent<UISprite>();
        login.ActivationOkButton = Button(login.ActivationPage, "Ok button", login, "Sub_VerifyCode");
        login.ActivationResendButton = Button(login.ActivationPage, "Resend button", login, "ResendActiveCode").gameObject;
        login.ActivationResendCountDown = Label(login.ActivationResendButton, "countdown");
        login.ActivationBackButton = ButtonObject(login.ActivationPage, "Back button");
        login.activationCodeLable = Label(login.ActivationPage, "message");
        login.activationCodeLable.gameObject.AddComponent<UILocalize>();
        login.PhoneInActivationSprite = Node("phone state", login.ActivationPage, false).AddComponent<UISprite>();

        login.GotoActivationPage = Node("GotoActivationPage", panel);
        var leave = login.GotoActivationPage.AddComponent<UIPlayTween>();
        leave.playDirection = AnimationOrTween.Direction.Reverse;
        leave.disableWhenFinished = AnimationOrTween.DisableCondition.DisableAfterReverse;
        login.GotoActivationPage.AddComponent<UIPlayTween>().tweenTarget = login.ActivationPage;
        login.VerifyPanel = Node("VerifyPanel", panel, false);
        login.backButtonInMenu = Node("backButtonInMenu", panel, false);
        login.LoadingCanvas = Node("LoadingCanvas", panel, false);
        return login;
    }
}
