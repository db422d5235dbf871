/*
 * Supplies the GOOGLEPLAY variant of the Market hooks: it answers the base URL and market name,
 * returns empty strings for folder and FCM topic, and writes into PublicManager and the UI
 * singletons when callers invoke its overrides. Subscription checks always succeed here. The
 * subscription and bank catalogs are parsed from JSON literals held inside the class. Init
 * triggers the inherited Firebase setup and then the Tapstream and OneSignal setup, in that order.
 */
using UnityEngine;
using System;
using TordeLix;
using Newtonsoft.Json;

/// <summary>
/// GOOGLEPLAY market.
/// </summary>
public class GOOGLEPLAYMarket : Market
{

    #region Methods

    /// <summary>
    /// Picks the server base URL. With no PublicManager instance it falls back to CofeBazzarURL, so
    /// the URL can be read without a null reference. Otherwise testmode chooses TestPhone.TsetrURL
    /// over CofeBazzarURL.
    /// </summary>
    public override string GetUrl()
    {
        if (PublicManager.Instance == null)
        {
            return CofeBazzarURL;
        }
        return (PublicManager.Instance.testmode) ? TestPhone.TsetrURL : CofeBazzarURL;
    }
    #endregion
    #region override_parameters

    public override MarketName _MarketName
    {
        get
        {
            return MarketName.GOOGLEPLAY;
        }
    }

    /// <summary>
    /// Evaluated through GetUrl on each read, so switching testmode changes what later reads
    /// return.
    /// </summary>
    public override string CurrentBaseURL
    {
        get
        {
            return GetUrl();
        }
    }

    public override string folder
    {
        get
        {
            return String.Empty;
        }
    }

    public override string FCMTopic
    {
        get
        {
            return String.Empty;
        }
    }



    #endregion
    #region override_methods

    public override void LeaderBoardController_GGetClubsLeaderBoardCallback(EventResponseBase soccerEvent)
    {

    }

    public override void GoForUpdate()
    {
        _MarketName = MarketName.GOOGLEPLAY;
    }

    /// <summary>
    /// Copies the four ids from extra.mergedUserLeaderboardId into the club-side fields.
    /// soccerEvent, its extra and that nested object must all be non-null, or a
    /// NullReferenceException is thrown.
    /// </summary>
    public override void SetMergedClubLeaderBoardId(EventResponseBase soccerEvent)
    {
        jaamBartarClubId = soccerEvent.extra.mergedUserLeaderboardId.jammBartarId;
        leagueBartarClubId = soccerEvent.extra.mergedUserLeaderboardId.leagueBartarId;
        soccerChampionClubId = soccerEvent.extra.mergedUserLeaderboardId.soccerChampionId;
        leageBartarMTNClubId = soccerEvent.extra.mergedUserLeaderboardId.leagueBartarMTNId;
    }

    /// <summary>
    /// Reads the same nested object as SetMergedClubLeaderBoardId but writes the user-side fields,
    /// and has the same non-null requirement.
    /// </summary>
    public override void SetMergedUserLeaderBoardId(EventResponseBase soccerEvent)
    {
        jaamBartarUserId = soccerEvent.extra.mergedUserLeaderboardId.jammBartarId;
        leagueBartarUserId = soccerEvent.extra.mergedUserLeaderboardId.leagueBartarId;
        soccerChampionUserId = soccerEvent.extra.mergedUserLeaderboardId.soccerChampionId;
        leageBartarMTNUserId = soccerEvent.extra.mergedUserLeaderboardId.leagueBartarMTNId;
    }

    public override void UnSubscribe()
    {
        Debug.LogError("UnSubscribe not implemented @ googleplay market");
    }

    public override void cancelPackage()
    {

    }

    public override void ChangeNickName()
    {
    }

    public override void Playerscontroller_start(int i)
    {
    }

    /// <summary>
    /// Plays the pop-up sound and opens the prompt. It then makes the subscribe button clickable
    /// again: both the UIButton and the BoxCollider are re-enabled, since NGUI needs the collider
    /// to receive touches. The button is snapped to the Normal state immediately.
    /// </summary>
    public override void PromptContorller_Show()
    {
        AudioManager.instance.onPopUpSournd();
        PromptContorller.Instance.Activator.Play(true);
        PromptContorller.Instance.SubscribeButton.GetComponent<UIButton>().enabled = true;
        PromptContorller.Instance.SubscribeButton.GetComponent<BoxCollider>().enabled = true;
        PromptContorller.Instance.SubscribeButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
    }

    public override void SimpleContorller_OnEnable()
    {
    }

    public override void SimpleContorller_SetLoginButton()
    {
    }

    public override void SimpleContorller_GetHourlyGift()
    {
    }

    public override void SMSReader_MessageReceived(string code, UIInput codeBox)
    {
    }

    public override void SubscriptionTutorialManager_start()
    {
    }

    /// <summary>
    /// Makes the two bank buttons inert by turning their colliders off, so they receive no clicks.
    /// Their state is set to Normal with a non-instant transition while the UIButton components are
    /// still enabled. Only after that are the UIButton components disabled.
    /// </summary>
    public override void SimpleContorller_ActiveMenuOnlineButtons()
    {
        SimpleContorller.Instance.BankMedalButton.GetComponent<BoxCollider>().enabled = false;
        SimpleContorller.Instance.BankMedalButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, false);
        SimpleContorller.Instance.BankMoneyButton.GetComponent<BoxCollider>().enabled = false;
        SimpleContorller.Instance.BankMoneyButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, false);

        SimpleContorller.Instance.BankMoneyButton.GetComponent<UIButton>().enabled = false;
        SimpleContorller.Instance.BankMedalButton.GetComponent<UIButton>().enabled = false;
    }

    public override void ShowActivationCodePage()
    {
    }

    /// <summary>
    /// Invokes the callback synchronously with true, so every subscription check passes on this
    /// market and the caller continues within the same call.
    /// </summary>
    public override void PublicManager_CheckSubscription(Action<bool> callback)
    {
        callback(true);
    }

    public override void Init()
    {
        Debug.Log("Init");
        FirebaseInit();
        TapstreamOnesignalInit();
    }

    /// <summary>
    /// Activates the login page before enabling its alpha and position tweens, because components
    /// on an inactive object do not update.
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
    /// Guests go through VerifyGuest with the activation code first, then the username, and get
    /// UpgradeCallback. Other users go through Login with the username first, then the code, and
    /// get LoginCallback. Only the Login path shows the loading panel.
    /// </summary>
    public override void Sub_VerifyCode()
    {
        if (LoginAgentController.Instance.IsGuest)
        {
            Singleton<VelroraKit>.Instance.VerifyGuest(LoginAgentController.Instance.ActivationCode.value,
                            LoginAgentController.Instance.username,
                            LoginAgentController.Instance.UpgradeCallback, true, true);
        }
        else
        {
            LoaingPanel.Instance.ShowLoading();
            Singleton<VelroraKit>.Instance.Login(LoginAgentController.Instance.username,
                                LoginAgentController.Instance.ActivationCode.value,
                                LoginAgentController.Instance.LoginCallback, true, true);
        }
    }

    /// <summary>
    /// Parses an inline JSON array with single-quoted keys, which Json.NET accepts. The four
    /// resulting entries replace PublicManager.Instance.SubscriptionData, so PublicManager.Instance
    /// must already exist.
    /// </summary>
    public override void LoadSubscriptionData()
    {
        string localFileData =
            "[{'name':'Monthly Subscription','Id':0,'Economy':{'goodKey':'com.fenvevan.leaguebartar','sourceType':4,'destinationType':2,'price':0}},{'name':'Hourly Gift','Id':1,'Economy':{'goodKey':'hourlygift000v00','sourceType':2,'destinationType':2,'price':0}},{'name':'Video Coin','Id':2,'Economy':{'goodKey':'videoreward00v00','sourceType':2,'destinationType':2,'price':0}},{'name':'Video Medal','Id':3,'Economy':{'goodKey':'videoreward01v00','sourceType':3,'destinationType':3,'price':0}}]";
        PublicManager.Instance.SubscriptionData = JsonConvert.DeserializeObject<System.Collections.Generic.List<SubscriptionData>>(localFileData);
    }

    /// <summary>
    /// Same pattern for the bank. The JSON object holds MoneyPacksData with six coin packs and
    /// MedalsPacksData with five medal packs. It is parsed into a BankData that replaces
    /// PublicManager.Instance.BanksData.
    /// </summary>
    public override void LoadBankData()
    {
        string localFileData =
            "{'MoneyPacksData':[{'id':0,'promotion':3,'economy':{'destinationType':2,'currency':5150,'goodKey':'coinpack0000v00','sourceType':4,'price':1000}},{'id':1,'promotion':4,'economy':{'destinationType':2,'currency':15600,'goodKey':'coinpack0001v00','sourceType':4,'price':2000}},{'id':2,'promotion':5,'economy':{'destinationType':2,'currency':47250,'goodKey':'coinpack0002v00','sourceType':4,'price':5000}},{'id':3,'promotion':6,'economy':{'destinationType':2,'currency':106000,'goodKey':'coinpack0003v00','sourceType':4,'price':10000}},{'id':4,'promotion':7,'economy':{'destinationType':2,'currency':267500,'goodKey':'coinpack0004v00','sourceType':4,'price':20000}},{'id':5,'promotion':10,'economy':{'destinationType':2,'currency':770000,'goodKey':'coinpack0005v00','sourceType':4,'price':50000}}],'MedalsPacksData':[{'id':0,'promotion':0,'economy':{'destinationType':3,'currency':100,'goodKey':'medalpack0000v00','sourceType':4,'price':1000}},{'id':1,'promotion':0,'economy':{'destinationType':3,'currency':220,'goodKey':'medalpack0001v00','sourceType':4,'price':2000}},{'id':2,'promotion':0,'economy':{'destinationType':3,'currency':550,'goodKey':'medalpack0002v00','sourceType':4,'price':5000}},{'id':3,'promotion':0,'economy':{'destinationType':3,'currency':1100,'goodKey':'medalpack0003v00','sourceType':4,'price':10000}},{'id':4,'promotion':0,'economy':{'destinationType':3,'currency':2500,'goodKey':'medalpack0004v00','sourceType':4,'price':20000}}]}";
        PublicManager.Instance.BanksData = JsonConvert.DeserializeObject<BankData>(localFileData);
    }
    #endregion
}
