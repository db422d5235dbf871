/*
 * A Market subclass that fixes the settings and behaviour for one market. Its endpoint properties
 * choose a TestPhone URL when PublicManager.Instance exists and its testmode is on, and otherwise
 * the HAMRAHJAAM constants; every setter throws. The override methods drive shared singletons
 * (LoginAgentController, SimpleContorller, PublicManager, VelroraKit, DialogBoxUI) to run login,
 * subscription checks and menu state. A subscription check flows from
 * PublicManager_CheckSubscription into Sub_GetPackageList, which sets PublicManager.HavePackage
 * and answers the caller's callback, either directly, through BuySubscription or after a retry
 * dialog. Bank and subscription catalogues come from embedded JSON that Json.NET deserializes into
 * PublicManager.
 */
using TordeLix;
using Newtonsoft.Json;
using UnityEngine;

public class HAMRAHJAAMMarket : Market
{
    public HAMRAHJAAMMarket() { }
    

    /// <summary>
    /// The null check comes first so the URL can be read before PublicManager exists; once it does,
    /// testmode true gives TestPhone.TsetrURL and false gives hamrahJaamURL.
    /// </summary>
    public override string GetUrl() {
        if (PublicManager.Instance == null)
            return hamrahJaamURL;
        return PublicManager.Instance.testmode ? TestPhone.TsetrURL : hamrahJaamURL;
    }

    /// <summary>
    /// The getter returns leagueBartarURL whatever GetUrl or test mode would give; the setter logs
    /// an error and then throws.
    /// </summary>
    public override string CurrentBaseURL { get => leagueBartarURL;
                                            set { Debug.LogError("HAMRAHJAAMMarket set CurrentBaseURL"); throw new System.NotImplementedException();} }
    
    /// <summary>
    /// Every setter below throws NotImplementedException, so these values can only be read.
    /// </summary>
    public override string channelName
    {
        get => "LBC";
        set => throw new System.NotImplementedException();
    }
    
    public override MarketName _MarketName
    {
        get => MarketName.HamrahJaam;
        set => throw new System.NotImplementedException();
    }

    /// <summary>
    /// The value is rebuilt on each read from GetUrl, so it follows test mode; for a language value
    /// "en" the result is GetUrl() + "news_en.zip".
    /// </summary>
    public override string newsFetchURL
    {
        get => GetUrl() + "news_" + GetCurrentLanguage() + ".zip" ;
        set => throw new System.NotImplementedException();
    }

    /// <summary>
    /// Follows GetUrl in the same way, giving GetUrl() + "localization.zip".
    /// </summary>
    public override string localizationUrl {
        get => GetUrl() + "localization.zip";
        set => throw new System.NotImplementedException();
    }

    public override string OneSignalAppId => "YOUR_ONESIGNAL_APP_ID";

    public override string PredictionBaseUrl => PredictionBaseUrl_HAMRAHJAAM;

    /// <summary>
    /// Same three-way choice as GetUrl: no PublicManager gives CoreBaseUrl_HAMRAHJAAM, test mode
    /// gives TestPhone.CoreBaseUrl_test, and otherwise the HAMRAHJAAM constant is returned.
    /// </summary>
    public override string CoreBaseUrl => PublicManager.Instance == null
                            ? CoreBaseUrl_HAMRAHJAAM : PublicManager.Instance.testmode
                            ? TestPhone.CoreBaseUrl_test : CoreBaseUrl_HAMRAHJAAM;

    /// <summary>
    /// Follows the same rule as CoreBaseUrl, using the panel constants.
    /// </summary>
    public override string PanelUrl => PublicManager.Instance == null
                            ? PanelUrl_HAMRAHJAAM : PublicManager.Instance.testmode
                            ? TestPhone.PanelUrl_test : PanelUrl_HAMRAHJAAM;

    public override string folder => "League";

    public override string FCMTopic => "leaguebartar_mtn";
    public override MarketName Onesignalmarket => MarketName.HamrahJaam;

    #region methods


    public override void LeaderBoardController_GGetClubsLeaderBoardCallback(EventResponseBase soccerEvent)
    {
    }
    public override void GoForUpdate()
    {
        throw new System.NotImplementedException();
    }
    public override void ResendActiveCode()
    {
        throw new System.NotImplementedException();
    }
    /// <summary>
    /// The three merged ids come from soccerEvent.extra, and the MTN id comes from the first
    /// leaderboard of the first fullInfo.Parameters entry; both lists must be non-empty, or the
    /// indexing throws.
    /// </summary>
    public override void SetMergedClubLeaderBoardId(EventResponseBase soccerEvent)
    {
        jaamBartarClubId = soccerEvent.extra.mergedUserLeaderboardId.jammBartarId;
        leagueBartarClubId = soccerEvent.extra.mergedUserLeaderboardId.leagueBartarId;
        soccerChampionClubId = soccerEvent.extra.mergedUserLeaderboardId.soccerChampionId;
        leageBartarMTNClubId = soccerEvent.fullInfo.Parameters[0].LeaderBoards[0].Id;
    }
    /// <summary>
    /// Mirrors SetMergedClubLeaderBoardId into the user ids, except that the MTN id is read from
    /// fullInfo.SharedParameters instead of Parameters.
    /// </summary>
    public override void SetMergedUserLeaderBoardId(EventResponseBase soccerEvent)
    {
        jaamBartarUserId = soccerEvent.extra.mergedUserLeaderboardId.jammBartarId;
        leagueBartarUserId = soccerEvent.extra.mergedUserLeaderboardId.leagueBartarId;
        soccerChampionUserId = soccerEvent.extra.mergedUserLeaderboardId.soccerChampionId;
        leageBartarMTNUserId = soccerEvent.fullInfo.SharedParameters[0].LeaderBoards[0].Id;
    }
    /// <summary>
    /// Nothing happens until the user confirms; only a yes answer requests the package list, whose
    /// result goes to the profile controller's GetPackageListCallBack.
    /// </summary>
    public override void UnSubscribe() {
        DialogBoxUI.Show(Localization.Get("UnsubQuestion"),DialogBoxButton.YesNo, stat=>
        {
            if (stat)
            {
                VelroraKit.Instance.GetPackageList(FindProfileController().GetPackageListCallBack);
            }
        });
    }
    public override void cancelPackage()
    {
        // Cancels by the same good key that LoadSubscriptionData gives the monthly subscription,
        // and the profile controller handles the result.
        VelroraKit.Instance.CancelPackage("com.fenvevan.leaguebartar", FindProfileController().CancelSubsctibleCallback);
    }
    /// <summary>
    /// Guests cannot rename and are offered the register page instead; registered users get an
    /// input box, and the loading panel is shown before the UpdateProfile request is sent.
    /// </summary>
    public override void ChangeNickName() {
        if (LoginAgentController.Instance.IsGuest)
        {
            DialogBoxUI.Show(Localization.Get("FeatureOpenWithLogin"), DialogBoxButton.YesNo, stat =>
            {
                if (stat)
                {
                    LoginAgentController.Instance.ShowRegisterInMenu(false);
                }
            });
        }
        else
        {
            InputBoxUI.Show(Localization.Get("EnterNewNickName"), DialogBoxButton.SendReturn, (stat, inputText) =>
            {
                if (stat)
                {
                    LoaingPanel.Instance.ShowLoading();
                    VelroraKit.Instance.UpdateProfile(inputText, string.Empty, string.Empty, FindProfileController().ChangeNickNameCallback);
                }
            }, false, true);
        }
    }
    public override void Playerscontroller_start(int i)
    {
    }

    /// <summary>
    /// Plays the popup sound and animation, then turns the subscribe button's UIButton and
    /// BoxCollider back on and resets it to Normal, so a button that was disabled can be pressed
    /// again.
    /// </summary>
    public override void PromptContorller_Show()
    {
        AudioManager.instance.onPopUpSournd();
        PromptContorller.Instance.Activator.Play(true);
        PromptContorller.Instance.SubscribeButton.GetComponent<UIButton>().enabled = true;
        PromptContorller.Instance.SubscribeButton.GetComponent<BoxCollider>().enabled = true;
        PromptContorller.Instance.SubscribeButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
    }
    public override void GetPackageListCallBack(Package Pkg)
    {
    }
    public override void SubsctibePackageCallback(Package Pkg)
    {
        Debug.logger.Log("Buy Subscription From Prompt Controller");
        Economy economy = null;
        economy = new Economy("com.fenvevan.leaguebartar", EconomyType.Store, 0);
    }

    /// <summary>
    /// The welcome prompt appears only when the caller passes true.
    /// </summary>
    public override void SetThisLastPanel_OnEnable(bool ShowWellcome)
    {
        if (ShowWellcome)
        {
            SimpleContorller.Instance.eventController.eventWelcomePrompt.ShowEventWelcome();
        }
    }
    public override void SimpleContorller_OnEnable()
    {
        // Swaps the subscription button's sprite by name.
        SimpleContorller.Instance.SubscriptionButton.normalSprite = "Hamrah_Subs";
    }
    public override void SimpleContorller_SetLoginButton() { }
    /// <summary>
    /// Uses the same guest gate as ChangeNickName, but opens the register page with true;
    /// registered users buy the gift directly.
    /// </summary>
    public override void SimpleContorller_GetHourlyGift()
    {
        if (LoginAgentController.Instance.IsGuest)
        {
            DialogBoxUI.Show(Localization.Get("DontGetHourlyForGuest"), DialogBoxButton.YesNo, stat =>
            {
                if (stat)
                {
                    LoginAgentController.Instance.ShowRegisterInMenu(true);
                }
            });
        }
        else
        {
            SimpleContorller.Instance.BuyHourlyGift();
        }
    }
    /// <summary>
    /// Room names are the id prefixed with "M", so id 12 gives "M12".
    /// </summary>
    public override string GetRoomName(int id) {
       return "M" + id;
    }
    public override string VelroraKit_RequestOTPCode()
    {
        return "LeagueBartar_MTN";
    }
    public override void SMSReader_MessageReceived(string code, UIInput codeBox)
    {
        // The received code is put into the code box.
        codeBox.value = code;
    }

    /// <summary>
    /// Sets the shared tutorial manager's image order, its key prefix and auto swipe off; indices
    /// may repeat, as 7 appears twice.
    /// </summary>
    public override void SubscriptionTutorialManager_start()
    {
        SubscriptionTutorialManager tutorialManager = FindSubscriptionTutorialManager();
        tutorialManager.imageIndices = new System.Collections.Generic.List<int>()
        {
            6, 1, 7, 3, 7
        };
        tutorialManager.keyPrefix = "Hamrah_";
        tutorialManager.autoSwipe = false;
    }
    /// <summary>
    /// The match data is ignored and the not-enough-funds dialog always shows; OK opens the coin
    /// bank and Cancel does nothing.
    /// </summary>
    public override void MatchRow_PlayMatch(MatchData Data)
    {
        DialogBoxUI.Show(Localization.Get("NotEnoughFund"), DialogBoxButton.OkCancel, (state) =>
        {
            if (state)
            {
                SimpleContorller.Instance.ShowBank(EconomyType.Coin);
            }
        });
    }
    /// <summary>
    /// Each bank button gets its collider, visual state and UIButton turned on, so it both responds
    /// and looks active; the video ads button is hidden.
    /// </summary>
    public override void SimpleContorller_ActiveMenuOnlineButtons()
    {
        SimpleContorller.Instance.BankMedalButton.GetComponent<BoxCollider>().enabled = true;
        SimpleContorller.Instance.BankMedalButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);

        SimpleContorller.Instance.BankMoneyButton.GetComponent<BoxCollider>().enabled = true;
        SimpleContorller.Instance.BankMoneyButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);

        SimpleContorller.Instance.BankMoneyButton.GetComponent<UIButton>().enabled = true;
        SimpleContorller.Instance.BankMedalButton.GetComponent<UIButton>().enabled = true;
        SimpleContorller.Instance.VideoAdsButton.SetActive(false);
    }
    /// <summary>
    /// Shows the login page and enables its alpha and position tweens so it animates in.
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
    /// <summary>
    /// Guests upgrade through VerifyGuest with the code first and then the username; registered
    /// users log in through Login with the username first and then the code, behind the loading
    /// panel.
    /// </summary>
    public override void Sub_VerifyCode() {
        if (LoginAgentController.Instance.IsGuest)
        {
            VelroraKit.Instance.VerifyGuest(LoginAgentController.Instance.ActivationCode.value, LoginAgentController.Instance.username, LoginAgentController.Instance.UpgradeCallback);
        }
        else
        {
            LoaingPanel.Instance.ShowLoading();
            VelroraKit.Instance.Login(LoginAgentController.Instance.username, LoginAgentController.Instance.ActivationCode.value, LoginAgentController.Instance.LoginCallback);
        }
    }
    /// <summary>
    /// Shows loading, then asks VelroraKit for packages. On success or in test mode, the first
    /// package decides the result; an empty list only clears HavePackage. On failure, loading is
    /// hidden and a retry dialog is shown.
    /// </summary>
    protected override void Sub_GetPackageList(System.Action<bool> callback) {
        LoaingPanel.Instance.ShowLoading();
        VelroraKit.Instance.GetPackageList((status, response, error_message, code) => {
            Debug.logger.Log(status);
            Debug.logger.Log(error_message);
            if (status || PublicManager.Instance.testmode)
            {
                if (response.Count > 0)
                {
                    Debug.logger.Log("CanBuy: " + response[0].CanBuy);
                    // A first package with CanBuy false means HavePackage true and callback(true);
                    // CanBuy true outside test mode hands the callback to BuySubscription.
                    PublicManager.Instance.HavePackage = !response[0].CanBuy;

                    if (PublicManager.Instance.HavePackage || PublicManager.Instance.testmode)
                    {
                        //Have Subscription
                        callback(true);
                    }
                    else if (PublicManager.Instance.testmode)
                    {
                        callback(true);
                    }
                    else
                    {
                        //No Subscription
                        PublicManager.Instance.BuySubscription(callback);
                    }
                }
                else
                {
                    PublicManager.Instance.HavePackage = false;
                }
            }
            else
            {
                LoaingPanel.Instance.HideLoading();
                DialogBoxUI.Show(Localization.Get("HaveProblem"), DialogBoxButton.OkCancel, stat =>
                {
                    if (stat)
                    {
                        // Retries by calling this method again with the same callback, so each new
                        // failure shows another dialog until the user cancels.
                        Sub_GetPackageList(callback);
                    }
                    else
                    {
                        // On cancel, no package is recorded and false goes to the caller.
                        PublicManager.Instance.HavePackage = false;
                        callback(false);
                    }
                });
            }
        });
    }

    public override void ShowActivationCodePage()
    {
        // Points the first UIPlayTween on GotoActivationPage at the login page, and the
        // SendMessage below fires its OnClick to play the transition.
        LoginAgentController.Instance.GotoActivationPage.GetComponents<UIPlayTween>()[0].tweenTarget = LoginAgentController.Instance.LoginPage;
        LoginAgentController.Instance.ActivationBackButton.SetActive(true);
        LoginAgentController.Instance.GotoActivationPage.SendMessage("OnClick");
        // The timer is set before the coroutine starts, and the coroutine receives the resend and
        // back buttons and the countdown label.
        LoginAgentController.Instance.resendTimer = 180;
        LoginAgentController.Instance.StartCoroutine(LoginAgentController.Instance.activeResend(new System.Collections.Generic.List<GameObject>() {
                    LoginAgentController.Instance.ActivationResendButton
                        , LoginAgentController.Instance.ActivationBackButton}
                , LoginAgentController.Instance.ActivationResendCountDown));
        // Both buttons lose their collider and show as Disabled as soon as the countdown starts.
        LoginAgentController.Instance.ActivationResendButton.GetComponent<BoxCollider>().enabled = false;
        LoginAgentController.Instance.ActivationResendButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
        LoginAgentController.Instance.ActivationBackButton.GetComponent<BoxCollider>().enabled = false;
        LoginAgentController.Instance.ActivationBackButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
    }

    /// <summary>
    /// Offline users get false at once, online guests get true without a server check, and
    /// registered online users get the result of Sub_GetPackageList.
    /// </summary>
    public override void PublicManager_CheckSubscription(System.Action<bool> callback)
    {
        {
            if (PublicManager.Instance.IsOnlineUser)
            {
                if (LoginAgentController.Instance.IsGuest)
                {
                    callback(true);
                }
                else
                {
                    Sub_GetPackageList(stat =>
                    {
                        callback(stat);
                        
                    });
                }
            }
            else
            {
                callback(false);
            }
        }
    }

    /// <summary>
    /// Calls FirebaseInit and then TapstreamOnesignalInit, in that order.
    /// </summary>
    public override void Init()
    {
        Debug.Log("Init");
        FirebaseInit();
        TapstreamOnesignalInit();
    }


    public override void LoginProcessWithVelrora()
    {
        // The phone number and a fresh random password are stored on LoginAgentController before
        // branching, so both paths start from new values.
        LoginAgentController.Instance.lastPhoneNumber = IntegratedLogin.Instance.LoginPanel.Input.value;
        byte[] randomBytes = new byte[4];
        using (var rng = System.Security.Cryptography.RandomNumberGenerator.Create())
        {
            rng.GetBytes(randomBytes);
        }
        // Four random bytes become a uint, which is reduced modulo 89999999 and offset by
        // 10000000, giving 10000000 to 99999998; a raw value of 100 gives "10000100".
        LoginAgentController.Instance.randomPassword = (10000000 + (int)(System.BitConverter.ToUInt32(randomBytes, 0) % 89999999u)).ToString();
        // In test mode, TestPhone.VelroraKitLoginForce is called in place of MakeReady.
        if (PublicManager.Instance.testmode)
        {
            TestPhone.VelroraKitLoginForce();
        }
        else
        {
            VelroraKit.Instance.MakeReady(IntegratedLogin.Instance.LoginPanel.Input.value, LoginAgentController.Instance.randomPassword, "YOUR_SERVICE_ID", Market.mymarket.channelName, LoginAgentController.Instance.RegisterTorvevanCallback);
        }
    }

    public override void LoadSubscriptionData()
    {
        // The JSON uses single quotes, which Json.NET accepts; its four entries replace
        // PublicManager.SubscriptionData.
        string json = "[{'name':'Monthly Subscription','Id':0,'Economy':{'goodKey':'com.fenvevan.leaguebartar','sourceType':4,'destinationType':2,'price':0}},{'name':'Hourly Gift','Id':1,'Economy':{'goodKey':'hourlygift000v00','sourceType':2,'destinationType':2,'price':0}},{'name':'Video Coin','Id':2,'Economy':{'goodKey':'videoreward00v00','sourceType':2,'destinationType':2,'price':0}},{'name':'Video Medal','Id':3,'Economy':{'goodKey':'videoreward01v00','sourceType':3,'destinationType':3,'price':0}}]";
        PublicManager.Instance.SubscriptionData = JsonConvert.DeserializeObject<System.Collections.Generic.List<SubscriptionData>>(json);
    }

    public override void LoadBankData()
    {
        // Six coin packs and five medal packs replace PublicManager.BanksData; each economy holds
        // a good key, a price and a currency amount, so the first coin pack gives 5150 for a price
        // of 1000.
        string json = @"{'MoneyPacksData':[{'id':0,'promotion':3,'economy':{'destinationType':2,'currency':5150,'goodKey':'mcoinpack0000v00','sourceType':4,'price':1000}},{'id':1,'promotion':4,'economy':{'destinationType':2,'goodKey':'mcoinpack0001v00','currency':15600,'sourceType':4,'price':2000}},{'id':2,'promotion':5,'economy':{'destinationType':2,'currency':47250,'goodKey':'mcoinpack0002v00','sourceType':4,'price':5000}},{'id':3,'promotion':6,'economy':{'destinationType':2,'currency':106000,'goodKey':'mcoinpack0003v00','sourceType':4,'price':10000}},{'id':4,'promotion':7,'economy':{'destinationType':2,'currency':267500,'goodKey':'mcoinpack0004v00','sourceType':4,'price':20000}},{'id':5,'promotion':10,'economy':{'destinationType':2,'currency':770000,'goodKey':'mcoinpack0005v00','sourceType':4,'price':50000}}],'MedalsPacksData':[{'id':0,'promotion':0,'economy':{'destinationType':3,'currency':100,'goodKey':'mmedalpack0000v00','sourceType':4,'price':1000}},{'id':1,'promotion':0,'economy':{'destinationType':3,'currency':220,'goodKey':'mmedalpack0001v00','sourceType':4,'price':2000}},{'id':2,'promotion':0,'economy':{'destinationType':3,'currency':550,'goodKey':'mmedalpack0002v00','sourceType':4,'price':5000}},{'id':3,'promotion':0,'economy':{'destinationType':3,'currency':1100,'goodKey':'mmedalpack0003v00','sourceType':4,'price':10000}},{'id':4,'promotion':0,'economy':{'destinationType':3,'currency':2500,'goodKey':'mmedalpack0004v00','sourceType':4,'price':20000}}]}";
        PublicManager.Instance.BanksData = JsonConvert.DeserializeObject<BankData>(json);
    }

    #endregion methods

    
}
