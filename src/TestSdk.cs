/*
 * A Unity test console for the VelroraKit SDK singleton. Sidebar handlers swap the visible panel
 * through MakeItActive. Most Sub_ handlers read InputField text, call one SDK method with a named
 * callback, and pass a trailing true. The callbacks mostly log the status, the error message and
 * parts of the response. Some state is shared across calls: GetPackageListCallBack fills Pkg,
 * which the subscribe and cancel handlers use. GetOnlineCloudDataCallback writes NewData, which
 * Sub_UpdateOnlineCloudData reads back. GetFriendListCallback prefills the friend-action fields,
 * so a list fetch sets the target of the next friend action.
 */
using System;
using TordeLix;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Photon;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

/// <summary>
/// Its public fields are not set anywhere in this class, so they rely on Unity's serialized scene
/// references; an unassigned field throws when a handler reads its text.
/// </summary>
public class TestSdk : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the instance that woke most recently; if several instances exist, the last
    /// to wake replaces the earlier ones.
    /// </summary>
    public static TestSdk Manager;

    /// <summary>
    /// When checked in the scene, Awake wipes every PlayerPrefs key before it logs the
    /// authentication state.
    /// </summary>
    public bool DeletePrefs;

    public Toggle IsOldData;
    /// <summary>
    /// Read by Sub_Register; EmailOrPhone is also the address that Sub_Verify and
    /// Sub_ReSendVerifyRegister send, so the three steps must use the same value.
    /// </summary>
    public InputField UserName;
    public InputField Pass;
    public InputField EmailOrPhone;

    public InputField LoginPass;
    public InputField LoginEmail;

    public InputField LeaderboardId;

    public InputField ParamKey;
    public InputField Value;

    public InputField GuestNickName;

    /// <summary>
    /// These four fields are shared by upgrade, verify and resend. GuestUpgradeEmailOrPhone is sent
    /// by all three calls and ties the steps together.
    /// </summary>
    public InputField GuestUpgradeEmailOrPhone;
    public InputField GuestUpgradeVerifyCode;
    public InputField GuestUpgradeNickName;
    public InputField GuestUpgradePass;

    public InputField VerifyCode;

    public InputField ForgotEmailOrPhone;

    public InputField OldPassword;
    public InputField NewPassword;
    public InputField NewNickName;

    public InputField SubscribleVerifyCode;

    public InputField FindFriendQuery;
    /// <summary>
    /// This field and the three below it marked by the list callback (FriendUserId, BlockUserId,
    /// AnswerFriendReqUserId) are overwritten with the last user of any fetched friend, request,
    /// block or search list.
    /// </summary>
    public InputField FriendReqUserName;
    public InputField AnswerFriendReqUserId;
    public Toggle AnswerFriendReqState;
    /// <summary>
    /// Read by both Sub_BlockUser and Sub_UnfriendUser and parsed with int.Parse, so non-numeric
    /// text throws FormatException before any request.
    /// </summary>
    public InputField BlockUserId;

    /// <summary>
    /// The key is shared by get, increment and replace; only increment and replace read SourceValue
    /// and SourceLog.
    /// </summary>
    public InputField SourceKey;
    public InputField SourceValue;
    public InputField SourceLog;
    public InputField PushReciverUserId;

    public InputField GoodKey;

    /// <summary>
    /// These six fields feed Sub_SendInAppLog. PurPriceCur and PurCurrency go through int.Parse,
    /// the others are sent as raw text.
    /// </summary>
    public InputField PurUserId;
    public InputField PurItemId;
    public InputField PurPriceCur;
    public InputField PurCurrency;
    public InputField PurOrderId;
    public InputField PurToken;

    public InputField FriendUserId;

    public InputField GetDataId;
   
    public InputField JoinEventId;

    public InputField EventMatchTakePartId;

    public InputField GetEventId;

    /// <summary>
    /// Holds player data as JSON text. It is the source for Sub_UpdateOnlineCloudData and is
    /// overwritten by GetOnlineCloudDataCallback, which allows a fetch, edit and upload cycle.
    /// </summary>
    public InputField NewData;

    /// <summary>
    /// Panels toggled by the Side_ handlers, one per SDK feature group.
    /// </summary>
    public GameObject RegisterLoginPanel;
    public GameObject GuestLoginPanel;
    public GameObject ProfilePanel;
    public GameObject LeaderboardPanel;
    public GameObject PostScorePanel;
    public GameObject SubsctibePanel;
    public GameObject UpdateProfilePanel;
    public GameObject FriendListPanel;
    public GameObject SourcePanel;
    public GameObject PushNotificationPanel;
    public GameObject GoodPanel;
    public GameObject PhotonPanel;
    public GameObject InvitePanel;
    public GameObject Event;

    /// <summary>
    /// The only panel MakeItActive knows to hide. It is null until the first sidebar click, so
    /// panels already active in the scene are not hidden by that first call.
    /// </summary>
    private GameObject ActiveMenu;

    private int m_LastPhotonACKTime;
    private double m_LastPhotonACKTimeReceived;

    /// <summary>
    /// Null until GetPackageListCallBack stores the first package of a fetched list. Subscribe and
    /// cancel use whatever package is stored last.
    /// </summary>
    private Package Pkg;


    /// <summary>
    /// Marked serializable so that Unity's JsonUtility, which only writes public fields of
    /// [Serializable] classes, can turn instances into JSON.
    /// </summary>
    [System.Serializable]
    public class PlayerTeamDataOld
    {
        public int id;
        public int aimMin;
        public int aimLevel;
        public int timeMin;
        public int timeLevel;
        public int forceMin;
        public int forceLevel;
        public int dominanceLevel;
        public int popularityParameter;
        public int totalWin;
        public int totalMatch;
        public UpgradableFeature<TeamClass, Economy> upgradableItems;
    }

    /// <summary>
    /// A serializable player-data shape whose team list uses PlayerTeamDataOld. JsonUtility.ToJson
    /// in GetOnlineCloudDataOldCallback relies on the attribute.
    /// </summary>
    [System.Serializable]
    public class PlayerDataOld
    {
        public List<int> FormationData;
        public List<TestSdk.PlayerTeamDataOld> TeamsData;
        public int SelectedTeam;
        public int SelectedFormation;

        public UserSettings userSetting;
        public int AvatarId;
        public string LevelName;
        public int Level;
        public int[] AchievemetnsData;
        public int CoachId;
        public int CoachMatchesUsed;
        public float SkillPointCounter;
        public int popularityParameter;
        public int TotalCoin;
        public int TotalSkillsWon;
        public int TotalWin;
        public int TotalMatch;
        public int TorWin;
        public int WinCycle;
        public int TotalGoal;
        public int LastMatchState;
        public int LastTimeChecked;
        public bool isTutorialDone;
        public bool isTextTutorialDone;
        public int fanTeamIndex;
        public bool HaveSubscription;

        public int NextTimePrompRegister;
        public int NextTimePromptSubscribe;
    }

    private string oldData = "{\"LevelName\":\"l\",\"Level\":1,\"AvatarId\":0,\"Coin\":1000,\"SkillPoint\":5,\"TotalCoin\":0,\"TotalLevel\":0,\"popularityParameter\":0,\"TotalWin\":0,\"TotalMatch\":0,\"TorWin\":0,\"CoachId\":-1,\"WinCycle\":0,\"TotalGoal\":0,\"LastTimeChecked\":0,\"IsTutorialDone\":false,\"LastMatchStatus\":0,\"fanTeamIndex\":-1,\"FormationData\":[\"0\",\"1\"],\"TeamsData\":[{\"id\":0,\"aimMin\":1,\"timeMin\":1,\"forceMin\":1,\"aimLevel\":-1,\"timeLevel\":-1,\"forceLevel\":-1,\"dominanceLevel\":1,\"popularityParameter\":0,\"totalWin\":0,\"totalMatch\":0},{\"id\":37,\"aimMin\":1,\"timeMin\":1,\"forceMin\":1,\"aimLevel\":-1,\"timeLevel\":-1,\"forceLevel\":-1,\"dominanceLevel\":1,\"popularityParameter\":0,\"totalWin\":0,\"totalMatch\":0}],\"SelectedTeam\":\"0\",\"SelectedFormation\":\"0\"}";
    /// <summary>
    /// The version strings that UserVersionIsValid checks against.
    /// </summary>
    private List<string> ExpiredVersions = new List<string>() { "1.04", "1.05", "1.06" };

    // Use this for initialization
    private void Awake()
    {
        // Logs the Photon network time after passing it through
        // NetworkManager.ConvertFromUnixTimestamp.
        print(NetworkManager.ConvertFromUnixTimestamp(PhotonNetwork.time));

        // Assigned before the prefs wipe and the SDK queries, so Manager is set even if one of
        // those later calls throws.
        Manager = this;

        if (DeletePrefs)
        {
            PlayerPrefs.DeleteAll();
            Debug.logger.Log("Pref deleted");
        }

        // These locals start empty, so a signed-out log line shows only the IsAuthenticated flag.
        // The local UserName hides the UserName InputField for the rest of Awake.
        var UserId = string.Empty;
        var NickName = string.Empty;
        var UserName = string.Empty;
        if (VelroraKit.Instance.isAuthenticated())
        {
            // Each label carries its own separator, so concatenating all three gives " UserId:x |
            // NickName:y | UserName:z".
            UserId = " UserId:" + VelroraKit.Instance.getLocalProfileData().Id;
            NickName = " | NickName:" + VelroraKit.Instance.getLocalProfileData().Nickname;
            UserName = " | UserName:" + VelroraKit.Instance.getLocalProfileData().Username;
        }

        Debug.logger.Log("IsAuthenticated: " + VelroraKit.Instance.isAuthenticated() + UserId + NickName + UserName);

        // Logs the boolean returned by UserVersionIsValid; nothing else acts on it.
        Debug.logger.Log(UserVersionIsValid());
    }

    /// <summary>
    /// SandBoxMode is a local that is always true, and the lookup uses the literal "1.04", not a
    /// runtime version. With ExpiredVersions as initialized, the Contains check succeeds and the
    /// method returns false.
    /// </summary>
    public bool UserVersionIsValid()
    {
        bool SandBoxMode = true;

        if (SandBoxMode)
        {
            if (ExpiredVersions.Contains("1.04"))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Hides the previously tracked panel, records the new one and shows it. Passing the current
    /// panel again turns it off and then back on, so it ends visible.
    /// </summary>
    private void MakeItActive(GameObject sidebarItem)
    {
        if (ActiveMenu != null)
        {
            ActiveMenu.SetActive(false);
        }
        ActiveMenu = sidebarItem;
        ActiveMenu.SetActive(true);
    }

    private PlayerData BuildTestCloudData()
    {
        return new PlayerData
        {
            AvatarId = 6,
            CoachId = -1,
            CoachMatchesUsed = 12,

            AchievemetnsData = new int[] { 1, 2 },

            FormationData = new List<int> { 0, 2, 4, 15, 16, 17 },
            Level = 1,
            LevelName = "star",
            SelectedFormation = 0,
            SelectedTeam = 2,
            SkillPointCounter = 5.0f,
            TeamsData = new List<PlayerTeamData>(3),
            isTextTutorialDone = false,
            TorWin = 0,
            TotalCoin = 1000000,
            TotalGoal = 0,
            TotalMatch = 6,
            TotalSkillsWon = 0,
            TotalWin = 9,
            WinCycle = 2,
            popularityParameter = 0,

            LastTimeChecked = 0,
            isTutorialDone = false,
            GameVersion = "1.05",
        };

    }

    /// <summary>
    /// Each Side_ handler except Side_StartMenuScene only hands its panel to MakeItActive.
    /// </summary>
    public void Side_GuestRegisterLogin()
    {
        MakeItActive(GuestLoginPanel);
    }

    public void Side_RegisterLogin()
    {
        MakeItActive(RegisterLoginPanel);
    }

    public void Side_CloudData()
    {
        MakeItActive(ProfilePanel);
    }

    public void Side_Leaderboard()
    {
        MakeItActive(LeaderboardPanel);
    }

    public void Side_StartMenuScene()
    {
        // Loads by name, so a scene called "Start" must be included in the build settings.
        SceneManager.LoadScene("Start");
    }

    public void Side_PostScore()
    {
        MakeItActive(PostScorePanel);
    }

    public void Side_Subsctibe()
    {
        MakeItActive(SubsctibePanel);
    }

    public void Side_ChangePassword()
    {
        MakeItActive(UpdateProfilePanel);
    }

    public void Side_FrienList()
    {
        MakeItActive(FriendListPanel);
    }

    public void Side_Source()
    {
        MakeItActive(SourcePanel);
    }

    public void Side_PushNotification()
    {
        MakeItActive(PushNotificationPanel);
    }

    public void Side_Good()
    {
        MakeItActive(GoodPanel);
    }

    public void Side_Photon()
    {
        MakeItActive(PhotonPanel);
    }

    public void Side_Invite()
    {
        MakeItActive(InvitePanel);
    }

    public void Side_Event()
    {
        MakeItActive(Event);
    }


    #region GuestUser
    public void Sub_GuestLogin()
    {
        // The result arrives through LoginCallback, which logs the nickname, username and Id of
        // the returned user.
        VelroraKit.Instance.AnonymousLogin(GuestNickName.text, LoginCallback, true);
    }

    public void Sub_GuestUpgrade()
    {
        // The first step of the guest upgrade. Its string result is logged by
        // GuestUpgradeCallback, and Sub_GuestVerify then completes the upgrade with the received
        // code.
        VelroraKit.Instance.UpgradeGuest(GuestUpgradeEmailOrPhone.text, GuestUpgradePass.text, GuestUpgradeNickName.text, GuestUpgradeCallback, true);
    }

    public void Sub_GuestVerify()
    {
        // Sends the code together with the same email or phone used for the upgrade; the result is
        // logged as a login by LoginCallback.
        VelroraKit.Instance.VerifyGuest(GuestUpgradeVerifyCode.text, GuestUpgradeEmailOrPhone.text, LoginCallback, true);
    }

    public void Sub_ReSendVerifyGuestUpgrade()
    {
        VelroraKit.Instance.ResendVerifyCodeForUpgrade(GuestUpgradeEmailOrPhone.text, ReSendVerifyGuestUpgradeCallback, true);
    }

    #endregion

    #region Username-Password

    public void Sub_ReSendVerifyRegister()
    {
        VelroraKit.Instance.ResendVerifyCodeRegister(EmailOrPhone.text, ReSendVerifyRegisterCallback, true);
    }

    public void Sub_Register()
    {
        // Starts registration. After that, Sub_Verify sends the code for the same EmailOrPhone,
        // and its user result goes to LoginCallback.
        VelroraKit.Instance.Register(EmailOrPhone.text, Pass.text, UserName.text, RegisterCallback, true);
    }

    public void Sub_Verify()
    {
        VelroraKit.Instance.Verify(VerifyCode.text, EmailOrPhone.text, LoginCallback, true);
    }

    public void Sub_Login()
    {
        VelroraKit.Instance.Login(LoginEmail.text, LoginPass.text, LoginCallback, true);
    }

    public void Sub_ForgotPass()
    {
        // ForgotPassCallback is a plain string logger that the invite and event-match handlers
        // also reuse.
        VelroraKit.Instance.ResetPassword(ForgotEmailOrPhone.text, ForgotPassCallback, true);
    }

    #endregion

    #region CloudData
    public void Sub_UpdateOnlineCloudData()
    {
        // Json.NET parses the panel text into PlayerData. Malformed JSON throws here, before the
        // SDK is called.
        var cloudData = JsonConvert.DeserializeObject<PlayerData>(NewData.text);

        VelroraKit.Instance.SaveAndPostLocalDataWithRemote(cloudData, UpdateOnlineCloudData, true);
    }

    public void Sub_UpdateOnlineBadCloudData()
    {
        // Parses a fixed JSON literal instead of the panel text. The re-serialized object is
        // logged first, then uploaded through the same call and callback as
        // Sub_UpdateOnlineCloudData.
        var cloudData = JsonConvert.DeserializeObject<PlayerData>("{\"FD\":[],\"TD\":[],\"ST\":0,\"SF\":0,\"AI\":0,\"LN\":null,\"Lvl\":0,\"AD\":[],\"CI\":0,\"CMU\":0,\"SPC\":0.0,\"PP\":0,\"TC\":0,\"TSW\":0,\"TW\":0,\"TM\":0,\"TWi\":0,\"WC\":0,\"TG\":0,\"LMS\":0,\"LTC\":1502294545,\"ITD\":true,\"ITTD\":false,\"FTI\":36,\"HS\":false,\"NTPR\":0,\"NTPS\":0,\"GV\":\"1.05\",\"IUTD\":false}");

        UnityEngine.Debug.logger.Log("New bad data: " + JsonConvert.SerializeObject(cloudData));
        VelroraKit.Instance.SaveAndPostLocalDataWithRemote(cloudData, UpdateOnlineCloudData, true);
    }

    public void Sub_GetOnlineCloudData()
    {
        // The fetched PlayerData is written into NewData by the callback, ready to be edited and
        // uploaded again.
        VelroraKit.Instance.FetchCloudModel(GetOnlineCloudDataCallback, true);
    }
    #endregion

    #region Leaderboard
    public void Sub_GetLeaderboard()
    {
        // Requests the board list with the fixed arguments 0 and 10; GetLeaderboardCallback logs
        // each board's Id, title and description.
        VelroraKit.Instance.GetLeaderBoards(GetLeaderboardCallback, 0, 10, true);
    }

    public void Sub_GetLeaderboardPoints()
    {
        // The board Id is parsed with int.Parse, so an empty or non-numeric field throws
        // FormatException and no request is sent.
        VelroraKit.Instance.GetLeaderBoardPoints(int.Parse(LeaderboardId.text), GetLeaderboardPointsCallback, 0, 10, true);
    }

    #endregion

    #region UserProfile
    public void Sub_GetLocalProfileData()
    {
        // Checks isAuthenticated first, so the profile is read and its Id logged only for a
        // signed-in user.
        if (VelroraKit.Instance.isAuthenticated())
        {
            var ProfileData = VelroraKit.Instance.getLocalProfileData();
            Debug.logger.Log(ProfileData.Id);
        }
        else
        {
            Debug.logger.Log("Not authenticated");
        }
    }

    public void Sub_GetLocalCloudData()
    {
        var cloudData = VelroraKit.Instance.getLocalCloudModel<PlayerData>();

        if (cloudData != null)
        {
        }
        else
        {
            Debug.logger.Log("Not cloudData exist");
        }
    }
    #endregion

    #region Score
    public void Sub_PostScore()
    {
        // The key and value are sent as raw strings in a Score; PostScoreCallback logs the
        // returned MyPoint.
        VelroraKit.Instance.PostScore(new Score(ParamKey.text, Value.text), PostScoreCallback, true);
    }
    #endregion

    #region Subsctibe
    public void Sub_GetPackageList()
    {
        // GetPackageListCallBack keeps only the first package, which the subscribe and cancel
        // handlers then use.
        VelroraKit.Instance.GetPackageList(GetPackageListCallBack, true);
    }

    public void Sub_SubsctibePackage()
    {
        // Without a fetched package there is nothing to subscribe to, so the handler logs and
        // returns before calling the SDK.
        if (Pkg == null)
        {
            Debug.logger.Log("No package");
            return;
        }

        VelroraKit.Instance.SubsctibePackage(Pkg, SubsctibePackageCallback, true);

    }

    public void Sub_VerifySubsctibe()
    {
        if (Pkg == null)
        {
            Debug.logger.Log("No package");
            return;
        }

        throw new JsonException();
    }

    public void Sub_CheckOffileSubsctibe()
    {
        // Logs the result of HavePackage without any network callback.
        Debug.logger.Log("Have package: " + VelroraKit.Instance.HavePackage());
    }
    #endregion

    #region UpdateProfile

    public void Sub_UpdateProfile()
    {
        // The nickname, old password and new password are sent together in one UpdateProfile call.
        VelroraKit.Instance.UpdateProfile(NewNickName.text, OldPassword.text, NewPassword.text, UpdateProfileCallback, true);
    }


    public void Sub_CancelSubsctible()
    {
        // Sends the package stored by the last GetPackageListCallBack.
        VelroraKit.Instance.CancelPackage(Pkg, CancelSubsctibleCallback, true);
    }

    public void Sub_LogOut()
    {
        VelroraKit.Instance.LogOut();
    }

    #endregion

    #region Friend
    public void Sub_GetFriendList()
    {
        // The friend list, sent and received requests, block list and search all report through
        // GetFriendListCallback. Any of them therefore refills the friend-action fields from the
        // last user returned.
        VelroraKit.Instance.GetFriendList(0, GetFriendListCallback, true);
    }

    public void Sub_GetMyFriendRequest()
    {
        VelroraKit.Instance.GetSentRequest(0, GetFriendListCallback, true);
    }

    public void Sub_GetFriendRequest()
    {
        VelroraKit.Instance.GetRecievedRequest(0, GetFriendListCallback, true);
    }

    public void Sub_GetBlockList()
    {
        VelroraKit.Instance.GetBlockUsers(0, GetFriendListCallback, true);
    }

    public void Sub_FindFriend()
    {
        VelroraKit.Instance.SearchUser(FindFriendQuery.text, 0, GetFriendListCallback, true);
    }

    public void Sub_SendFriendRequest()
    {
        // Sends the username currently in FriendReqUserName, which a list fetch may have filled.
        VelroraKit.Instance.SendFriendRequest(FriendReqUserName.text, FriendReqCallback, true);
    }

    public void Sub_AnswerFriendRequest()
    {
        // The Id is parsed with int.Parse; the toggle's isOn value is passed as the answer flag.
        VelroraKit.Instance.AnswerFriendRequest(int.Parse(AnswerFriendReqUserId.text), AnswerFriendReqState.isOn, FriendReqCallback, true);
    }

    public void Sub_BlockUser()
    {
        VelroraKit.Instance.BlockUser(int.Parse(BlockUserId.text), FriendReqCallback, true);
    }

    public void Sub_UnfriendUser()
    {
        // Reuses BlockUserId as the target, the same field Sub_BlockUser reads.
        VelroraKit.Instance.Unfriend(int.Parse(BlockUserId.text), FriendReqCallback, true);
    }

    /// <summary>
    /// Builds an FCM payload. The visible notification takes its title and body from Localization
    /// keys, with the sender's username appended to the body. The data part carries the sender's
    /// Id, the username and 0.
    /// </summary>
    private FCMModel<FrindlyMatchMessage> BuildMatchReqNotificationModel()
    {
        var Pofile = VelroraKit.Instance.getLocalProfileData();
        var NotificationModel = new NotificationModel
        {
            Title = Localization.Get("FriNotTitle"),
            Body = Localization.Get("FriNotBody") + Pofile.Username
        };

        var FcmModel = new FCMModel<FrindlyMatchMessage>()
        {
            data = new FrindlyMatchMessage(Pofile.Id, Pofile.Username, 0),
            notification = NotificationModel
        };

        return FcmModel;
    }

    public void Sub_SendMatchRequest()
    {
        // The target Id comes from FriendUserId, which GetFriendListCallback may have filled. The
        // payload is built from the local profile at the moment of sending.
        VelroraKit.Instance.SendNotification<FrindlyMatchMessage>(int.Parse(FriendUserId.text), BuildMatchReqNotificationModel(), SendNotificationCallback, true);

    }
    public void Sub_SendPush()
    {
        // The same NotificationModel instance is used as both the data and the notification part
        // of the FCM model, with fixed title and body text.
        var notif = new NotificationModel() { Body = "Morgan", Title = "Casey" };

        var RecieverUserId = int.Parse(PushReciverUserId.text);
        var fcmModel = new FCMModel<NotificationModel>();
        fcmModel.data = notif;
        fcmModel.notification = notif;

        VelroraKit.Instance.SendNotification<NotificationModel>(RecieverUserId, fcmModel, SendNotificationCallback, true);
    }
    #endregion

    #region Source
    public void Sub_GetSourceValue()
    {
        VelroraKit.Instance.GetSourceValue(SourceKey.text, GetSourceValueCallback, true);
    }

    public void Sub_SourceIncrement()
    {
        // Increment and replace take the same arguments: the key, an int parsed from SourceValue,
        // and SourceLog text. Both report through SetSourceCallback.
        VelroraKit.Instance.SourceIncrement(SourceKey.text, int.Parse(SourceValue.text), SourceLog.text, SetSourceCallback, true);
    }

    public void Sub_SourceReplace()
    {
        VelroraKit.Instance.SourceReplace(SourceKey.text, int.Parse(SourceValue.text), SourceLog.text, SetSourceCallback, true);
    }
    #endregion

    #region Good

    public void Sub_GetAllGood()
    {
        VelroraKit.Instance.GetAllGood(GetAllGoodCallback, true);
    }


    public void Sub_PurchaseGood()
    {
        VelroraKit.Instance.PurchaseGood(GoodKey.text, PurchaseGoodCallback, true);
    }

    public void Sub_SendInAppLog()
    {
        // The callback is this class's SendInAppLog method. Two int.Parse calls run before the
        // request, so a non-numeric price or currency throws first.
        VelroraKit.Instance.SendInAppLog(PurUserId.text, PurItemId.text, int.Parse(PurPriceCur.text), int.Parse(PurCurrency.text), PurOrderId.text, PurToken.text, SendInAppLog, true);
    }

    #endregion

    #region Photon

    public void Sub_RecoverAnnonymous()
    {
        VelroraKit.Instance.RecoverAnonymous(RecoverAnnonymousCallback, true);
    }

    public void Sub_GetDataById()
    {
        // Reuses GetOnlineCloudDataCallback, so the fetched user's data replaces NewData, and a
        // following Sub_UpdateOnlineCloudData would post that data.
        VelroraKit.Instance.GetUserDataById(int.Parse(GetDataId.text), GetOnlineCloudDataCallback, true);
    }

    #endregion

    #region Invite

    public void Sub_SetInviteCode()
    {
        // Sets a fixed literal invite code; the string result is logged by ForgotPassCallback.
        VelroraKit.Instance.SetMyInviteCode("casey", ForgotPassCallback, true);
    }

    public void Sub_Getinvitedusercount()
    {
        VelroraKit.Instance.Getinvitedusercount(ForgotPassCallback, true);
    }


    #endregion

    #region Event

    public void Sub_GetAllEvents()
    {
        // Requests events with the fixed arguments 0 and 10; GetAllEventCallback logs only the
        // first event's CreatedAt.
        VelroraKit.Instance.GetAllEvent(0, 10, GetAllEventCallback, true);
    }

    public void Sub_GetEvent()
    {
    }

    public void Sub_JoinToEvent()
    {
        // Joining an event returns a GoodPurchaseResult; PurchaseEventCallback logs its Cash
        // value.
        VelroraKit.Instance.JoinToEvent(int.Parse(JoinEventId.text), PurchaseEventCallback, true);
    }

    public void Sub_MatchTakePart()
    {
        VelroraKit.Instance.MatchTakePart(int.Parse(EventMatchTakePartId.text), ForgotPassCallback, true);
    }

    #endregion

    #region Callback

    /// <summary>
    /// Every callback below takes (status, response, error_message, code). None of them logs code,
    /// and most read members of response directly.
    /// </summary>
    private void RegisterCallback(bool status, UserModel response, string error_message, int code)
    {
        Debug.logger.Log(status);
        Debug.logger.Log(response.Id);
        Debug.logger.Log(response.Nickname);
        Debug.logger.Log(error_message);
    }

    /// <summary>
    /// Shared by guest login, guest verify, register verify and email login, so each of these paths
    /// logs the same user fields.
    /// </summary>
    private void LoginCallback(bool status, UserModel response, string error_message, int code)
    {
        Debug.logger.Log(status);
        Debug.logger.Log(error_message);
        Debug.logger.Log(response.Nickname);
        Debug.logger.Log(response.Username);
        Debug.logger.Log(response.Id);
    }

    private void ReSendVerifyRegisterCallback(bool status, string response, string error_message, int code)
    {
        Debug.logger.Log(status);
        Debug.logger.Log(response);
        Debug.logger.Log(error_message);
    }

    private void ForgotPassCallback(bool status, string response, string error_message, int code)
    {
        Debug.logger.Log(status);
        Debug.logger.Log(response);
        Debug.logger.Log(error_message);
    }

    private void PurchaseEventCallback(bool status, GoodPurchaseResult response, string error_message, int code)
    {
        Debug.logger.Log(status);
        Debug.logger.Log(response.Cash);
        Debug.logger.Log(error_message);
    }

    private void GuestUpgradeCallback(bool status, string response, string error_message, int code)
    {
            Debug.logger.Log(status);
        Debug.logger.Log(response);
        Debug.logger.Log(error_message);
    }

    private void ReSendVerifyGuestUpgradeCallback(bool status, string response, string error_message, int code)
    {
        Debug.logger.Log(status);
        Debug.logger.Log(response);
        Debug.logger.Log(error_message);
    }

    private void UpdateOnlineCloudData(bool status, string response, string error_message, int code)
    {
        Debug.logger.Log(status);
        Debug.logger.Log(response);
        Debug.logger.Log(error_message);
    }

    private void GetOnlineCloudDataCallback(bool status, PlayerData response, string error_message, int code)
    {
        Debug.logger.Log(status);

        // Writing the JSON back into NewData is what lets a fetch be edited and re-uploaded
        // through Sub_UpdateOnlineCloudData.
        NewData.text = JsonConvert.SerializeObject(response);

        Debug.logger.Log(JsonConvert.SerializeObject(response));
        Debug.logger.Log(error_message);
    }

    private void GetOnlineCloudDataOldCallback(bool status, PlayerDataOld response, string error_message, int code)
    {
        Debug.logger.Log(status);

        // Uses Unity's JsonUtility rather than Json.NET, so only the fields of the [Serializable]
        // old classes appear in the log.
        Debug.logger.Log(JsonUtility.ToJson(response));
        Debug.logger.Log(error_message);
    }

    private void GetLeaderboardCallback(bool status, List<LeaderBoardModel> response, string error_message, int code)
    {
        Debug.logger.Log(status);
        Debug.logger.Log(error_message);
        foreach (var item in response)
        {
            Debug.logger.Log(item.Id + " | " + item.Title + " | " + item.Description);
        }
    }

    private void GetLeaderboardPointsCallback(bool status, LeaderBoardItemUserModel response, string error_message, int code)
    {
        Debug.logger.Log(status);
        Debug.logger.Log(error_message);

        // Logs the caller's own point, then one line per board entry with its point, user Id,
        // nickname, RN and avatar.
        Debug.logger.Log(response.MyPoint);
        foreach (var item in response.LeaderBoard)
        {
            Debug.logger.Log(item.Point + " | " + item.UserId + " | " + item.Nickname + " | " + item.RN + " | " + item.Avatar);
        }
    }

    private void PostScoreCallback(bool status, PostScroreModel response, string error_message, int code)
    {
        Debug.logger.Log(status);
        Debug.logger.Log(error_message);

        Debug.logger.Log(response.MyPoint);
    }

    private void GetPackageListCallBack(bool status, List<Package> response, string error_message, int code)
    {
        Debug.logger.Log(status);
        Debug.logger.Log(error_message);

        // Reads response[0]. An empty list throws ArgumentOutOfRangeException here, before Pkg is
        // assigned, so Pkg keeps its earlier value.
        Debug.logger.Log("CanBuy: " + response[0].CanBuy);

        Pkg = response[0];
    }

    private void SubsctibePackageCallback(bool status, string response, string error_message, int code)
    {
        Debug.logger.Log(status);
        Debug.logger.Log(error_message);

        Debug.logger.Log(response);
    }

    private void VerifySubsctibeCallback(bool status, string response, string error_message, int code)
    {
        Debug.logger.Log(status);
        Debug.logger.Log(error_message);

        Debug.logger.Log(response);
    }

    private void UpdateProfileCallback(bool status, UserModel response, string error_message, int code)
    {
        Debug.logger.Log(status);
        Debug.logger.Log(error_message);

        Debug.logger.Log(response.Username);
    }

    private void CancelSubsctibleCallback(bool status, string response, string error_message, int code)
    {
        Debug.logger.Log(status);
        Debug.logger.Log(error_message);

        Debug.logger.Log(response);
    }

    private void GetFriendListCallback(bool status, List<FriendModel> response, string error_message, int code)
    {
        Debug.logger.Log(status);
        Debug.logger.Log(error_message);

        foreach (var item in response)
        {
            // The placeholders are numbered out of argument order. Id is argument 4 but printed
            // first, so a user with Id 7 and username "a" prints as "Id:7 - UserName:a - …".
            Debug.logger.Log(string.Format("Id:{4} - UserName:{3} - NickName:{0} - FriendState:{1} - YouReqed:{2}", item.Nickname, item.State, item.YouRequested, item.Username, item.Id));

        }
        // The last entry of whatever list was fetched (friends, requests, blocks or search) fills
        // the request, push, block and answer fields, so the next action targets that user. An
        // empty list leaves them as they are.
        if (response.Count == 0) return;
        FriendReqUserName.text = response[response.Count - 1].Username;
        FriendUserId.text = response[response.Count - 1].Id.ToString();
        BlockUserId.text = response[response.Count - 1].Id.ToString();
        AnswerFriendReqUserId.text = response[response.Count - 1].Id.ToString();
    }

    private void FriendReqCallback(bool status, string response, string error_message, int code)
    {
        Debug.logger.Log(status);
        Debug.logger.Log(error_message);

        Debug.logger.Log(response);
    }

    private void GetSourceValueCallback(bool status, long response, string error_message, int code)
    {
        Debug.logger.Log(status);
        Debug.logger.Log(error_message);
        // The response is a long, so counter values beyond the int range are logged in full.
        Debug.logger.Log("Key value:" + response);
    }

    private void SetSourceCallback(bool status, string response, string error_message, int code)
    {
        Debug.logger.Log(status);
        Debug.logger.Log(error_message);

        Debug.logger.Log(response);
    }

    private void SendNotificationCallback(bool status, NotificationModel response, string error_message, int code)
    {
        Debug.logger.Log(status);
        Debug.logger.Log(error_message);

        // Logs only the Title of the NotificationModel that comes back.
        Debug.logger.Log(response.Title);
    }


    private void GetAllGoodCallback(bool status, List<Good> response, string error_message, int code)
    {
        Debug.logger.Log(status);
        Debug.logger.Log(error_message);
        foreach (var item in response)
        {
            // Prints one line per good, with both the listed Cash and Discount and the resulting
            // FinalCash and CashUnit.
            Debug.logger.Log(string.Format("Key:{0} | Title:{1} | ThumbImage:{2} | Cash:{3} | Discount:{4} |  FinalCash:{5} |  CashUnit:{6}", item.Key, item.Title, item.ThumbImage, item.Cash, item.Discount, item.FinalCash, item.CashUnit));
        }


    }

    private void PurchaseGoodCallback(bool status, GoodPurchaseResult response, string error_message, int code)
    {
        Debug.logger.Log(status);
        Debug.logger.Log(error_message);

        // Logs the GoodPurchaseResult object itself, so the line shows whatever its ToString
        // returns.
        Debug.logger.Log(response);
    }

    private void SendInAppLog(bool status, string response, string error_message, int code)
    {
        Debug.logger.Log(status);
        Debug.logger.Log(error_message);

        Debug.logger.Log(response);
    }

    private void RecoverAnnonymousCallback(bool status, string response, string error_message, int code)
    {
        Debug.logger.Log(status);
        Debug.logger.Log(response);
        Debug.logger.Log(error_message);
    }

    private void GetAllEventCallback(bool status, List<EventResponseBase> response, string error_message, int code)
    {
        Debug.logger.Log(status);
        // Only the first event is inspected. An empty event list throws
        // ArgumentOutOfRangeException before the error message is logged.
        Debug.logger.Log(response[0].CreatedAt);
        Debug.logger.Log(error_message);
    }
    #endregion
}
