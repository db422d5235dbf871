/*
 * Drives the game client through events, their leaderboards and award rules, the tournament panel
 * and the news, against the test server and Photon cloud from GameTest. Each scenario seeds the
 * server first, mostly through AddEvent, which builds an event with three clubs, a tagged match
 * and two leaderboards. It then signs in, clicks UI paths with Type and reads labels back. Restart
 * is needed whenever server-side balances or parameters change after sign-in, so the client loads
 * them again. Open, Join, Rows and Text hold the UI navigation the scenarios share.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>Special events (joining with a club, their matches), their leaderboards, awards and rules, the tournament panel and the news.</summary>
public class EventTests : GameTest
{
    const string Menu = "SoccerMenu/EventController/MainMenuGrid/";
    const string Page = "SoccerMenu/MainMenuHUD/MatchControllerPrefab(Clone)";
    const string Welcome = "SoccerMenu/Event welcome/scroll/pages/";
    const string Board = "SoccerMenu/Leaderboard panel/";
    const string Rules = "SoccerMenu/Award rules/";
    const string Dialog = "dont destroy/UI Root (2)/dialog box/panel/";
    /// <summary>
    /// Club ids are the Id fields AddEvent gives its clubs, and the board ids are the leaderboards
    /// it attaches: ClubsBoard under Parameters, PlayersBoard under SharedParameters.
    /// Server.SetPoints and SetClubPoints must use these same ids for points to reach the boards.
    /// </summary>
    const int Sponsor = 10, Red = 11, Blue = 12, PlayersBoard = 100, ClubsBoard = 101;

    /// <summary>
    /// Taken once when the instance is built, so every StartedAt and EndedAt in a scenario is
    /// measured from the same moment, in Unix seconds.
    /// </summary>
    readonly long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();

    /// <summary>The players have done the tutorials (the event cards count down only then).</summary>
    public EventTests()
    {
        Server.SetParameterDefault("ITD", "true");
        Server.SetParameterDefault("ITTD", "true");
    }

    /// <summary>
    /// Event 1 started an hour ago and event 2 starts in two hours, so their cards show the ended
    /// and not-yet-started timer labels. The coins are set after sign-in, so Restart is what makes
    /// the client see them. Joining costs the good's Cash of 100, taking the balance from 500 to
    /// 400. The chosen club travels in the good/buy body and is written to the event's local
    /// configuration.json. EndedAt is 86400 s (24 h) away, so the event timer must start with 23:5.
    /// </summary>
    [Fact]
    public void EventsAreListedAndJoiningWithAFanClubPaysForItAndKeepsTheClub()
    {
        AddEvent(1, now - 3600, now + 86400, 100);
        AddEvent(2, now + 7200, now + 86400, 100);
        int id = SignIn();
        Server.SetBalance(id, "coin", 500);
        Restart();
        Type("wait 1");
        Assert.Equal("EvnetEnd", Label(Menu + "3-01-Event/eventTimer"));
        Assert.Equal("EventStart", Label(Menu + "3-02-Event/eventTimer"));

        Open(1);
        Assert.Equal("Event1_Welcome_Title", Label(Welcome + "1 Welcome/title"));
        Type(Welcome + "1 Welcome/Next button OnClick");
        Type(Welcome + "2 Fans/Table/Blue OnClick");
        Assert.Equal("BuyQuestion", Label(Dialog + "message"));
        Type(Dialog + "positive button OnClick");
        WaitFor(() => Label(Dialog + "message") == "RegisterOnEvent");
        Assert.Null(GameObject.Find("SoccerMenu/Event welcome"));
        Assert.Equal(400, Server.User(id).Balances["coin"]);
        Assert.Contains(Server.Received, r => r.Endpoint == "good/buy" && r.Body.Contains("\"MyClubId\":" + Blue) && r.Status == 200);
        Assert.Contains("\"MyClubId\":" + Blue, File.ReadAllText(Path.Combine(DataDir, "events", "1", "configuration.json")));
        Assert.StartsWith("23:5", Label("SoccerMenu/Event timer"));
    }

    /// <summary>
    /// With haveClub false the welcome has no Next button and so no fan page; Register joins with
    /// the first club in the list, the Sponsor. Cash 0 means no buy question comes first.
    /// </summary>
    [Fact]
    public void EventWithoutClubsIsJoinedFromItsWelcomeWithItsOnlyClub()
    {
        AddEvent(1, now - 3600, now + 86400, 0, false);
        SignIn();
        Open(1);
        Assert.Null(GameObject.Find(Welcome + "1 Welcome/Next button"));
        Type(Welcome + "1 Welcome/Register button OnClick");
        WaitFor(() => Label(Dialog + "message") == "RegisterOnEvent");
        Assert.Contains(Server.Received, r => r.Endpoint == "good/buy" && r.Body.Contains("\"MyClubId\":" + Sponsor) && r.Status == 200);
    }

    /// <summary>
    /// EndedAt is a minute in the past, so the card reads EventClosed. Picking a club only shows
    /// EventClosed and never reaches good/buy.
    /// </summary>
    [Fact]
    public void EndedEventCannotBeJoined()
    {
        AddEvent(1, now - 86400, now - 60, 0);
        SignIn();
        Type("wait 1");
        Assert.Equal("EventClosed", Label(Menu + "3-01-Event/eventTimer"));
        Open(1);
        Type(Welcome + "2 Fans/Table/Red OnClick");
        Assert.Equal("EventClosed", Label(Dialog + "message"));
        Assert.DoesNotContain(Server.Received, r => r.Endpoint == "good/buy");
    }

    /// <summary>
    /// The rival's room already carries tag e1 and club Red, the player's own club, so matchmaking
    /// must not join it and instead creates a new room. The asserted properties pin that room: C0
    /// is the match's C0Ids tag, C2 the joined club, C4 the player's Photon user id, and those four
    /// are listed in the lobby. EV_MC set to "1" still passes with MaximumDailyMatch 1, while "2"
    /// in the next scenario is refused.
    /// </summary>
    [Fact]
    public void EventMatchLooksForARoomOfItsTagFromAnotherClubWithinTheDailyQuota()
    {
        AddEvent(1, now - 3600, now + 86400, 0);
        Server.SetParameterDefault("BO", "[{'Id':0,'V':[]}]"); // the ban list matchmaking reads: nobody banned
        int id = SignIn();
        Server.SetParameter(id, "EV_MC", "1", "1");
        Restart();
        Join(Red);
        var rival = PhotonCloud.CreateClient("rival");
        rival.Connect("v4.0");
        WaitFor(() => rival.IsConnectedAndReady && PhotonNetwork.connectedAndReady);
        rival.CreateRoom("same club", new RoomOptions
        {
            MaxPlayers = 2, CustomRoomProperties = new ExitGames.Client.Photon.Hashtable { { "C0", "e1" }, { "C2", Red }, { "C3", 1 }, { "C4", "rival" } },
            CustomRoomPropertiesForLobby = new[] { "C0", "C2", "C3", "C4" }
        }, "gameLobby", 2);
        WaitFor(() => rival.InRoom);

        Type(Page + "/scroll/grid/Match row(Clone)/Play button OnClick");
        WaitFor(() => PhotonNetwork.inRoom);
        var room = PhotonCloud.Rooms.Single(r => r.Name == PhotonNetwork.room.Name);
        Assert.NotEqual("same club", room.Name);
        Assert.Equal("e1", room.CustomProperties["C0"]);
        Assert.Equal(Red, room.CustomProperties["C2"]);
        Assert.Equal(1, room.CustomProperties["C3"]);
        Assert.Equal(PhotonNetwork.player.UserId, room.CustomProperties["C4"]);
        Assert.Equal(new[] { "C0", "C2", "C3", "C4" }, room.PropertiesListedInLobby);
        Assert.Equal(new[] { "PvpGoalCount" }, room.Plugins);
    }

    /// <summary>
    /// EV_MC at "2" against MaximumDailyMatch 1 makes the Play button show EventMaximumDailyKick.
    /// The extra second of waiting shows no room was created afterwards.
    /// </summary>
    [Fact]
    public void EventMatchBeyondTheDailyQuotaIsRefused()
    {
        AddEvent(1, now - 3600, now + 86400, 0);
        int id = SignIn();
        Server.SetParameter(id, "EV_MC", "2", "1");
        Restart();
        Join(Red);
        WaitFor(() => PhotonNetwork.connectedAndReady);
        Type(Page + "/scroll/grid/Match row(Clone)/Play button OnClick");
        Assert.Equal("EventMaximumDailyKick", Label(Dialog + "message"));
        Type("wait 1");
        Assert.Empty(PhotonCloud.Rooms);
    }

    /// <summary>
    /// The bracket levels are written straight into the shared tournament object, with no server
    /// call. The loader is up at once and gone after 3 s. Quarter 1 shows both levels, while Semi 1
    /// stays empty even though its level was set. After another 3 s the menu is gone and the match
    /// field is loaded.
    /// </summary>
    [Fact]
    public void TournamentPanelDrawsTheBracketAndStartsItsMatch()
    {
        SignIn();
        var bracket = PublicManager.Instance.CurrentTournament;
        bracket.quarter[0].Player1Level = "12";
        bracket.quarter[0].Player2Level = "7";
        bracket.semi[0].Player1Level = "12";
        Type("SoccerMenu/Tournament button OnClick");
        Assert.NotNull(GameObject.Find("SoccerMenu/Tournament panel/Loader"));
        Type("wait 3");
        Assert.Null(GameObject.Find("SoccerMenu/Tournament panel/Loader"));
        Assert.Equal("QuarterFinal", Label("SoccerMenu/Tournament panel/Bracket/state"));
        Assert.Equal("12", Label("SoccerMenu/Tournament panel/Bracket/Quarter1/Player1Level"));
        Assert.Equal("7", Label("SoccerMenu/Tournament panel/Bracket/Quarter1/Player2Level"));
        Assert.Equal("", Label("SoccerMenu/Tournament panel/Bracket/Semi1/Player1Level"));
        Type("wait 3");
        Assert.Null(GameObject.Find("SoccerMenu"));
        Assert.NotNull(GameObject.Find("SoccerField"));
    }

    /// <summary>
    /// The news file is served zipped. Item 7 has a link action, and item 8 has an empty action.
    /// URL opening is observed through the "Application.OpenURL: " log line it produces here, so
    /// the handler is attached before sign-in and removed before asserting. The '&gt;' separators
    /// in the body become line breaks, giving exactly "a\nb\nc\n". Opening item 7 stores its id in
    /// ShownNews as "[7]", which drops the unread count from 2 to 1 and leaves only Update when the
    /// list is reopened.
    /// </summary>
    [Fact]
    public void NewsAreListedCountedAsUnreadAndOpeningOneMarksItReadAndFollowsItsLink()
    {
        const string News = "dont destroy/UI Root (2)/prompts panel/NewsPanel/";
        // The static flags otherwise keep their values from an earlier scenario in the same run,
        // and the panel would not load or show again.
        NewsController.isNewsLoaded = NewsController.newsPanelShowed = false; // as in a new process
        Server.PutFile("news_en.zip", Zipper<List<News>>.ZipString(new JArray(
            new JObject { ["NewsID"] = 7, ["Message"] = new JObject { ["title"] = "Cup", ["body"] = "a>b>c>d" }, ["Action"] = new JObject { ["type"] = "0", ["action"] = "https://example.org/cup" } },
            new JObject { ["NewsID"] = 8, ["Message"] = new JObject { ["title"] = "Update", ["body"] = "new" }, ["Action"] = new JObject() }).ToString()));
        var opened = new List<string>();
        LogCallback record = (message, stack, type) => { if (message.StartsWith("Application.OpenURL: ")) opened.Add(message); };
        Application.logMessageReceived += record;
        SignIn();
        WaitFor(() => GameObject.Find(News + "table/News row(Clone)") != null);
        Assert.Equal(new[] { "Cup", "Update" }, Rows(News + "table").Select(row => Text(row, "title")));
        Assert.Equal("a\nb\nc\n", Label(News + "table/News row(Clone)/body"));
        Assert.Equal("2", SimpleContorller.Instance.newsCountLabel.text);

        Type(News + "table/News row(Clone) OnClick");
        Assert.Equal("[7]", PlayerPrefs.GetString("ShownNews"));
        Type(News + "table/News row(Clone)/buttons/Btn1_Back OnClick");
        Application.logMessageReceived -= record;
        Assert.Equal(new[] { "Application.OpenURL: https://example.org/cup" }, opened);
        Type(News + "Close button OnClick");
        Assert.Equal("1", SimpleContorller.Instance.newsCountLabel.text);
        Type("SoccerMenu/News button OnClick");
        Assert.Equal(new[] { "Update" }, Rows(News + "table").Select(row => Text(row, "title")));
    }

    /// <summary>
    /// Each phone number ends in points/100 (500 gives 5, 300 gives 3, 200 gives 2), so the three
    /// seeded users get distinct numbers. The signed-in player has 100 points and is ranked fourth,
    /// both in the list and in the My rank row. Award titles come from the event Title and award
    /// Id, as Event1_Award1_Title. With two tables, Next leaves only Prev and Prev brings back only
    /// Next.
    /// </summary>
    [Fact]
    public void PlayersLeaderboardListsTheTopInRankOrderWithThePlayersOwnRankAndPagesItsAwards()
    {
        AddEvent(1, now - 3600, now + 86400, 0);
        foreach (var player in new[] { Tuple.Create("sara", 500), Tuple.Create("ali", 300), Tuple.Create("reza", 200) })
        {
            Server.SetPoints(PlayersBoard, Server.AddUser(player.Item1, "0912000000" + player.Item2 / 100, out _), player.Item2);
        }
        Server.SetPoints(PlayersBoard, SignIn(), 100);
        Open(1);
        Type("SoccerMenu/Leaderboard button OnClick");
        WaitFor(() => GameObject.Find(Board + "Ranking/My rank") != null);
        var rows = Rows(Board + "Ranking/Players");
        Assert.Equal(new[] { "sara", "ali", "reza", "player" }, rows.Select(row => Text(row, "NickNameLable")));
        Assert.Equal(new[] { "500", "300", "200", "100" }, rows.Select(row => Text(row, "CoinsLable")));
        Assert.Equal("LeaderBoard_avatar_1", rows[0].Find("AvatarSprite").GetComponent<UISprite>().spriteName);
        Assert.Equal("4", Text(rows[3], "ranklable"));
        Assert.Equal("4", Label(Board + "Ranking/My rank/ranklable"));
        Assert.Equal("100", Label(Board + "Ranking/My rank/CoinsLable"));

        Assert.Equal(new[] { "Event1_Award1_Title", "Event1_Award2_Title" }, Rows(Board + "Awards/scroll/Tables").Select(table => Text(table, "title")));
        Type(Board + "Awards/Next button OnClick");
        Assert.Null(GameObject.Find(Board + "Awards/Next button"));
        Assert.NotNull(GameObject.Find(Board + "Awards/Prev button"));
        Type(Board + "Awards/Prev button OnClick");
        Assert.NotNull(GameObject.Find(Board + "Awards/Next button"));
        Assert.Null(GameObject.Find(Board + "Awards/Prev button"));
    }

    /// <summary>
    /// Red (300), Blue (100) and the Sponsor with no points are ordered by score. Each bar's pipe
    /// texture height is pinned to its points: 481, 253 and 140. The heights are read only after a
    /// further 2 s past the three rows appearing.
    /// </summary>
    [Fact]
    public void ClubsLeaderboardDrawsEachClubsBarToItsPoints()
    {
        AddEvent(1, now - 3600, now + 86400, 0);
        Server.SetClubPoints(ClubsBoard, Blue, 100);
        Server.SetClubPoints(ClubsBoard, Red, 300);
        SignIn();
        Open(1);
        Type("SoccerMenu/Leaderboard button OnClick");
        WaitFor(() => Rows(Board + "Ranking/Clubs").Length == 3);
        Type("wait 2");
        var bars = Rows(Board + "Ranking/Clubs");
        Assert.Equal(new[] { "Red", "Blue", "Sponsor" }, bars.Select(bar => bar.name));
        Assert.Equal(new[] { "300", "100", "0" }, bars.Select(bar => Text(bar, "scoreLable")));
        Assert.Equal(new[] { 481, 253, 140 }, bars.Select(bar => bar.Find("pipe").GetComponent<UITexture>().height));
    }

    /// <summary>
    /// The Rules page and Awards page are switched by centering a page, so each switch waits 0.1 s
    /// before the centered object is read. The first row of each table is built from start, end,
    /// price and type: start 1 to "1" gives "Person1 Person", and 2 to "10" gives "Persons 2 - 10".
    /// The price with the PriceType name gives "500 COIN" and "100 MEDAL".
    /// </summary>
    [Fact]
    public void AwardsAndRulesPromptShowsTheRulesAndPagesTheAwardTables()
    {
        AddEvent(1, now - 3600, now + 86400, 0);
        SignIn();
        Open(1);
        Type("SoccerMenu/Leaderboard button OnClick");
        Type(Board + "Award rules button OnClick");
        Type("wait 0.1");
        Assert.Equal("Event1_Description", Label(Rules + "scroll/pages/1 Rules/text"));
        Type(Rules + "Award button OnClick");
        Type("wait 0.1");
        Assert.Equal("2 Awards", SimpleContorller.Instance.eventController.eventPromptController.awardRulesCenterOnChild.centeredObject.name);
        var tables = Rows(Rules + "scroll/pages/2 Awards/scroll/Tables");
        Assert.Equal(new[] { "Event1_Award1_Title", "Event1_Award2_Title" }, tables.Select(table => Text(table, "title")));
        Assert.Equal(new[] { "Person1 Person", "Persons 2 - 10" }, tables.Select(table => Text(table.Find("table").GetChild(0), "title")));
        Assert.Equal(new[] { "500 COIN", "100 MEDAL" }, tables.Select(table => Text(table.Find("table").GetChild(0), "value")));

        Type(Rules + "scroll/pages/2 Awards/Next button OnClick");
        Assert.Null(GameObject.Find(Rules + "scroll/pages/2 Awards/Next button"));
        Assert.NotNull(GameObject.Find(Rules + "scroll/pages/2 Awards/Prev button"));
        Type(Rules + "Rules button OnClick");
        Type("wait 0.1");
        Assert.Equal("1 Rules", SimpleContorller.Instance.eventController.eventPromptController.awardRulesCenterOnChild.centeredObject.name);
    }

    /// <summary>
    /// With three tables, the first Next keeps the Next arrow, because a table remains beyond the
    /// middle one. Only at the last table does it disappear, and going back mirrors this for Prev.
    /// </summary>
    [Fact]
    public void AwardPagesKeepTheirArrowsUntilTheFirstOrLastOfThreeTables()
    {
        const string Awards = Rules + "scroll/pages/2 Awards/";
        AddEvent(1, now - 3600, now + 86400, 0, thirdAward: true);
        SignIn();
        Open(1);
        Type("SoccerMenu/Leaderboard button OnClick");
        Type(Board + "Award rules button OnClick");
        Type(Rules + "Award button OnClick");
        Type("wait 0.1");
        Type(Awards + "Next button OnClick");
        Assert.NotNull(GameObject.Find(Awards + "Next button"));
        Type(Awards + "Next button OnClick");
        Assert.Null(GameObject.Find(Awards + "Next button"));
        Type(Awards + "Prev button OnClick");
        Assert.NotNull(GameObject.Find(Awards + "Prev button"));
        Type(Awards + "Prev button OnClick");
        Assert.Null(GameObject.Find(Awards + "Prev button"));
    }

    /// <summary>
    /// No points were seeded on either board: the player list is empty, My rank reads "-" and 0,
    /// and the clubs still show their three bars. The player has joined no club here, and the
    /// NotFanLeaderBoardPrompt dialog appears.
    /// </summary>
    [Fact]
    public void EventWithoutPointsShowsAnEmptyBoard()
    {
        AddEvent(1, now - 3600, now + 86400, 0);
        SignIn();
        Open(1);
        Type("SoccerMenu/Leaderboard button OnClick");
        WaitFor(() => Rows(Board + "Ranking/Clubs").Length == 3);
        Assert.Empty(Rows(Board + "Ranking/Players"));
        Assert.Equal("-", Label(Board + "Ranking/My rank/ranklable"));
        Assert.Equal("0", Label(Board + "Ranking/My rank/CoinsLable"));
        Assert.Equal("NotFanLeaderBoardPrompt", Label(Dialog + "message"));
    }

    /// <summary>The game starts again and the player goes online.</summary>
    static void Restart()
    {
        // Rebuilds the client from scratch, then goes online and waits for the menu, so server
        // state changed after SignIn is loaded.
        Boot.Start();
        Type("SoccerMenu/SimpleContorller GoOnline");
        WaitForMenu();
    }

    /// <summary>Opens the event's page from its card (the menu gives way to it); the welcome opens while the player has no club.</summary>
    static void Open(int id)
    {
        // Cards are named by a two-digit id, so id 1 gives "3-01-Event". The half second after the
        // controller disappears lets the event page finish opening before it is clicked.
        Type(Menu + "3-" + id.ToString("00") + "-Event OnClick");
        WaitFor(() => GameObject.Find("SoccerMenu/EventController") == null);
        Type("wait 0.5");
    }

    /// <summary>Joins the open event with a fan club, as its welcome offers (the event is free).</summary>
    static void Join(int club)
    {
        // Only Red and Blue can be chosen; any other id picks Blue. A free event skips the buy
        // question and goes straight to RegisterOnEvent, which the positive button closes.
        Open(1);
        Type(Welcome + "1 Welcome/Next button OnClick");
        Type(Welcome + "2 Fans/Table/" + (club == Red ? "Red" : "Blue") + " OnClick");
        WaitFor(() => Label(Dialog + "message") == "RegisterOnEvent");
        Type(Dialog + "positive button OnClick");
    }

    /// <summary>
    /// Reads the UILabel on the named child of a row.
    /// </summary>
    static string Text(Transform row, string label)
    {
        return row.Find(label).GetComponent<UILabel>().text;
    }

    /// <summary>
    /// Only children active in the hierarchy count, so hidden rows are left out of counts and
    /// orders.
    /// </summary>
    static Transform[] Rows(string path)
    {
        return GameObject.Find(path).transform.Cast<Transform>().Where(child => child.gameObject.activeInHierarchy).ToArray();
    }

    /// <summary>
    /// An event (its good costs cash coins): a sponsor and two fan clubs (to choose from, or the
    /// first joined with when the event has no clubs), a goal match tagged
    /// "e&lt;id&gt;", the players' and the clubs' leaderboards, two award tables (a third with
    /// thirdAward), one match a day from yesterday.
    /// </summary>
    void AddEvent(int id, long start, long end, int cash, bool clubs = true, bool thirdAward = false)
    {
        // Each award table has one row: start, end as a string, price as a string and a PriceType.
        // The third table, for ranks 11 to 20, is appended only when thirdAward is set.
        var awards = new JArray(
            new JObject { ["Id"] = 1, ["AwardsRows"] = new JArray(new JObject { ["start"] = 1, ["end"] = "1", ["price"] = "500", ["type"] = (int)PriceType.COIN }) },
            new JObject { ["Id"] = 2, ["AwardsRows"] = new JArray(new JObject { ["start"] = 2, ["end"] = "10", ["price"] = "100", ["type"] = (int)PriceType.MEDAL }) });
        if (thirdAward) awards.Add(new JObject { ["Id"] = 3, ["AwardsRows"] = new JArray(new JObject { ["start"] = 11, ["end"] = "20", ["price"] = "50", ["type"] = (int)PriceType.MEDAL }) });
        // The event is stored on the server as JSON text. MaximumDailyMatch 1 is the quota the
        // match scenarios test, and the match's C0Ids tag "e"+id is what rooms carry in C0.
        // StartDate is yesterday, so the match window is already open.
        Server.AddEvent(new JObject
        {
            ["Id"] = id, ["Title"] = "Event" + id, ["StartedAt"] = start, ["EndedAt"] = end, ["status"] = true,
            ["banners"] = new JArray(new JObject { ["type"] = (int)EventImageType.EventActive }),
            ["good"] = new JObject { ["Key"] = "event" + id, ["TypeId"] = (int)GoodType.Src2Evnt, ["CashSourceId"] = 1, ["Cash"] = cash },
            ["extra"] = new JObject
            {
                ["haveClub"] = clubs, ["awardsTable"] = awards, ["MaximumDailyMatch"] = 1, ["FanData"] = new JObject { ["numColumn"] = 2 },
                ["StartDate"] = DateTime.UtcNow.Date.AddDays(-1), ["EndDate"] = DateTime.UtcNow.Date.AddDays(7)
            },
            ["Clubs"] = new JArray(Club(Sponsor, "Sponsor", 2), Club(Red, "Red", 1), Club(Blue, "Blue", 1)),
            ["Matchs"] = new JArray(new JObject
            {
                ["Id"] = 1, ["Title"] = "Final", ["MatchTypeValue"] = 3, ["Price"] = 0, ["PriceSourceId"] = 1,
                ["extra"] = new JObject { ["UseC2"] = true, ["C0Ids"] = new JArray("e" + id) }
            }),
            ["Parameters"] = new JArray(new JObject { ["LeaderBoards"] = new JArray(new JObject { ["Id"] = ClubsBoard }) }),
            ["SharedParameters"] = new JArray(new JObject { ["LeaderBoards"] = new JArray(new JObject { ["Id"] = PlayersBoard }) })
        }.ToString());
    }

    /// <summary>
    /// The Sponsor gets ClubTypeId 2 and the fan clubs 1. Every club has the same colours and a
    /// home-logo banner.
    /// </summary>
    static JObject Club(int id, string title, int type)
    {
        return new JObject
        {
            ["Id"] = id, ["Title"] = title, ["ClubTypeId"] = type, ["banners"] = new JArray(new JObject { ["type"] = (int)EventImageType.ClubHomeLogo }),
            ["extra"] = new JObject { ["lColor"] = "#FF0000", ["hColor"] = "#AA0000" }
        };
    }
}
