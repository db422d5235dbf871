using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The club: the teams table, buying and upgrading a team, choosing and buying a formation.</summary>
public class ClubTests : GameTest
{
    const string Dialog = "dont destroy/UI Root (2)/dialog box/panel/";
    const string Teams = "SoccerMenu/Teams panel/";
    const string Malavan = Teams + "PersianGulfTeams/grid/MalavanBandarAnzali";
    const string Upgrades = "SoccerMenu/TeamUpgradePanel/TeamUpgradeController/";
    const string Formations = "SoccerMenu/Formations panel/table/grid/";

    /// <summary>The server sells the game's catalogue and gives a new player what the game's data makes theirs.</summary>
    public ClubTests()
    {
        // Runs before each test, since xUnit builds a new instance for each.
        Server.AddGood(Scenes.Goods());
        foreach (var parameter in Scenes.NewPlayerParameters()) Server.SetParameterDefault(parameter.Key, parameter.Value);
    }

    /// <summary>A signed-in player with these balances opens a club panel.</summary>
    int Open(string panel, long coins = 0, long medals = 0)
    {
        int id = SignIn();
        // Balances are set after sign-in, once the account exists, and Restart then has the client
        // load them; medals are kept under the skillpoint balance.
        Server.SetBalance(id, "coin", coins);
        Server.SetBalance(id, "skillpoint", medals);
        Restart(panel);
        return id;
    }

    /// <summary>The game starts again, the player goes online and opens a club panel.</summary>
    static void Restart(string panel)
    {
        Boot.Start();
        Type("SoccerMenu/SimpleContorller GoOnline");
        WaitForMenu();
        Type("SoccerMenu/Club button OnClick");
        Type("SoccerMenu/Club panel/" + panel + " OnClick");
        Type("wait 0.5");
    }

    static string[] Rows(string grid)
    {
        // GetComponentsInChildren returns rows in hierarchy order, so the arrays compare the
        // table's order, not just membership.
        return GameObject.Find(grid).GetComponentsInChildren<TeamRow>().Select(r => r.name).ToArray();
    }

    static void Answer(bool yes)
    {
        Type(Dialog + (yes ? "positive" : "negative") + " button OnClick");
    }

    [Fact]
    public void TeamsTableListsTheOwnedTeamsFirstAndSelectingOneStoresIt()
    {
        int id = Open("Teams button");
        // Owned teams are listed and the national table is absent until its league tab is chosen,
        // which in turn removes the owned table.
        Assert.Equal(new[] { "Blue", "Red" }, Rows(Teams + "OwnedTeams/grid"));
        Assert.Null(GameObject.Find(Teams + "NationalTeams"));
        Type(Teams + "Leagues/National OnClick");
        Assert.Null(GameObject.Find(Teams + "OwnedTeams"));
        Assert.Equal(TeamsList.leagues[(int)LeagueType.National].teams.Count, Rows(Teams + "NationalTeams/grid").Length);

        Type(Teams + "Leagues/Owned OnClick");
        Type(Teams + "OwnedTeams/grid/Red OnClick");
        WaitFor(() => Server.User(id).Parameters.ContainsKey("ST"));
        // Selecting Red stores 37 under ST on the server; the ring sprites then mark Red selected
        // and Blue deselected.
        Assert.Equal("37", Server.User(id).Parameters["ST"]);
        Type("wait 0.5");
        Assert.Equal("Teams_Marbel_Selected", GameObject.Find(Teams + "OwnedTeams/grid/Red/RingSprite").GetComponent<UISprite>().spriteName);
        Assert.Equal("Teams_Marbel_Deselect", GameObject.Find(Teams + "OwnedTeams/grid/Blue/RingSprite").GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void BuyingATeamInCoinsMakesItOwnedAndTakesItsPrice()
    {
        // Malavan costs exactly the 20000 coins given: 20000 - 20000 leaves 0 on server and
        // client, while the next test's 19999 is one short and never reaches good/buy.
        int id = Open("Teams button", coins: 20000);
        Type(Teams + "Leagues/PersianGulf OnClick");
        Type(Malavan + "/Cost OnClick");
        Assert.Equal("BuyQuestion", Label(Dialog + "message"));
        Answer(true);
        WaitFor(() => Label(Dialog + "message") == "SuccessBuy");
        Assert.Equal(0, Server.User(id).Balances["coin"]);
        Assert.Equal(0, PublicManager.Instance.Sources.Coin);
        Assert.Contains("41", Server.User(id).Parameters["TS"]);
        Assert.Null(GameObject.Find(Malavan));

        Restart("Teams button");
        // After a restart the bought team joins the owned table after Blue and Red.
        Assert.Equal(new[] { "Blue", "Red", "MalavanBandarAnzali" }, Rows(Teams + "OwnedTeams/grid"));
    }

    [Fact]
    public void ATeamBeyondTheCoinsIsRefusedWithItsMessage()
    {
        int id = Open("Teams button", coins: 19999);
        Type(Teams + "Leagues/PersianGulf OnClick");
        Type(Malavan + "/Cost OnClick");
        Type("wait 1");
        Assert.Equal("NotEnoughFund", Label(Dialog + "message"));
        Answer(false);
        Assert.DoesNotContain(Server.Received, r => r.Endpoint == "good/buy");
        Assert.NotNull(GameObject.Find(Malavan));
    }

    [Fact]
    public void UpgradeRaisesOneTierPaysItsPriceAndRedrawsTheBars()
    {
        int id = Open("Teams button", medals: 1);
        Type(Teams + "OwnedTeams/grid/Blue/Upgrade button OnClick");
        Assert.Equal("Blue", Label(Upgrades + "team name"));
        // With 1 medal, Aim's next tier costs 1 and Force's 3; each bar starts at 0.1, compared to
        // 3 decimal places.
        Assert.Equal("1", Label(Upgrades + "Aim/UpgradePrice"));
        Assert.Equal("3", Label(Upgrades + "Force/UpgradePrice"));
        Assert.Equal(0.1f, Bar("Aim/UpgradeBar"), 3);

        Type(Upgrades + "Aim/UpgradeButton OnClick");
        Assert.Equal("UpgradeQuestion", Label(Dialog + "message"));
        Answer(true);
        // Trace: 1 medal minus the price 1 leaves 0, the next Aim tier costs 2, its upgrade bar
        // reaches 0.2 while the fixed bar stays 0.1, and Force is unchanged.
        WaitFor(() => Label(Dialog + "message") == "SuccessUpgrade");
        Assert.Equal(0, Server.User(id).Balances["skillpoint"]);
        // TD_0 holds the team data as a string with escaped quotes, hence the backslashes around
        // AL.
        Assert.Contains("\\\"AL\\\":0", Server.User(id).Parameters["TD_0"]);
        Assert.Equal("2", Label(Upgrades + "Aim/UpgradePrice"));
        Assert.Equal(0.2f, Bar("Aim/UpgradeBar"), 3);
        Assert.Equal(0.1f, Bar("Aim/FixedBar"), 3);
        Assert.Equal(0.1f, Bar("Force/UpgradeBar"), 3);
    }

    static float Bar(string path)
    {
        return GameObject.Find(Upgrades + path).GetComponent<UISprite>().fillAmount;
    }

    [Fact]
    public void FormationsSelectAnOpenOneAndBuyAClosedOneThePlayerCanAfford()
    {
        // Formation 1 is open and only selected, stored as SF 1; formation 5 is bought with all
        // 100 medals, becomes the selection and is added to FD, and the sprites swap to match.
        int id = Open("Formations button", medals: 100);
        Type(Formations + "01-Formation/back OnClick");
        WaitFor(() => Server.User(id).Parameters.ContainsKey("SF"));
        Assert.Equal("1", Server.User(id).Parameters["SF"]);

        Type(Formations + "05-Formation/back OnClick");
        Assert.Equal("BuyQuestion", Label(Dialog + "message"));
        Answer(true);
        WaitFor(() => Label(Dialog + "message") == "SuccessBuy");
        Type("wait 0.5");
        Assert.Equal(0, Server.User(id).Balances["skillpoint"]);
        Assert.Equal("5", Server.User(id).Parameters["SF"]);
        Assert.Contains("\"Id\":5", Server.User(id).Parameters["FD"]);
        Assert.Equal("Formation_Selected_Battle", GameObject.Find(Formations + "05-Formation/back").GetComponent<UISprite>().spriteName);
        Assert.Equal("Formation_Selectable_Battle", GameObject.Find(Formations + "01-Formation/back").GetComponent<UISprite>().spriteName);
    }
}
