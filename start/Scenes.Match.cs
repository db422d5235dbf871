// The match selection part of the menu: the one-by-one matches (MatchController, MatchRow) and the matchmaking screen; the room plugins that play those matches.
using System;
using Server;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// "One By One Panel" (hidden; SimpleContorller.OnByOneAction opens it): MatchController of OneByOne,
    /// a row a match of PublicManager.OneMatcheData, whose alarm MatchRequestListener plays while a room of
    /// that match waits. "MatchMaking" (hidden; SimpleContorller.ShowMatchMaking opens it through its
    /// MatchMakingActivator): MatchMakingController's versus screen, the player and the opponent ("Away",
    /// shown when found) with their name, level and entry, the search sign and the back button.
    /// </summary>
    static void BuildMatchSelection(GameObject menu)
    {
        var publicManager = UnityEngine.Object.FindObjectOfType<PublicManager>();
        if (publicManager.OneMatcheData.Count == 0) publicManager.OneMatcheData.AddRange(OneByOneMatches());
        var panel = Node("One By One Panel", menu, false);
        PlayTween(Node("Back button", panel), "back", panel, false);
        var matches = panel.AddComponent<MatchController>();
        matches.type = MatchType.OneByOne;
        panel.AddComponent<MatchRequestListener>();
        var scroll = Node("scroll", panel);
        scroll.AddComponent<UIScrollView>();
        matches.StadiumsGrid = Node("grid", scroll).AddComponent<UIGrid>();
        matches.SpriteMatchPrefab = PlayerLoop.BuildPrefab(MatchRowPrefab).GetComponent<MatchRow>();

        var screen = Node("MatchMaking", menu, false).AddComponent<MatchMakingController>();
        screen.HomeData = Node("Home", screen.gameObject);
        screen.Home = VersusSlide(screen.HomeData);
        screen.HomeID = Label(screen.HomeData, "name");
        screen.HomeLevel = Label(screen.HomeData, "level");
        screen.HomeEntery = Label(screen.HomeData, "entry");
        screen.AwayData = Node("Away", screen.gameObject, false);
        screen.Away = VersusSlide(screen.AwayData);
        screen.AwayID = Label(screen.AwayData, "name");
        screen.AwayLevel = Label(screen.AwayData, "level");
        screen.AwayEntery = Label(screen.AwayData, "entry");
        screen.SearchObject = Node("Searching", screen.gameObject);
        screen.GiftLable = Label(screen.gameObject, "gift");
        var back = ButtonObject(screen.gameObject, "Back button");
        back.GetComponent<UIButton>().onClick.Add(new EventDelegate(() => SimpleContorller.Instance.OnMatchMakingBackButtonClick()));
        screen.BackButton = back;
        var timer = PlayTween(screen.gameObject, "MatchMakingActivator", screen.gameObject).gameObject.AddComponent<FriendMatchTimer>();
        timer.TimeCount = 30;
        timer.Parent = Node("Friend timer", screen.gameObject, false);
        timer.Label = Label(timer.Parent, "time");
        Button(timer.Parent, "Cancel button", timer, "OnCancelClick");
    }

    /// <summary>A side's slide into the versus screen, which MatchMakingController replays each time the screen opens.</summary>
    static UITweener VersusSlide(GameObject side)
    {
        var slide = side.AddComponent<TweenPosition>();
        slide.enabled = false;
        slide.duration = 0.3f;
        return slide;
    }

    /// <summary>
    /// Registers the room plugins that play the one-by-one matches, with the matches' rules (entry price,
    /// goals, seconds) and the backend that keeps the results.
    /// </summary>
    public static void RegisterRoomPlugins(Func<GameServer> backend)
    {
        var matches = OneByOneMatches();
        PvpRoomPlugin.Register(backend, id =>
        {
            var match = Array.Find(matches, m => m.id == id);
            return match == null ? null : new PvpRoomPlugin.Rules { Price = match.economy.price, Goals = match.GoalsToWin, Seconds = match.MatchTime };
        });
    }

    /// <summary>A match card: its banner sprite (the card's atlas), the entry cost, and the button that plays it.</summary>
    static GameObject MatchRowPrefab()
    {
        var row = new GameObject("Match row").AddComponent<MatchRow>();
        row.gameObject.AddComponent<UISprite>();
        row.MatchImage = Node("image", row.gameObject).AddComponent<UISprite>();
        row.MatchImage.gameObject.AddComponent<UIDragScrollView>();
        row.Cost = Node("cost", row.gameObject).AddComponent<CostRow>();
        Button(row.gameObject, "Play button", row, "Play");
        return row.gameObject;
    }

    /// <summary>
    /// The one-by-one matches (PublicManager.OneMatcheData, an inspector list): ids 0 to 7 as the
    /// room plugins know them (NetworkManager.GetGameType: 3 and 6 are timed), a coin entry each.
    /// </summary>
    static MatchData[] OneByOneMatches()
    {
        var matches = new MatchData[8];
        for (int i = 0; i < matches.Length; i++)
        {
            matches[i] = new MatchData { id = i, Name = "Match" + i, economy = new Economy("match" + i, EconomyType.Coin, 100 * i), GoalsToWin = 3, isBotActive = true, IsTimeBase = i == 3 || i == 6, MatchTime = 180, StadiumName = "Stadium" + i };
        }
        return matches;
    }
}
