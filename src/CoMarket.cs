/*
 * Picks one store-specific setup for the game and routes store-dependent behaviour through it. The
 * abstract Market keeps a static current instance. CreateMarket builds it from the market stored
 * in PlayerPrefs, or from CAFEBAZAAR when none is stored, and it is also built lazily on the first
 * read of mymarket. Each subclass supplies its own server URLs, leaderboard ids, login and
 * subscription flows and UI changes, and the game calls hooks named after the calling class and
 * event. cafeBazaarMarket implements every hook, logs in by SMS code through VelroraKit and loads
 * its shop and subscription catalogues from inline JSON.
 */
using UnityEngine;
using TordeLix;
using Soomla.Levelup;
using UnityEngine.SceneManagement;
using com.soomla.profile;
using System.Collections.Generic;
using Newtonsoft.Json;
using DG.Tweening;
using System;
using UnityEngine.Advertisements;
using System.Linq;



/// <summary>
/// Base of the store variants. It holds the per-store URL constants and leaderboard ids that
/// subclasses read, the static current instance, and default bodies for hooks a store may leave
/// alone. Each concrete store must supply every abstract member.
/// </summary>
public abstract class Market
{
    /// <summary>
    /// Backing field for mymarket, shared by every caller through the static property. CreateMarket
    /// or the mymarket setter assigns it.
    /// </summary>
    protected static Market _mymarket;
    public  readonly string PackageName = "com.fenvevan.soccerchampion";
     protected  readonly string leagueBartarURL = "http://core.portal-one.example/";
     protected  readonly string hamrahJaamURL = "http://mtncore.portal-one.example/";
     protected  readonly string jaamBartarURL = "http://core.portal-two.example/";
     protected  readonly string CofeBazzarURL = "http://core.portal-three.example/";

   
    //Hamrah Aval
    protected readonly string PredictionBaseUrl_HamrahAval = "http://predictioncore.vendor-one.example/api/";
    protected readonly string CoreBaseUrl_HamrahAval = "http://core.portal-one.example/api/standalone/";
     protected readonly string PanelUrl_HamrahAval = "http://panel.portal-one.example/";

    //HAMRAH Jaam
    protected readonly string PredictionBaseUrl_HAMRAHJAAM = "http://predictioncore.vendor-one.example/api/";
    protected readonly string CoreBaseUrl_HAMRAHJAAM = "http://mtncore.portal-one.example/api/standalone/";
     protected readonly string PanelUrl_HAMRAHJAAM = "http://mtnpanel.portal-one.example/";

    //cafe bazaar
    protected readonly string PredictionBaseUrl_CAFEBAZAAR = "http://predictionenginecore.vendor-two.example/api/";
    protected readonly string CoreBaseUrl_CAFEBAZAAR = "http://core.portal-three.example/api/standalone/";
     protected readonly string PanelUrl_CAFEBAZAAR = "http://panel.portal-three.example/";


    //Torvevan
    protected readonly string PredictionBaseUrl_Torvevan = "http://predictioncore.vendor-one.example/api/";
    protected readonly string CoreBaseUrl_Torvevan = "http://core.portal-two.example/api/standalone/";
     protected readonly string PanelUrl_Torvevan = "http://panel.portal-two.example/";



    /// <summary>
    /// CreateMarket sets this true only after Init has run with DoInit. A market built with DoInit
    /// false keeps false.
    /// </summary>
    public bool isInit=false;
    /// <summary>
    /// Static, so it survives a market switch. UpdateFcm_token reads it and does nothing while it
    /// is null or empty.
    /// </summary>
    public static string fcm_token;

    /// <summary>
    /// Per-portal leaderboard ids for the player, filled by SetMergedUserLeaderBoardId from an
    /// event response. They stay 0 until that runs.
    /// </summary>
    public int jaamBartarUserId;
    public int leagueBartarUserId;
    public int soccerChampionUserId;
    public int leageBartarMTNUserId;

    /// <summary>
    /// Matching ids for the club leaderboards, filled by SetMergedClubLeaderBoardId.
    /// </summary>
    public int jaamBartarClubId;
    public int leagueBartarClubId;
    public int soccerChampionClubId;
    public int leageBartarMTNClubId;

    public static Market mymarket
    {
        // Lazy creation: the first read with no market calls CreateMarket(false). That still runs
        // Init when PlayerPrefs holds a stored market, because that branch passes true.
        get
        {
            if (_mymarket == null)
                CreateMarket(false);
            return _mymarket;
        }
        set
        {
            _mymarket = value;
        }
    }

    public virtual void MonolyticsInitializ(GameObject obj)
    {

    }

    public abstract string channelName { get; set; }

    public abstract MarketName _MarketName { get; set; }


    public abstract MarketName Onesignalmarket { get; }

    public abstract string GetUrl();
    public abstract string CurrentBaseURL { get; set; }
    public abstract string newsFetchURL { get; set; }
    public abstract string localizationUrl { get; set; }
    public abstract string OneSignalAppId { get; }

    public abstract string PredictionBaseUrl
    {
        get;
    }
    public abstract string CoreBaseUrl
    {
        get;
    }
    public abstract string PanelUrl
    {
        get;
    }


    public abstract string folder { get; }
    public abstract string FCMTopic { get; }
    public string GetChannelname()
    {
        channelName += "_O_9704_01";
       return channelName;
    }
    public abstract void SetMergedUserLeaderBoardId(EventResponseBase soccerEvent);
    public abstract void SetMergedClubLeaderBoardId(EventResponseBase soccerEvent);
    public abstract void LeaderBoardController_GGetClubsLeaderBoardCallback(EventResponseBase soccerEvent);

    /// <summary>
    /// Maps Localization.language to a two-letter code; for example "Russian" gives "ru". Any other
    /// name logs an error and returns an empty string, so newsFetchURL then builds a name with
    /// nothing between "news_" and ".zip".
    /// </summary>
    public string GetCurrentLanguage()
    {
        string ForeignLanguageCode = string.Empty;
        switch (Localization.language)
        {
            case "Farsi":
                {
                    ForeignLanguageCode = "fa";
                    break;
                }
            case "English":
                {
                    ForeignLanguageCode = "en";
                    break;
                }
            case "Russian":
                {
                    ForeignLanguageCode = "ru";
                    break;
                }
            default:
                {
                    Debug.LogError("GetCurrentLanguage no language detected");
                    break;
                }
        }
        return ForeignLanguageCode;
    }


    public virtual void GetInGameData34Zip()
    {
    }


    public virtual void set_HamrahRegisterAdvertise(UILabel HamrahRegisterAdvertise, UIPlayTween verifyBackButton, GameObject HamrahLogin)
    {
    }
    /// <summary>
    /// Default login entry: hides loading, plays the login panel tween, hides the loading canvas if
    /// one is set, and flags ShowHomPage. cafeBazaarMarket gets the combined LoginRegisterUI and
    /// other stores get the separate LoginPage. The activation page is hidden in both cases.
    /// </summary>
    public virtual void showLoginRegester()
    {
        LoaingPanel.Instance.HideLoading();
        LoginAgentController.Instance.LoginRegisterPanel.Play(true);
        if (LoginAgentController.Instance.LoadingCanvas)
            LoginAgentController.Instance.LoadingCanvas.SetActive(false);

        LoginAgentController.Instance.ShowHomPage = true;


        if (mymarket is cafeBazaarMarket)
        {
            LoginAgentController.Instance.LoginRegisterUI.SetActive(true);
            LoginAgentController.Instance.LoginPage.SetActive(false);
        }
        else
        {
            LoginAgentController.Instance.LoginRegisterUI.SetActive(false);
            LoginAgentController.Instance.LoginPage.SetActive(true);
        }
        LoginAgentController.Instance.ActivationPage.SetActive(false);
    }
    public abstract void GoForUpdate();
    public abstract void ShowRegisterInMenu();
    public abstract void ShowRegisterInStart();
    public abstract void ResendActiveCode();
    public abstract void Sub_VerifyCode();
    public abstract void LoadSubscriptionData();
    public abstract void LoadBankData();
    public abstract void UnSubscribe();
    public abstract void cancelPackage();


    public abstract  void ChangeNickName();


    /// <summary>
    /// Returns the first ProfileController found in the scene. More than one only logs an error.
    /// With none, the [0] index throws, so a ProfileController must exist before ChangeNickName's
    /// send path reaches this.
    /// </summary>
    public ProfileController FindProfileController()
    {
        ProfileController[] ProfileControllers = UnityEngine.Object.FindObjectsOfType<ProfileController>();
        if (ProfileControllers.Length > 1)
            Debug.LogError("ther is more than 1 ProfileController in scene");

        return ProfileControllers[0];
    }
    /// <summary>
    /// Same lookup for SubscriptionTutorialManager, with the same need for at least one instance in
    /// the scene.
    /// </summary>
    public SubscriptionTutorialManager FindSubscriptionTutorialManager()
    {
        SubscriptionTutorialManager[] ProfileControllers = UnityEngine.Object.FindObjectsOfType<SubscriptionTutorialManager>();
        if (ProfileControllers.Length > 1)
            Debug.LogError("ther is more than 1 SubscriptionTutorialManager in scene");

        return ProfileControllers[0];
    }
    public abstract void Playerscontroller_start(int i);

    /// <summary>
    /// Default welcome: asks a yes/no registration question and opens registration only on yes.
    /// </summary>
    public virtual void LoginAgentController_ShowEventWelcome()
    {
        DialogBoxUI.Show(
                    Localization.Get("RegisterSubscriptionCheck"),
                   DialogBoxButton.YesNo, (bool stat) =>
                   {
                       if (stat)
                           PromptContorller.Instance.ShowRegister();

                   });

    }
    public virtual void LoginAgentController_ShowEventWelcome2()
    {
        // The subscription question is skipped while the prompt's GameObject is already active, so
        // a second prompt does not open over it.
        if (!PromptContorller.Instance.gameObject.activeSelf)
        {
            DialogBoxUI.Show(
                        Localization.Get("SubscribeCheck"),
                       DialogBoxButton.YesNo, (bool stat) =>
                       {
                           if (stat)
                               PromptContorller.Instance.ShowSubscription();

                       });
        }
    }

    public abstract void PromptContorller_Show();

    public virtual void MatchRow_PlayMatch(MatchData Data)
    {
    }

    public abstract void GetPackageListCallBack(Package Pkg);
    public abstract void SubsctibePackageCallback(Package Pkg);

    public abstract void SetThisLastPanel_OnEnable(bool ShowWellcome);
    public abstract void SimpleContorller_OnEnable();
    public abstract void SimpleContorller_SetLoginButton();
    public abstract void SimpleContorller_GetHourlyGift();
    public abstract string GetRoomName(int id);
    public virtual void PromptContorller_SubscriptionOk()
    {
        PromptContorller.Instance.Sub_GetPackageList();
    }


    public virtual void StoreEventHandler_onSoomlaStoreInitialized()
    {
    }


    /// <summary>
    /// The default shows the key2 text and ignores the answer. key1 and Etype go unused here;
    /// cafeBazaarMarket's override uses them.
    /// </summary>
    public virtual void StoreEventHandler_checkPaidTemp(string key1,string key2, DialogBoxButton type, EconomyType Etype)
    {
       


        DialogBoxUI.Show(
            Localization.Get(key2),
           type, (bool stat) =>
           {
               
           });
       }

    protected virtual void Sub_GetPackageList(System.Action<bool> callback)
    {

    }

    /// <summary>
    /// The default reports a valid subscription by calling back true at once, before returning.
    /// </summary>
    public virtual void PublicManager_CheckSubscription(Action<bool> callback)
    {
        callback(true);

    }

    /// <summary>
    /// Pushes the stored token to VelroraKit. With no token yet it logs and returns, so callers can
    /// invoke it at any time, as CreateMarket does right after Init.
    /// </summary>
    public static void UpdateFcm_token()
    {
        if (string.IsNullOrEmpty(fcm_token))
        {
            Debug.Log("UpdateFcm_toke is called but fcm_token is null or empty");
            return;
        }
        Singleton<VelroraKit>.Instance.UpdateFcmToken(fcm_token);

        Debug.Log("UpdateFcmToken and write to playerprefs  " + fcm_token);
    }

    public abstract string VelroraKit_RequestOTPCode();
    public abstract void SMSReader_MessageReceived(string code ,UIInput codeBox);

    /// <summary>
    /// A stored "market" value wins over the default and is always created with DoInit true. The
    /// DoInit argument therefore only matters when nothing is stored, in which case CAFEBAZAAR is
    /// used.
    /// </summary>
    public static void CreateMarket(bool DoInit)
    {
        if (PlayerPrefs.HasKey("market"))
        {
            Debug.Log("------read market from Playerprefs " + ((MarketName)PlayerPrefs.GetInt("market")).ToString());

            CreateMarket(((MarketName)PlayerPrefs.GetInt("market")), true);
        }
        else
            CreateMarket( MarketName.CAFEBAZAAR, DoInit);

    }
    /// <summary>
    /// Replaces _mymarket with a new instance matching marketname; the checks are separate ifs, so
    /// only the matching one assigns. Bank and subscription catalogues load on every call. Init,
    /// saving the choice to PlayerPrefs, isInit and the FCM push happen only with DoInit, so a
    /// market made with DoInit false is not remembered at the next start.
    /// </summary>
    public static void CreateMarket(MarketName marketname, bool DoInit)
    {
        Debug.Log("-----CreateMarket="+ marketname.ToString()+"  DoInit="+DoInit);
        if (marketname == MarketName.CAFEBAZAAR)
            _mymarket = new cafeBazaarMarket();

        if (marketname == MarketName.Torvevan)
            _mymarket = new TorvevanMarket();


        if (marketname == MarketName.HamrahAval)
            _mymarket = new HamrahAvalMarket();

        if (marketname == MarketName.HamrahJaam)
            _mymarket = new HAMRAHJAAMMarket();


        // Goes through mymarket after _mymarket was set above, so the getter returns the new
        // instance instead of creating another.
        mymarket.LoadBankData();
        mymarket.LoadSubscriptionData();
        
        if (DoInit)
        {
            // Init runs before the choice is saved and before isInit is set, so if Init throws,
            // nothing is persisted.
            mymarket.Init();
            PlayerPrefs.SetInt("market", ((int)marketname));
            _mymarket.isInit = true;

            UpdateFcm_token();
        }
    }

    public abstract void SubscriptionTutorialManager_start();
    public abstract void SimpleContorller_ActiveMenuOnlineButtons();

    public abstract void ShowActivationCodePage();


    /// <summary>
    /// Shared start-up step for Init overrides; it calls AnalyticController.init.
    /// </summary>
    protected void FirebaseInit()
    {
        AnalyticController.init();
    }

    protected void TapstreamOnesignalInit()
    {
        

    }

    public abstract void Init();
    public abstract void LoginProcessWithVelrora();
  

}

/// <summary>
/// Store variant that reports CAFEBAZAAR and uses the "C" prefix for channel and room names. It
/// logs in by SMS code through VelroraKit. CheckSubscription always answers true, and UnSubscribe
/// only logs a warning.
/// </summary>
public class cafeBazaarMarket : Market
{
    public cafeBazaarMarket()
    {
    }
    /// <summary>
    /// Chooses the base URL. With no PublicManager yet it is the fixed store URL; otherwise it is
    /// TestPhone.TsetrURL in test mode, else the same store URL. CurrentBaseURL, newsFetchURL and
    /// localizationUrl all build on this.
    /// </summary>
    public override string GetUrl()
	{
        return PublicManager.Instance==null?CofeBazzarURL: PublicManager.Instance.testmode? TestPhone.TsetrURL:CofeBazzarURL;
    }

    /// <summary>
    /// Setters in this class discard assigned values, so the getter always returns "C".
    /// </summary>
    public override string channelName { get => "C"; set { } }

    public override MarketName _MarketName { get => MarketName.CAFEBAZAAR; set { } }
    public override string CurrentBaseURL { get =>GetUrl(); set { } }

    /// <summary>
    /// Example: with test mode off and English selected, this is the store URL followed by
    /// "news_en.zip".
    /// </summary>
    public override string newsFetchURL { get => GetUrl()+"news_"+GetCurrentLanguage()+".zip"; set { } }
    public override string localizationUrl { get => GetUrl() + "localization.zip"; set { } }

    public override string OneSignalAppId => "YOUR_ONESIGNAL_APP_ID";

    public override string PredictionBaseUrl => PredictionBaseUrl_CAFEBAZAAR;
    /// <summary>
    /// CoreBaseUrl and PanelUrl follow the same test-mode switch as GetUrl, using TestPhone's test
    /// values. PredictionBaseUrl has no test switch.
    /// </summary>
    public override string CoreBaseUrl => PublicManager.Instance==null? CoreBaseUrl_CAFEBAZAAR :PublicManager.Instance.testmode ? TestPhone.CoreBaseUrl_test: CoreBaseUrl_CAFEBAZAAR;
    public override string PanelUrl => PublicManager.Instance == null ? PanelUrl_CAFEBAZAAR : PublicManager.Instance.testmode ? TestPhone.PanelUrl_test : PanelUrl_CAFEBAZAAR;

    public override string folder => "Coffe";

    public override string FCMTopic => "soccerchampions";

    public override MarketName Onesignalmarket => MarketName.CAFEBAZAAR;

    /// <summary>
    /// Picks the prompt for a leaderboard response from guest status and MyClubId, where 0 means no
    /// club. A guest with a club is offered registration. Anyone without a club gets the not-fan
    /// prompt, and OK opens the welcome screen. A registered player with a club sees nothing.
    /// </summary>
    public override void LeaderBoardController_GGetClubsLeaderBoardCallback(EventResponseBase soccerEvent)
    {
        if (LoginAgentController.Instance.IsGuest)
        {
            if (soccerEvent.MyClubId != 0)
            {
                DialogBoxUI.Show(Localization.Get("RegistrationCheck"),
                    DialogBoxButton.YesNo, (bool stat) =>
                    {
                        if (stat)
                            PromptContorller.Instance.RegisterOk();
                    });
            }
            else
            {
                DialogBoxUI.Show(Localization.Get("NotFanLeaderBoardPrompt"),
                 DialogBoxButton.Ok, (bool state) =>
                 {
                     if (state)
                         SimpleContorller.Instance.eventController.eventWelcomePrompt.WelcomeScreenActivator.Play(true);
                 });
            }
        }
        else
        {
            if (soccerEvent.MyClubId == 0)
            {
                DialogBoxUI.Show(Localization.Get("NotFanLeaderBoardPrompt"),
                 DialogBoxButton.Ok, (bool state) =>
                 {
                     if (state)
                         SimpleContorller.Instance.eventController.eventWelcomePrompt.WelcomeScreenActivator.Play(true);
                 });
            }
        }
    }

    public override void GoForUpdate()
    {
        CheckVersion.Instance.BazarGamepageIntent();
    }

    /// <summary>
    /// Resending the code goes through ResetPassword with the stored username, and
    /// ForgotPassCallback receives the result.
    /// </summary>
    public override void ResendActiveCode()
    {
        Singleton<VelroraKit>.Instance.ResetPassword(LoginAgentController.Instance.username, LoginAgentController.Instance.ForgotPassCallback);
    }

    /// <summary>
    /// Three portal ids come from the response's mergedUserLeaderboardId block. This store's own
    /// club id is the first leaderboard of the first fullInfo.Parameters entry, so an empty
    /// Parameters or LeaderBoards list throws here.
    /// </summary>
    public override void SetMergedClubLeaderBoardId(EventResponseBase soccerEvent)
    {
       jaamBartarClubId=soccerEvent.extra.mergedUserLeaderboardId.jammBartarId; 
      leagueBartarClubId=soccerEvent.extra.mergedUserLeaderboardId.leagueBartarId;
       leageBartarMTNClubId=soccerEvent.extra.mergedUserLeaderboardId.leagueBartarMTNId; 
       soccerChampionClubId =soccerEvent.fullInfo.Parameters[0].LeaderBoards[0].Id;
    }

    /// <summary>
    /// User-side counterpart of the club method. The store's own id comes from
    /// fullInfo.SharedParameters instead of Parameters, with the same need for non-empty lists.
    /// </summary>
    public override void SetMergedUserLeaderBoardId(EventResponseBase soccerEvent)
    {
        jaamBartarUserId = soccerEvent.extra.mergedUserLeaderboardId.jammBartarId;
        leagueBartarUserId = soccerEvent.extra.mergedUserLeaderboardId.leagueBartarId;
        leageBartarMTNUserId = soccerEvent.extra.mergedUserLeaderboardId.leagueBartarMTNId;
        soccerChampionUserId = soccerEvent.fullInfo.SharedParameters[0].LeaderBoards[0].Id;
    }

    public override void UnSubscribe()
    {
        Debug.LogWarning("UnSubscribe not implemented for cafebazzar");
    }

    public override void cancelPackage()
    {
    }

    /// <summary>
    /// Guests only see a prompt whose answer is ignored. Registered players type a name; on send,
    /// loading is shown and UpdateProfile gets empty strings for its two other fields.
    /// ProfileController's ChangeNickNameCallback handles the reply, so a ProfileController must be
    /// in the scene.
    /// </summary>
    public override void ChangeNickName()
    {
        if (LoginAgentController.Instance.IsGuest)
        {
            DialogBoxUI.Show(
    Localization.Get("FeatureOpenWithLogin"),
    DialogBoxButton.YesNo, (bool stat) =>
    {

    });
        }
        else
        {
            InputBoxUI.Show(
    Localization.Get("EnterNewNickName"),
   DialogBoxButton.SendReturn, (bool stat, string inputText) =>
   {
       if (stat)
       {
           LoaingPanel.Instance.ShowLoading();
           Singleton<VelroraKit>.Instance.UpdateProfile(inputText,string.Empty,string.Empty,FindProfileController().ChangeNickNameCallback);

       }
       else
       {

       }
   });
        }
    }

    /// <summary>
    /// Swaps the selection marker sprite of player i to CaffeDown. i indexes
    /// PlayersController.Players directly, so it must be a valid index.
    /// </summary>
    public override void Playerscontroller_start(int i)
    {
        PlayersController.Instance.Players[i].GetComponent<ForceTest>().CanSelectObj.GetComponent<SpriteRenderer>().sprite = PlayersController.Instance.CaffeDown;
    }

    /// <summary>
    /// Opens the prompt with a sound and turns on the subscribe button's UIButton, its collider and
    /// its normal state, so it accepts clicks.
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
    }

    public override void SetThisLastPanel_OnEnable(bool ShowWellcome)
    {
        if (ShowWellcome)
            SimpleContorller.Instance.eventController.eventWelcomePrompt.ShowEventWelcome();
    }

    public override void SimpleContorller_OnEnable()
    {
    }

    public override void SimpleContorller_SetLoginButton()
    {
    }

    /// <summary>
    /// Guests get no hourly gift; they are asked to register instead, and yes opens registration in
    /// the menu. Registered players buy the gift at once.
    /// </summary>
    public override void SimpleContorller_GetHourlyGift()
    {
        if (LoginAgentController.Instance.IsGuest)
        {
            DialogBoxUI.Show(
                        Localization.Get("DontGetHourlyForGuest"),
                       DialogBoxButton.YesNo, (bool stat) =>
                       {
                           if (stat)
                               LoginAgentController.Instance.ShowRegisterInMenu();
                       });

        }
        else
        {
            SimpleContorller.Instance.BuyHourlyGift();
        }
    }

    /// <summary>
    /// Example: id 12 gives "C12".
    /// </summary>
    public override string GetRoomName(int id)
    {
        return "C" + id.ToString();
    }

    public override string VelroraKit_RequestOTPCode()
    {
        return ("SoccerChampion");
    }

    public override void SMSReader_MessageReceived(string code, UIInput codeBox)
    {

    }

    /// <summary>
    /// Needs a SubscriptionTutorialManager in the scene, since the finder indexes the first result.
    /// </summary>
    public override void SubscriptionTutorialManager_start()
    {
        FindSubscriptionTutorialManager().imageIndices = null;
    }

    public override void LoginAgentController_ShowEventWelcome()
    {
        DialogBoxUI.Show(Localization.Get("RegistrationCheck"),
                   DialogBoxButton.YesNo, (bool stat) =>
                   {
                       if (stat)
                           PromptContorller.Instance.ShowRegister();
                   });
    }

    public override void LoginAgentController_ShowEventWelcome2()
    {

    }

    /// <summary>
    /// Playing a match here always shows the not-enough-funds dialog, and OK opens the coin bank.
    /// </summary>
    public override void MatchRow_PlayMatch(MatchData Data)
    {
        DialogBoxUI.Show(Localization.Get("NotEnoughFund"),
                    DialogBoxButton.OkCancel, (bool state) =>
                    {
                        if (state)
                        {
                            SimpleContorller.Instance.ShowBank(EconomyType.Coin);
                        }
                    });
    }

    public override void PromptContorller_SubscriptionOk()
    {
    }

    /// <summary>
    /// Enables both bank buttons, then may ask for a rating. It asks only when the upgrade-team
    /// tutorial is complete, RateUs is still 0, and TotalMatch is 6 or 6 plus a multiple of 10. For
    /// example, 6, 16 and 26 ask, but 11 gives 5 and does not. OK stores RateUs=1 so the question
    /// stops; Later leaves it at 0.
    /// </summary>
    public override void SimpleContorller_ActiveMenuOnlineButtons()
    {
        SimpleContorller.Instance.BankMedalButton.GetComponent<BoxCollider>().enabled = true;
        SimpleContorller.Instance.BankMedalButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
        SimpleContorller.Instance.BankMoneyButton.GetComponent<BoxCollider>().enabled = true;
        SimpleContorller.Instance.BankMoneyButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);

        SimpleContorller.Instance.BankMoneyButton.GetComponent<UIButton>().enabled = true;
        SimpleContorller.Instance.BankMedalButton.GetComponent<UIButton>().enabled = true;

        // Find returns null when no tutorial entry has this name, so that entry must exist before
        // this runs.
        if (TextOnlyTutorial.instance.textesList.Find((x) => x.name == "UpgradeTeamButtonTextTutorial").isCompleted)
            if ((PublicManager.Instance.Parameters2.TotalMatch.LocalValue - 6) % 10 == 0 || PublicManager.Instance.Parameters2.TotalMatch.LocalValue == 6)
            {
                if (PlayerPrefs.GetInt("RateUs", 0) == 0)
                {
                    DialogBoxUI.Show(Localization.Get("RateUs"),
                    DialogBoxButton.OkLater, (bool statButton) =>
                    {
                        if (statButton)
                        {
                            PlayerPrefs.SetInt("RateUs", 1);
                            PlayerPrefs.Save();
                            CheckVersion.Instance.BazarRateIntent();
                        }
                    });
                }
            }
    }

    /// <summary>
    /// Unlike the base, shows the key1 text. Yes opens the bank for Etype, and loading is hidden on
    /// either answer.
    /// </summary>
    public override void StoreEventHandler_checkPaidTemp(string key1,string key2, DialogBoxButton type, EconomyType Etype)
    {
        DialogBoxUI.Show(
            Localization.Get(key1),
           type, (bool stat) =>
           {
               if (stat)
                   SimpleContorller.Instance.ShowBank(Etype);

               LoaingPanel.Instance.HideLoading();
           });
    }

    /// <summary>
    /// Retargets GotoActivationPage's first UIPlayTween to LoginPage, then fires its OnClick
    /// through SendMessage. It sets resendTimer to 180 and hands the resend and back buttons to the
    /// activeResend coroutine. Both buttons are disabled here, collider and look, while the
    /// countdown starts.
    /// </summary>
    public override void ShowActivationCodePage()
    {
        LoginAgentController.Instance.GotoActivationPage.GetComponents<UIPlayTween>()[0].tweenTarget = LoginAgentController.Instance.LoginPage;
        LoginAgentController.Instance.ActivationBackButton.SetActive(false);
        LoginAgentController.Instance.GotoActivationPage.SendMessage("OnClick");
        LoginAgentController.Instance.resendTimer = 180;
        LoginAgentController.Instance.StartCoroutine(LoginAgentController.Instance.activeResend(new List<GameObject>() { LoginAgentController.Instance.ActivationResendButton, LoginAgentController.Instance.ActivationBackButton }, LoginAgentController.Instance.ActivationResendCountDown));
        LoginAgentController.Instance.ActivationResendButton.GetComponent<BoxCollider>().enabled = false;
        LoginAgentController.Instance.ActivationResendButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);

        LoginAgentController.Instance.ActivationBackButton.GetComponent<BoxCollider>().enabled = false;
        LoginAgentController.Instance.ActivationBackButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
    }

    public override void PublicManager_CheckSubscription(Action<bool> callback)
    {
        callback(true);
    }

    /// <summary>
    /// Starts analytics and then calls TapstreamOnesignalInit, whose body is empty.
    /// </summary>
    public override void Init()
    {
        Debug.Log("------cafebazaar Init");

        FirebaseInit();
        TapstreamOnesignalInit();
    }

    public override void LoginProcessWithVelrora()
    {
        // The guest path hides this loading in GuestUpgradeCallback; the register path leaves it
        // to RegisterTorvevanCallback.
        LoaingPanel.Instance.ShowLoading(); 
        LoginAgentController.Instance.username = IntegratedLogin.Instance.LoginPanel.Input.value;
        // This branches on IsGuest: registered users register fresh, while guests are upgraded in
        // place. Each call sends a random password of its own, as logins go by SMS code, and the
        // display name "Guest".
        if (!LoginAgentController.Instance.IsGuest)
            Singleton<VelroraKit>.Instance.Register(IntegratedLogin.Instance.LoginPanel.Input.value, Guid.NewGuid().ToString("N"), "Guest", LoginAgentController.Instance.RegisterTorvevanCallback);
        else
            Singleton<VelroraKit>.Instance.UpgradeGuest(IntegratedLogin.Instance.LoginPanel.Input.value, Guid.NewGuid().ToString("N"), "Guest", GuestUpgradeCallback);

    }

    /// <summary>
    /// Hides loading first on either result. On success it stores the phone input as username
    /// again, hides the login panel and opens the code page. On failure it shows the server's error
    /// text.
    /// </summary>
    void GuestUpgradeCallback(bool status, string response, string error_message, int code)
    {
      LoaingPanel.Instance.HideLoading();
        if (status)
        {
             LoginAgentController.Instance.username = IntegratedLogin.Instance.LoginPanel.Input.value;
            IntegratedLogin.Hide();

            ShowActivationCodePage();
        }
        else
        {
            DialogBoxUI.Show(error_message, DialogBoxButton.Ok);
        }
    }


    /// <summary>
    /// Turns on LoginPage and enables its alpha and position tweens so the page animates in.
    /// </summary>
    public override void ShowRegisterInMenu()
    {
            LoginAgentController.Instance.LoginPage.SetActive(true);
            LoginAgentController.Instance.LoginPage.GetComponent<TweenAlpha>().enabled = true;
            LoginAgentController.Instance.LoginPage.GetComponent<TweenPosition>().enabled = true;
    }

    public override void ShowRegisterInStart()
    {
        Debug.Log("ShowRegisterInStart*******");
        LoginAgentController.Instance.LoginRegisterUI.SetActive(true);
    }

    /// <summary>
    /// Guests confirm with VerifyGuest and no loading panel. Other users get loading and a branch
    /// on registerCode: 200 goes to Verify, and any other value goes to Login, with the typed code
    /// in the password position.
    /// </summary>
    public override void Sub_VerifyCode()
    {
        if (LoginAgentController.Instance.IsGuest)
        {
            Singleton<VelroraKit>.Instance.VerifyGuest(LoginAgentController.Instance.ActivationCode.value, LoginAgentController.Instance.username, LoginAgentController.Instance.UpgradeCallback);
        }
        else
        {
            LoaingPanel.Instance.ShowLoading();

            if (LoginAgentController.Instance.registerCode == 200)
                Singleton<VelroraKit>.Instance.Verify(LoginAgentController.Instance.ActivationCode.value, LoginAgentController.Instance.username, LoginAgentController.Instance.LoginCallback);
            else
                Singleton<VelroraKit>.Instance.Login(LoginAgentController.Instance.username, LoginAgentController.Instance.ActivationCode.value, LoginAgentController.Instance.LoginCallback);
        }
    }

    /// <summary>
    /// Parses four entries with ids 0 to 3, each priced 0, into PublicManager.SubscriptionData. The
    /// single-quoted JSON works because Json.NET accepts single quotes.
    /// </summary>
    public override void LoadSubscriptionData()
    {
        string jsonstring = "[{'name':'Monthly Subscription','Id':0,'Economy':{'goodKey':'com.fenvevan.leaguebartar','sourceType':4,'destinationType':2,'price':0}},{'name':'Hourly Gift','Id':1,'Economy':{'goodKey':'hourlygift000v00','sourceType':2,'destinationType':2,'price':0}},{'name':'Video Coin','Id':2,'Economy':{'goodKey':'videoreward00v00','sourceType':2,'destinationType':2,'price':0}},{'name':'Video Medal','Id':3,'Economy':{'goodKey':'videoreward01v00','sourceType':3,'destinationType':3,'price':0}}]";
        PublicManager.Instance.SubscriptionData = JsonConvert.DeserializeObject<List<SubscriptionData>>(jsonstring);
    }

    /// <summary>
    /// Builds coin packs with ids 0 to 5 and medal packs with ids 0 to 4. For example, coin pack 0
    /// gives 5150 for price 1000 with promotion 3, and medal pack 0 gives 100 for price 1000.
    /// CreateMarket rebuilds this data on every call.
    /// </summary>
    public override void LoadBankData()
    {
        string json = "{'MoneyPacksData':[{'id':0,'promotion':3,'economy':{'destinationType':2,'currency':5150,'goodKey':'coinpack0000v00','sourceType':4,'price':1000}},{'id':1,'promotion':4,'economy':{'destinationType':2,'currency':15600,'goodKey':'coinpack0001v00','sourceType':4,'price':2000}},{'id':2,'promotion':5,'economy':{'destinationType':2,'currency':47250,'goodKey':'coinpack0002v00','sourceType':4,'price':5000}},{'id':3,'promotion':6,'economy':{'destinationType':2,'currency':106000,'goodKey':'coinpack0003v00','sourceType':4,'price':10000}},{'id':4,'promotion':7,'economy':{'destinationType':2,'currency':267500,'goodKey':'coinpack0004v00','sourceType':4,'price':20000}},{'id':5,'promotion':10,'economy':{'destinationType':2,'currency':770000,'goodKey':'coinpack0005v00','sourceType':4,'price':50000}}],'MedalsPacksData':[{'id':0,'promotion':0,'economy':{'destinationType':3,'currency':100,'goodKey':'medalpack0000v00','sourceType':4,'price':1000}},{'id':1,'promotion':0,'economy':{'destinationType':3,'currency':220,'goodKey':'medalpack0001v00','sourceType':4,'price':2000}},{'id':2,'promotion':0,'economy':{'destinationType':3,'currency':550,'goodKey':'medalpack0002v00','sourceType':4,'price':5000}},{'id':3,'promotion':0,'economy':{'destinationType':3,'currency':1100,'goodKey':'medalpack0003v00','sourceType':4,'price':10000}},{'id':4,'promotion':0,'economy':{'destinationType':3,'currency':2500,'goodKey':'medalpack0004v00','sourceType':4,'price':20000}}]}";
        PublicManager.Instance.BanksData = JsonConvert.DeserializeObject<BankData>(json);
    }
}


/// <summary>
/// Inherits all of cafeBazaarMarket's behaviour, including its URLs and "C" prefix, and changes
/// only _MarketName, which reports HamrahJaam. CreateMarket has no branch that builds it.
/// </summary>
public class  steammarket:cafeBazaarMarket
{
    public steammarket()
    {

    }
    public override MarketName _MarketName { get => MarketName.HamrahJaam; set { } }
}
