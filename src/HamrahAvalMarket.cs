/*
 * Supplies the HamrahAval variant of Market: server URLs chosen by
 * PublicManager.Instance.testmode, a one-time Monolytics setup, OTP-based login and subscription
 * flows through VelroraKit, and UI tweaks applied to singleton controllers. Most overrides are
 * hooks that the shared controllers call at fixed points, and they read and write shared state on
 * PublicManager.Instance and LoginAgentController.Instance, such as IsGuest, HavePackage and
 * PhoneNumber. Login runs LoginProcessWithVelrora, then RequestOTPCallback, then Sub_VerifyCode
 * and VerifyHamrahRegisterCallback, in that order. Subscription status comes from
 * Sub_GetPackageList, and the subscription and bank catalogs are deserialized from inline JSON
 * strings.
 */
using System;
using System.Collections.Generic;
using TordeLix;
using Monolytics;
using Newtonsoft.Json;
using UIController;
using UnityEngine;

public class HamrahAvalMarket : Market
{
    private const string SID = "YOUR_MONOLYTICS_SID";
    private const string AnalyticsID = "YOUR_MONOLYTICS_ANALYTICS_ID";
    /// <summary>
    /// Static, so the guard covers every instance of this class: MonolyticsInitializ sets it after
    /// the first setup and returns early on later calls.
    /// </summary>
    private static bool initialized = false;

    public HamrahAvalMarket() { }

    /// <summary>
    /// Returns leagueBartarURL when PublicManager.Instance does not exist yet, so it can be read
    /// before the manager is created; otherwise test mode switches it to TestPhone.TsetrURL.
    /// </summary>
    public override string GetUrl()
    {
        if (PublicManager.Instance == null) return leagueBartarURL;
        return PublicManager.Instance.testmode ? TestPhone.TsetrURL : leagueBartarURL;
    }

    /// <summary>
    /// Both setters have empty bodies, so assignments are ignored and these values stay fixed for
    /// this variant; channelName is also sent with ConfirmOTPCode in Sub_VerifyCode.
    /// </summary>
    public override string channelName { set { } get => "LB"; }
    public override MarketName _MarketName { get => MarketName.HamrahAval; set { } }

    #region ServerInfo

    public override string CurrentBaseURL { get => GetUrl(); set { } }

    /// <summary>
    /// Rebuilt from GetUrl on every read, so it follows test mode; if GetCurrentLanguage returns
    /// "en", the result is the base URL followed by "news_en.zip".
    /// </summary>
    public override string newsFetchURL { get => GetUrl() + "news_" + GetCurrentLanguage() + ".zip"; set { } }

    public override string localizationUrl { get => GetUrl() + "localization.zip"; set { } }

    public override string OneSignalAppId
    {
        get
        {
            return "YOUR_ONESIGNAL_APP_ID";
        }
    }

    public override string PredictionBaseUrl => PredictionBaseUrl_HamrahAval;

    /// <summary>
    /// Uses the same choice as GetUrl: the HamrahAval value when PublicManager.Instance is null,
    /// otherwise the TestPhone value in test mode; PanelUrl below works the same way.
    /// </summary>
    public override string CoreBaseUrl
    {
        get
        {
            if (PublicManager.Instance == null)
                return CoreBaseUrl_HamrahAval;

            return PublicManager.Instance.testmode ? TestPhone.CoreBaseUrl_test : CoreBaseUrl_HamrahAval;
        }
    }

    public override string PanelUrl
    {
        get
        {
            if (PublicManager.Instance == null)
                return PanelUrl_HamrahAval;

            return PublicManager.Instance.testmode ? TestPhone.PanelUrl_test : PanelUrl_HamrahAval;
        }
    }
    public override string folder
    {
        get
        {
            return "League";
        }
    }
    public override string FCMTopic
    {
        get
        {
            return "leaguebartar";
        }
    }

    public override MarketName Onesignalmarket => MarketName.HamrahAval;
    #endregion

    #region Monolytics/Adjust

    /// <summary>
    /// Sets the SID and analytics ID before Init so that Monolytics starts with them, and marks the
    /// passed object DontDestroyOnLoad so it survives scene loads. A second call only logs a
    /// message and keeps the first setup.
    /// </summary>
    public override void MonolyticsInitializ(GameObject obj)
    {
        if (initialized)
        {
            Debug.Log("Monolytics already initialized");
            return;
        }

        Monolytics.Monolytics.SID = SID;
        Monolytics.Monolytics.AnalyticsID = AnalyticsID;
        Monolytics.Monolytics.Init();
        UnityEngine.Object.DontDestroyOnLoad(obj);
        initialized = true;
    }
    #endregion

    #region DataCallbacks

    /// <summary>
    /// Copies the merged leaderboard ids from the event's extra block. The user's own id comes from
    /// the first leaderboard of the first shared parameter, so both lists must be non-empty or the
    /// indexing throws.
    /// </summary>
    public override void SetMergedUserLeaderBoardId(EventResponseBase soccerEvent)
    {
        jaamBartarUserId = soccerEvent.extra.mergedUserLeaderboardId.jammBartarId;
        soccerChampionUserId = soccerEvent.extra.mergedUserLeaderboardId.soccerChampionId;
        leageBartarMTNUserId = soccerEvent.extra.mergedUserLeaderboardId.leagueBartarMTNId;
        leagueBartarUserId = soccerEvent.fullInfo.SharedParameters[0].LeaderBoards[0].Id;
    }

    /// <summary>
    /// Club counterpart of SetMergedUserLeaderBoardId: it reads the same mergedUserLeaderboardId
    /// values, but takes the club's own id from Parameters instead of SharedParameters.
    /// </summary>
    public override void SetMergedClubLeaderBoardId(EventResponseBase soccerEvent)
    {
        jaamBartarClubId = soccerEvent.extra.mergedUserLeaderboardId.jammBartarId;
        soccerChampionClubId = soccerEvent.extra.mergedUserLeaderboardId.soccerChampionId;
        leageBartarMTNClubId = soccerEvent.extra.mergedUserLeaderboardId.leagueBartarMTNId;
        leagueBartarClubId = soccerEvent.fullInfo.Parameters[0].LeaderBoards[0].Id;
    }
    /// <summary>
    /// Picks a prompt from guest state and MyClubId. A guest with a club is asked to register, and
    /// RegisterOk runs on yes. A member with a club is asked to subscribe only when HavePackage is
    /// false. Anyone with MyClubId 0 gets the not-a-fan prompt, whose OK replays the welcome
    /// screen. A member who has both a club and a package sees nothing.
    /// </summary>
    public override void LeaderBoardController_GGetClubsLeaderBoardCallback(EventResponseBase soccerEvent)
    {
        if (LoginAgentController.Instance.IsGuest)
        {
            if (soccerEvent.MyClubId != 0)
            {
                DialogBoxUI.Show(Localization.Get("RegisterSubscriptionCheck"), DialogBoxButton.YesNo, (bool stat) => { if (stat) { PromptContorller.Instance.RegisterOk(); }; });
            }
            else
            {
                DialogBoxUI.Show(Localization.Get("NotFanLeaderBoardPrompt"), DialogBoxButton.Ok, (bool state) => { if (state) { SimpleContorller.Instance.eventController.eventWelcomePrompt.WelcomeScreenActivator.Play(true); } });
            }
        }
        else if (soccerEvent.MyClubId != 0)
        {
            if (!PublicManager.Instance.HavePackage)
                DialogBoxUI.Show(Localization.Get("RegisterSubscriptionCheck"), DialogBoxButton.YesNo, (bool stat) => { if (stat) { PromptContorller.Instance.SubscriptionOk(); }; });
        }
        else
        {
            DialogBoxUI.Show(Localization.Get("NotFanLeaderBoardPrompt"), DialogBoxButton.Ok, (bool state) => { if (state) { SimpleContorller.Instance.eventController.eventWelcomePrompt.WelcomeScreenActivator.Play(true); } });
        }
    }
    #endregion

    #region MyMarket

    /// <summary>
    /// In this variant, starting a match never goes ahead; it only shows the
    /// NotEnoughFundWithoutBank message.
    /// </summary>
    public override void MatchRow_PlayMatch(MatchData Data)
    {
        DialogBoxUI.Show(Localization.Get("NotEnoughFundWithoutBank"), DialogBoxButton.Ok);
    }
    #endregion

    #region MarketController

    public override void GoForUpdate()
    {
        Application.OpenURL(PublicManager.Instance.versionData.ForceUpdateUrl);
    }
    #endregion

    #region ControlObjectReferences
    /// <summary>
    /// Sets the register label text and points the verify back button's tween at the HamrahLogin
    /// object.
    /// </summary>
    public override void set_HamrahRegisterAdvertise(UILabel HamrahRegisterAdvertise, UIPlayTween verifyBackButton, GameObject HamrahLogin)
    {
        HamrahRegisterAdvertise.text = Localization.Get("Hamrah_Register");
        verifyBackButton.tweenTarget = HamrahLogin;
    }

    /// <summary>
    /// Activates the login page and enables its alpha and position tweens, so the page animates
    /// when it is opened from the menu.
    /// </summary>
    public override void ShowRegisterInMenu()
    {
        LoginAgentController.Instance.LoginPage.SetActive(true);
        LoginAgentController.Instance.LoginPage.GetComponent<TweenAlpha>().enabled = true;
        LoginAgentController.Instance.LoginPage.GetComponent<TweenPosition>().enabled = true;
    }

    public override void ShowRegisterInStart()
    {
        LoginAgentController.Instance.LoginRegisterUI.SetActive(true);
    }
    #endregion

    #region LoginAgentController

    /// <summary>
    /// Requests a new OTP for the number currently in the login input; LoginAgentController's
    /// ResendActiveCodeCallback handles the reply.
    /// </summary>
    public override void ResendActiveCode()
    {
        VelroraKit.Instance.RequestOTPCode(IntegratedLogin.Instance.LoginPanel.Input.value, new VelroraKit.VelroraGenericCallback<string>(LoginAgentController.Instance.ResendActiveCodeCallback));
    }

    /// <summary>
    /// Confirms the typed ActivationCode against the username saved by RequestOTPCallback, and
    /// sends the platform, channelName and app version with it; the result arrives in
    /// VerifyHamrahRegisterCallback.
    /// </summary>
    public override void Sub_VerifyCode()
    {
        VelroraKit.Instance.ConfirmOTPCode(LoginAgentController.Instance.username, LoginAgentController.Instance.ActivationCode.value, new VelroraKit.VelroraGenericCallback<UserModel>(VerifyHamrahRegisterCallback), "android", channelName, Application.version);
    }

    /// <summary>
    /// Hides loading in both cases. On success it stores the login input as the phone number, marks
    /// the user as not a guest and runs PublicManager's forced update check. On failure it shows
    /// the server message.
    /// </summary>
    public void VerifyHamrahRegisterCallback(bool status, UserModel response, string message, int code)
    {
        LoaingPanel.Instance.HideLoading();
        if (status)
        {
            PublicManager.Instance.PhoneNumber = IntegratedLogin.Instance.LoginPanel.Input.value;

            LoginAgentController.Instance.IsGuest = false;

            PublicManager.Instance.AfterUpdateCheck(GetEventType.Forced);
            Debug.logger.Log(response);
        }
        else
        {
            DialogBoxUI.Show(message, DialogBoxButton.Ok);
        }
    }
    #endregion

    #region PlayersController

    /// <summary>
    /// Sets player i's selectable-marker sprite to HamrahDown; i must be a valid index into
    /// PlayersController.Instance.Players.
    /// </summary>
    public override void Playerscontroller_start(int i)
    {
        PlayersController.Instance.Players[i].GetComponent<ForceTest>().CanSelectObj.GetComponent<SpriteRenderer>().sprite = PlayersController.Instance.HamrahDown;
    }
    #endregion

    #region PromptController

    /// <summary>
    /// No unsubscribe request is sent here; the method only shows the CancelWithSMS message.
    /// </summary>
    public override void UnSubscribe()
    {
        DialogBoxUI.Show(Localization.Get("CancelWithSMS"), DialogBoxButton.Ok);
    }

    public override void cancelPackage()
    {

    }

    /// <summary>
    /// Plays the prompt sound and opens the subscription prompt. It then re-enables the subscribe
    /// button's UIButton and collider and resets it to Normal, so the button is clickable whatever
    /// state it was left in. Finally it sets this variant's description texts and logo sprite.
    /// </summary>
    public override void PromptContorller_Show()
    {
        AudioManager.instance.onPopUpSournd();
        PromptContorller.Instance.Activator.Play(true);
        PromptContorller.Instance.SubscribeButton.GetComponent<UIButton>().enabled = true;
        PromptContorller.Instance.SubscribeButton.GetComponent<BoxCollider>().enabled = true;
        PromptContorller.Instance.SubscribeButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
        PromptContorller.Instance.SubcribeDescription.text = Localization.Get("SubDescription");
        PromptContorller.Instance.RegisterDescription.GetComponent<UILocalize>().key2 = "LeagueBartarLoginPrompt";
        PromptContorller.Instance.SubscriptionPanelLogo.spriteName = "Hamrah_Subs_Popup";
    }

    /// <summary>
    /// Subscribing starts with an OTP request to the stored PhoneNumber; PromptContorller's
    /// SubsctibePackageCallback handles the reply.
    /// </summary>
    public override void GetPackageListCallBack(Package Pkg)
    {
        VelroraKit.Instance.RequestOTPCode(PublicManager.Instance.PhoneNumber, new VelroraKit.VelroraGenericCallback<string>(PromptContorller.Instance.SubsctibePackageCallback));
    }

    /// <summary>
    /// Asks for the received code in an input box. On yes, it shows loading and confirms the code
    /// for the stored PhoneNumber, with PromptContorller's VerifySubsctibeCallback handling the
    /// result. On no, nothing more happens.
    /// </summary>
    public override void SubsctibePackageCallback(Package Pkg)
    {
        InputBoxUI.Show("کد ارسال شده را وارد کنید", DialogBoxButton.YesNo, (bool stat, string inputText) =>
        {
            if (stat)
            {
                LoaingPanel.Instance.ShowLoading();
                VelroraKit.Instance.ConfirmOTPCode(PublicManager.Instance.PhoneNumber, inputText, new VelroraKit.VelroraGenericCallback<UserModel>(PromptContorller.Instance.VerifySubsctibeCallback));
            }
        }, false, false);
    }

    #endregion

    #region SimpleController

    /// <summary>
    /// Shows the event welcome only when the flag is true.
    /// </summary>
    public override void SetThisLastPanel_OnEnable(bool ShowWellcome)
    {
        if (ShowWellcome)
            SimpleContorller.Instance.eventController.eventWelcomePrompt.ShowEventWelcome();
    }

    public override void SimpleContorller_OnEnable()
    {
        SimpleContorller.Instance.SubscriptionButton.normalSprite = "Hamrah_Subs";
    }

    /// <summary>
    /// Shows the subscription button only to a logged-in user without a package; being a guest or
    /// having HavePackage true hides it.
    /// </summary>
    public override void SimpleContorller_SetLoginButton()
    {
        SimpleContorller.Instance.SubscriptionButton.gameObject.SetActive(!LoginAgentController.Instance.IsGuest && !PublicManager.Instance.HavePackage);
    }

    /// <summary>
    /// Guests can't claim the hourly gift and are offered registration instead; yes opens the menu
    /// registration. Logged-in users buy the gift directly.
    /// </summary>
    public override void SimpleContorller_GetHourlyGift()
    {
        if (LoginAgentController.Instance.IsGuest)
        {
            DialogBoxUI.Show(Localization.Get("DontGetHourlyForGuest"), DialogBoxButton.YesNo, (bool stat) => { if (stat) { LoginAgentController.Instance.ShowRegisterInMenu(true); }; });
        }
        else
        {
            SimpleContorller.Instance.BuyHourlyGift();
        }
    }

    /// <summary>
    /// Prefixes the id with H, so id 12 gives the room name "H12".
    /// </summary>
    public override string GetRoomName(int id)
    {
        return "H"+id.ToString();
    }

    #endregion

    /// <summary>
    /// Guests are offered registration. Logged-in users enter a new nickname, which goes to
    /// UpdateProfile with empty strings for the other two fields, and the profile controller's
    /// ChangeNickNameCallback handles the result.
    /// </summary>
    public override void ChangeNickName()
    {
        if (LoginAgentController.Instance.IsGuest)
        {
            DialogBoxUI.Show(Localization.Get("FeatureOpenWithLogin"), DialogBoxButton.YesNo, (bool stat) => { if (stat) { LoginAgentController.Instance.ShowRegisterInMenu(false); }; });
        }
        else
        {
            InputBoxUI.Show(Localization.Get("EnterNewNickName"), DialogBoxButton.SendReturn, (bool stat, string inputText) =>
            { if (stat) { LoaingPanel.Instance.ShowLoading(); VelroraKit.Instance.UpdateProfile(inputText, string.Empty, string.Empty, new VelroraKit.VelroraGenericCallback<UserModel>(FindProfileController().ChangeNickNameCallback)); } }, false, true);
        }
    }

    public override string VelroraKit_RequestOTPCode()
    {
        return "LeagueBartar";
    }

    /// <summary>
    /// Validates the code first, then copies it into the code box shown to the user.
    /// </summary>
    public override void SMSReader_MessageReceived(string code, UIInput codeBox)
    {
        LoginAgentController.Instance.CheckValidation(code);
        codeBox.value = code;
    }

    /// <summary>
    /// Configures the tutorial manager found in the scene with this variant's image list, the
    /// Hamrah_ key prefix and its swipe settings; index 7 appears twice in the list.
    /// </summary>
    public override void SubscriptionTutorialManager_start()
    {
        SubscriptionTutorialManager sm = FindSubscriptionTutorialManager();
        sm.imageIndices = new List<int>() { 6, 1, 7, 3, 7 };
        sm.keyPrefix = "Hamrah_";
        sm.autoSwipe = false;
        sm.autoSwipeSecound = 3;
    }

    /// <summary>
    /// Enables the bank medal and money buttons, then disables OnlineButtons entries 11 and 12 and
    /// Funds; OnlineButtons must hold at least 13 entries.
    /// </summary>
    public override void SimpleContorller_ActiveMenuOnlineButtons()
    {
        SimpleContorller.Instance.BankMedalButton.GetComponent<BoxCollider>().enabled = true;
        SimpleContorller.Instance.BankMedalButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
        SimpleContorller.Instance.BankMoneyButton.GetComponent<UIButton>().enabled = true;
        SimpleContorller.Instance.OnlineButtons[11].enabled = false;
        SimpleContorller.Instance.OnlineButtons[12].enabled = false;
        SimpleContorller.Instance.Funds.enabled = false;
    }


    /// <summary>
    /// Fetches the packages and derives HavePackage from the first entry: CanBuy false means the
    /// user is already subscribed. For example, a response of [{CanBuy:false}] sets HavePackage to
    /// true and calls callback(true). In test mode the success branch runs even when status is
    /// false. On failure, OK retries with the same callback, while Cancel sets HavePackage to false
    /// and calls callback(false).
    /// </summary>
    protected override void Sub_GetPackageList(Action<bool> callback)
    {
        LoaingPanel.Instance.ShowLoading();
        VelroraKit.Instance.GetPackageList(new VelroraKit.VelroraGenericCallback<List<Package>>((status, response, error_message, code) =>
        {
            Debug.logger.Log(status);
            Debug.logger.Log(error_message);
            if (status || PublicManager.Instance.testmode)
            {
                if (response.Count > 0)
                {
                    Debug.logger.Log("CanBuy: " + response[0].CanBuy);
                    PublicManager.Instance.HavePackage = !response[0].CanBuy;
                    callback(true);
                }
                else
                {
                    PublicManager.Instance.HavePackage = false;
                    LoaingPanel.Instance.HideLoading();
                    // Every button on this dialog retries, so with an empty list the callback is
                    // not called until a later attempt succeeds or is cancelled.
                    DialogBoxUI.Show(Localization.Get("HaveProblem"), DialogBoxButton.Ok, (bool stat) => { Sub_GetPackageList(callback); });
                }
            }
            else
            {
                LoaingPanel.Instance.HideLoading();
                DialogBoxUI.Show(Localization.Get("HaveProblem"), DialogBoxButton.OkCancel, (bool stat) => { if (stat) { Sub_GetPackageList(callback); } else { PublicManager.Instance.HavePackage = false; callback(false); } });
            }
        }));
    }

    /// <summary>
    /// Only resets the resend countdown to 180; RequestOTPCallback sets it to 300 after a fresh OTP
    /// request.
    /// </summary>
    public override void ShowActivationCodePage()
    {
        LoginAgentController.Instance.resendTimer = 180;
    }

    /// <summary>
    /// The callback only ever receives true. For a logged-in online user, it first refreshes
    /// HavePackage through Sub_GetPackageList and ignores that result; everyone else gets the
    /// callback at once.
    /// </summary>
    public override void PublicManager_CheckSubscription(Action<bool> callback)
    {
        if (!LoginAgentController.Instance.IsGuest && PublicManager.Instance.IsOnlineUser)
        {
            Sub_GetPackageList((bool stat) =>
            {
                callback(true);
            });
        }
        else
        {
            callback(true);
        }
    }

    /// <summary>
    /// Initializes Monolytics through the active Market.mymarket, using the MonolyticsInitializer
    /// found in the scene, then runs the Firebase and Tapstream/OneSignal setup. FindObjectOfType
    /// returns null when the scene has no such object, and .gameObject would then throw.
    /// </summary>
    public override void Init()
    {
        Debug.Log("Init");
        Market.mymarket.MonolyticsInitializ(UnityEngine.Object.FindObjectOfType<MonolyticsInitializer>().gameObject);
        FirebaseInit();
        TapstreamOnesignalInit();
    }

    /// <summary>
    /// Shows loading. Outside test mode it requests an OTP for the entered number and sends the
    /// reply to RequestOTPCallback; in test mode it calls TestPhone.VelroraKitLoginForce instead.
    /// lastPhoneNumber is recorded in both cases, right after the request starts.
    /// </summary>
    public override void LoginProcessWithVelrora()
    {
        LoaingPanel.Instance.ShowLoading();
        if (!PublicManager.Instance.testmode)
        {
            VelroraKit.Instance.RequestOTPCode(IntegratedLogin.Instance.LoginPanel.Input.value, new VelroraKit.VelroraGenericCallback<string>(RequestOTPCallback));
        }
        else
        {
            TestPhone.VelroraKitLoginForce();
        }
        LoginAgentController.Instance.lastPhoneNumber = IntegratedLogin.Instance.LoginPanel.Input.value;
    }

    /// <summary>
    /// Hides loading in both cases. On success it hides the login panel, opens the verify panel and
    /// starts activeResend with a 300 countdown while the resend and back buttons are disabled, and
    /// saves username for Sub_VerifyCode. On failure it only shows the error message.
    /// </summary>
    public void RequestOTPCallback(bool status, string response, string error_message, int code)
    {
        LoaingPanel.Instance.HideLoading();
        if (status)
        {
            IntegratedLogin.Hide();
            LoginAgentController.Instance.VerifyPanel.SetActive(true);
            LoginAgentController.Instance.resendTimer = 300;
            LoginAgentController.Instance.StartCoroutine(LoginAgentController.Instance.activeResend(new List<GameObject> { LoginAgentController.Instance.ActivationResendButton, LoginAgentController.Instance.ActivationBackButton }, LoginAgentController.Instance.ActivationResendCountDown));
            LoginAgentController.Instance.ActivationResendButton.GetComponent<BoxCollider>().enabled = false;
            LoginAgentController.Instance.ActivationBackButton.GetComponent<BoxCollider>().enabled = false;
            LoginAgentController.Instance.ActivationResendButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
            LoginAgentController.Instance.ActivationBackButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
            LoginAgentController.Instance.username = IntegratedLogin.Instance.LoginPanel.Input.value;
            Debug.logger.Log(response);
        }
        else
        {
            DialogBoxUI.Show(error_message, DialogBoxButton.Ok);
        }
    }

    /// <summary>
    /// Deserializes a fixed list of four subscription entries into
    /// PublicManager.Instance.SubscriptionData; each has a name, an Id and an Economy block, and
    /// every price is 0.
    /// </summary>
    public override void LoadSubscriptionData()
    {
        string subscriptionDataJson = "[{'name':'Monthly Subscription','Id':0,'Economy':{'goodKey':'com.fenvevan.leaguebartar','sourceType':2,'destinationType':2,'price':0}},{'name':'Hourly Gift','Id':1,'Economy':{'goodKey':'hourlygift000v00','sourceType':2,'destinationType':2,'price':0}},{'name':'Video Coin','Id':2,'Economy':{'goodKey':'videoreward00v00','sourceType':2,'destinationType':2,'price':0}},{'name':'Video Medal','Id':3,'Economy':{'goodKey':'videoreward01v00','sourceType':3,'destinationType':3,'price':0}}]";
        PublicManager.Instance.SubscriptionData = JsonConvert.DeserializeObject<List<SubscriptionData>>(subscriptionDataJson);
    }

    /// <summary>
    /// Deserializes fixed bank data: six money packs and five medal packs, each with an id, a
    /// promotion and an economy block holding price, currency amount and good key. For example,
    /// money pack 0 costs 1000 for 5150 currency, and every medal pack has promotion 0.
    /// </summary>
    public override void LoadBankData()
    {
        string bankDataJson = "{'MoneyPacksData':[{'id':0,'promotion':3,'economy':{'destinationType':2,'currency':5150,'goodKey':'coinpack0000v00','sourceType':4,'price':1000}},{'id':1,'promotion':4,'economy':{'destinationType':2,'currency':15600,'goodKey':'coinpack0001v00','sourceType':4,'price':2000}},{'id':2,'promotion':5,'economy':{'destinationType':2,'currency':47250,'goodKey':'coinpack0002v00','sourceType':4,'price':5000}},{'id':3,'promotion':6,'economy':{'destinationType':2,'currency':106000,'goodKey':'coinpack0003v00','sourceType':4,'price':10000}},{'id':4,'promotion':7,'economy':{'destinationType':2,'currency':267500,'goodKey':'coinpack0004v00','sourceType':4,'price':20000}},{'id':5,'promotion':10,'economy':{'destinationType':2,'currency':770000,'goodKey':'coinpack0005v00','sourceType':4,'price':50000}}],'MedalsPacksData':[{'id':0,'promotion':0,'economy':{'destinationType':3,'currency':100,'goodKey':'medalpack0000v00','sourceType':4,'price':1000}},{'id':1,'promotion':0,'economy':{'destinationType':3,'currency':220,'goodKey':'medalpack0001v00','sourceType':4,'price':2000}},{'id':2,'promotion':0,'economy':{'destinationType':3,'currency':550,'goodKey':'medalpack0002v00','sourceType':4,'price':5000}},{'id':3,'promotion':0,'economy':{'destinationType':3,'currency':1100,'goodKey':'medalpack0003v00','sourceType':4,'price':10000}},{'id':4,'promotion':0,'economy':{'destinationType':3,'currency':2500,'goodKey':'medalpack0004v00','sourceType':4,'price':20000}}]}";
        PublicManager.Instance.BanksData = JsonConvert.DeserializeObject<BankData>(bankDataJson);
    }

}
