// The login part of "Merged": the login/register panel that LoginAgentController and the markets drive.
using Monolytics;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// "login register panel": the choice (guest or phone), the phone page (IntegratedLogin) and
    /// the activation-code page. LoginRegisterPanel opens and closes the whole panel. The
    /// activation page is also HamrahAval's OTP VerifyPanel (one code input serves both), and
    /// "SMSReader" is where the platform's SMS plugin hands in a received code.
    /// </summary>
    static LoginAgentController BuildLogin(GameObject menu)
    {
        // The controller sits on its own node under the menu rather than inside the panel, and its
        // LoginRegisterPanel field holds the tween this call builds on the controller's object,
        // aimed at the panel.
        var login = Node("LoginAgentController", menu).AddComponent<LoginAgentController>();
        var panel = Node("login register panel", menu, false);
        login.LoginRegisterPanel = PlayTween(login.gameObject, "LoginRegisterPanel", panel);
        PlayTween(Node("Back button", panel), "back", panel, false).gameObject.AddComponent<UIButton>();

        login.LoginRegisterUI = Node("LoginRegisterUI", panel);
        login.LoginRegisterUI.AddComponent<UIWidget>();
        Button(login.LoginRegisterUI, "Guest button", login, "SafeGuestLogin");

        login.LoginPage = Node("LoginPage", panel, false);
        // Both tweeners start disabled so they do not play when the page is created; the Register
        // button's UIPlayTween on the next lines runs them when pressed.
        login.LoginPage.AddComponent<TweenAlpha>().enabled = false;
        login.LoginPage.AddComponent<TweenPosition>().enabled = false;
        var register = ButtonObject(login.LoginRegisterUI, "Register button");
        register.AddComponent<UIPlayTween>().tweenTarget = login.LoginPage;
        var phone = login.LoginPage.AddComponent<IntegratedLogin>();
        // The phone input and its "state" sprite are created as a pair, and the sprite is a child
        // of the input's object.
        phone.LoginPanel = new IntegratedLogin.PhonePanel { Input = Node("phone", login.LoginPage).AddComponent<UIInput>() };
        phone.LoginPanel.State = Node("state", phone.LoginPanel.Input.gameObject, false).AddComponent<UISprite>();
        // This second "Register button" sits under LoginPage, not LoginRegisterUI, so the two
        // same-named buttons have different paths and call different methods (Register here, the
        // page tween on the first).
        Button(login.LoginPage, "Register button", login, "Register");

        login.ActivationPage = Node("ActivationPage", panel, false);
        // This one input is shared three ways: the code field the player types into, the field
        // behind VerifyPanel, and the codeBox SMSReader fills.
        login.ActivationCode = Node("code", login.ActivationPage).AddComponent<UIInput>();
        login.VerifyStat = Node("state", login.ActivationCode.gameObject, false).AddComponent<UISprite>();
        login.ActivationOkButton = Button(login.ActivationPage, "Ok button", login, "Sub_VerifyCode");
        // The resend button's GameObject is stored, rather than the button, so the countdown label
        // can be made its child.
        login.ActivationResendButton = Button(login.ActivationPage, "Resend button", login, "ResendActiveCode").gameObject;
        login.ActivationResendCountDown = Label(login.ActivationResendButton, "countdown");
        login.ActivationBackButton = ButtonObject(login.ActivationPage, "Back button");
        // The back button carries two UIPlayTweens: this one reverses ActivationPage and disables
        // it once the reverse ends, and the next plays LoginPage forward.
        var backToPhone = login.ActivationBackButton.AddComponent<UIPlayTween>();
        backToPhone.tweenTarget = login.ActivationPage;
        backToPhone.playDirection = AnimationOrTween.Direction.Reverse;
        backToPhone.disableWhenFinished = AnimationOrTween.DisableCondition.DisableAfterReverse;
        login.ActivationBackButton.AddComponent<UIPlayTween>().tweenTarget = login.LoginPage;
        login.activationCodeLable = Label(login.ActivationPage, "message");
        login.activationCodeLable.gameObject.AddComponent<UILocalize>();
        login.PhoneInActivationSprite = Node("phone state", login.ActivationPage, false).AddComponent<UISprite>();

        login.GotoActivationPage = Node("GotoActivationPage", panel);
        // Like the back button, GotoActivationPage has two UIPlayTweens: a reverse that disables
        // its target when finished, then a forward play of ActivationPage.
        var leave = login.GotoActivationPage.AddComponent<UIPlayTween>();
        leave.playDirection = AnimationOrTween.Direction.Reverse;
        leave.disableWhenFinished = AnimationOrTween.DisableCondition.DisableAfterReverse;
        login.GotoActivationPage.AddComponent<UIPlayTween>().tweenTarget = login.ActivationPage;
        // VerifyPanel and ActivationPage are the same object, so showing either shows the one code
        // page.
        login.VerifyPanel = login.ActivationPage;
        Node("SMSReader", menu).AddComponent<SMSReader>().codeBox = login.ActivationCode;
        // HamrahAvalMarket.Init hands the scene's MonolyticsInitializer to the SDK, which keeps it.
        if (Object.FindObjectOfType<MonolyticsInitializer>() == null) Node("Monolytics", GameObject.Find("dont destroy/Managers")).AddComponent<MonolyticsInitializer>();
        login.backButtonInMenu = Node("backButtonInMenu", panel, false);
        login.LoadingCanvas = Node("LoadingCanvas", panel, false);
        return login;
    }
}
