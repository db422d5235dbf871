/*
 * Supplies the Torvevan variant of Market. It picks server addresses, fills leaderboard ids from
 * event responses, and decides which dialogs, login steps and subscription calls run for guests
 * and for registered users. The address getters check PublicManager.Instance: if it exists and
 * testmode is on, they return the TestPhone addresses, and otherwise the live fields. Subscription
 * state moves from VelroraKit package lists into PublicManager.Instance.HavePackage, which later
 * controls the subscription button and the leaderboard prompts. Login starts in
 * LoginProcessWithVelrora, which stores a random password before calling MakeReady;
 * RegisterTorvevanCallback then handles the result.
 */
using UnityEngine;
using System;
using TordeLix;
using System.Collections.Generic;
using DG.Tweening;
using UIController;

/// <summary>
/// Market overrides for this channel. Several properties have empty setters, so assigning to them
/// does nothing and they keep returning their fixed values.
/// </summary>
public class TorvevanMarket : Market
{
    public TorvevanMarket() { }
   
    /// <summary>
    /// Returns the test base address only when a PublicManager instance exists and its testmode
    /// flag is set. When Instance is null, it falls back to jaamBartarURL rather than failing.
    /// </summary>
    public override string GetUrl()
    {
        if (PublicManager.Instance == null)
        {
            return jaamBartarURL;
        }
        else
        {
            return PublicManager.Instance.testmode ? TestPhone.TsetrURL : jaamBartarURL;
        }
    }
     /// <summary>
     /// The empty set accessors throw away any value assigned through the base type, so these
     /// always read back the constant shown.
     /// </summary>
     public override string channelName { get { return "J"; } set { } }
     public override MarketName _MarketName { get { return MarketName.Torvevan; } set { } }
     public override string CurrentBaseURL { get { return GetUrl(); } set { } }
     /// <summary>
     /// Built from GetUrl on every read, so it follows testmode. For example, if GetCurrentLanguage
     /// returns "en", the result is the base address followed by "news_en.zip".
     /// </summary>
     public override string newsFetchURL { get { return GetUrl() + "news_" + GetCurrentLanguage() + ".zip"; } set { } }
     public override string localizationUrl { get { return GetUrl() + "localization.zip"; } set { } }
     public override string OneSignalAppId { get { return "ONESIGNAL_APP_ID_PLACEHOLDER"; } }
     public override string PredictionBaseUrl { get { return PredictionBaseUrl_Torvevan; } }
     /// <summary>
     /// Uses the same null-then-testmode check as GetUrl, but picks between the core API addresses.
     /// </summary>
     public override string CoreBaseUrl {
         get
         {
             if (PublicManager.Instance == null)
             {
                 return CoreBaseUrl_Torvevan;
             }
             else
             {
                 return PublicManager.Instance.testmode ? TestPhone.CoreBaseUrl_test : CoreBaseUrl_Torvevan;
             }

         } }
     /// <summary>
     /// Uses the same null-then-testmode check, choosing between the test and live panel addresses.
     /// </summary>
     public override string PanelUrl {
         get
         {
             if (PublicManager.Instance == null)
             {
                 return PanelUrl_Torvevan;
             }
             else
             {
                 return PublicManager.Instance.testmode ? TestPhone.PanelUrl_test : PanelUrl_Torvevan;
             }

         } }
     public override string folder { get { return "Jaam"; } }
     public override MarketName Onesignalmarket { get { return MarketName.Torvevan; } }
     public override string FCMTopic { get { return "jaambartar"; } }

     /// <summary>
     /// Three club ids are copied from extra.mergedUserLeaderboardId. The Jaam club id is the Id of
     /// the first leaderboard of the first entry in fullInfo.Parameters, so both lists must be
     /// non-empty.
     /// </summary>
     public override void SetMergedClubLeaderBoardId(EventResponseBase soccerEvent)
    {
        leagueBartarClubId = soccerEvent.extra.mergedUserLeaderboardId.leagueBartarId;
        soccerChampionClubId = soccerEvent.extra.mergedUserLeaderboardId.soccerChampionId;
        leageBartarMTNClubId = soccerEvent.extra.mergedUserLeaderboardId.leagueBartarMTNId;
        jaamBartarClubId = soccerEvent.fullInfo.Parameters[0].LeaderBoards[0].Id;
    }

    /// <summary>
    /// Picks a prompt from guest status and MyClubId, where 0 means the user has no club. A guest
    /// with a club is asked to register. A registered user with a club is asked to subscribe, but
    /// only when HavePackage is false; otherwise nothing is shown. A user with no club gets the
    /// welcome screen after pressing Ok.
    /// </summary>
    public override void LeaderBoardController_GGetClubsLeaderBoardCallback(EventResponseBase soccerEvent)
    {
        if (LoginAgentController.Instance.IsGuest)
        {
            if (soccerEvent.MyClubId != 0)
            {
                DialogBoxUI.Show(Localization.Get("RegisterSubscriptionCheck"), DialogBoxButton.YesNo
                   , (stat) => {
                       if (stat)
                           PromptContorller.Instance.RegisterOk();
                   });
            }
            else
            {
                DialogBoxUI.Show(Localization.Get("NotFanLeaderBoardPrompt"), DialogBoxButton.Ok, state =>
                {
                    if (state)
                        SimpleContorller.Instance.eventController.eventWelcomePrompt.WelcomeScreenActivator.Play(true);
                });

            }
        }
        else
        {
            if (soccerEvent.MyClubId != 0)
            {
                if (!PublicManager.Instance.HavePackage)
                {
                    DialogBoxUI.Show(Localization.Get("RegisterSubscriptionCheck"), DialogBoxButton.YesNo
                        , (stat) => {
                            if (stat)
                                PromptContorller.Instance.SubscriptionOk();
                        });
                }
            }
            else
            {
                DialogBoxUI.Show(Localization.Get("NotFanLeaderBoardPrompt"), DialogBoxButton.Ok, state =>
                {
                    if (state)
                        SimpleContorller.Instance.eventController.eventWelcomePrompt.WelcomeScreenActivator.Play(true);
                });

            }

        }
    }

    /// <summary>
    /// Mirrors SetMergedClubLeaderBoardId, but the Jaam user id comes from
    /// fullInfo.SharedParameters instead of Parameters.
    /// </summary>
    public override void SetMergedUserLeaderBoardId(EventResponseBase soccerEvent)
    {
        leagueBartarUserId = soccerEvent.extra.mergedUserLeaderboardId.leagueBartarId;
        soccerChampionUserId = soccerEvent.extra.mergedUserLeaderboardId.soccerChampionId;
        leageBartarMTNUserId = soccerEvent.extra.mergedUserLeaderboardId.leagueBartarMTNId;
        jaamBartarUserId = soccerEvent.fullInfo.SharedParameters[0].LeaderBoards[0].Id;
    }

    /// <summary>
    /// Opens the force-update address from the version data held by PublicManager.
    /// </summary>
    public override void GoForUpdate()
    {
        Application.OpenURL(PublicManager.Instance.versionData.ForceUpdateUrl);
    }

    /// <summary>
    /// Activating the page alone does not animate it. Enabling its TweenAlpha and TweenPosition
    /// components starts the fade and slide.
    /// </summary>
    public override void ShowRegisterInMenu()
    {
        LoginAgentController.Instance.LoginPage.SetActive(true);
        LoginAgentController.Instance.LoginPage.GetComponent<TweenAlpha>().enabled = true;
        LoginAgentController.Instance.LoginPage.GetComponent<TweenPosition>().enabled = true;
    }

    public override void ShowRegisterInStart()
    {
    }

    /// <summary>
    /// Sends Register again with the number currently typed in the login panel. The response goes
    /// to LoginAgentController's resend callback.
    /// </summary>
    public override void ResendActiveCode()
    {
        Singleton<VelroraKit>.Instance.Register(IntegratedLogin.Instance.LoginPanel.Input.text
                              , "123456"
                              , "Guest", LoginAgentController.Instance.ResendActiveCodeCallback
                              , true);
    }

    /// <summary>
    /// Shows loading first, then the callbacks take over. Guests are upgraded through
    /// VerifyGuest(code, username). Registered users call Login(username, code), which takes the
    /// same two values in the opposite order, with the activation code used as the password.
    /// </summary>
    public override void Sub_VerifyCode()
    {
        LoaingPanel.Instance.ShowLoading();
        if (LoginAgentController.Instance.IsGuest)
        {
            Singleton<VelroraKit>.Instance.VerifyGuest(LoginAgentController.Instance.ActivationCode.value, LoginAgentController.Instance.username, LoginAgentController.Instance.UpgradeCallback, true);
        }
        else
        {
            Singleton<VelroraKit>.Instance.Login(LoginAgentController.Instance.username, LoginAgentController.Instance.ActivationCode.value, LoginAgentController.Instance.LoginCallback, true);
        }
    }

    /// <summary>
    /// Fetches the package list only after the user confirms. The profile controller's
    /// GetPackageListCallBack then handles the result.
    /// </summary>
    public override void UnSubscribe()
    {
        DialogBoxUI.Show(Localization.Get("UnsubQuestion"), DialogBoxButton.YesNo
            , (stat) =>
            {
                if (stat)
                {
                    Singleton<VelroraKit>.Instance.GetPackageList(FindProfileController().GetPackageListCallBack, true);
                }
            });
    }

    /// <summary>
    /// Cancels by the same good key that LoadSubscriptionData gives the "Monthly Subscription"
    /// entry.
    /// </summary>
    public override void cancelPackage()
    {
        Singleton<VelroraKit>.Instance.CancelPackage("com.fenvevan.jaambartar.subscription",FindProfileController().CancelSubsctibleCallback,true);
    }

    /// <summary>
    /// Guests get a login offer and the method returns before the input box appears. For registered
    /// users, only the nickname is sent: the other two UpdateProfile fields are empty strings.
    /// </summary>
    public override void ChangeNickName()
    {
        if (LoginAgentController.Instance.IsGuest)
        {
            DialogBoxUI.Show(Localization.Get("FeatureOpenWithLogin"), DialogBoxButton.YesNo
                , (stat) => {
                    if (stat)
                    {
                        LoginAgentController.Instance.ShowTorvevanLoginMenu(false);
                    }
                });
            return;
        }
        InputBoxUI.Show(Localization.Get("EnterNewNickName"), DialogBoxButton.SendReturn, (stat, inputText)=> {
            if (stat)
            {
                LoaingPanel.Instance.ShowLoading();
                Singleton<VelroraKit>.Instance.UpdateProfile(inputText
                  , string.Empty
                  , string.Empty
                  , FindProfileController().ChangeNickNameCallback
                  , true);
            }

        },false,true);
    }


    /// <summary>
    /// Replaces the selection marker sprite on player i with the market's TorvevanDown sprite; i
    /// indexes PlayersController.Instance.Players.
    /// </summary>
    public override void Playerscontroller_start(int i)
    {
        PlayersController.Instance.Players[i].GetComponent<ForceTest>().CanSelectObj.GetComponent<SpriteRenderer>().sprite = PlayersController.Instance.TorvevanDown;
    }

    /// <summary>
    /// Re-enables the subscribe button's UIButton and collider and resets it to Normal, then
    /// applies the Torvevan logo, description and login-prompt key.
    /// </summary>
    public override void PromptContorller_Show()
    {
        AudioManager.instance.onPopUpSournd();
        PromptContorller.Instance.Activator.Play(true);
        PromptContorller.Instance.SubscribeButton.GetComponent<UIButton>().enabled = true;
        PromptContorller.Instance.SubscribeButton.GetComponent<BoxCollider>().enabled = true;
        PromptContorller.Instance.SubscribeButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);

        PromptContorller.Instance.SubscriptionPanelLogo.spriteName = "Torvevan_Subs_Popup";
        PromptContorller.Instance.SubcribeDescription.text = Localization.Get("SubDescriptionTorvevan");
        PromptContorller.Instance.RegisterDescription.GetComponent<UILocalize>().key2 = "JamBartarLoginPrompt";
    }
    /// <summary>
    /// Does nothing in testmode. Otherwise it subscribes to Pkg: on success it calls
    /// BuySubscription with no callback. On failure the dialog's handler ignores which button was
    /// pressed and always switches to offline mode.
    /// </summary>
    public override void GetPackageListCallBack(Package Pkg)
    {
        if (!PublicManager.Instance.testmode)
        { 
            Singleton<VelroraKit>.Instance.SubsctibePackage(Pkg, (getPackStat, getPackresponse, message, getPackcode) =>
            {
                if (getPackStat)
                {
                    PublicManager.Instance.BuySubscription(null);
                }
                else
                {
                    DialogBoxUI.Show(Localization.Get("SubscriptionNotSuccesfulPrompt"), DialogBoxButton.Ok, stat =>
                    {
                        PublicManager.Instance.InitOfflineMode();
                    });
                }
            }, true);
        }
    }
    /// <summary>
    /// Only writes a log line; it does not buy anything.
    /// </summary>
    public override void SubsctibePackageCallback(Package Pkg)
    {
        Debug.logger.Log("Buy Subscription From Prompt Controller");
    }

    /// <summary>
    /// Shows the event welcome only when asked to; false leaves the panel as it is.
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
        SimpleContorller.Instance.SubscriptionButton.normalSprite = "Torvevan_Subs";
    }
    /// <summary>
    /// The subscription button is visible only for a registered user with no package. Guests and
    /// subscribers both have it hidden.
    /// </summary>
    public override void SimpleContorller_SetLoginButton()
    {
        SimpleContorller.Instance.SubscriptionButton.gameObject.SetActive(!LoginAgentController.Instance.IsGuest && !PublicManager.Instance.HavePackage);
    }

    /// <summary>
    /// Guests are offered the login menu instead of the gift. Only registered users reach
    /// BuyHourlyGift.
    /// </summary>
    public override void SimpleContorller_GetHourlyGift()
    {
        if (LoginAgentController.Instance.IsGuest)
        {
            DialogBoxUI.Show(Localization.Get("DontGetHourlyForGuest"), DialogBoxButton.YesNo
               , (stat) => {
                   if (stat)
                   {
                       LoginAgentController.Instance.ShowTorvevanLoginMenu(true);
                   }
               });
        }
        else
        {
            SimpleContorller.Instance.BuyHourlyGift();
        }
    }

    /// <summary>
    /// Prefixes the id, for example 7 becomes "I7".
    /// </summary>
    public override string GetRoomName(int id)
    {
        return "I" + id;
    }
    public override string VelroraKit_RequestOTPCode()
    {
        return "JaamBartar";
    }

    /// <summary>
    /// Empty body, so a received SMS code is never copied into codeBox for this market.
    /// </summary>
    public override void SMSReader_MessageReceived(string code, UIInput codeBox)
    {

    }

    /// <summary>
    /// Turns off auto swipe and sets six tutorial steps over image indices 0 to 4; index 2 is
    /// listed twice, so that image shows on two consecutive steps. Text keys use the "Torvevan_"
    /// prefix.
    /// </summary>
    public override void SubscriptionTutorialManager_start()
    {
        SubscriptionTutorialManager subscriptionTutorialManager = FindSubscriptionTutorialManager();
        subscriptionTutorialManager.autoSwipe = false;
        subscriptionTutorialManager.imageIndices = new List<int>() { 0, 1, 2, 2, 3, 4 };
        subscriptionTutorialManager.keyPrefix = "Torvevan_";
    }

    /// <summary>
    /// For this market, playing a match always shows the not-enough-funds dialog. Ok opens the coin
    /// bank, and Cancel just closes the dialog.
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
    /// Confirming a subscription reruns the normal post-update flow.
    /// </summary>
    public override void PromptContorller_SubscriptionOk()
    {
        PublicManager.Instance.AfterUpdateCheck(GetEventType.Normal);
    }
    /// <summary>
    /// Hides the video-ads button. Both bank buttons are then made clickable again: collider on,
    /// UIButton on, and state reset to Normal.
    /// </summary>
    public override void SimpleContorller_ActiveMenuOnlineButtons()
    {
        SimpleContorller.Instance.VideoAdsButton.SetActive(false);
        SimpleContorller.Instance.BankMedalButton.GetComponent<BoxCollider>().enabled = true;
        SimpleContorller.Instance.BankMedalButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
        SimpleContorller.Instance.BankMoneyButton.GetComponent<BoxCollider>().enabled = true;
        SimpleContorller.Instance.BankMoneyButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
        SimpleContorller.Instance.BankMoneyButton.GetComponent<UIButton>().enabled = true;
        SimpleContorller.Instance.BankMedalButton.GetComponent<UIButton>().enabled = true;
    }

    /// <summary>
    /// The loading panel is hidden after either answer. The bank opens only on a positive answer,
    /// for the economy type passed in.
    /// </summary>
    public override void StoreEventHandler_checkPaidTemp(string key1,string key2,DialogBoxButton type, EconomyType Etype)
    {
        DialogBoxUI.Show(Localization.Get(key1), type, (stat) => {
            if (stat)
            {
                SimpleContorller.Instance.ShowBank(Etype);
            }
            LoaingPanel.Instance.HideLoading();
        });
    }

    /// <summary>
    /// Shows loading and asks VelroraKit for packages. On success, or in testmode, the first entry
    /// decides: CanBuy true means no package yet, so HavePackage becomes false and BuySubscription
    /// takes over the callback. CanBuy false sets HavePackage true and reports true at once. An
    /// empty list reports false. On failure, Ok retries by calling this method again with the same
    /// callback, and Cancel reports false.
    /// </summary>
    protected override void Sub_GetPackageList(Action<bool> callback)
    {
        LoaingPanel.Instance.ShowLoading();
        Singleton<VelroraKit>.Instance.GetPackageList((status, response, error_message, code) =>
        {
            Debug.logger.Log(status);
            Debug.logger.Log(error_message);
            // testmode skips the status check, so the response is read even after a failed
            // request.
            if (status || PublicManager.Instance.testmode)
            {
                if (response.Count > 0)
                {
                    Debug.logger.Log("CanBuy: "+ response[0].CanBuy);
                    PublicManager.Instance.HavePackage = !response[0].CanBuy;
                    if (PublicManager.Instance.HavePackage || PublicManager.Instance.testmode)
                    {
                        callback(true);
                    }
                    else
                    {
                        PublicManager.Instance.BuySubscription(callback);
                    }
                }
                else
                {
                    PublicManager.Instance.HavePackage = false;
                    callback(false);
                }
            }
            else
            {
                LoaingPanel.Instance.HideLoading();
                DialogBoxUI.Show(Localization.Get("HaveProblem"), DialogBoxButton.OkCancel, __stat =>
                {
                    if (__stat)
                    {
                        Sub_GetPackageList(callback);
                    }else
                    {
                        PublicManager.Instance.HavePackage = false;
                        callback(false);
                    }
                });
            }
        }, true);
    }

    /// <summary>
    /// Points the first UIPlayTween of the activation button at the login page, then sends
    /// "OnClick" to play that transition without a real click. resendTimer is set to 3 * 60, which
    /// is 180. The resend and back buttons are disabled at once, and the activeResend coroutine is
    /// given those buttons and the countdown label.
    /// </summary>
    public override void ShowActivationCodePage()
    {
        LoginAgentController.Instance.GotoActivationPage.GetComponents<UIPlayTween>()[0].tweenTarget = LoginAgentController.Instance.LoginPage;
        LoginAgentController.Instance.ActivationBackButton.SetActive(false);
        LoginAgentController.Instance.GotoActivationPage.SendMessage("OnClick");
        LoginAgentController.Instance.resendTimer = 3 * 60;
        LoginAgentController.Instance.StartCoroutine(LoginAgentController.Instance.activeResend(new List<GameObject>() { LoginAgentController.Instance.ActivationResendButton, LoginAgentController.Instance.ActivationBackButton }, LoginAgentController.Instance.ActivationResendCountDown));
        LoginAgentController.Instance.ActivationResendButton.GetComponent<BoxCollider>().enabled = false;
        LoginAgentController.Instance.ActivationResendButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
        LoginAgentController.Instance.ActivationBackButton.GetComponent<BoxCollider>().enabled = false;
        LoginAgentController.Instance.ActivationBackButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
    }

    /// <summary>
    /// Offline users report false. Guests report true without any server check. Only registered
    /// online users go through Sub_GetPackageList.
    /// </summary>
    public override void PublicManager_CheckSubscription(Action<bool> callback)
    {
        if (PublicManager.Instance.IsOnlineUser)
        {
            if (LoginAgentController.Instance.IsGuest)
            {
                callback(true);
            }
            else
            {
                Sub_GetPackageList((stat)=> {
                    callback(stat);
                });
            }
        }
        else
        {
            callback(false);
        }
    }

    /// <summary>
    /// Starts Firebase before the Tapstream/OneSignal setup, in that order.
    /// </summary>
    public override void Init()
    {
        Debug.Log("Init");
        FirebaseInit();
        TapstreamOnesignalInit();
    }

    /// <summary>
    /// A fresh 8-digit password is generated and stored on LoginAgentController before the request
    /// is sent. In testmode, TestPhone's forced login replaces MakeReady, and
    /// RegisterTorvevanCallback is not used.
    /// </summary>
    public override void LoginProcessWithVelrora()
    {
        LoaingPanel.Instance.ShowLoading();
        LoginAgentController.Instance.randomPassword = SecureRandomRange(10000000, 99999999).ToString();
        if (PublicManager.Instance.testmode)
        {
            TestPhone.VelroraKitLoginForce();
        }
        else
        {
            // Uses the channel name of TordeLix.Market.mymarket rather than this class's
            // channelName.
            Singleton<VelroraKit>.Instance.MakeReady(IntegratedLogin.Instance.LoginPanel.Input.text, LoginAgentController.Instance.randomPassword, "95390680", Market.mymarket.channelName, RegisterTorvevanCallback);
        }
    }

    /// <summary>
    /// Draws four random bytes as an unsigned int and reduces it modulo (max - min). With 10000000
    /// and 99999999 the offset is 0 to 89999998, so results run from 10000000 to 99999998 and max
    /// itself is never returned. max must be greater than min, because a difference of 0 would
    /// divide by zero.
    /// </summary>
    private static int SecureRandomRange(int min, int max)
    {
        using (var rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
        {
            byte[] bytes = new byte[4];
            rng.GetBytes(bytes);
            uint value = BitConverter.ToUInt32(bytes, 0);
            return min + (int)(value % (uint)(max - min));
        }
    }

    /// <summary>
    /// Loading is hidden first. On success, only code 200 does anything: it marks the user as
    /// registered and forces the update check. A 400 or 401 failure is handled as an existing
    /// account: registerCode becomes 400 for both codes, the password-reset request is sent for the
    /// typed number, and loading is shown again while it runs. Any other failure shows a generic
    /// problem dialog.
    /// </summary>
    private void RegisterTorvevanCallback(bool status, UserModel response, string message, int code)
    {
        LoaingPanel.Instance.HideLoading();
        if (status)
        {
            if (code == 200)
            {
                LoginAgentController.Instance.IsGuest = false;
                PublicManager.Instance.AfterUpdateCheck(GetEventType.Forced);
            }
        }
        else
        {
            if (code == 401 || code == 400)
            {
                LoginAgentController.Instance.LoginPage.SetActive(false);
                LoginAgentController.Instance.username = IntegratedLogin.Instance.LoginPanel.Input.text;
                LoginAgentController.Instance.registerCode = 400;
                Singleton<VelroraKit>.Instance.ResetPassword(LoginAgentController.Instance.username, LoginAgentController.Instance.ForgotPassCallback);
                LoaingPanel.Instance.ShowLoading();
            }
            else
            {
                DialogBoxUI.Show(Localization.Get("HaveProblem"), DialogBoxButton.Ok, null, false);
            }
        }

    }
   


    /// <summary>
    /// Builds the subscription catalog from inline JSON with single-quoted strings, which
    /// Newtonsoft's parser accepts. It has four entries with Ids 0 to 3: monthly subscription,
    /// hourly gift, and two video rewards.
    /// </summary>
    public override void LoadSubscriptionData()
    {
        string jsonstr = "[{'name':'Monthly Subscription','Id':0,'Economy':{'goodKey':'com.fenvevan.jaambartar.subscription','sourceType':4,'destinationType':2,'price':0}},{'name':'Hourly Gift','Id':1,'Economy':{'goodKey':'hourlygift000v00','sourceType':2,'destinationType':2,'price':0}},{'name':'Video Coin','Id':2,'Economy':{'goodKey':'videoreward00v00','sourceType':2,'destinationType':2,'price':0}},{'name':'Video Medal','Id':3,'Economy':{'goodKey':'videoreward01v00','sourceType':3,'destinationType':3,'price':0}}]";
        PublicManager.Instance.SubscriptionData = Newtonsoft.Json.JsonConvert.DeserializeObject<List<SubscriptionData>>(jsonstr);
    }

    /// <summary>
    /// Builds the bank from inline JSON with six money packs (ids 0 to 5) and five medal packs (ids
    /// 0 to 4). For example, money pack 0 has price 1000, currency 5150 and promotion 3.
    /// </summary>
    public override void LoadBankData()
    {
        string jsonstr = "{'MoneyPacksData':[{'id':0,'promotion':3,'economy':{'destinationType':2,'currency':5150,'goodKey':'coinpack0000v00','sourceType':4,'price':1000}},{'id':1,'promotion':4,'economy':{'destinationType':2,'currency':15600,'goodKey':'coinpack0001v00','sourceType':4,'price':2000}},{'id':2,'promotion':5,'economy':{'destinationType':2,'currency':47250,'goodKey':'coinpack0002v00','sourceType':4,'price':5000}},{'id':3,'promotion':6,'economy':{'destinationType':2,'currency':106000,'goodKey':'coinpack0003v00','sourceType':4,'price':10000}},{'id':4,'promotion':7,'economy':{'destinationType':2,'currency':267500,'goodKey':'coinpack0004v00','sourceType':4,'price':20000}},{'id':5,'promotion':10,'economy':{'destinationType':2,'currency':770000,'goodKey':'coinpack0005v00','sourceType':4,'price':50000}}],'MedalsPacksData':[{'id':0,'promotion':0,'economy':{'destinationType':3,'currency':100,'goodKey':'medalpack0000v00','sourceType':4,'price':1000}},{'id':1,'promotion':0,'economy':{'destinationType':3,'currency':220,'goodKey':'medalpack0001v00','sourceType':4,'price':2000}},{'id':2,'promotion':0,'economy':{'destinationType':3,'currency':550,'goodKey':'medalpack0002v00','sourceType':4,'price':5000}},{'id':3,'promotion':0,'economy':{'destinationType':3,'currency':1100,'goodKey':'medalpack0003v00','sourceType':4,'price':10000}},{'id':4,'promotion':0,'economy':{'destinationType':3,'currency':2500,'goodKey':'medalpack0004v00','sourceType':4,'price':20000}}]}";
        PublicManager.Instance.BanksData = Newtonsoft.Json.JsonConvert.DeserializeObject<BankData>(jsonstr);
    }
}

/// <summary>
/// Test-mode values that the market getters and the login path use when PublicManager's testmode is
/// set.
/// </summary>
public static class TestPhone
{
    /// <summary>
    /// Logs in with the typed number and the fixed Pass. The callback ignores status and code, so
    /// the forced update check runs even if the login fails.
    /// </summary>
    public static void VelroraKitLoginForce()
    {
        Singleton<VelroraKit>.Instance.Login(IntegratedLogin.Instance.LoginPanel.Input.text, Pass,
            (bool status, UserModel response, string message, int code) =>
            {
                PublicManager.Instance.AfterUpdateCheck(GetEventType.Forced);
            }, true);
    }

    public readonly static string phoneNumber = "09000000000";
    public readonly static string Pass = "TEST_PASSWORD_PLACEHOLDER";
    /// <summary>
    /// These are the addresses that GetUrl, CoreBaseUrl and PanelUrl return when testmode is on.
    /// </summary>
    public readonly static string TsetrURL = "http://betacore.gameserver.example/";
    public readonly static string CoreBaseUrl_test = "http://betacore.gameserver.example/api/standalone/";
    public readonly static string PanelUrl_test = "http://betapanel.gameserver.example/";
}
