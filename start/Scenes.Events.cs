// The events part of the menu: EventController with its event rows, the event welcome and fan selection, the leaderboards and the tournament; and the news rows.
using UIExtensions;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The special events: "EventController" (the menu's card grid, MainMenuGrid, where each event
    /// of the server gets a row and, under MainMenuHUD, its own event page: a MatchController of
    /// Event type built from "MatchControllerPrefab"); "Event welcome" (EventWelcome, opened by the
    /// event page while the player has no club, with the fan selection on its second page);
    /// "Leaderboard button" and "Leaderboard panel" (LeaderBoardController: the players, the
    /// clubs, the award tables and the rules of the open event); "Award rules" (the
    /// LeaderBoardPromptController the leaderboard's "Award rules button" opens); the club bars
    /// ("Mini-Bar", "League bar/Full-Bar") and the event timer the event page draws; "Tournament
    /// button" and "Tournament panel" (tournamentController). Rows are prefabs; labels the code
    /// only writes are its fields' placeholders.
    /// </summary>
    static EventController BuildEvents(GameObject menu, MainMenuHUDContoroller hud)
    {
        var events = Node("EventController", menu).AddComponent<EventController>();
        events.MainMenuHUD = hud;
        events.MainMenuGrid = Node("MainMenuGrid", events.gameObject).AddComponent<UIGrid>();
        events.MainMenuGrid.sorting = UIGrid.Sorting.Alphabetic;
        events.EventRowPrefab = PlayerLoop.BuildPrefab(SpecialEventRow).GetComponent<global::EventRow>();

        var barItem = PlayerLoop.BuildPrefab(ClubBarItem);
        events.eventMiniBar = ClubBar(Node("Mini-Bar", menu, false), barItem);
        events.eventMiniBar.gameObject.AddComponent<BoxCollider>();
        events.eventMiniBar.gameObject.AddComponent<UIButton>();
        var fullBar = Node("League bar", menu, false);
        fullBar.AddComponent<UIPlayTween>().tweenTarget = fullBar;
        PlayTween(Node("Back button", fullBar), "back", fullBar, false);
        events.eventFullBar = ClubBar(Node("Full-Bar", fullBar), barItem);
        events.leaderboardTimer = Label(menu, "Event timer");
        events.leaderboardTimer.gameObject.SetActive(false);

        var leaderboard = events.leaderBoardController = BuildLeaderboard(menu);
        events.eventPromptController = BuildAwardRules(menu, leaderboard);
        events.eventWelcomePrompt = BuildEventWelcome(menu, leaderboard);
        events.MatchControllerPrefab = PlayerLoop.BuildPrefab(() => EventPage(events)).GetComponent<MatchController>();
        BuildTournament(menu);
        BuildNewsButton(menu);
        return events;
    }

    /// <summary>An event card: the button opens the event (ShowEventMatchs); its two tweens open the event page and close the menu.</summary>
    static GameObject SpecialEventRow()
    {
        var row = Node("Event row").AddComponent<global::EventRow>();
        row.gameObject.AddComponent<BoxCollider>();
        row.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(row, "ShowEventMatchs"));
        row.eventTweenInActivator = PlayTween(row.gameObject, "eventTweenInActivator", null);
        row.eventTweenOutActivator = PlayTween(row.gameObject, "eventTweenOutActivator", null);
        row.logo = Node("logo", row.gameObject).AddComponent<UI2DSprite>();
        row.logo.gameObject.AddComponent<UIButton>();
        row.Cost = Cost(row.gameObject);
        return row.gameObject;
    }

    /// <summary>The price of a card: its unit sprite and its label.</summary>
    static CostRow Cost(GameObject parent)
    {
        var cost = Node("cost", parent).AddComponent<CostRow>();
        cost.Unit = Node("unit", cost.gameObject).AddComponent<UISprite>();
        cost.Cost = Label(cost.gameObject, "label");
        return cost;
    }

    /// <summary>
    /// "MatchControllerPrefab": an event's page, hidden until its row opens it. The match cards
    /// (MatchRequestListener lights their alarms), "Panel/Back button" (OnBackClicked; back to the
    /// menu) and SetThisLastPanel, which shows the welcome while the player has no club. Its
    /// SpriteMatchPrefab, which an event's page doesn't use, is a hidden blank.
    /// </summary>
    static GameObject EventPage(EventController events)
    {
        var page = Node("MatchControllerPrefab", null, false);
        var matches = page.AddComponent<MatchController>();
        page.AddComponent<SetThisLastPanel>();
        page.AddComponent<MatchRequestListener>();
        matches.type = MatchType.Event;
        var scroll = Node("scroll", page).AddComponent<UIScrollView>();
        matches.StadiumsGrid = Node("grid", scroll.gameObject).AddComponent<UIGrid>();
        matches.TextureMatchPrefab = PlayerLoop.BuildPrefab(() => EventMatchRow("Match row")).GetComponent<MatchRow>();
        matches.FullBannerMatchPrefab = PlayerLoop.BuildPrefab(() => EventMatchRow("Full banner row")).GetComponent<MatchRow>();
        matches.SpriteMatchPrefab = Node("Sprite row", page, false).AddComponent<MatchRow>();
        var back = Button(Node("Panel", page), "Back button", matches, "OnBackClicked");
        var close = back.gameObject.AddComponent<UIPlayTween>();
        close.tweenTarget = page;
        close.playDirection = AnimationOrTween.Direction.Reverse;
        close.disableWhenFinished = AnimationOrTween.DisableCondition.DisableAfterReverse;
        back.gameObject.AddComponent<UIPlayTween>().tweenTarget = events.gameObject;
        return page;
    }

    /// <summary>An event's match card: its banner (a texture the scroll view drags), the entry cost and the button that plays it.</summary>
    static GameObject EventMatchRow(string name)
    {
        var row = Node(name).AddComponent<MatchRow>();
        row.TextureMatchImage = Node("image", row.gameObject).AddComponent<UI2DSprite>();
        row.TextureMatchImage.gameObject.AddComponent<UIDragScrollView>();
        row.Cost = Cost(row.gameObject);
        Button(row.gameObject, "Play button", row, "Play");
        return row.gameObject;
    }

    /// <summary>A club bar (LeagueBartar): the widget its segments fill.</summary>
    static LeagueBartar ClubBar(GameObject bar, GameObject item)
    {
        var clubs = bar.AddComponent<LeagueBartar>();
        clubs.parent = Node("bar", bar).AddComponent<UIWidget>();
        clubs.parent.SetDimensions(800, 60);
        clubs.prefab = item;
        return clubs;
    }

    /// <summary>A club's segment of a bar: its sprite, the progress sprite and the frame with badge and score.</summary>
    static GameObject ClubBarItem()
    {
        var item = Node("Bar item").AddComponent<LeagueBartarItem>();
        item.gameObject.AddComponent<UISprite>();
        item.progressBar = Node("progressBar", item.gameObject).AddComponent<UISprite>();
        item.frame = Node("frame", item.gameObject).AddComponent<UISprite>();
        item.badge = Node("badge", item.frame.gameObject).AddComponent<UI2DSprite>();
        item.scoreLable = Label(item.frame.gameObject, "scoreLable");
        return item.gameObject;
    }

    /// <summary>
    /// "Leaderboard panel", opened by "Leaderboard button" (SimpleContorller.LeaderboardClicked; its
    /// LeaderboardIn and LeaderboardOut show and hide the button): "Ranking" (the players' rows,
    /// "My rank", the clubs' bars), "Awards" (a page per award table, paged by its arrows and
    /// scroll bar), "Rules", and "Award rules button".
    /// </summary>
    static LeaderBoardController BuildLeaderboard(GameObject menu)
    {
        var panel = Node("Leaderboard panel", menu, false);
        var open = ButtonObject(menu, "Leaderboard button");
        open.GetComponent<UIButton>().onClick.Add(new EventDelegate(() => SimpleContorller.Instance.LeaderboardClicked()));
        open.AddComponent<UIPlayTween>().tweenTarget = panel;
        PlayTween(menu, "LeaderboardIn", open);
        PlayTween(menu, "LeaderboardOut", open, false);
        PlayTween(Node("Back button", panel), "back", panel, false).gameObject.AddComponent<UIButton>();

        var board = panel.AddComponent<LeaderBoardController>();
        board.LeagueRanking = Node("Ranking", panel);
        board.grid = Node("Players", board.LeagueRanking).AddComponent<Grid>();
        board.grid.type = Grid.Type.Vertical;
        board.LeaderBoadrRowItem = PlayerLoop.BuildPrefab(() => Node("Leaderboard row").AddComponent<LeaderBoardRow>().gameObject);
        board.myRank = Node("My rank", board.LeagueRanking).AddComponent<LeaderBoardRow>();
        board.leagerBoardGrid = Node("Clubs", board.LeagueRanking).AddComponent<Grid>();
        board.HorizontalLeaderBoadrTeamItem = PlayerLoop.BuildPrefab(() => ClubRow("Club row"));
        board.VerticalLeaderBoadrTeamItem = PlayerLoop.BuildPrefab(() => ClubRow("Club column"));

        board.Award = Node("Awards", panel);
        board.AwardsGrid = Node("Award rows", board.Award).AddComponent<Grid>();
        board.LastWeekAwardsGrid = Node("Last week", board.Award).AddComponent<Grid>();
        board.TablePrefab = AwardTable();
        var tables = AwardPages(board.Award);
        board.awardTable = tables.AddComponent<UICenterOnChild>();
        board.awardLeftTable = Button(board.Award, "Prev button", board, "AwardPrevPage").gameObject;
        board.awardRightTable = Button(board.Award, "Next button", board, "AwardNextPage").gameObject;
        tables.GetComponent<UIScrollBar>().onChange.Add(new EventDelegate(board, "OnScrollViewValueChanged"));

        board.Rules = Node("Rules", panel);
        board.rules = Label(board.Rules, "text");
        return board;
    }

    /// <summary>The award tables' pager: a grid of tables in a scroll view, stepped by its scroll bar (from the first page).</summary>
    static GameObject AwardPages(GameObject parent)
    {
        var scroll = Node("scroll", parent).AddComponent<UIScrollView>();
        var tables = Node("Tables", scroll.gameObject);
        tables.AddComponent<UIGrid>();
        tables.AddComponent<UIScrollBar>().value = 0;
        return tables;
    }

    /// <summary>An award table: its title and the grid of its rows (Resources "Prefabs/Table/Award/LTRRow" and "RTLRow").</summary>
    static GameObject AwardTable()
    {
        return PlayerLoop.BuildPrefab(() =>
        {
            var table = Node("Award table").AddComponent<DynamicTable>();
            table.lable = Label(table.gameObject, "title");
            table.table = Node("table", table.gameObject).AddComponent<UIGrid>();
            return table.gameObject;
        });
    }

    /// <summary>A club's bar on the leaderboard: the pipe that grows to its points, its label and logo.</summary>
    static GameObject ClubRow(string name)
    {
        var row = Node(name).AddComponent<LeagueItemRow>();
        row.pipe = Node("pipe", row.gameObject).AddComponent<UITexture>();
        return row.gameObject;
    }

    /// <summary>
    /// "Award rules" (LeaderBoardPromptController), opened by the leaderboard's "Award rules
    /// button": two pages, "1 Rules" and "2 Awards" (the event's award tables with their arrows),
    /// chosen by "Rules button" and "Award button".
    /// </summary>
    static LeaderBoardPromptController BuildAwardRules(GameObject menu, LeaderBoardController board)
    {
        var panel = Node("Award rules", menu, false);
        var prompt = panel.AddComponent<LeaderBoardPromptController>();
        prompt.awardRulesActivator = PlayTween(panel, "Activator", panel);
        Button(board.gameObject, "Award rules button", prompt, "ShowAwardRulesPrompt");
        PlayTween(Node("Back button", panel), "back", panel, false);
        Button(panel, "Rules button", prompt, "RulesPage");
        Button(panel, "Award button", prompt, "AwardPage");
        var pages = Node("pages", Node("scroll", panel).AddComponent<UIScrollView>().gameObject);
        pages.AddComponent<UIGrid>();
        prompt.awardRulesCenterOnChild = pages.AddComponent<UICenterOnChild>();
        prompt.rules = Label(Node("1 Rules", pages), "text");
        var awards = Node("2 Awards", pages);
        prompt.TablePrefab = AwardTable();
        prompt.awardTable = AwardPages(awards);
        prompt.awardTable.AddComponent<UICenterOnChild>();
        prompt.awardLeftTable = Button(awards, "Prev button", prompt, "AwardPrevPage").gameObject;
        prompt.awardRightTable = Button(awards, "Next button", prompt, "AwardNextPage").gameObject;
        prompt.awardTable.GetComponent<UIScrollBar>().onChange.Add(new EventDelegate(prompt, "OnScrollViewValueChanged"));
        return prompt;
    }

    /// <summary>
    /// "Event welcome" (EventWelcome): "1 Welcome" (title, description; "Next button" to the clubs
    /// of an event with clubs, "Register button" to join one without) and "2 Fans" (the fan
    /// selection: a row per fan club, pressed to join with it). "backPlayTween" closes it.
    /// </summary>
    static EventWelcome BuildEventWelcome(GameObject menu, LeaderBoardController board)
    {
        var panel = Node("Event welcome", menu, false);
        var welcome = panel.AddComponent<EventWelcome>();
        welcome.WelcomeScreenActivator = PlayTween(panel, "WelcomeScreenActivator", panel);
        PlayTween(panel, "backPlayTween", panel, false);
        var pages = Node("pages", Node("scroll", panel).AddComponent<UIScrollView>().gameObject);
        pages.AddComponent<UIGrid>();
        welcome.welcomeCenterOnChild = pages.AddComponent<UICenterOnChild>();
        var first = Node("1 Welcome", pages);
        welcome.Title = Label(first, "title");
        welcome.Description = Label(first, "description");
        welcome.NextButton = Button(first, "Next button", welcome, "NextPage").gameObject;
        welcome.RegisterButton = Button(first, "Register button", welcome, "RegisterInEvent").gameObject;
        var fans = welcome.fanSeletionController = Node("2 Fans", pages).AddComponent<FanSeletionController>();
        fans.FansTable = Node("Table", fans.gameObject).AddComponent<UITable>();
        fans.leaderBoardController = board;
        fans.FanRowPrefab = PlayerLoop.BuildPrefab(() =>
        {
            var row = Node("Fan row").AddComponent<FanRow>();
            row.gameObject.AddComponent<BoxCollider>();
            return row.gameObject;
        }).GetComponent<FanRow>();
        return welcome;
    }

    /// <summary>
    /// "Tournament panel" (tournamentController), opened by "Tournament button": the loader, then
    /// the bracket ("Bracket": four quarter-finals, two semi-finals, the final) and the state.
    /// </summary>
    static void BuildTournament(GameObject menu)
    {
        var panel = Node("Tournament panel", menu, false);
        ButtonObject(menu, "Tournament button").AddComponent<UIPlayTween>().tweenTarget = panel;
        var tournament = panel.AddComponent<tournamentController>();
        tournament.Loader = Node("Loader", panel);
        var bracket = tournament.ChildsActivator = Node("Bracket", panel, false);
        tournament.Quarter1 = TournamentRound(bracket, "Quarter1", Tournamentstate.QuarterFinal);
        tournament.Quarter2 = TournamentRound(bracket, "Quarter2", Tournamentstate.QuarterFinal);
        tournament.Quarter3 = TournamentRound(bracket, "Quarter3", Tournamentstate.QuarterFinal);
        tournament.Quarter4 = TournamentRound(bracket, "Quarter4", Tournamentstate.QuarterFinal);
        tournament.Semi1 = TournamentRound(bracket, "Semi1", Tournamentstate.SemiFinal);
        tournament.Semi2 = TournamentRound(bracket, "Semi2", Tournamentstate.SemiFinal);
        tournament.Final = TournamentRound(bracket, "Final", Tournamentstate.Final);
        tournament.TornamentStat = Label(bracket, "state");
    }

    static TournamentRow TournamentRound(GameObject bracket, string name, Tournamentstate round)
    {
        var row = Node(name, bracket).AddComponent<TournamentRow>();
        row.state = round;
        return row;
    }

    /// <summary>
    /// "News button" (SimpleContorller.HideNewsButton opens the news once loaded): its "count" of
    /// unread items, and NewsIn and NewsOut that show and hide it.
    /// </summary>
    static void BuildNewsButton(GameObject menu)
    {
        var open = ButtonObject(menu, "News button");
        open.GetComponent<UIButton>().onClick.Add(new EventDelegate(() => SimpleContorller.Instance.HideNewsButton()));
        Label(open, "count");
        PlayTween(menu, "NewsIn", open);
        PlayTween(menu, "NewsOut", open, false);
    }

    /// <summary>
    /// A news line (NewsController.newsBriefPrefab): title, body, and the action button
    /// ("buttons/Btn1_Back") shown for an item with a link. Pressing the row opens the item.
    /// </summary>
    static GameObject NewsRowPrefab()
    {
        return PlayerLoop.BuildPrefab(() =>
        {
            var row = Node("News row").AddComponent<NewsRow>();
            row.gameObject.AddComponent<BoxCollider>();
            row.gameObject.AddComponent<NewsRowPress>().row = row;
            row.title = Label(row.gameObject, "title");
            row.body = Label(row.gameObject, "body");
            row.buttonParent = Node("buttons", row.gameObject, false);
            ButtonObject(row.buttonParent, "Btn1_Back");
            return row.gameObject;
        });
    }
}

/// <summary>
/// A news row's press: the row's button is wired in the inspector to NewsRow.ShowNews with the
/// row's own newsData as its argument, which the stand-in's EventDelegate cannot carry.
/// </summary>
public class NewsRowPress : MonoBehaviour
{
    public NewsRow row;

    void OnClick()
    {
        row.ShowNews(row.newsData);
    }
}
