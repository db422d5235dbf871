// The predictions part of the menu: the prediction events, matches, the player's predictions and the prediction leaderboard.
using PredictionSystem;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The toggle group of the event page's tabs.</summary>
    const int PredictionTabs = 26;

    /// <summary>
    /// The prediction button (SimpleContorller.PredictionClicked, ShowPredictionPanel) and the panel
    /// its PreductionActionButton opens: the event list, and the event page (PredictionManager) an
    /// event row opens, with a tab a page: the matches ahead, my predictions, the ranks, the rules
    /// and the awards; its back button returns home. Rows are prefabs; labels the code only writes are its fields' placeholders.
    /// </summary>
    static void BuildPrediction(GameObject menu)
    {
        var panel = Node("Prediction panel", menu, false);
        var open = ButtonObject(menu, "Prediction button");
        open.GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
        {
            SimpleContorller.Instance.PredictionClicked();
            SimpleContorller.Instance.ShowPredictionPanel();
        }));
        PlayTween(open, "PreductionActionButton", panel);
        PlayTween(Node("Back button", panel), "back", panel, false);

        var manager = Node("Event page", panel, false).AddComponent<PredictionManager>();
        var events = Node("Events", panel).AddComponent<DynamicPredictionEventController>();
        events.predictionManager = manager;
        events.EventRowPrefab = PlayerLoop.BuildPrefab(EventRow).GetComponent<PredictionEventRow>();
        var matchRow = PlayerLoop.BuildPrefab(() => new GameObject("Match row").AddComponent<PredictionRow>().gameObject);

        var ahead = manager.aheadMatchPredictionManager = Node("Matches", manager.gameObject).AddComponent<AheadMatchPredictionManager>();
        ahead.RowObj = matchRow;
        ahead.MainView = Node("MainView", ahead.gameObject);
        var entry = ahead.predictionNewMatch = Node("Entry", ahead.MainView).AddComponent<PredictionNewMatch>();
        entry.homePredictionRow = PredictionSide(entry.gameObject, "Home");
        entry.awayPredictionRow = PredictionSide(entry.gameObject, "Away");
        Button(entry.gameObject, "Submit button", entry, "SubmitNewPrediction");
        ahead.reamainingTimeTextRow = Node("Remaining time", ahead.MainView).AddComponent<ReamainingTimeTextRow>();
        ahead.mostPredictionTextRow = Node("Most predicted", ahead.MainView).AddComponent<MostPredictionTextRow>();
        manager.aheadMatchTabTitle = Node("Title", ahead.gameObject).AddComponent<AheadPredictionTittleRow>();

        var mine = manager.myPredictionLeaderboardManager = Node("My predictions", manager.gameObject, false).AddComponent<MyPredictionLeaderboardManager>();
        mine.RowObj = matchRow;
        mine.MainView = Node("MainView", mine.gameObject);
        mine.predictionNewMatch = Node("Match", mine.MainView).AddComponent<MyPredictionSelectedMatch>();
        mine.predictionNewMatch.homePredictionRow = Node("Home", mine.predictionNewMatch.gameObject).AddComponent<MyPredictionRow>();
        mine.predictionNewMatch.awayPredictionRow = Node("Away", mine.predictionNewMatch.gameObject).AddComponent<MyPredictionRow>();
        mine.beforeMatchTextRow = Node("Before match", mine.MainView).AddComponent<BeforeMatchTextRow>();
        mine.beforeMatchTextRow.matchDateTextRow = Node("Date", mine.beforeMatchTextRow.gameObject).AddComponent<MatchDateTextRow>();
        mine.afterMatchTextRow = Node("After match", mine.MainView, false).AddComponent<AfterMatchTextRow>();
        mine.afterMatchTextRow.matchDateTextRow = Node("Date", mine.afterMatchTextRow.gameObject).AddComponent<MatchDateTextRow>();
        mine.myPredictionTabTitle = Node("Title", mine.gameObject).AddComponent<MyPredictionTittleRow>();

        var ranks = manager.predictionRankManager = Node("Ranks", manager.gameObject, false).AddComponent<PredictionRankManager>();
        ranks.RowObj = PlayerLoop.BuildPrefab(() => new GameObject("Rank row").AddComponent<LeaderboardPredictionRow>().gameObject);
        ranks.myRankPredictionRow = Node("My rank", ranks.gameObject).AddComponent<LeaderboardPredictionRow>();

        manager.Rules = Node("Rules", manager.gameObject, false);
        manager.Awards = Node("Awards", manager.gameObject, false);
        var awards = manager.predictionAwardLeaderboardController = manager.Awards.AddComponent<PredictionAwardLeaderboardController>();
        awards.awardTable = Node("Tables", manager.Awards).AddComponent<UICenterOnChild>();
        awards.awardTable.gameObject.AddComponent<UIGrid>();
        awards.TablePrefab = PlayerLoop.BuildPrefab(() => new GameObject("Award table").AddComponent<DynamicTable>().gameObject);
        Resources.Register("Prefabs/Table/Award/LTRRow", AwardRow);
        Resources.Register("Prefabs/Table/Award/RTLRow", AwardRow);

        manager.aheadMatchTab = PredictionTab(manager.gameObject, "Matches tab", ahead.gameObject);
        manager.myPredictionTab = PredictionTab(manager.gameObject, "My predictions tab", mine.gameObject);
        manager.predictionRankTab = PredictionTab(manager.gameObject, "Ranks tab", ranks.gameObject);
        manager.rulsTab = PredictionTab(manager.gameObject, "Rules tab", manager.Rules);
        manager.awardTab = PredictionTab(manager.gameObject, "Awards tab", manager.Awards);
    }

    /// <summary>An event card: its button opens the event; the title and info labels are localized by key.</summary>
    static GameObject EventRow()
    {
        var row = Node("Event row").AddComponent<PredictionEventRow>();
        row.gameObject.AddComponent<BoxCollider>();
        row.button = row.gameObject.AddComponent<UIButton>();
        row.title = Label(row.gameObject, "title");
        row.title.gameObject.AddComponent<UILocalize>();
        row.info = Label(row.gameObject, "info");
        row.info.gameObject.AddComponent<UILocalize>();
        return row.gameObject;
    }

    /// <summary>
    /// One side of the score entry: its team and its number disk, a texture whose vertical offset
    /// shows the digit (0.2 shows 0, each step of 0.1 down one more).
    /// </summary>
    static AheadPredictionRow PredictionSide(GameObject entry, string name)
    {
        var side = Node(name, entry).AddComponent<AheadPredictionRow>();
        side.numberDisk = Node(name + " disk", side.gameObject).AddComponent<ChangeUVOffset>();
        side.numberDisk.renderer = side.numberDisk.gameObject.AddComponent<Renderer>();
        side.numberDisk.renderer.material.mainTextureOffset = new Vector2(0, 0.2f);
        return side;
    }

    /// <summary>A tab of the event page: on, it shows its page (the matches' tab starts on).</summary>
    static UIToggle PredictionTab(GameObject parent, string name, GameObject page)
    {
        var tab = Node(name, parent).AddComponent<UIToggle>();
        tab.gameObject.AddComponent<BoxCollider>();
        tab.group = PredictionTabs;
        tab.startsActive = page.activeSelf;
        tab.gameObject.AddComponent<UIToggledObjects>().activate.Add(page);
        return tab;
    }

    /// <summary>A line of an award table (Resources "Prefabs/Table/Award/LTRRow" and "RTLRow").</summary>
    static Object AwardRow()
    {
        return PlayerLoop.BuildPrefab(() => new GameObject("Award row").AddComponent<DynamicTableRow>().gameObject);
    }
}
