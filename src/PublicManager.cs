using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using TordeLix;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The game's hub: the player's state (parameters, sources, profile, settings), the current match
/// and its rewards, the server's data (events, banks, version), and the steps between the menu,
/// login and matches. It lives in the "dont destroy" root, so it survives scene loads.
/// </summary>
public class PublicManager : MonoBehaviour
{
    public static PublicManager Instance;

    /// <summary>
    /// Old name of the local two-player match type.
    /// </summary>
    public static class MatchTypes
    {
        public const MatchType Local = MatchType.Men;
    }

    #region State
    public bool testmode;
    public bool IsOnlineUser;
    public bool IsTutorial;
    public bool isBot;
    public bool HavePackage;
    public bool showFriendRequest;
    public bool TimerIntialized;
    /// <summary>
    /// Unix seconds, counted on from the clock each second once the timer runs.
    /// </summary>
    public long NowTime;
    /// <summary>
    /// Index of the current event in eventManager.events; -1 is none.
    /// </summary>
    public int VersionDataEventIndex = -1;
    public string PhoneNumber;

    public MatchType matchType;
    public MatchType LastMatchType;
    public Side MySide;
    public PanelType lastPanelType;
    public MatchData matchData = new MatchData();
    public List<MatchData> OneMatcheData = new List<MatchData>();
    public MatchData[] TorMatcheData = new MatchData[0];
    /// <summary>
    /// The 8-player bracket the tournament panel draws: four quarter-finals, two semi-finals and
    /// the final, at the quarter-finals until a tournament fills it.
    /// </summary>
    public TournamentData CurrentTournament = new TournamentData
    {
        quarter = new[] { new TournamentRowData(), new TournamentRowData(), new TournamentRowData(), new TournamentRowData() },
        semi = new[] { new TournamentRowData(), new TournamentRowData() },
        Final = new TournamentRowData()
    };

    public ParameterPlayerDataClass Parameters2 = new ParameterPlayerDataClass();
    public SourcesStruct Sources;
    public UserModel ProfileData = new UserModel();
    public OpponentDataClass AwayData;
    public EventManager eventManager = new EventManager();
    public UserSettings setting = new UserSettings();
    public VersionData versionData = new VersionData();
    public ADSData AdsData;
    public BankData BanksData;
    public List<SubscriptionData> SubscriptionData = new List<SubscriptionData>();
    public List<ChatData> ChatsData = new List<ChatData>();
    public List<CoachData> CoachesData = new List<CoachData>();
    List<FriendModel> friendRequests = new List<FriendModel>();

    /// <summary>
    /// The requests a push brought; setting them asks the menu to show them (showFriendRequest).
    /// </summary>
    public List<FriendModel> FriendRequests
    {
        get { return friendRequests; }
        set
        {
            friendRequests = value;
            showFriendRequest = true;
        }
    }

    public PhotonConnectionCtrl PhotonConnectionController;
    public GameObject newsPanel;
    public SubscriptionTutorialManager subscriptionTutorialManager;
    public LoaingPanel loadingPanel;
    public PromptContorller promptsPanel;

    /// <summary>
    /// End-of-match rewards that the game-over screen shows.
    /// </summary>
    public int CoachExtra, FameExtra, GivenMedals, WinnerEventCoin, MatchGivenCoin, NewLevel;
    #endregion

    void Awake()
    {
        Instance = this;
        setting.Load();
        LoaingPanel.Instance = loadingPanel;
        PromptContorller.Instance = promptsPanel;
        AvatarList.Initialize();
        TeamsList.Intialize();
        StartCoroutine(Timer());
    }

    /// <summary>
    /// Counts NowTime on from the clock, a second at a time.
    /// </summary>
    IEnumerator Timer()
    {
        NowTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        TimerIntialized = true;
        while (true)
        {
            yield return new WaitForSeconds(1);
            NowTime++;
        }
    }

    #region Parameters
    /// <summary>
    /// Posts one parameter and, with updateLocal, applies the server's answer locally. Offline,
    /// the value is applied locally at once.
    /// </summary>
    public void UpdateParameter(IParameter parameter, Action onSuccess = null, Action onFail = null, bool updateLocal = true)
    {
        if (!IsOnlineUser)
        {
            parameter.SetLocalValue(JsonConvert.SerializeObject(new Dictionary<string, object> { { "Parameter", parameter.Parameter }, { "Value", parameter.GetUpdateValue() } }));
            if (onSuccess != null) onSuccess();
            return;
        }
        ParameterHelper.Instance.UpdateParameters(status =>
        {
            if (status) { if (onSuccess != null) onSuccess(); }
            else if (onFail != null) onFail();
        }, updateLocal, parameter);
    }

    /// <summary>
    /// The fill of the level bar: the skill points gathered towards the next level.
    /// </summary>
    public float GetLevelCounter()
    {
        return Mathf.Clamp01(Parameters2.SkillPointCounter.LocalValue);
    }

    public PlayerTeamData GetPlayerTeamData(int teamId)
    {
        var item = Parameters2.TeamsData.LocalValue.Find(x => x.Id == teamId);
        return item == null ? new PlayerTeamData { id = teamId } : item.Value;
    }
    #endregion

    #region Prompts
    /// <summary>
    /// The register prompt is offered again a day later.
    /// </summary>
    public void SetNextTimePrompRegister()
    {
        setting.NextTimePrompRegister = NowTime + 86400;
        setting.Save();
    }

    public void SetNextTimePrompSubsribe()
    {
        setting.NextTimePromptSubscribe = NowTime + 86400;
        setting.Save();
    }

    /// <summary>
    /// Shows the subscription slides, then runs next when the player closes them.
    /// </summary>
    public void ShowSubscriptionTutorial(Action next)
    {
        subscriptionTutorialManager.callback = next;
        subscriptionTutorialManager.gameObject.SetActive(true);
    }

    /// <summary>
    /// Buys the subscription package (SubscriptionData[0]) and reports whether it is paid.
    /// </summary>
    public void BuySubscription(Action<bool> callback)
    {
        PurchaseController.Instance.BuyItem(SubscriptionData[0].economy, -1, null, null, EconomyMessageBoxType.Silence, status =>
        {
            HavePackage = status;
            if (callback != null) callback(status);
        });
    }
    #endregion

    #region Online and offline
    /// <summary>
    /// After the version check and after a login: if the player is signed in and the market's
    /// subscription check passes, fetch the player's data, the events and connect Photon (a failed
    /// check plays offline); otherwise show the login. Forced refetches the events.
    /// </summary>
    public void AfterUpdateCheck(GetEventType eventType)
    {
        if (!VelroraKit.Instance.isAuthenticated())
        {
            Market.mymarket.showLoginRegester();
            return;
        }
        LoaingPanel.Instance.ShowLoading();
        Market.mymarket.PublicManager_CheckSubscription(status =>
        {
            if (status) GetAllPlayerData(true, eventType);
            else InitOfflineMode();
        });
    }

    public void GetAllPlayerData(bool reloadMenu)
    {
        GetAllPlayerData(reloadMenu, GetEventType.Forced);
    }

    /// <summary>
    /// Fetches the profile, the parameters, the sources and the events; then goes online and, when
    /// reloadMenu, reloads the menu.
    /// </summary>
    void GetAllPlayerData(bool reloadMenu, GetEventType eventType)
    {
        VelroraKit.Instance.FetchProfileData((profileOk, profile, profileMessage, profileCode) =>
        {
            if (!profileOk)
            {
                LoaingPanel.Instance.HideLoading();
                InitOfflineMode();
                return;
            }
            ProfileData = profile;
            GetParameters(parametersOk =>
            {
                GetSources(sourcesOk =>
                {
                    if (!parametersOk || !sourcesOk)
                    {
                        LoaingPanel.Instance.HideLoading();
                        InitOfflineMode();
                        return;
                    }
                    FetchEvents(eventType, () =>
                    {
                        IsOnlineUser = true;
                        PhotonConnectionController.Connect();
                        LoaingPanel.Instance.HideLoading();
                        if (reloadMenu) SceneManager.LoadScene("Merged");
                    });
                });
            });
        });
    }

    /// <summary>
    /// After a match: refetch the parameters and sources (and the events when asked), then report.
    /// </summary>
    public void GetPlayerDataAfterMatch(bool parameters, bool sources, bool events, bool profile, Action<bool> callback)
    {
        var bundle = new List<Action<Action<bool>>>();
        if (profile) bundle.Add(done => VelroraKit.Instance.FetchProfileData((ok, p, m, c) => { if (ok) ProfileData = p; done(ok); }));
        if (parameters) bundle.Add(done => ParameterHelper.Instance.GetParameters(done, -1, true, true, AllParameters()));
        if (sources) bundle.Add(GetSources);
        if (events) bundle.Add(done => FetchEvents(GetEventType.Forced, () => done(true)));
        RunInOrder(bundle, 0, callback);
    }

    static void RunInOrder(List<Action<Action<bool>>> steps, int index, Action<bool> callback)
    {
        if (index == steps.Count) { callback(true); return; }
        steps[index](ok =>
        {
            if (ok) RunInOrder(steps, index + 1, callback);
            else callback(false);
        });
    }

    /// <summary>
    /// Reads the coin, medal and video-ad balances from the server.
    /// </summary>
    void GetSources(Action<bool> callback)
    {
        VelroraKit.Instance.GetSourceValue("coin", (coinOk, coin, m1, c1) =>
        {
            if (!coinOk) { callback(false); return; }
            VelroraKit.Instance.GetSourceValue("skillpoint", (medalOk, medal, m2, c2) =>
            {
                if (!medalOk) { callback(false); return; }
                Sources.Coin = coin;
                Sources.SkillPoint = medal;
                callback(true);
            });
        });
    }

    /// <summary>
    /// Reloads the events (from the cache and the server; Forced drops the cache first) and
    /// points VersionDataEventIndex at the first one still running, or -1.
    /// </summary>
    void FetchEvents(GetEventType eventType, Action done)
    {
        eventManager = new EventManager();
        var bundle = new RequestBundleClass();
        if (eventType == GetEventType.Forced) eventManager.ForceGetAllEvents(bundle);
        else eventManager.GetEvents(bundle);
        bundle.Callback = (status, sent) =>
        {
            VersionDataEventIndex = eventManager.events.FindIndex(x => x.StartedAt <= NowTime && NowTime <= x.EndedAt);
            done();
        };
        ServerAccess.Instance.SendBatchRequest(bundle);
    }

    IParameter[] AllParameters()
    {
        var all = new List<IParameter>();
        foreach (var field in typeof(ParameterPlayerDataClass).GetFields())
            if (field.GetValue(Parameters2) is IParameter parameter) all.Add(parameter);
        return all.ToArray();
    }

    /// <summary>
    /// Every parameter, then the owned teams' records: TeamsData is kept one parameter a team
    /// (TD_id), so it is asked for by the ids in Teams.
    /// </summary>
    void GetParameters(Action<bool> callback)
    {
        ParameterHelper.Instance.GetParameters(status =>
        {
            if (!status) { callback(false); return; }
            Parameters2.TeamsData.SetGetListId(Parameters2.Teams.LocalValue.ConvertAll(x => x.Id).ToArray());
            ParameterHelper.Instance.GetParameters(callback, -1, true, true, Parameters2.TeamsData);
        }, -1, true, true, AllParameters());
    }

    /// <summary>
    /// Loads the cloud save into the parameters.
    /// </summary>
    public void Sub_GetCloudData()
    {
        LoaingPanel.Instance.ShowLoading();
        ParameterHelper.Instance.GetParameters(status =>
        {
            LoaingPanel.Instance.HideLoading();
            if (!status) InitOfflineMode();
        }, -1, true, true, AllParameters());
    }

    /// <summary>
    /// The player plays without the server: the menu is reloaded offline, where only the match
    /// against the AI is open.
    /// </summary>
    public void InitOfflineMode()
    {
        IsOnlineUser = false;
        LoaingPanel.Instance.HideLoading();
        SceneManager.LoadScene("Merged");
    }
    #endregion

    #region Matches
    /// <summary>
    /// Enters matchmaking for matchData and matchType; a friendly match instead opens the hidden
    /// room the chosen friend is invited to.
    /// </summary>
    public void enterToMatch()
    {
        isBot = false;
        if (matchType == MatchType.FriendlyMatch)
        {
            SimpleContorller.Instance.FriendTab.CreateFriendlyMatch(matchData);
            return;
        }
        lastPanelType = matchType == MatchType.Event ? PanelType.specialEvent : PanelType.OneByOne;
        SimpleContorller.Instance.ShowMatchMaking();
        NetworkManager.Instance.StartMatchMaking(matchData, lastPanelType, result =>
        {
            if (result != MatchMakingResultEnum.Success) SimpleContorller.Instance.HideMatchMaking();
        });
    }

    /// <summary>
    /// A match against the AI, offline: the player's team at home, the bot away.
    /// </summary>
    public void FreeMatch()
    {
        matchType = MatchType.Offline;
        LastMatchType = matchType;
        isBot = true;
        MySide = Side.HomeTeam;
        matchData = new MatchData { GoalsToWin = 2 };
        AwayData = new OpponentDataClass(Parameters2);
        NetworkManager.Instance.playerFromation = Parameters2.SelectedFormation.LocalValue;
        NetworkManager.Instance.opponentFormation = AwayData.SelectedFormationId;
        StartMatch();
    }

    /// <summary>
    /// Leaves the menu for the field.
    /// </summary>
    public void StartMatch()
    {
        LoaingPanel.Instance.HideLoading();
        if (FormationsList.Formations == null) FormationsList.Intialize();
        SceneActivator.instance.SoccerField.GetComponentInChildren<TeamManager>(true).Init();
        AudioManager.instance.stopAudience();
        AudioManager.instance.OnLoad(AudioManagerSystem.Type.Normal, AudioManagerSystem.Category.InGame);
        SceneActivator.instance.SoccerMenu.SetActive(false);
        SceneActivator.instance.SoccerField.SetActive(true);
    }
    #endregion

    #region Editor data
    /// <summary>
    /// The chat packages kept in Resources ("ChatsData"); none when the game ships none.
    /// </summary>
    public void LoadChatsData()
    {
        var data = Resources.Load<TextAsset>("ChatsData");
        ChatsData = data == null ? new List<ChatData>() : JsonConvert.DeserializeObject<List<ChatData>>(data.text);
    }

    /// <summary>
    /// The coaches kept in Resources ("CoachesData"); none when the game ships none.
    /// </summary>
    public void LoadCoachesData()
    {
        var data = Resources.Load<TextAsset>("CoachesData");
        CoachesData = data == null ? new List<CoachData>() : JsonConvert.DeserializeObject<List<CoachData>>(data.text);
    }
    #endregion
}
