/*
 * Drives the account screens: showing the login and register panels, guest sign-in and recovery,
 * phone-number registration, and activation-code entry with a timed resend, plus the callbacks for
 * each server request. Many request starters show the loading panel, and each callback hides it at
 * least on failure, then either shows the error in a dialog or clears the guest flag and calls
 * PublicManager.Instance.AfterUpdateCheck(GetEventType.Forced). Much of the work is handed to
 * Market.mymarket, so the current market instance decides where a flow continues. Awake publishes
 * the instance through the static Instance, and ShowHomPage, set by the Show methods, decides
 * where ShowHomePage navigates later.
 */
using TordeLix;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UIController;
using UnityEngine;

public class LoginAgentController : MonoBehaviour
{
    // Fields
    public UISprite VerifyStat;

    public UIInput ActivationCode;

    /// <summary>
    /// Assigned in Awake; if more than one instance wakes, the last one is what other classes
    /// reach.
    /// </summary>
    public static LoginAgentController Instance;

    public GameObject LoginRegisterUI;

    public GameObject LoadingCanvas;

    public GameObject VerifyPanel;

    public GameObject backButtonInMenu;

    public GameObject ActivationResendButton;

    public UILabel ActivationResendCountDown;

    public UIPlayTween LoginRegisterPanel;

    /// <summary>
    /// Counts presses of the resend button; reset to 0 by OnEnable and after every third press in
    /// ResendActiveCode.
    /// </summary>
    public int ResendTriesTime;

    public GameObject ActivationBackButton;

    public UILabel activationCodeLable;

    public UIButton ActivationOkButton;

    public GameObject GotoActivationPage;

    public GameObject ActivationPage;

    public GameObject LoginPage;

    [HideInInspector]
    public string lastPhoneNumber;

    [HideInInspector]
    public string randomPassword;

    /// <summary>
    /// Set to 200 or 400 by RegisterTorvevanCallback depending on the outcome and the market type.
    /// </summary>
    [HideInInspector]
    public int registerCode;

    [HideInInspector]
    public string username;

    /// <summary>
    /// Seconds left before the resend and back buttons are enabled again; the callbacks set it to
    /// 180 and activeResend counts it down.
    /// </summary>
    [HideInInspector]
    public int resendTimer;

    public UISprite PhoneInActivationSprite;

    /// <summary>
    /// True sends ShowHomePage to the home page and false to the profile; each Show method
    /// overwrites it.
    /// </summary>
    [HideInInspector]
    public bool ShowHomPage = true;

    // Properties
    public bool IsGuest
    {
        // Stored inverted in PlayerPrefs: 0 means guest and 1 means not. With no key saved the
        // default 1 is read, so a fresh install reports IsGuest as false.
        get
        {
            return PlayerPrefs.GetInt("isguest", 1) == 0;
        }
        set
        {
            PlayerPrefs.SetInt("isguest", value ? 0 : 1);
            // Saved at once so the flag survives the app closing before PlayerPrefs would
            // otherwise flush.
            PlayerPrefs.Save();
        }
    }

    // Methods
    public void OnEnable()
    {
        ResendTriesTime = 0;
    }

    public void SetUserNameLables()
    {
    }

    public void ShowRegisterInMenu(bool Homepage = true)
    {
        ShowHomPage = Homepage;
        // Plays the panel tween forward; HideLogin plays the same tween back.
        LoginRegisterPanel.Play(true);
        Market.mymarket.ShowRegisterInMenu();
        LoginRegisterUI.SetActive(false);
        VerifyPanel.SetActive(false);
        backButtonInMenu.SetActive(true);
    }

    public void ShowRegisterInStart()
    {
        ShowHomPage = true;
        Market.mymarket.showLoginRegester();
        LoginRegisterPanel.Play(true);
        VerifyPanel.SetActive(false);
        // The register UI is put back at its origin and made fully opaque, since a previous tween
        // may have left it moved or faded.
        LoginRegisterUI.transform.localPosition = Vector3.zero;
        LoginRegisterUI.GetComponent<UIWidget>().alpha = 1f;
        backButtonInMenu.SetActive(false);
    }

    public void ShowLoginInStart(bool Homepage = true, bool ActiveBackButton = true)
    {
        ShowHomPage = Homepage;
        LoginRegisterPanel.Play(true);
        VerifyPanel.SetActive(false);
        backButtonInMenu.SetActive(ActiveBackButton);
    }

    public void ShowTorvevanLoginMenu(bool isHome = true)
    {
        ShowHomPage = isHome;
        LoginRegisterPanel.Play(true);
        LoginPage.SetActive(true);
    }

    public void ShowTorvevanLogin()
    {
        ShowHomPage = true;
        LoginRegisterPanel.Play(true);
        VerifyPanel.SetActive(false);
        backButtonInMenu.SetActive(false);
    }

    public void RegisterAsGuest()
    {
        // RegisterGuestCallback handles the reply; this method does not show the loading panel
        // itself.
        VelroraKit.Instance.AnonymousLogin(string.Empty, RegisterGuestCallback, true, true);
    }

    public void SafeGuestLogin()
    {
        LoaingPanel.Instance.ShowLoading();
        // Asks the server whether a previous anonymous account exists for this device. On success
        // the user can restore it or start a new guest, a 404 means none exists so a new guest is
        // made at once, and any other failure offers a retry or offline mode.
        VelroraKit.Instance.RecoverAnonymous(delegate (bool status, string response, string error_message, int code)
        {
            AnalyticController.playAsGuestReport();
            if (status)
            {
                DialogBoxUI.Show(Localization.Get("OldGuestExist"), DialogBoxButton.YesNo, delegate (bool state)
                {
                    if (state)
                    {
                        // The string response from the first call is passed on to recover that
                        // specific guest.
                        VelroraKit.Instance.RecoverGuest(response, delegate (bool _status, UserModel _response, string _error_message, int _code)
                        {
                            if (_status)
                            {
                                IsGuest = true;
                                PublicManager.Instance.AfterUpdateCheck(GetEventType.Forced);
                            }
                            else
                            {
                                LoaingPanel.Instance.HideLoading();
                                PromptContorller.Instance.ShowNoInternet(delegate (bool stat)
                                {
                                    if (stat)
                                    {
                                        // The loading panel is shown here and again at the start
                                        // of SafeGuestLogin, so the retry restarts the whole check
                                        // from the beginning.
                                        LoaingPanel.Instance.ShowLoading();
                                        SafeGuestLogin();
                                    }
                                    else
                                    {
                                        PublicManager.Instance.InitOfflineMode();
                                    }
                                });
                            }
                        }, true, true);
                    }
                    else
                    {
                        RegisterAsGuest();
                    }
                }, false);
            }
            else if (code == 404)
            {
                RegisterAsGuest();
            }
            else
            {
                LoaingPanel.Instance.HideLoading();
                PromptContorller.Instance.ShowNoInternet(delegate (bool stat)
                {
                    if (stat)
                    {
                        SafeGuestLogin();
                    }
                    else
                    {
                        PublicManager.Instance.InitOfflineMode();
                    }
                });
            }
        }, true, true);
    }

    private void RegisterGuestCallback(bool status, UserModel response, string error_message, int code)
    {
        if (status)
        {
            IsGuest = true;
            PublicManager.Instance.AfterUpdateCheck(GetEventType.Forced);
            // On success the loading panel is left up for the forced update check; it is hidden
            // only on failure.
            Debug.logger.Log(response);
        }
        else
        {
            LoaingPanel.Instance.HideLoading();
            DialogBoxUI.Show(error_message, DialogBoxButton.Ok, null, false);
        }
    }

    /// <summary>
    /// The Sub_ register entry points all run the same Register flow; the market-specific handling
    /// comes later through Market.mymarket.
    /// </summary>
    public void Sub_HamrahRegister()
    {
        Register();
    }

    public void Sub_TorvevanRegister()
    {
        Register();
    }

    public void RegisterTorvevanCallback(bool status, UserModel response, string message, int code)
    {
        LoaingPanel.Instance.HideLoading();
        if (status)
        {
            // A success whose code is not 200 does nothing further beyond hiding the loading
            // panel.
            if (code == 200)
            {
                IsGuest = false;
                if (Market.mymarket is TorvevanMarket || Market.mymarket is HAMRAHJAAMMarket)
                {
                    IntegratedLogin.Hide();
                    PublicManager.Instance.AfterUpdateCheck(GetEventType.Forced);
                }
                // For cafeBazaarMarket the success is routed through ForgotPassCallback as if a
                // reset had succeeded, which hides the login and opens the activation-code page.
                if (Market.mymarket is cafeBazaarMarket)
                {
                    registerCode = 200;
                    ForgotPassCallback(true, null, null, 200);
                }
            }
        }
        else if (code == 401 || code == 400)
        {
            LoginPage.SetActive(false);
            username = IntegratedLogin.Instance.LoginPanel.Input.value;
            if (Market.mymarket is TorvevanMarket)
            {
                registerCode = 400;
            }
            LoaingPanel.Instance.ShowLoading();
            VelroraKit.Instance.ResetPassword(username, ForgotPassCallback, true, true);
        }
        else
        {
            DialogBoxUI.Show(Localization.Get("HaveProblem"), DialogBoxButton.Ok, null, false);
        }
    }

    /// <summary>
    /// Checks in order that the input state widget is active and that the phone number passes
    /// IntegratedLogin's check, showing a dialog and stopping at the first failure. A valid number
    /// is matched to an operator locally, and the result goes straight to DetectoperatorCallback
    /// with status codes 200 or 400 made here, with no server call.
    /// </summary>
    public void Register()
    {
        if (!IntegratedLogin.Instance.LoginPanel.State.gameObject.activeSelf)
        {
            LoaingPanel.Instance.HideLoading();
            DialogBoxUI.Show(Localization.Get("EnterNeededFileds"), DialogBoxButton.Ok, null, false);
        }
        else
        {
            if (!IntegratedLogin.Instance.CheckValidationPhone())
            {
                LoaingPanel.Instance.HideLoading();
                DialogBoxUI.Show(Localization.Get("EnterFilled"), DialogBoxButton.Ok, null, false);
            }
            else
            {
                LoaingPanel.Instance.ShowLoading();
                Debug.Log("Register->Old Market=" + Market.mymarket.GetType());
                string value = IntegratedLogin.Instance.LoginPanel.Input.value;

                DetectOperatorModel model = OfflineDetectOperator(value);
                if (model != null)
                    DetectoperatorCallback(true, model, string.Empty, 200);
                else
                    DetectoperatorCallback(false, null, string.Empty, 400);
            }
        }
    }

    /// <summary>
    /// Maps a phone-number prefix to an operator label with anchored regular expressions that allow
    /// an optional leading 0. It returns a model from the first pattern found matching while
    /// enumerating the dictionary, or null when none match, for example any number that does not
    /// begin with 9 or 09. For instance, "09351234567" matches only the "^(0?93[01356789])" key,
    /// because 5 is in that character class.
    /// </summary>
    private DetectOperatorModel OfflineDetectOperator(string phoneNumber)
    {
        Dictionary<string, string> dictionary = new Dictionary<string, string>() {
                    { "^(0?93[01356789])" , "mtn" },
                    { "^(0?94[01356789])" , "mtn" },
                    { "^(0?90[0123456789])","mtn" },
                    { "^(0?9[19])","mci" },
                    { "^0?91[013456789]","mci" },
                    { "^(0?932)","taliya" },
                    { "^(0?92[0])","rightel" },
                    { "^(0?92[12])","rightel prepaid" }
                };

        foreach (KeyValuePair<string, string> par in dictionary)
        {
            Regex regPrefex = new Regex(par.Key);
            if (regPrefex.IsMatch(phoneNumber))
            {
                // IsMCI is true only for the "mci" label; MSISDN keeps the number exactly as it
                // was typed.
                return new DetectOperatorModel
                {
                    Operator = par.Value,
                    IsMCI = par.Value == "mci",
                    MSISDN = phoneNumber
                };
            }
        }
        return null;
    }

    private void DetectoperatorCallback(bool status, DetectOperatorModel response, string message, int code)
    {
        if (!status)
        {
            LoaingPanel.Instance.HideLoading();
            DialogBoxUI.Show(Localization.Get("HaveProblem"), DialogBoxButton.Ok, null, false);
        }
        else
        {
            AnalyticController.RegisterSuccesssReport();
            AnalyticController.OperatorReport(response.Operator);
            // The operator is written before Market.CreateMarket runs, and Market.mymarket is read
            // only after it, so the login process runs on whichever market instance that call
            // leaves.
            PlayerPrefs.SetString("Operator", response.Operator);
            Market.CreateMarket(true);
            Market.mymarket.LoginProcessWithVelrora();
            Debug.Log("market changet to " + Market.mymarket.GetType());
        }
    }

    public void Sub_CoffeRegister()
    {
        Register();
    }

    public void Sub_VerifyCode()
    {
        Market.mymarket.Sub_VerifyCode();
    }

    private void VerifyRegisterCallback(bool status, UserModel response, string error_message, int code)
    {
        LoaingPanel.Instance.HideLoading();
        if (status)
        {
            // The phone number is stored only after a successful reply, taken from the login input
            // as it is at that moment.
            PublicManager.Instance.PhoneNumber = IntegratedLogin.Instance.LoginPanel.Input.value;
            IsGuest = false;
            PublicManager.Instance.AfterUpdateCheck(GetEventType.Forced);
            Debug.logger.Log(response);
        }
        else
        {
            DialogBoxUI.Show(error_message, DialogBoxButton.Ok, null, false);
        }
    }

    public void UpgradeCallback(bool status, UserModel response, string error_message, int code)
    {
        LoaingPanel.Instance.HideLoading();
        if (status)
        {
            // The guest flag is cleared and the update check forced only when the user dismisses
            // the success dialog.
            DialogBoxUI.Show(Localization.Get("RegisterSuccesful"), DialogBoxButton.Ok, delegate (bool stat)
            {
                IsGuest = false;
                PublicManager.Instance.AfterUpdateCheck(GetEventType.Forced);
            }, false);
            Debug.logger.Log(response);
        }
        else
        {
            DialogBoxUI.Show(error_message, DialogBoxButton.Ok, null, false);
        }
    }

    public void RegisterCallback(bool status, UserModel response, string error_message, int code)
    {
        LoaingPanel.Instance.HideLoading();
        if (status)
        {
            // Arms a 180-second wait and disables the resend button, stopping any countdown
            // coroutine already running on this component.
            resendTimer = 180;
            StopAllCoroutines();
            ActivationResendButton.GetComponent<BoxCollider>().enabled = false;
            ActivationResendButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
            username = IntegratedLogin.Instance.LoginPanel.Input.value;
            Debug.logger.Log(response);
        }
        else
        {
            DialogBoxUI.Show(error_message, DialogBoxButton.Ok, null, false);
        }
    }

    /// <summary>
    /// Ties the button's collider to its visual state so a disabled button can be neither tapped
    /// nor seen as active.
    /// </summary>
    public void ChangeResendButtonState(bool state)
    {
        ActivationResendButton.GetComponent<BoxCollider>().enabled = state;
        ActivationResendButton.GetComponent<UIButton>().SetState((state ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled), true);
    }

    /// <summary>
    /// Each pass lowers resendTimer by one, writes the remaining seconds to the label, then waits
    /// one second. From 180 this takes about three minutes and the label starts at 179; only when
    /// it reaches 0 are all the given buttons enabled again. If resendTimer is already 0, the
    /// buttons are enabled at once.
    /// </summary>
    public IEnumerator activeResend(List<GameObject> button, UILabel countdown)
    {
        while (resendTimer > 0)
        {
            resendTimer--;
            countdown.text = DateTimeUtility.BeautifulDiffWithoutSins(resendTimer, true);
            yield return new WaitForSeconds(1f);
        }
        foreach (GameObject item in button)
        {
            item.GetComponent<BoxCollider>().enabled = true;
            item.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
        }
    }

    public void ResendActiveCode()
    {
        ResendTriesTime++;
        // Every third press sends nothing and shows the red "check your number" message instead,
        // then the counter starts over. For example, presses 1 and 2 send a request, press 3 does
        // not, and press 4 sends again.
        if (ResendTriesTime > 2)
        {
            ResendTriesTime = 0;
            activationCodeLable.GetComponent<UILocalize>().key = "CheckPhoneNumberTryagain";
            activationCodeLable.color = new Color32(206, 6, 6, 255);
        }
        else
        {
            activationCodeLable.GetComponent<UILocalize>().key = "DontReciveActiveCode";
            activationCodeLable.color = new Color(255f, 255f, 255f, 255f);
            LoaingPanel.Instance.ShowLoading();
            Market.mymarket.ResendActiveCode();
        }
    }

    /// <summary>
    /// This overload and the next differ only in the response type and behave the same: they
    /// restart the 180-second countdown and disable both the resend and back buttons until
    /// activeResend enables them again.
    /// </summary>
    public void ResendActiveCodeCallback(bool status, string response, string error_message, int code)
    {
        LoaingPanel.Instance.HideLoading();
        if (status)
        {
            resendTimer = 180;
            StartCoroutine(activeResend(new List<GameObject>
                    {
                            ActivationResendButton,
                            ActivationBackButton
                    }, ActivationResendCountDown));
            ActivationResendButton.GetComponent<BoxCollider>().enabled = false;
            ActivationResendButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
            ActivationBackButton.GetComponent<BoxCollider>().enabled = false;
            ActivationBackButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
        }
        else
        {
            DialogBoxUI.Show(error_message, DialogBoxButton.Ok, null, false);
        }
    }

    public void ResendActiveCodeCallback(bool status, UserModel response, string error_message, int code)
    {
        LoaingPanel.Instance.HideLoading();
        if (status)
        {
            resendTimer = 180;
            StartCoroutine(activeResend(new List<GameObject>
                    {
                            ActivationResendButton,
                            ActivationBackButton
                    }, ActivationResendCountDown));
            ActivationResendButton.GetComponent<BoxCollider>().enabled = false;
            ActivationResendButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
            ActivationBackButton.GetComponent<BoxCollider>().enabled = false;
            ActivationBackButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
        }
        else
        {
            DialogBoxUI.Show(error_message, DialogBoxButton.Ok, null, false);
        }
    }

    public void LoginCallback(bool status, UserModel response, string error_message, int code)
    {
        if (status)
        {
            PublicManager.Instance.PhoneNumber = IntegratedLogin.Instance.LoginPanel.Input.value;
            IsGuest = false;
            // The existing connection is dropped before the forced update check, and the loading
            // panel is left up on success.
            PublicManager.Instance.PhotonConnectionController.Disconnect();
            PublicManager.Instance.AfterUpdateCheck(GetEventType.Forced);
            Debug.logger.Log(response);
        }
        else
        {
            LoaingPanel.Instance.HideLoading();
            DialogBoxUI.Show(error_message, DialogBoxButton.Ok, null, false);
        }
    }

    /// <summary>
    /// Also called directly from RegisterTorvevanCallback with a made-up success, so a change here
    /// affects that flow too.
    /// </summary>
    public void ForgotPassCallback(bool status, string response, string error_message, int code)
    {
        LoaingPanel.Instance.HideLoading();
        if (status)
        {
            IntegratedLogin.Hide();
            Market.mymarket.ShowActivationCodePage();
        }
        else
        {
            DialogBoxUI.Show(error_message, DialogBoxButton.Ok, null, false);
        }
    }

    private void Awake()
    {
        Instance = this;
    }

    public void ShowHomePage()
    {
        if (ShowHomPage)
        {
            // Nothing happens while the leaderboard panel is open.
            if (!SimpleContorller.Instance.LeaderboardPanel.activeSelf)
            {
                SimpleContorller.Instance.HomePage();
                SimpleContorller.Instance.ShowPanels();
            }
        }
        else
        {
            SimpleContorller.Instance.ProfileClicked();
        }
    }

    internal void HideLogin()
    {
        LoginRegisterPanel.Play(false);
    }

    /// <summary>
    /// When the number differs from lastPhoneNumber, the resend button is enabled only for a valid
    /// number and the failure sprite is shown for an invalid one. Typing the same number as last
    /// time only hides the sprite and leaves the button as it was.
    /// </summary>
    public void CheckPhoneInValidation(string phone)
    {
        if (phone != lastPhoneNumber)
        {
            ChangeResendButtonState(ValidatorHelper.checkPhone(phone));
            if (ValidatorHelper.checkPhone(phone))
            {
                PhoneInActivationSprite.gameObject.SetActive(false);
            }
            else
            {
                PhoneInActivationSprite.gameObject.SetActive(true);
                PhoneInActivationSprite.spriteName = "Signin_Filed_Faild";
            }
        }
        else
        {
            PhoneInActivationSprite.gameObject.SetActive(false);
        }
    }

    public void CheckValidation(string tempText)
    {
        VerifyStat.gameObject.SetActive(true);
        // Four or more characters enable the OK button. For example, "123" disables it and shows
        // the failure sprite, while "1234" enables it and clears the sprite name.
        if (tempText.Length >= 4)
        {
            VerifyStat.spriteName = string.Empty;
            ActivationOkButton.GetComponent<BoxCollider>().enabled = true;
            ActivationOkButton.SetState(UIButtonColor.State.Normal, true);
        }
        else
        {
            ActivationOkButton.GetComponent<BoxCollider>().enabled = false;
            ActivationOkButton.SetState(UIButtonColor.State.Disabled, false);
            VerifyStat.spriteName = "Signin_Filed_Faild";
        }
    }
}
