/*
 * Runs the Photon side of an online match. StartMatchMaking writes the local player's custom
 * properties and joins a random room in a SQL lobby using a filter string built here; if that
 * fails, OnPhotonRandomJoinFailed creates a room whose lobby properties are shaped to match that
 * filter. Once in the room, the public On* handlers take Hashtable or JSON payloads keyed by
 * NetworkTurnManager's property keys and forward turns, arrow moves, shots, chat, finish results,
 * rejoin state and kick orders to PlayersController, TeamManager, PublicManager and UI singletons.
 * State shared across handlers includes IsJoined (first join versus rejoin), ShootedIds (shots
 * already replayed) and FoulState (overwritten by every turn and shot message). Awake must run
 * before any handler, because it publishes Instance and fetches MyTurnManager.
 */
using DG.Tweening;
using ExitGames.Client.Photon;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// مدیریت عملیات شبکه در بازی
/// </summary>
[RequireComponent(typeof(NetworkTimer))]
public class NetworkManager : Photon.PunBehaviour
{
    /// <summary>
    /// شی
    /// </summary>
    public static NetworkManager Instance;
    /// <summary>
    /// عمیلیات برای اجرا پس از بازگشت
    /// </summary>
    public delegate void OnReJoinTasksDel();
    /// <summary>
    /// عملیات های مورد نیاز پس از بازشگت
    /// </summary>
    public OnReJoinTasksDel OnRejoinTasks;//tasks need by after rejoin
    /// <summary>
    ///  بازه زمانی برای ارسال حرکت
    /// </summary>
    public float SendMoveOffset;//time offset to  send move
    /// <summary>
    /// مدیر نویت
    /// </summary>
    [HideInInspector]
    public NetworkTurnManager MyTurnManager;//turn maneger
    #region Agent Properties  
    /// <summary>
    /// !ارسال داده حرکت
    /// </summary>
    [HideInInspector]
    public bool SendMovedData;//send move data
    /// <summary>
    /// زاویه حرکت
    /// </summary>
    [HideInInspector]
    public float MoveAngle;
    /// <summary>
    /// طول مسیر
    /// </summary>
    [HideInInspector]
    public float MoveScale;
    /// <summary>
    /// آیا تیر انتخاب شده است
    /// </summary>
    [HideInInspector]
    public bool MoveSelected;
    /// <summary>
    /// آیا مسیر جدید دریافت شده است
    /// </summary>
    [HideInInspector]
    public bool NewDestRecived;
    /// <summary>
    /// شماره ایدی حرکت
    /// </summary>
    [HideInInspector]
    public int MoveId;

    #endregion
    #region TournumentProperties
    /// <summary>
    /// آیا توپ توسط طرف مقابل شوت زده شده
    /// </summary>
    [HideInInspector]
    public bool OpponentShooted;//is ball shooted
    #endregion
    /// <summary>
    /// نوبت بازیکن است
    /// </summary>
    [HideInInspector]
    public bool PlayerTurn;//player turn


    #region joining and disconnection properties
    /// <summary>
    /// وارد اتاق شده
    /// </summary>
    [HideInInspector]
    public bool IsJoined;//you joined
    /// <summary>
    /// در حال بازگشت هستیم
    /// </summary>
    [HideInInspector]
    public bool RejoinCallbackCalled;//you are in rejoin progress
    #endregion
    /// <summary>
    /// تایمر بازی
    /// </summary>
    [HideInInspector]
    public NetworkTimer GameTimer;//game timer
    /// <summary>
    /// آیا در مرحله تور هستیم
    /// </summary>
    [HideInInspector]
    public bool IsTor;//are you in tournument step
    /// <summary>
    /// نام مارکت
    /// </summary>
    public MarketName _MarketName;
    /// <summary>
    /// تایمر برای ارسال حرکت
    /// </summary>
    float MoveOffset_Timer;
    /// <summary>
    /// نوع جستجو
    /// </summary>
    private MatchMakingTypeEnum MatchMakingType; //match making type
    /// <summary>
    /// نام لابی برای جستجو
    /// </summary>
    public readonly string GameLobbyName = "gameLobby";//searching lobby name
    /// <summary>
    /// اطلاعات حریف
    /// </summary>
    public OpponentDataClass OpponentInfo;// opponent information
    /// <summary>
    /// مدت زمان بودن در اتاق
    /// </summary>
    private readonly int PlayerTtl = 20000; // player max ttl
    private int LevelOffset = 10000;
    /// <summary>
    /// داده های برای بازگشت
    /// </summary>
    public ExitGames.Client.Photon.Hashtable RejoinData; // data for rejoin
    /// <summary>
    /// آیا شوت قبلی در حالت بازگشت وجود دارد
    /// </summary>
    public bool PrevShootExistOnRejoin; // is prev Shoot exist on rejoin state
    /// <summary>
    /// حالت فول در بازی
    /// </summary>
    public bool FoulState;
    /// <summary>
    /// درخواست تکرار
    /// </summary>
    public bool Rematch;
    /// <summary>
    /// در حال بازشگت
    /// </summary>
    public bool OnRejoining; // is rejoining state
    /// <summary>
    /// لیست شناسه های شوت زده شده
    /// </summary>
    public List<int> ShootedIds = new List<int>();
    /// <summary>
    /// درحال ترک بازی
    /// </summary>
    public bool OnlineLeaving;
    /// <summary>
    /// تایمر های تور
    /// </summary>
    public NetworkTimer[] TorTimers;
    /// <summary>
    /// زمان تور
    /// </summary>
    float TorTime = 5;
    /// <summary>
    /// رویداد شوت حریف
    /// </summary>
    public event ShootDelegate FireOpponentShoot;
    /// <summary>
    /// قالب تیم های تور
    /// </summary>
    private SendTableClass Table;
    /// <summary>
    /// به روز شدن لیست دوستان
    /// </summary>
    public Action OnUpdatedPhotonFriendList;

    /// <summary>
    /// Set from the reform payload in OnReformCheck. opponentFormation can also be changed by
    /// ChangeBotFormation.
    /// </summary>
    public int playerFromation;
    public int opponentFormation;
    /// <summary>
    /// Set at the very start of OnGameFinished, before the field check, so it is recorded even when
    /// the rest of the handler is skipped.
    /// </summary>
    public bool GameFinished;

    /// <summary>
    /// حالت بازی در تور
    /// </summary>
    public enum GameStateEnum
    {
        /// <summary>
        /// OnUpdateTable logs every table entry except those in this state.
        /// </summary>
        Limbo,
        GameFinished,
        GameIsStarting
    }

    /// <summary>
    /// دسته بندی انواع مسابقه
    /// </summary>
    private enum MatchMakingTypeEnum
    {
        /// <summary>
        /// Pvp and Event rooms are created and joined with room for 2 players, Tournument with 8.
        /// </summary>
        Pvp,
        Event,
        Tournument
    }

    /// <summary>
    /// اطلاعات هر تیم در حالت تور
    /// </summary>
    [Serializable]
    public struct TableUserStruct
    {
        public string UserName;
    }

    /// <summary>
    /// کلاس جداگانه هر تیم
    /// </summary>
    [Serializable]
    public class TableClass
    {
        /// <summary>
        /// Deserialized from the table JSON sent to OnUpdateTable.
        /// </summary>
        public GameStateEnum GameState; // گیم استیت تیم, دوتیم
        public int WinnerUserId;   // برنده استیت
        /// <summary>
        /// For any entry not in Limbo, OnUpdateTable reads Users[0] and Users[1], so such entries
        /// need at least two users.
        /// </summary>
        public List<TableUserStruct> Users = new List<TableUserStruct>();// اسم تیم
    }

    /// <summary>
    /// کلاس جدول تور
    /// </summary>
    [Serializable]
    public class SendTableClass
    {
        /// <summary>
        /// Newtonsoft maps a JSON object with a "Table" array onto this list.
        /// </summary>
        public List<TableClass> Table = new List<TableClass>();
    }

    /// <summary>
    /// Runs before any handler can use Instance or MyTurnManager.
    /// </summary>
    private void Awake()
    {
        Debug.logger.Log("Awake: " + OpponentInfo);
        Instance = this;
        // Photon keeps the connection alive for up to 20 seconds while the app is in the
        // background.
        PhotonNetwork.BackgroundTimeout = 20;
        MyTurnManager = GetComponent<NetworkTurnManager>();
    }

    /// <summary>
    /// Example: with SendMoveOffset 0.1 and frames of 0.02 s, five frames raise the timer to 0.1.
    /// On the sixth frame 0.1 &gt; 0.1 fails, so the timer resets and SendMovedData is raised,
    /// giving about one pulse every sixth frame. With SendMoveOffset at 0 or below, every frame of
    /// the player's turn raises the flag.
    /// </summary>
    private void Update()
    {
        if (PlayerTurn && SendMoveOffset > MoveOffset_Timer)
        {
            MoveOffset_Timer += Time.deltaTime;
           
        }
        else if (PlayerTurn)
        {
            MoveOffset_Timer = 0;
            SendMovedData = true;
        }
    }

    /// <summary>
    /// Hides the loading panel once the master server connection is ready.
    /// </summary>
    public override void OnConnectedToMaster()
    {
        Debug.logger.Log("<color=#FF00FF>OnConnectedToMaster: Userid: </color>" + PhotonNetwork.player.UserId);
        LoaingPanel.Instance.HideLoading();
    }

    public override void OnJoinedRoom()
    {
        // A second join while IsJoined is still true can only come from reconnecting to the same
        // room, so it takes the rejoin path.
        if (IsJoined)
        {
            Debug.logger.Log("<color=#84DE02>OnJoinedRoom: rejoin.IsReady: " + PhotonNetwork.connectedAndReady + "</color>");
            RejoinCallbackCalled = true;
            // Tasks wait while OnRejoin is in progress. They are nulled after invocation so they
            // run once.
            if ((!OnRejoining) && (OnRejoinTasks != null))
            {
                Debug.logger.Log("OnRejoinTasks exist");
                OnRejoinTasks.Invoke();
                OnRejoinTasks = null;
            }
        }

        else
        {
            Debug.logger.Log("I joined to Room: " + PhotonNetwork.room.Name + " | " + PhotonNetwork.room.PlayerCount);
            IsJoined = true;
        }
    }

    /// <summary>
    /// A Photon disconnect follows the same path as a player disconnect, caching the turn time if
    /// it was our turn.
    /// </summary>
    public override void OnDisconnectedFromPhoton()
    {
        OnPlayerDisconnected();
    }

    public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
    {
        // During a rejoin a failed join must not create a fresh room, because that would split the
        // match.
        if (IsJoined)
        {
            Debug.logger.Log("OnPhotonRandomJoinFailed: rejoin failed");
            return;
        }
        Debug.logger.Log("OnPhotonRandomJoinFailed: " + codeAndMsg);
        // Creates a room from PublicManager.Instance.matchData rather than from the match passed
        // to StartMatchMaking, so the two must agree.
        CreateNewMatchRoom();
    }

    public override void OnLeftRoom()
    {
    }

    public override void OnUpdatedFriendList()
    {
        OnUpdatedPhotonFriendList?.Invoke();
    }

    public void OnReformCheck(object content) {
        Debug.logger.Log("<color=#66ff33>OnReformCheck</color>");

        // The payload maps user ids to formation ints. The local id comes from AuthValues.UserId,
        // and the opponent's entry is read only in a game against a human.
        Hashtable syncInfo = content as Hashtable;

        playerFromation = (int)syncInfo[PhotonNetwork.AuthValues.UserId];
        //if dosn't play with bot
        if (!MyTurnManager.Isbot)
            opponentFormation = (int)syncInfo[OpponentInfo.UserId];

        PlayersController.Instance.ReformTeams();

        // ReformTeams runs first, then PlayersController subscribes to the formation manager's
        // finish event.
        FormationManager.Instance.OnReformFinished += PlayersController.Instance.OnReformFinished;
    }

    public void OnNewStateForShooterRecived(object content)
    {
        Debug.logger.Log("<color=#FF0000>OnNewStateForShooterRecived.FoulState" + FoulState + "</color>");
        Hashtable startTurnInfo = content as Hashtable;
        // Only the presence of the turn key matters, not its value. When present, FoulStatePropKey
        // must also be present as a bool or the cast throws.
        if (startTurnInfo.ContainsKey(NetworkTurnManager.IsMyTurnPropKey))
        {
            FoulState = (bool)startTurnInfo[NetworkTurnManager.FoulStatePropKey];
            // Delivery is acknowledged before the turn is handed over, using the home team's turn
            // time.
            MyTurnManager.SendNewStateDelivered();
            PlayersController.Instance.OnNetworkTurnCahnged(true, TeamManager.Instance.HomeTeam.Data.time);
        }
        else
        {
            PlayersController.Instance.OnNetworkTurnCahnged(false, TeamManager.Instance.AwayTeam.Data.time);
        }
    }

    /// <summary>
    /// دریافت وضعیت جدید نوبت
    /// </summary>
    /// <param name="content"></param>
    public void OnNewStateForOpponentRecived(object content)
    {
        Debug.logger.Log("<color=#FF0000>OnNewStateForOpponentRecived.FoulState" + FoulState + "</color>");
        Hashtable startTurnInfo = content as Hashtable;
        // Same branching as the shooter variant: the turn key decides whose turn it is, and the
        // opponent's turn uses the away team's time.
        if (startTurnInfo.ContainsKey(NetworkTurnManager.IsMyTurnPropKey))
        {
            Debug.logger.Log("My Turn Started!");
            FoulState = (bool)startTurnInfo[NetworkTurnManager.FoulStatePropKey];
            Debug.logger.Log(FoulState);
            MyTurnManager.SendNewStateDelivered();
            PlayersController.Instance.OnNetworkTurnCahnged(true, TeamManager.Instance.HomeTeam.Data.time);
        }
        else
        {
            Debug.logger.Log("Opponent Turn Started!");
            PlayersController.Instance.OnNetworkTurnCahnged(false, TeamManager.Instance.AwayTeam.Data.time);
        }
    }
    /// <summary>
    /// هنگام شروع شوت حریف
    /// </summary>
    /// <param name="shootInfo"></param>
    public void OnOpponentShootStarted(object shootInfo)
    {
        // Both turn flags are cleared so neither side can act while the opponent's shot plays out.
        PlayersController.Instance.isopponentTurn = false;
        PlayersController.Instance.isMyTurn = false;
        Debug.logger.Log("<color=#FF0000>OnOpponentShootStarted</color>");


        Hashtable shootData = shootInfo as Hashtable;
        FoulState = (bool)shootData[NetworkTurnManager.CashShootFoulStatePropKey];
        int agentId = (int)shootData[NetworkTurnManager.AgentIdPropKey];
        // The velocity travels as bytes, which ConvertByteToObj turns back into a
        // SerializableVector3 before the cast to Vector3. Any other payload type makes the cast
        // throw.
        Vector3 shootSpeed = (Vector3)(SerializableVector3)MyTurnManager.ConvertByteToObj((byte[])shootData[NetworkTurnManager.ShootSpeedPropKey]);
        int shootId = (int)shootData[NetworkTurnManager.ShootIdPropKey];
        // Recording the id stops a later rejoin payload that caches the same shot from replaying
        // it.
        ShootedIds.Add(shootId);
        Debug.logger.Log(shootSpeed.x + "    " + shootSpeed.y + "   " + shootSpeed.z);
        if (FireOpponentShoot != null)
        {
            PlayersController.Instance.DeselectOpponentArrow();
            FireOpponentShoot(agentId, shootSpeed);
        }
    }
    /// <summary>
    /// شروع نوبت حریف
    /// </summary>
    public void OnOpponentTurnStart()
    {
        Debug.logger.Log("<color=#FF0000>OnOpponentTurnStart</color>");
        // Removes itself from OnStoppedEvent, so a subscription fires only once.
        PlayersController.Instance.OnStoppedEvent -= OnOpponentTurnStart;
    }
    /// <summary>
    /// حرکت تیر حریف
    /// </summary>
    /// <param name="content"></param>
    public void OnOpponentMove(object content)
    {
        Hashtable moveInfo = content as Hashtable;
        MoveId = (int)moveInfo[NetworkTurnManager.AgentIdPropKey];
        // A scale of exactly -1 means the opponent released the arrow. That player's ForceTest is
        // deselected and the stored angle and scale keep their old values, while MoveId has
        // already changed.
        if ((float)moveInfo[NetworkTurnManager.MoveScalePropKey] == -1)
        {
            PlayersController.Instance.Players[MoveId].GetComponent<ForceTest>().Selected = false;
            return;
        }
        MoveAngle = (float)moveInfo[NetworkTurnManager.MoveAnglePropKey];
        MoveScale = (float)moveInfo[NetworkTurnManager.MoveScalePropKey];
        MoveSelected = (bool)moveInfo[NetworkTurnManager.MoveSelectedStatePropKey];
        NewDestRecived = true;
        // The arrow is drawn only when it isn't our turn and the game isn't against a bot, though
        // the fields above are updated in every case.
        if (!PlayerTurn && !PublicManager.Instance.isBot)
            PlayersController.Instance.MoveArrow(MoveId, MoveScale, MoveAngle);
    }


    /// <summary>
    /// شوت حریف زده شد
    /// </summary>
    /// <param name="isGoal"></param>
    /// <param name="isOwnGoal"></param>
    public void OnOpponentShootResult(bool isGoal, bool isOwnGoal, bool isOpponentTimeOut)
    {
        Debug.logger.Log(isOpponentTimeOut);
        // Only the timeout flag has an effect: a timed-out opponent turn clears isFirstShoot.
        if (isOpponentTimeOut)
        {
            PlayersController.Instance.isFirstShoot = false;
        }
    }

    /// <summary>
    /// درحالت بازی با کامپیوتر
    /// </summary>
    /// <param name="content"></param>
    public void OnBotShootRequest(object content)
    {
        Debug.logger.Log("<color=#FF0000>OnBotShootRequest</color>");

        Hashtable startTurnInfo = content as Hashtable;
        // The bot's turn is run locally as an opponent turn, using the away team's turn time.
        FoulState = (bool)startTurnInfo[NetworkTurnManager.FoulStatePropKey];
        PlayersController.Instance.OnNetworkTurnCahnged(false, TeamManager.Instance.AwayTeam.Data.time);
    }

    public void ChangeBotFormation()
    {
        // Integer Random.Range excludes its maximum, so this is true one time in four (values 1 to
        // 4), and the new formation is 0 to 4.
        if (UnityEngine.Random.Range(1, 5) == 1)
        {
            Debug.logger.Log("Bot formation changed");
            opponentFormation = UnityEngine.Random.Range(0, 5);
        }
    }
    /// <summary>
    /// پیام چت آماده دریافت از حریف
    /// </summary>
    /// <param name="content"></param>
    public void OnChatRecive(object content)
    {
        Hashtable chatData = content as Hashtable;
        // The pack id, chat id and chat type are all read as ints, and the type is cast to
        // ChatTypeEnum. The HUD is found by a full scene search on each message.
        FindObjectOfType<GameHUDContorller>().ShowChat((int)chatData[NetworkTurnManager.ChatPackIdPropKey], (int)chatData[NetworkTurnManager.ChatIdPropKey], (ChatTypeEnum)(int)chatData[NetworkTurnManager.ChatTypePropKey], false);
        Debug.logger.Log("<color=#FF0000>OnChatRecive</color>");
    }
    /// <summary>
    /// درخواست انتظار
    /// </summary>
    public void OnWaiting()
    {
        Debug.logger.Log("<color=#FF0000>OnWaiting</color>");

        PopupController.Instance.ShowGamePrompt(Localization.Get("OpponentDisconnectedPrompt"), 3);
        AudioManager.instance.onDisconnectWaitingSound();
    }
    /// <summary>
    /// درخواست ارسال داده های بازی
    /// </summary>
    /// 
    public void OnGetCurrentStatusRequest()
    {
        // SendFiledState runs the next time PlayersController raises OnStoppedEvent.
        PlayersController.Instance.OnStoppedEvent += PlayersController.Instance.SendFiledState;
    }
    /// <summary>
    /// پایان بازی 
    /// </summary>
    /// <param name="content"></param>
    public void OnGameFinished(object content)
    {
        GameFinished = true;
        // With the field inactive the handler stops here, so rewards, rematch state and IsJoined
        // stay unchanged.
        if (!SceneActivator.instance.SoccerField.activeSelf)
        {
            return;
        }

        // Captured before OnlineLeaving is cleared further down, so a self-initiated leave yields
        // false.
        Rematch = !OnlineLeaving;
        string state;
        Hashtable finishInfo = content as Hashtable;
        bool isRematchActive = (bool)finishInfo[NetworkTurnManager.IsRematchActivePropKey];
        int winnerActorId;
        bool isGameCanceled;
        // The cloud update key is prefixed with the market name, so only a result written for this
        // player's market credits Sources.
        bool isCloudDataUpdated = finishInfo.ContainsKey(Market.mymarket._MarketName + NetworkTurnManager.CloudDataUpdatePropKey);
        bool opponentleftState = (bool)finishInfo[NetworkTurnManager.OpponentLeftPropKey];

        // A missing winner key means a draw. Draw keys are prefixed with the local actor id and
        // "_d": for actor 2 the level key is "2_d" followed by IsLevelUPPropKey. Win keys use the
        // prefix "w" and loss keys the prefix "l".
        if (!finishInfo.ContainsKey(NetworkTurnManager.WinnerActorIdPropKey))
        {
            state = PhotonNetwork.player.ID + "_d";
            isGameCanceled = false;
            winnerActorId = 0;
            PublicManager.Instance.NewLevel = (int)finishInfo[state + NetworkTurnManager.IsLevelUPPropKey];
            PublicManager.Instance.MatchGivenCoin = (int)finishInfo[state + NetworkTurnManager.MatchGivenCoinPropKey];
            PublicManager.Instance.FameExtra = 0;
            PublicManager.Instance.WinnerEventCoin = 0;
            PublicManager.Instance.CoachExtra = finishInfo.ContainsKey(state + NetworkTurnManager.DrawCoachGivenCoin) ? (int)finishInfo[state + NetworkTurnManager.DrawCoachGivenCoin] : 0;
            if (isCloudDataUpdated)
            {
                Debug.logger.Log("Cloud data updated");
                // Coin and skill points are added to Sources only when the cloud update key is
                // present. Otherwise only the displayed MatchGivenCoin changes.
                PublicManager.Instance.Sources.Coin += (int)finishInfo[state + NetworkTurnManager.MatchGivenCoinPropKey];
                PublicManager.Instance.Sources.SkillPoint += (int)finishInfo[state + NetworkTurnManager.MatchGivenMedalPropKey];
            }
            Debug.logger.Log("Game is Draw");
        }
        else
        {
            // A cancelled game still has a winner id. The winner's reward block is skipped, so
            // NewLevel, coins and extras keep whatever values they already had.
            isGameCanceled = finishInfo.ContainsKey(NetworkTurnManager.GameCancelPropKey);
            winnerActorId = (int)finishInfo[NetworkTurnManager.WinnerActorIdPropKey];
            if (PhotonNetwork.player.ID == winnerActorId)
            {
                state = "w";
                if (!isGameCanceled)
                {
                    bool isFameExtraOk = finishInfo.ContainsKey(NetworkTurnManager.WinnerPopulatityFXPropKey);
                    bool isCoachCoinExtraOk = finishInfo.ContainsKey(NetworkTurnManager.WinnerEventCoinPropKey);
                    if (isCoachCoinExtraOk)
                        PublicManager.Instance.WinnerEventCoin = (int)finishInfo[NetworkTurnManager.WinnerEventCoinPropKey];
                    else
                        PublicManager.Instance.WinnerEventCoin = 0;
                    PublicManager.Instance.NewLevel = (int)finishInfo[state + NetworkTurnManager.IsLevelUPPropKey];
                    // When the fame key is absent, FameExtra keeps its previous value in this
                    // branch, unlike the draw and loss branches, which set it to 0.
                    if (isFameExtraOk)
                        PublicManager.Instance.FameExtra = (int)finishInfo[NetworkTurnManager.WinnerPopulatityFXPropKey];
                    PublicManager.Instance.MatchGivenCoin = (int)finishInfo[state + NetworkTurnManager.MatchGivenCoinPropKey];

                    Debug.logger.Log("MATCH GIVEN COIN :" + PublicManager.Instance.MatchGivenCoin);
                    PublicManager.Instance.CoachExtra = finishInfo.ContainsKey(NetworkTurnManager.WinnerCoachGivenCoin) ? (int)finishInfo[NetworkTurnManager.WinnerCoachGivenCoin] : 0;
                    if (isCloudDataUpdated)
                    {
                        Debug.logger.Log("Cloud data updated");
                        PublicManager.Instance.Sources.Coin += (int)finishInfo[state + NetworkTurnManager.MatchGivenCoinPropKey];
                        PublicManager.Instance.Sources.SkillPoint += (int)finishInfo[state + NetworkTurnManager.MatchGivenMedalPropKey];
                    }
                }
            }
            else
            {
                state = "l";
                PublicManager.Instance.NewLevel = (int)finishInfo[state + NetworkTurnManager.IsLevelUPPropKey];
                PublicManager.Instance.FameExtra = 0;
                PublicManager.Instance.WinnerEventCoin = 0;
                // The loser passes -2 to CheckByNetwork, where a draw passes 0 and a cancelled
                // game passes -1.
                winnerActorId = -2;

                PublicManager.Instance.CoachExtra = finishInfo.ContainsKey(NetworkTurnManager.LooserCoachGivenCoin) ? (int)finishInfo[NetworkTurnManager.LooserCoachGivenCoin] : 0;
                if (isCloudDataUpdated)
                {
                    Debug.logger.Log("Cloud data updated");
                    PublicManager.Instance.Sources.Coin += (int)finishInfo[state + NetworkTurnManager.MatchGivenCoinPropKey];
                    PublicManager.Instance.Sources.SkillPoint += (int)finishInfo[state + NetworkTurnManager.MatchGivenMedalPropKey];
                }
            }
        }

        // A rematch is offered only when the server marks it active and neither cancellation nor a
        // rematch timeout has occurred.
        bool isRematchTimeOut = isGameCanceled ||
            (finishInfo.ContainsKey(NetworkTurnManager.RematchTimeOutPropKey) && (bool)finishInfo[NetworkTurnManager.RematchTimeOutPropKey]);

        // A leave started by LeaveRoom skips the result screen and goes straight to the main menu.
        if (OnlineLeaving)
        {
            OnlineLeaving = false;
            Debug.logger.Log("<color=#FF0000>OnGameFinished: OnLeave</color>");
            PlayersController.Instance.gameHUD.OnlineModeExitToMainMenu(false);
        }
        else
        {
            if (isGameCanceled)
                PlayersController.Instance.CheckByNetwork(-1, opponentleftState, isRematchActive && !isRematchTimeOut);
            else
                PlayersController.Instance.CheckByNetwork(winnerActorId, opponentleftState, isRematchActive && !isRematchTimeOut);
        }
        // Cleared so that the next OnJoinedRoom counts as a fresh join, not a rejoin.
        IsJoined = false;

    }

    /// <summary>
    /// پایان بازی هنگام بازگشت
    /// </summary>
    /// <param name="content"></param>
    public void OnGameFinishedForRejoinPlayer(object content)
    {
        Debug.logger.Log("<color=#FF0000>OnGameFinishedForRejoinPlayer</color>");
        // A rejoining player reaches the same result flow, including the SoccerField check.
        OnGameFinished(content);
    }
    /// <summary>
    /// آماده سازی داده های گلدن گل
    /// </summary>
    public void OnGoldenGoalStart()
    {
        Debug.logger.Log("<color=#FF0000>OnGoldenGoalStart</color>");
        PlayersController.Instance.OnGoldenGoalStarted();
    }
    /// <summary>
    /// شروع پروسه بازگشت
    /// </summary>
    /// <param name="content"></param>
    public void OnRejoin(object content)
    {
        // Repeated rejoin payloads are ignored while one is still being applied.
        if (OnRejoining)
            return;
        Debug.logger.Log("<color=#FF0000>OnRejoin.IsReady: " + PhotonNetwork.connectedAndReady +  "</color>");
        // Tasks queued before this rejoin are dropped, and RejoinCallbackCalled is lowered until
        // OnJoinedRoom reports back.
        OnRejoinTasks = null;
        OnRejoining = true;
        RejoinCallbackCalled = false;
        ClearPlayerCashTime();
        Hashtable gameRejoinData = content as Hashtable;
        RejoinData = gameRejoinData;
        // Timer restoring sits inside the golden goal check, so a payload without the golden goal
        // key never restarts GameTimer. GTimeLeftPropKey must be a float.
        if (gameRejoinData.ContainsKey(NetworkTurnManager.GoldenGoalStatePropKey))
        {
            if ((bool)gameRejoinData[NetworkTurnManager.GoldenGoalStatePropKey])
            {
                OnGoldenGoalStart();
            }

            if (gameRejoinData.ContainsKey(NetworkTurnManager.GTStopedPropKey))
            {
                bool timeStop = (bool)gameRejoinData[NetworkTurnManager.GTStopedPropKey];
                Debug.logger.Log("GTimeLeftPropKey : " + gameRejoinData[NetworkTurnManager.GTimeLeftPropKey]);
                float gameTimeLeftOnRejoin = (float)gameRejoinData[NetworkTurnManager.GTimeLeftPropKey];
                if (!timeStop)
                {
                    GameTimer.StartTimer(gameTimeLeftOnRejoin, null);
                }
            }
        }
        PrevShootExistOnRejoin = false;

        // A cached shot is replayed only when one exists and its id hasn't been fired already.
        // OnAfterRejoin is called only on the other path.
        if (gameRejoinData.ContainsKey(NetworkTurnManager.ShootSpeedPropKey) &&
                !ShootedIds.Contains((int)gameRejoinData[NetworkTurnManager.ShootIdPropKey]))
        {
            DisplayCashedOpponentShoot();
        }
        else
        {
            PlayersController.Instance.OnAfterRejoin(); ;
        }
    }

    /// <summary>
    /// پاک کردن زمان قبلی
    /// </summary>
    private void ClearPlayerCashTime()
    {
        // Zeroes the turn time that OnPlayerDisconnected stored in the player's custom properties,
        // so a stale value isn't used after the rejoin.
        Hashtable timeOut = new Hashtable();
        timeOut.Add(NetworkTurnManager.PlayerTimeLeftPropKey, 0);
        PhotonNetwork.player.SetCustomProperties(timeOut);
    }

    /// <summary>
    /// نمایش شوت قبلی بازیکن
    /// </summary>
    private void DisplayCashedOpponentShoot()
    {
        Debug.logger.Log("Prev shoot exist");
        // Adding the id here stops a second rejoin with the same cache from replaying the shot
        // again.
        PrevShootExistOnRejoin = true;
        ShootedIds.Add((int)RejoinData[NetworkTurnManager.ShootIdPropKey]);
        FoulState = (bool)RejoinData[NetworkTurnManager.CashShootFoulStatePropKey];
        int agentId = (int)RejoinData[NetworkTurnManager.AgentIdPropKey];
        Vector3 shootSpeed = (Vector3)(SerializableVector3)MyTurnManager.ConvertByteToObj((byte[])RejoinData[NetworkTurnManager.ShootSpeedPropKey]);
        if (FireOpponentShoot != null)
        {
            PlayersController.Instance.DeselectOpponentArrow();
            FireOpponentShoot(agentId, shootSpeed);
        }
    }

    /// <summary>
    /// ارسال درخواست شوت
    /// </summary>
    public void OnSendShootResultRequest()
    {
        Debug.logger.Log("<color=#FF0000>OnSendShootResultRequest</color>");
        // Removing before adding keeps exactly one OnShootStop subscription, even if the request
        // arrives more than once.
        PlayersController.Instance.OnStoppedEvent -= PlayersController.Instance.OnShootStop;
        PlayersController.Instance.OnStoppedEvent += PlayersController.Instance.OnShootStop;
    }
    /// <summary>
    /// درخواست تکرار مسابقه
    /// </summary>
    public void OnRematchRequest()
    {
        PlayersController.Instance.gameHUD.GameOverPanel.ReciveRematchRequest();
        Debug.logger.Log("<color=#FF0000>OnRematchRequest</color>");
    }


    public void OnBeforeStartGame(string jsonOpponentInfo)
    {
        Debug.logger.Log("<color=#FF0000>OnBeforeStartGame: </color>" + jsonOpponentInfo);
        if (SimpleContorller.afterTutorialDone)
            SimpleContorller.afterTutorialDone = false;
        // A non-zero TurnDuration means opponent data was already loaded, so only the scene-loaded
        // notice is sent again, at the end of the frame.
        if (OpponentInfo.TurnDuration != 0)
        {
            Debug.logger.Log("Opponent info not null : " + (OpponentInfo != null));
            Debug.logger.Log(SceneManager.GetActiveScene().name);
            Debug.logger.Log("On Match");
            StartCoroutine(ReSendMatchSceneLoaded());
        }
        else
        {

            // The matchmaking panel is shown if hidden. If it is already active, the friend match
            // timer on its activator is disabled instead.
            if (!SimpleContorller.Instance.MatchMaking.gameObject.activeSelf)
            {
                SimpleContorller.Instance.ShowMatchMaking(false);
            }
            else
            {
                SimpleContorller.Instance.MatchMakingActivator.GetComponent<FriendMatchTimer>().Disable(); 
            }

           
            // The room join is triggered before the opponent JSON is deserialized and before the
            // panel receives the opponent data.
            SimpleContorller.Instance.MatchMaking.joinRoom(); //join PhotonNetwork.room for friend match
            OpponentInfo = JsonConvert.DeserializeObject<OpponentDataClass>(jsonOpponentInfo);
            MyTurnManager.Isbot = OpponentInfo.IsBot;
            PublicManager.Instance.isBot = OpponentInfo.IsBot;
            SimpleContorller.Instance.MatchMaking.OpponentDataRecived(OpponentInfo);
            InGameFriendReqHandler.Instance.Prepare(OpponentInfo.FriendActive);


            // A bot or a human non-starter puts us on HomeTeam. Only a human opponent who starts
            // puts us on AwayTeam.
            if (OpponentInfo.IsBot)
            {
                PublicManager.Instance.MySide = Side.HomeTeam; //prevent dark shade animation when play with bot air has Isstarter = true
            }
            else if (!OpponentInfo.IsStarter)
                PublicManager.Instance.MySide = Side.HomeTeam;
            else
                PublicManager.Instance.MySide = Side.AwayTeam;

            AnalyticController.StartMatchSuccessFull(PublicManager.Instance.matchType.ToString(), PublicManager.Instance.matchData.id.ToString());
            // Sends a Unity Analytics custom event carrying the match id.
            Analytics.CustomEvent("Match", new Dictionary
            <string, object>
            {
            {"ID",PublicManager.Instance.matchData.id},
            });
            // The team clash checks apply only to event matches and index events with
            // VersionDataEventIndex, which must be valid here.
            if (MatchMakingType == MatchMakingTypeEnum.Event)
            {
                EventResponseBase soccerEvent = PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex];

                /* 
                      Avoid same team shirt for myTeam AND OpponentTeam for Event And Local Modes
                      Notice : Club teams are an exeption.
                      for avoid team shirt of club for our team with other teams
                       */
                if (soccerEvent.extra.haveClub)
                {
                    // When the opponent's fan team is our own club and that club's puckId is in
                    // the National league, the opponent gets a bot club id instead.
                    if (soccerEvent.MyClubId == OpponentInfo.FanTeamId && TeamsList.IsInLeague(LeagueType.National, soccerEvent.fullInfo.Clubs.Find(x => x.Id == soccerEvent.MyClubId).extra.puckId))
                    {
                        OpponentInfo.FanTeamId = TeamsList.GetBotClubId(PublicManager.Instance.matchData.id, false); //change opponent fan team
                    }

                }
                else
                {
                    // When both sides picked the same National league team, the opponent's team is
                    // replaced with TeamsList.RandomLeagueTeam for National, given that team id.
                    if (PublicManager.Instance.Parameters2.SelectedTeam.LocalValue == OpponentInfo.SelectedTeamId && TeamsList.IsInLeague(LeagueType.National, OpponentInfo.SelectedTeamId))
                    {
                        OpponentInfo.SelectedTeamId = TeamsList.RandomLeagueTeam(LeagueType.National, OpponentInfo.SelectedTeamId);
                    }
                }
            }
            PublicManager.Instance.AwayData = OpponentInfo; //شروع بازی

        }
    }

    public void OnStartGameTimer(float gameTimeLeft)
    {
        Debug.logger.Log("<color=#FF0000>OnStartGameTimer: </color>" + gameTimeLeft);
        // Starts the timer with the given seconds and no finish callback.
        GameTimer.StartTimer(gameTimeLeft, null);
    }

    public void OnStopGameTimer()
    {
        Debug.logger.Log("<color=#FF0000>OnStopGameTimer</color>");
        GameTimer.StopTimer();
    }

    public void OnRematchTimeOut()
    {
        Debug.logger.Log("<color=#FF0000>OnRematchTimeOut</color>");
        PlayersController.Instance.gameHUD.GameOverPanel.RematchUnaviable();
    }

    public void OnKickOffOrder(int reasonId)
    {
        Debug.logger.Log("<color=#FF0000>OnKickOffOrder</color>" + "reason :" + reasonId);
        // The room is left and state reset before any dialog. Codes not listed in the switch do
        // only these two steps.
        PhotonNetwork.LeaveRoom();
        ResetCallBacks();
        switch (reasonId)
        {
            case (int)KickOffCode.UnknownBuild:
            case (int)KickOffCode.PlayerIdIsWrong:
            case (int)KickOffCode.TrySyncPlayerFirst:
            case (int)KickOffCode.ServerError:
                DialogBoxUI.Show(Localization.Get("HaveProblem"), DialogBoxButton.Ok, (bool stat) => { SceneManager.LoadScene("Merged"); }, false);
                break;
            case (int)KickOffCode.UserMatchRankTableFieldIdNotFound:
                DialogBoxUI.Show(Localization.Get("HaveProblem"), DialogBoxButton.Ok, (bool stat) => { SceneManager.LoadScene("Merged"); }, false);
                break;
            case (int)KickOffCode.AvatarIdIsWrong:
            case (int)KickOffCode.SelectedTeamIdIsWrong:
                PlayersController.Instance.gameHUD.OnlineModeExitToMainMenu(false);
                break;
            case (int)KickOffCode.YourWrongBuild:
            case (int)KickOffCode.UpgradeBuild:
                // The connection is dropped before the update prompt, whose OK button calls
                // CheckVersion.GoForUpdate.
                PublicManager.Instance.PhotonConnectionController.Disconnect();
                DialogBoxUI.Show(Localization.Get("NewVersionisAviable"), DialogBoxButton.Ok, (bool stat) => { CheckVersion.Instance.GoForUpdate(); }, false);
                break;
            case (int)KickOffCode.AnotherDeviceIsLogedIn:
                Debug.logger.Log("User is currently login to another device");
                // The data reload runs only when the dialog reports true.
                DialogBoxUI.Show(Localization.Get("DeviceCheckKick"), DialogBoxButton.Ok, (bool stat) => { if (stat) OnUserDeviceChangeRecive(); }, false);
                break;
            case (int)KickOffCode.EventFinished:
                DialogBoxUI.Show(Localization.Get("EventFinishedKick"), DialogBoxButton.Ok, (bool stat) => { SceneManager.LoadScene("Merged"); }, false);
                break;
            case (int)KickOffCode.MaximumDailyLimitOver:
                DialogBoxUI.Show(Localization.Get("EventMaximumDailyKick"), DialogBoxButton.Ok, (bool stat) => { SceneManager.LoadScene("Merged"); }, false);
                break;
            case (int)KickOffCode.EventNotStarted:
                DialogBoxUI.Show(Localization.Get("EventNotStartedKick"), DialogBoxButton.Ok, (bool stat) => { SceneManager.LoadScene("Merged"); }, false);
                break;

        }

    }

    public void OnUserDeviceChangeRecive()
    {
        // Shows loading, then fetches all player data again through PublicManager.
        LoaingPanel.Instance.ShowLoading();
        PublicManager.Instance.GetAllPlayerData(false);
    }

    public void OnCheckStarter()
    {
        Debug.logger.Log("<color=#66ff33>OnCheckStarter</color>");
        // Both cached shot flags are cleared before the starter check is acknowledged.
        PlayersController.Instance.BotShootCashed = false;
        PlayersController.Instance.shootCashed = false;
        MyTurnManager.SendCheckStarterDelivery();
    }

    /// <summary>
    /// شروع جستجوی حریف
    /// </summary>
    public void StartMatchMaking(MatchData match, PanelType matchType, System.Action<MatchMakingResultEnum> callback)
    {
        // Returns NotConnect without touching properties. Success is reported as soon as the join
        // request is issued, before Photon answers.
        if (!PhotonNetwork.connectedAndReady)
        {
            callback(MatchMakingResultEnum.NotConnect);
            return;
        }
        Debug.logger.Log("Start Matchmaking");
        // The event id is -1 when no event is selected, and is otherwise the selected event's Id.
        int eventId = PublicManager.Instance.VersionDataEventIndex == -1 ? -1 : PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].Id;
        int skillLevel = PublicManager.Instance.Parameters2.Level.LocalValue;
        // Properties are set before the join request so they travel with it.
        CreatePlayerPeroperties(eventId, match);
        TypedLobby typedLobby = new TypedLobby(GameLobbyName, LobbyType.SqlLobby);
        // Passing false clears the join and opponent state without stopping the matchmaking sound.
        ResetCallBacks(false);
        if (matchType != PanelType.specialEvent)
        {
            Debug.logger.Log(GetPvpSqlLobbyFilter(skillLevel, match.id));
            // OneByOne maps to Pvp, and every other non-event panel maps to Tournument.
            MatchMakingType = matchType == PanelType.OneByOne ? MatchMakingTypeEnum.Pvp : MatchMakingTypeEnum.Tournument;
            // FillRoom fills the oldest matching room first; if no room of this type's size matches,
            // OnPhotonRandomJoinFailed creates a new one.
            PhotonNetwork.JoinRandomRoom(null, (byte)(MatchMakingType == MatchMakingTypeEnum.Tournument ? 8 : 2), MatchmakingMode.FillRoom, typedLobby, GetPvpSqlLobbyFilter(skillLevel, match.id));
        }
        else
        {

            MatchMakingType = MatchMakingTypeEnum.Event;
            // Event matches always use 2-player rooms and the event filter with the player's club
            // and event id.
            PhotonNetwork.JoinRandomRoom(null, 2, MatchmakingMode.FillRoom, typedLobby, GetEventSqlLobbyFilter(skillLevel, match.id, PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].MyClubId, PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].Id));
        }
        callback(MatchMakingResultEnum.Success);
    }

    private string GetPvpSqlLobbyFilter(int playerSkillLevel, int gameId)
    {
        // Example: game id 3 gives "C0 = 3", matching the C0 lobby property that
        // CreatePvpRoomOption puts on non-event rooms.
        return "C0 = " + gameId;
    }

    private string GetEventSqlLobbyFilter(int playerSkillLevel, int matchId, int playerFavoriteTeamId, int eventId)
    {
        // Example: C0Ids "4" and "5" with UseC2 and club 12 give " (C0='4' OR C0='5') " + " AND C2
        // != 12", followed by any ban clause. Only the first BanOpponents entry's list is used.
        string C2 = string.Empty;
        EventMatchClass match = PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].fullInfo.Matchs.Find(x => x.Id == matchId);
        if (match.extra.UseC2)
        {
            C2 = " AND C2 != " + playerFavoriteTeamId;
        }
        return AddGameTypeQuery("C0", match.extra.C0Ids.ToArray()) + C2 + GetBanOpponents(PublicManager.Instance.Parameters2.BanOpponents.LocalValue[0].Value);
    }

    private string AddGameTypeQuery(string parameter, params string[] gameIds)
    {
        // Ids are joined with OR inside parentheses, and each value is quoted and escaped. An
        // empty array yields " () ".
        string ret = " (";
        for (int i = 0; i < gameIds.Length; i++)
        {
            if (i != 0)
                ret += " OR ";
            ret += parameter + "='" + EscapeSqlValue(gameIds[i]) + "'";
        }
        return ret + ") ";
    }

    private static string EscapeSqlValue(string value)
    {
        // Doubles each single quote, so a value such as a'b becomes a''b inside the quoted
        // literal. Null is returned as is.
        return value == null ? value : value.Replace("'", "''");
    }

    public static DateTime ConvertFromUnixTimestamp(double timestamp)
    {
        // Adds seconds to the Unix epoch, with DateTime Kind left Unspecified; for example, 3600
        // gives one hour after the epoch.
        var origin = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        return origin.AddSeconds(timestamp);
    }

    public static DateTime ConvertToTehranTime(DateTime UtcTime)
    {
        // Adds a fixed 12600 seconds (3 h 30 min) with no daylight saving adjustment.
        return UtcTime.AddSeconds(12600);
    }

    private string GetBanOpponents(List<BanOpponentClass> banOpponents)
    {
        // Only entries whose TimeStamp is later than NowTime are listed. Two such users give " AND
        // C4 NOT IN ('u1','u2')", where C4 holds the creator's UserId in event rooms. With none,
        // an empty string is returned so the clause is omitted.
        string retVal = " AND C4 NOT IN (";
        int counter = 0;
        Debug.logger.Log("ban: " + banOpponents.Count);
        foreach (var opponent in banOpponents)
        {
            Debug.logger.Log(ConvertFromUnixTimestamp(opponent.TimeStamp) + " | " + ConvertFromUnixTimestamp(PublicManager.Instance.NowTime));
            if (opponent.TimeStamp > PublicManager.Instance.NowTime)
            {
                if (counter != 0)
                    retVal += ",";

                retVal += "'" + EscapeSqlValue(opponent.UserId) + "'";
                counter++;
            }
        }
        if (counter == 0)
            return string.Empty;
        return retVal + ")";
    }

    public RoomOptions CreatePvpRoomOption(int eventId, MatchData match)
    {
        RoomOptions rOption = new RoomOptions();
        // Non-event rooms expose only C0 as the game id. Event rooms expose C0, C2, C3 and C4 so
        // that GetEventSqlLobbyFilter can query them.
        if (MatchMakingType != MatchMakingTypeEnum.Event)
        {
            rOption.CustomRoomProperties = new Hashtable() { { "C0", match.id } };
            rOption.CustomRoomPropertiesForLobby = new string[] { "C0" }; // lobby filter
        }
        else
        {
            rOption.CustomRoomProperties = new Hashtable()
            {
                { "C0", PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].fullInfo.Matchs.Find(x => x.Id == match.id).GetMatchC0() },
                { "C2", PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].MyClubId },
                { "C3", eventId },
                { "C4", PhotonNetwork.player.UserId }
            };
            rOption.CustomRoomPropertiesForLobby = new string[] { "C0", "C2", "C3", "C4" };
        }
        if (MatchMakingType != MatchMakingTypeEnum.Tournument)
        {
            rOption.MaxPlayers = 2;
        }
        else
        {
            rOption.MaxPlayers = 8;
        }
        // The plugin name comes from GetGameType, so the room's rules follow the match's
        // time-based or goal-based setting.
        rOption.PlayerTtl = PlayerTtl;
        rOption.Plugins = new string[] { GetGameType(match.id, MatchMakingType == MatchMakingTypeEnum.Event) };
        return rOption;
    }

    private void CreateNewMatchRoom()
    {
        // Derives the event id with the same rule as StartMatchMaking.
        int eventId = PublicManager.Instance.VersionDataEventIndex == -1 ? -1 : PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].Id;
        CreatePhotonRoom(CreatePvpRoomOption(eventId, PublicManager.Instance.matchData));
    }
    private void CreatePhotonRoom(RoomOptions roomOptions)
    {
        TypedLobby typedLobby = new TypedLobby(GameLobbyName, LobbyType.SqlLobby);
        // A null name lets the server assign one. The lobby matches the one used for joining.
        PhotonNetwork.CreateRoom(null, roomOptions, typedLobby);
    }

    void OnReceivedRoomListUpdate()
    {
    }

    private string GetGameType(int gameId, bool isEvent)
    {
        // Event matches take the type from the match's IsTimeBase. Otherwise ids 3 and 6 give
        // "PvpTime", ids 0-2, 4, 5 and 7 give "PvpGoalCount", and any other id yields an empty
        // string.
        string timeBase = "PvpTime";
        string goalBase = "PvpGoalCount";
        string ret = string.Empty;
        if (isEvent)
        {
            if (PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].fullInfo.Matchs.Find(x => x.Id == gameId).IsTimeBase)
                ret = timeBase;
            else
                ret = goalBase;
        }
        else
        {
            switch (gameId)
            {
                case 0:
                    ret = goalBase;
                    break;
                case 1:
                    ret = goalBase;
                    break;
                case 2:
                    ret = goalBase;
                    break;
                case 3:
                    ret = timeBase;
                    break;
                case 4:
                    ret = goalBase;
                    break;
                case 5:
                    ret = goalBase;
                    break;
                case 6:
                    ret = timeBase;
                    break;
                case 7:
                    ret = goalBase;
                    break;
            }
        }
        return ret;
    }

    private IEnumerator ReSendMatchSceneLoaded()
    {
        // Waits until the end of the current frame before notifying the turn manager.
        yield return new WaitForEndOfFrame();

        MyTurnManager.SendMatchSceneLoaded();
    }

    public void OnPlayerDisconnected()
    {
        // Nothing is cached unless a room was joined.
        if (!IsJoined)
            return;
        // If it was our turn, the timer is paused and its remaining seconds are stored as a player
        // property, which OnRejoin later zeroes.
        if (PlayersController.Instance.PlayerTurn)
        {
            NetworkTimer.Instance.PauseTimer();
            Hashtable timeOut = new Hashtable();
            timeOut.Add(NetworkTurnManager.PlayerTimeLeftPropKey, NetworkTimer.Instance.CashRemainigSeconds);
            PhotonNetwork.player.SetCustomProperties(timeOut);
            Debug.logger.Log("Cash leaveTime:" + NetworkTimer.Instance.CashRemainigSeconds + " - Per:" + PhotonNetwork.player.CustomProperties[NetworkTurnManager.PlayerTimeLeftPropKey]);
        }
        if (IsTor)
        {
            Tor_OnPlayerDisconnect();
        }

    }

    public void LeaveRoom()
    {
        // The flag is raised before the request so that the OnGameFinished it triggers sees the
        // leave.
        OnlineLeaving = true;
        MyTurnManager.SendLeaveRoomRequest();
    }

    public void CreatePlayerPeroperties(int eventId, MatchData match)
    {
        // Builds every custom property the room needs for this player, including build version,
        // device id, formation, team, avatar, event and game ids, and bot settings, then sends
        // them in one call.
        Hashtable info = new Hashtable();
        info.Add(NetworkTurnManager.NickNamePropKey, PublicManager.Instance.ProfileData.Nickname);
        info.Add(NetworkTurnManager.UserNamePropKey, PublicManager.Instance.ProfileData.Username);
        info.Add(NetworkTurnManager.HavePackagePropKey, PublicManager.Instance.HavePackage);
        info.Add(NetworkTurnManager.MarketNamePropKey, Market.mymarket._MarketName);
        info.Add(NetworkTurnManager.IsGuestPropKey, LoginAgentController.Instance.IsGuest);
        info.Add(NetworkTurnManager.BuildVersionPropKey, Application.version);
        info.Add(NetworkTurnManager.DeviceIdPropKey, SystemInfo.deviceUniqueIdentifier);
        info.Add(NetworkTurnManager.SelectedFormationIdPropKey, PublicManager.Instance.Parameters2.SelectedFormation.LocalValue);
        info.Add(NetworkTurnManager.SelectedTeamIdPropKey, PublicManager.Instance.Parameters2.SelectedTeam.LocalValue);
        info.Add(NetworkTurnManager.AvatarIdPropKey, PublicManager.Instance.Parameters2.AvatarId.LocalValue);
        info.Add(NetworkTurnManager.EventIdPropKey, eventId);
        info.Add(NetworkTurnManager.GameIdPropKey, match.id);
        info.Add(NetworkTurnManager.BotClubIDPropKey, TeamsList.GetBotClubId(match.id, true));
        info.Add(NetworkTurnManager.IsBotActivePropKey, match.isBotActive);
        PhotonNetwork.player.SetCustomProperties(info);

    }

    public void RejoinBtn()
    {
        // Rejoining succeeds only within PlayerTtl. A successful rejoin arrives as OnJoinedRoom
        // with IsJoined still true.
        PhotonNetwork.ReconnectAndRejoin();
    }
    public void DisconnectBtn()
    {
        PhotonNetwork.Disconnect();
    }

    public void StartNewTurn()
    {
        // Removes itself from OnStoppedEvent, so it runs once per subscription.
        PlayersController.Instance.OnStoppedEvent -= StartNewTurn;
        Debug.logger.Log("StartNewTurn");

    }

    /// <summary>
    /// ریست تابع های مورد استفاده 
    /// </summary>
    /// 
    public void ResetCallBacks(bool isInEnd = true)
    {
        // Also run at the start of matchmaking with false. Only the end-of-match call stops the
        // matchmaking sound.
        IsJoined = false;
        OpponentInfo = new OpponentDataClass();
        MyTurnManager.Isbot = false;
        ShootedIds.Clear();
        if (isInEnd)
            AudioManager.instance.onStopMatchMakeSound();
    }

    private void Tor_Prepare()
    {
        // Enables every tour timer and seeds it with TorTime seconds.
        IsTor = true;
        for (int i = 0; i < TorTimers.Length; i++)
        {
            TorTimers[i].enabled = true;
            TorTimers[i].CashRemainigSeconds = TorTime;
        }
    }

    private void Tor_OnPlayerDisconnect()
    {
        TorTimers[0].PauseTimer();
        TorTimers[1].PauseTimer();
    }

    public void Tor_OnTimeFinished()
    {
        Debug.logger.Log("<color=#FFFF00>User tor time finished</color>");
        // Reports the tour time running out through the turn manager.
        MyTurnManager.SendTorTimeFinished();
    }

    public void OnUpdateTable(string content)
    {
        Debug.logger.Log("<color=#66ff33>OnUpdateTable</color>");
        Debug.logger.Log(content);
        // Each update replaces the whole table. Entries not in Limbo are logged using their first
        // two users.
        Table = JsonConvert.DeserializeObject<SendTableClass>(content);
        foreach (TableClass item in Table.Table)
        {
            if (item.GameState != GameStateEnum.Limbo)
            {
                Debug.logger.Log("GameState: " + item.GameState + " | WinnerId: " + item.WinnerUserId + " | " + item.Users[0].UserName + ", " + item.Users[1].UserName);
            }
        }
    }

    public void OnTorMatchFinish(object content)
    {
        Debug.logger.Log("<color=#66ff33>OnTorMatchFinish</color>");

        Hashtable info = content as Hashtable;//WinnerActorIdPropKey
        // The payload must carry an int under WinnerActorIdPropKey, or the cast throws.
        int winnerId = (int)info[NetworkTurnManager.WinnerActorIdPropKey];
    }
}
