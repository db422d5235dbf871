/*
 * Shared game-wide definitions with no behaviour of their own: enums for ad results and networks,
 * economy and pricing, match and tournament modes, networking options, dialogs and banner images,
 * plus ad-network, Photon and tracking interfaces, two small structs, three delegates and two
 * static constant holders. Where an enum member has no explicit number, C# gives it one more than
 * the member before it. Reordering or inserting members therefore changes the numeric value of
 * every later member. Several enums are byte-backed, so each of their values fits in one byte.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Values run from 0 (NO_INTERNET_ACSSES) to 10 (LOAD_ERROR_STATUS) in declared order, so any code
/// that casts ints to AdResult depends on this order.
/// </summary>
public enum AdResult
{
    NO_INTERNET_ACSSES,
    BAD_TOKEN_USED,
    NO_AD_READY,
    INTERNAL_ERROR,
    AD_AVAILABLE,
    AD_VIEWED_COMPLETELY,
    AD_CLICKED,
    AD_IMAGE_CLOSED,
    AD_VIDEO_CLOSED_AFTER_FULL_VIEW,
    AD_VIDEO_CLOSED_ON_VIEW,
    LOAD_ERROR_STATUS
}

/// <summary>
/// Reported by an IAdvertisingNetwork through its NetworkType property.
/// </summary>
public enum AdsNetworkType
{
    Unity,
    Tapligh,
    Tapsell,
    Appmediation,
}
/// <summary>
/// Explicit values 0 to 3 keep int casts stable even if members are reordered.
/// </summary>
public enum ArrangementType
{
    Up = 0,
    Down = 1,
    UP_Down = 2,
    Down_Up = 3
}
public enum AuthModeOption
{
    Auth,
    AuthOnce,
    AuthOnceWss
}
public enum BankItemType
{
    Coin,
    Medal,
    None
}
/// <summary>
/// The values fall in three separate ranges: 0 to 80 for single images, 1000 to 1001 for events and
/// 2000 to 2004 for matches. Casting a gap value such as 81 or 1002 yields an unnamed value.
/// </summary>
public enum BannerDefaultImage
{
    EventWorldCup = 1000,
    EventChampionCup = 1001,
    MatchWorldCupSingle = 2000,
    MatchWorldCupMulti = 2001,
    MatchFirstClass = 2002,
    MatchSecondClass = 2003,
    MatchThirdClass = 2004,
    Blue = 0,
    NaftAbadan = 1,
    SiahJamegan = 2,
    EsteghlalKhuzestan = 3,
    Sepahan = 4,
    Foolad = 5,
    NaftTehran = 6,
    ZobAhan = 7,
    Esteghlal = 8,
    Perspolis = 9,
    TractorSazi = 10,
    Korea = 11,
    Japan = 12,
    Iran = 13,
    England = 14,
    Italy = 15,
    Spain = 16,
    Portugal = 17,
    France = 18,
    Brazil = 19,
    Netherlands = 20,
    Argentina = 21,
    Germany = 22,
    InterMilan = 23,
    ACMilan = 24,
    Liverpool = 25,
    ManchesterUnited = 26,
    ManchesterCity = 27,
    Arsenal = 28,
    Chelsea = 29,
    BorussiaDortmund = 30,
    ParisSG = 31,
    Juventus = 32,
    AtleticoMadrid = 33,
    Barcelona = 34,
    BayernMunich = 35,
    RealMadrid = 36,
    Red = 37,
    FajrSepasi = 38,
    Nasaji = 39,
    SepidRood = 40,
    MalavanBandarAnzali = 41,
    Sevilla = 42,
    Valencia = 43,
    Villarreal = 44,
    RealBetis = 45,
    RealSociedad = 46,
    Deportivo = 47,
    Espanyol = 48,
    Celtavigo = 49,
    Girona = 50,
    Leganes = 51,
    Getafe = 52,
    Levante = 53,
    Eibar = 54,
    Bilbao = 55,
    Malaga = 56,
    Laspalmas = 57,
    Alaves = 58,
    Australia = 59,
    Belgium = 60,
    Colombia = 61,
    CostaRica = 62,
    Croatia = 63,
    Denmark = 64,
    Egypt = 65,
    Iceland = 66,
    Mexico = 67,
    Morocco = 68,
    Nigeria = 69,
    Panama = 70,
    Peru = 71,
    Poland = 72,
    Russia = 73,
    SaudiArabia = 74,
    Senegal = 75,
    Sweden = 76,
    Switzerland = 77,
    Tunisia = 78,
    Uruguay = 79,
    Serbia = 80
}
public enum BaseType
{
    Club,
    Match,
    Event
}

/// <summary>
/// Uses the same names and numbers (0 to 4) as PickupCharacterState, so converting one to the other
/// through int maps Idle to Idle, Running to Running, and so on.
/// </summary>
public enum CharacterState
{
    Idle = 0,
    Walking = 1,
    Trotting = 2,
    Running = 3,
    Jumping = 4,
}
public enum ChatTypeEnum
{
    Emoji = 0,
    Message = 1
}
public enum ConnectionState
{
    /// <summary>Summarizes the state of the PUN client when not connected.</summary>
    Disconnected,
    /// <summary>The low level connection to the Photon server is being established.</summary>
    Connecting,
    /// <summary>The low level connection to the Photon server is established.</summary>
    Connected,
    /// <summary>The low level connection to the Photon server gets disconnected.</summary>
    Disconnecting,
    /// <summary>Summarizes the state of the PUN client when making the transition from offline to a Photon Cloud Master Server.</summary>
    InitializingApplication
}
public enum CostRowType
{
    TEAM,
    COACH,
    FORMATION,
    MATCH,
    EVENT,
    CHAT
}

/// <summary>
/// Ok is pinned to 0, and the rest follow in order: OkCancel is 1, YesNo is 3 and OkLater is 7.
/// </summary>
public enum DialogBoxButton
{
    Ok      = 0 ,
    OkCancel,
    Yes,
    YesNo,
    Send,
    SendLater,
    SendReturn,
    OkLater
}

/// <summary>
/// Numbering starts at 1, so Purchase is 2 and Upgrade is 3, and the default value 0 matches no
/// member.
/// </summary>
public enum EconomyMessageBoxType
{
    Silence =1, 
    Purchase, 
    Upgrade
}
/// <summary>
/// Free is 1, so VideoAds is 5, and an unassigned field of this type (0) matches no member.
/// </summary>
public enum EconomyType
{
    Free=1,
    Coin,
    Medal,
    Store,
    VideoAds
}
/// <summary>
/// Byte constants 0, 1 and 2 are compile-time values, so they can serve as switch cases and
/// dictionary keys.
/// </summary>
public static class EncryptionDataParameters
{
    public const byte Mode = 0;
    public const byte Secret1 = 1;
    public const byte Secret2 = 2;
}

public enum ExtraType
{
    coin,
    medal,
    level
}
/// <summary>
/// The values are explicit and not consecutive: 0, then 10.
/// </summary>
public enum EncryptionMode
{
    PayloadEncryption = 0,
    DatagramEncryption = 10,
}

public enum EventImageType
{

    EventActive,
    EventDeActive,
    EventLogoTitle,    
    MatchActive,
    MatchDeActive,
    Advertising,
    ClubHomeLogo,
    ClubAwayLogo,
    MatchStadium   
}

public enum GameLanguage
{
    Farsi = 0,
    English
}
public enum GetEventType
{
    Normal = 0,
    Forced,
    Cancel
}
/// <summary>
/// Free is 1, so the following members run from 2 up to Src2SrcParam at 11.
/// </summary>
public enum GoodType
{
    Free = 1,
    Src2Src,
    Jbin2Src,
    Src2Param,
    Jbin2Param,
    Src2Evnt,
    Jbin2Evnt,
    Cafe2Src,
    Cafe2Param,
    Cafe2Evnt,
    Src2SrcParam
}
/// <summary>
/// Contract for an ad network wrapper: it has an Init call checked through isInitialized, a debug
/// flag settable through the property or SetDebugMode, and shows a named unit for a given
/// ADSController.ShowAdsPackage. ShowState holds the wrapper's current ShowState value.
/// </summary>
public interface IAdvertisingNetwork
{
    List<string> AdvertisingUnitNames { get; }
    bool DebugMode { get; set; }
    AdsNetworkType NetworkType { get; set; }

    void SetDebugMode(bool debugMode);

    string GetVersion();

    void Init();

    bool isInitialized();

    IAdvertisingNetwork GetNetwork();

    void ShowAdvertisingUnitByName(ADSController.ShowAdsPackage showPackage, string name);

    ShowState ShowState { get; set; }
}
/// <summary>
/// Implementers write their state to, or read it from, the PhotonStream passed to
/// OnPhotonSerializeView.
/// </summary>
public interface IPunObservable
{
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}
/// <summary>
/// Lets a pool take over object creation and destruction, keyed by a string prefab id plus spawn
/// position and rotation.
/// </summary>
public interface IPunPrefabPool
{
    GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation);

    void Destroy(GameObject gameObject);
}
/// <summary>
/// This enum is byte-backed, with the explicit values 0 to 3.
/// </summary>
public enum JoinMode : byte
{
    /// <summary>Default room join: any set flags are stripped.</summary>
    Default = 0,

    /// <summary>Join a room like done with CreateRoom, if the room does not exist.</summary>
    CreateIfNotExists = 1,

    /// <summary>This flag informs the server that the client will rejoin a room and needs to get its previous actor nr and roomstate.</summary>
    JoinOrRejoin = 2,

    /// <summary>This flag is used internally by PUN in RejoinRoom. Don't set it or the op will fail.</summary>
    RejoinOnly = 3
}
/// <summary>
/// Has no access modifier, so this top-level enum is internal to its assembly.
/// </summary>
enum JoinType
{
    CreateRoom,
    JoinRoom,
    JoinRandomRoom,
    JoinOrCreateRoom
}
public enum LeaderBoardTeamGridType
{
    Horizontal,
    Vertical
}

public enum LeagueType
{
    Owned=0,
    National, 
    UEFAChampionsLeague, 
    AFCChampionsLeague, 
    PersianGulf, 
    LaLiga, 
    SeriA, 
    PremierLeague, 
    BundesLiga, 
    Ligue1, 
    J1League, 
    ChineseSuperLeague,
    KLeague1, 
    QatarStarsLeague,
    Other
}
/// <summary>
/// The members are ordered differently from AdResult, for example NO_AD_READY is 5 here but 2
/// there, so an int cast between the two enums gives the wrong member.
/// </summary>
public enum LoadErrorStatus
{
    NO_INTERNET_ACCSSES,
    BAD_TOKEN_USED,
    AD_UNIT_DISABLED,
    AD_UNIT_NOT_FOUND,
    INTERNAL_ERROR,
    NO_AD_READY,
    AD_UNIT_NOT_READY
}

/// <summary>
/// Value 1 is skipped: Default is 0, SqlLobby is 2 and AsyncRandomLobby is 3. testScript joins with
/// SqlLobby.
/// </summary>
public enum LobbyType : byte
{
    /// <summary>On MasterServer this lobby-type lists all rooms that are open for random matchmaking.</summary>
    Default = 0,

    /// <summary>Lobby to filter room list via SQL-Like "where" clause.</summary>
    SqlLobby = 2,

    AsyncRandomLobby = 3,
}
public enum MarketName
{
    HamrahAval = 0,
    Torvevan = 1,
    CAFEBAZAAR,
    NoSignUpAndSubscribe,
    GOOGLEPLAY,
    SELFPUBLISH,
    GUESTONLY,
    HamrahJaam =7,
    Steam =7
}
public enum MatchControllerType
{
    OneByOne,
    Tournoment,
    SpecialEvent
}
public enum MatchMakingResultEnum
{
    Success,
    MultiDevice,
    EventMaxDailyMatchCount,
    NotConnect
}
enum MatchState
{
    HasSymbol = 1,
    HasMatch = 2,
    HasSymbolAndMatch = 3
}
/// <summary>
/// vsBot and AI are aliases with the same value 0 as Offline. Men is 5, so Random is 6, Tutorial is
/// 7, AdPractice is 8 and Online is 9.
/// </summary>
public enum MatchType
{

    Offline = 0,
    OneByOne = 1,
    Tournament = 2,
    FriendlyMatch = 3,
    Event = 4,
    vsBot = Offline, AI = Offline, Men = 5, Random, Tutorial, AdPractice, Online
}
/// <summary>
/// This enum is byte-backed: FillRoom is 0, SerialMatching is 1 and RandomMatching is 2.
/// </summary>
public enum MatchmakingMode : byte
{
    FillRoom = 0,
    SerialMatching,
    RandomMatching
}
/// <summary>
/// Declares an init call, a screen-tracking call that takes a class name, and an event call that
/// takes category, action, label and an integer value.
/// </summary>
public interface Monolytics_Interface
{
    void _Initialize();

    void trackScreen(string className);

    void addEvent(string category, string action, string label, int value);
}
public struct NewsActionStruct
{
    public string type;
    public string action;
}
/// <summary>
/// Pairs a News item with its position in a news list, so that the list entry can be located again.
/// </summary>
public struct NewsWithArrayIndexStruct
{
    public News news;
    public int  indexInNewsList;
}
public enum OnSerializeRigidBody
{
    OnlyVelocity,
    OnlyAngularVelocity,
    All
}
public enum OnSerializeTransform
{
    OnlyPosition,
    OnlyRotation,
    OnlyScale,
    PositionAndRotation,
    All
}
public enum OwnershipOption
{
    Fixed,

    Takeover,

    Request
}

public enum PanelType
{
    Home,
    OneByOne,
    Event,
    specialEvent

}
/// <summary>
/// DeviceId is 0 and every later member is one higher, ending at EV_RNK with 43. The EV_ members
/// occupy 35 to 43.
/// </summary>
public enum ParameterNameEnum
{

    DeviceId = 0,
    FD,
    TS,
    TD,
    ST,
    SF,
    AI,
    LN,
    AD,
    CI,
    CP,
    LVL,
    CMU,
    SPC,
    PP,
    TC,
    TSW,
    TW,
    TM,
    TWi,
    WC,
    TG,
    LMS,
    LTC,
    LTGVS,
    ITD,
    ITTD,
    HS,
    GV,
    IUTD,
    LTIS,
    IST,
    INV,
    BO,
    IPA,    
    EV_MC,
    EV_LMC,
    EV_TGA,
    EV_TGF,
    EV_WC,
    EV_TW,
    EV_TWC,
    EV_IGG,
    EV_RNK
}
public enum ParameterOperationEnum
{
    Replace,
    Increase,
    Decrease,
}
public enum PhotonLogLevel
{
    ErrorsOnly,
    Informational,
    Full
}
public enum PickupCharacterState
{
    Idle = 0,
    Walking = 1,
    Trotting = 2,
    Running = 3,
    Jumping = 4,
}
public enum PriceType
{
    COIN,
    MEDAL,
    MONEY,
    CHARGE
}
public enum PromptType
{
    status,coach
}
/// <summary>
/// Test members with a bitwise AND: GameAndActor (3) contains both bits, so (GameAndActor &amp;
/// Actor) != 0 and (GameAndActor &amp; Game) != 0.
/// </summary>
[Flags]
public enum PropertyTypeFlag : byte
{
    None = 0,
 
    Game = 1 << 0, // 1
   
    Actor = 1 << 1, // 2

    GameAndActor = Game | Actor, // 0x03 or 3
}
/// <summary>
/// This enum is byte-backed with the explicit values 0 to 2.
/// </summary>
public enum ReceiverGroup : byte
{
    Others = 0,
    All = 1,
    MasterClient = 2,
}
public enum ServerConnection
{
    MasterServer,
    GameServer,
    NameServer
}
/// <summary>
/// Receives an int id and a Vector3 speed.
/// </summary>
public delegate void ShootDelegate(int id, Vector3 speed);
public enum ShowOrderType
{
    networkOrder,
    packageOrder
}
/// <summary>
/// The lifecycle stages are numbered in declared order, from Ready (0) to OnHide (6).
/// </summary>
public enum ShowState
{
    Ready,
    OnLoad,
    Loaded,
    OnShow,
    Showed ,
    OnError,
    OnHide
}
/// <summary>
/// MyTeam is an alias with the same value 0 as HomeTeam, and AwayTeam is 1.
/// </summary>
public enum Side
{
    HomeTeam,
    AwayTeam,
    MyTeam = HomeTeam
}
/// <summary>
/// A const equal to Side.HomeTeam, and so to Side.MyTeam; being const, it can be used in switch
/// cases.
/// </summary>
public static class TeamSide { public const Side Home = Side.HomeTeam; }

public delegate void SoccerEventHandler();
/// <summary>
/// The handler receives a single float.
/// </summary>
public delegate void SoccerGameStateEventHandler(float args);

public enum SocialNetworkType
{
    Telegram = 0 ,
    Instagram , 
    None , 
    Bazaar , 
    Mobogram 
}
public enum SourceType
{
    None,
    Coin,
    Medal
}
public enum TapStreamChannel
{
    TAPCHAN_O_9704_01,
    TAPCHAN_G_9704_01,
    TAPCHAN_B_9704_01,
    TAPCHAN_Z_9704_01
}

public enum TokenResult
{
    TOKEN_NOT_FOUND ,
    TOKEN_EXPIRED , 
    NOT_USED,
    SUCCESS ,
    INTERNAL_ERROR

}
/// <summary>
/// The order matters: tournamentController treats every state at or below Final (0 to 2) as still
/// in progress and every later state (3 to 5) as ended.
/// </summary>
public enum Tournamentstate
{
    QuarterFinal,
    SemiFinal,
    Final,
    EndedWithSecond,
    EndedWithFirst,
    EndLosing
}
public enum ViewSynchronization {
    /// <summary>Turns synchronization off.</summary>
    Off,

    /// <summary>Sends data reliably but only if there was a change (to every observer).</summary>
    ReliableDeltaCompressed,

    /// <summary>Sends data in regular intervals. Will include current values, even if they did not change.</summary>
    Unreliable,

    UnreliableOnChange
}

public enum WeatherEnum
{
    Sunny,
    Rainny,
    Snowy
}
