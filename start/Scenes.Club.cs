// The club part of the menu: teams, team upgrades and formations.
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The toggle group of the teams panel's league tabs.</summary>
    const int LeagueTabs = 28;

    /// <summary>
    /// "Club button" (SimpleContorller.ClubClicked) opens "Club panel", whose buttons open "Teams
    /// panel" (TeamsTable: a tab a league in "Leagues", a grid of team rows a league, named
    /// "&lt;League&gt;Teams") and "Formations panel" (FormationsPanelContorller with one FormationTable).
    /// A team row's upgrade button opens "TeamUpgradePanel", whose "TeamUpgradeController" holds the
    /// AIM, FORCE and TIME rows (UpgradeRow), as SimpleContorller's back key looks them up.
    /// </summary>
    static void BuildClub(GameObject menu)
    {
        var club = Node("Club panel", menu, false);
        var open = ButtonObject(menu, "Club button");
        open.GetComponent<UIButton>().onClick.Add(new EventDelegate(() => SimpleContorller.Instance.ClubClicked()));
        open.AddComponent<UIPlayTween>().tweenTarget = club;
        PlayTween(Node("Back button", club), "back", club, false);

        var upgradePanel = Node("TeamUpgradePanel", menu, false);
        Tween<TweenAlpha>(upgradePanel);
        Tween<TweenPosition>(upgradePanel);
        var upgrades = Node("TeamUpgradeController", upgradePanel).AddComponent<TeamUpgradeController>();
        upgrades.TeamUpgradePanel = upgradePanel;
        upgrades.teamName = Label(upgrades.gameObject, "team name");
        Button(upgrades.gameObject, "back", upgrades, "OnBackClick");
        StatRow(upgrades.gameObject, "Aim", TeamUpgradeController.UpgradeItemsEnum.AIM);
        StatRow(upgrades.gameObject, "Force", TeamUpgradeController.UpgradeItemsEnum.FORCE);
        StatRow(upgrades.gameObject, "Time", TeamUpgradeController.UpgradeItemsEnum.TIME);

        var teams = Node("Teams panel", menu, false);
        ButtonObject(club, "Teams button").AddComponent<UIPlayTween>().tweenTarget = teams;
        PlayTween(Node("Back button", teams), "back", teams, false);
        var table = teams.AddComponent<TeamsTable>();
        table.LeagueGrid = Node("Leagues", teams).AddComponent<UIGrid>();
        table.TeamWarn = Label(teams, "TeamWarn");
        table.TeamUpgradePanel = upgradePanel;
        table.leagueRowPrefab = LeagueRowPrefab();
        table.TeamRowPrefab = TeamRowPrefab();
        table.TeamGridPrefab = PlayerLoop.BuildPrefab(() =>
        {
            var grid = new GameObject("TeamGrid");
            grid.AddComponent<UIScrollView>();
            Node("grid", grid).AddComponent<UIGrid>();
            return grid;
        });

        var formations = Node("Formations panel", menu, false);
        ButtonObject(club, "Formations button").AddComponent<UIPlayTween>().tweenTarget = formations;
        PlayTween(Node("Back button", formations), "back", formations, false);
        var formationTable = Node("table", formations).AddComponent<FormationTable>();
        formationTable.grid = Node("grid", formationTable.gameObject).AddComponent<UIGrid>();
        formationTable.rowPrefab = FormationRowPrefab();
        formations.AddComponent<FormationsPanelContorller>().tables.Add(formationTable);
    }

    /// <summary>A panel tween, stopped until the panel is shown.</summary>
    static void Tween<T>(GameObject panel) where T : UITweener
    {
        var tween = panel.AddComponent<T>();
        tween.enabled = false;
        tween.duration = 0.3f;
    }

    /// <summary>An upgrade row: the children UpgradeRow finds by name; the price label's child is its currency icon.</summary>
    static void StatRow(GameObject parent, string name, TeamUpgradeController.UpgradeItemsEnum type)
    {
        var row = Node(name, parent).AddComponent<UpgradeRow>();
        row.itemType = type;
        Button(row.gameObject, "UpgradeButton", row, "Buy");
        Node("UpgradeBar", row.gameObject).AddComponent<UISprite>();
        Node("FixedBar", row.gameObject).AddComponent<UISprite>();
        Node("icon", Label(row.gameObject, "UpgradePrice").gameObject).AddComponent<UISprite>();
    }

    /// <summary>A league tab: its toggle (one of the tabs' group) and its label, whose colour tween LeagueRow swaps.</summary>
    static LeagueRow LeagueRowPrefab()
    {
        return PlayerLoop.BuildPrefab(() =>
        {
            var go = new GameObject("League");
            go.AddComponent<BoxCollider>();
            var row = go.AddComponent<LeagueRow>();
            row.toggle = go.AddComponent<UIToggle>();
            row.toggle.group = LeagueTabs;
            row.label = Label(go, "label");
            row.label.gameObject.AddComponent<TweenColor>().enabled = false;
            return go;
        }).GetComponent<LeagueRow>();
    }

    /// <summary>A team row: a press selects it; its upgrade button and its cost (a press buys) show as it is owned or not.</summary>
    static TeamRow TeamRowPrefab()
    {
        return PlayerLoop.BuildPrefab(() =>
        {
            var go = ButtonObject(null, "Team");
            go.AddComponent<UIDragScrollView>();
            var row = go.AddComponent<TeamRow>();
            go.GetComponent<UIButton>().onClick.Add(new EventDelegate(row, "Select"));
            row.TeamName = Label(go, "name");
            row.upgradeButton = Button(go, "Upgrade button", row, "OnUpgradeClick");
            row.Cost = Button(go, "Cost", row, "BuyTeam").gameObject.AddComponent<CostRow>();
            return go;
        }).GetComponent<TeamRow>();
    }

    /// <summary>A formation card: its name, five marbles, its battle sprite (a press selects) and its cost.</summary>
    static UIFormationRow FormationRowPrefab()
    {
        return PlayerLoop.BuildPrefab(() =>
        {
            var go = new GameObject("Formation");
            var row = go.AddComponent<UIFormationRow>();
            row.FormationName = Label(go, "name");
            row.back = Button(go, "back", row, "Select").gameObject.AddComponent<UISprite>();
            row.players = new UISprite[5];
            for (int i = 0; i < row.players.Length; i++) row.players[i] = Node("player" + (i + 1), go).AddComponent<UISprite>();
            row.Cost = Node("Cost", go).AddComponent<CostRow>();
            return go;
        }).GetComponent<UIFormationRow>();
    }

    /// <summary>A team's upgrade table, read as the game reads it (TeamUpgradeController); null for a team that has none.</summary>
    static UpgradableFeature<TeamClass, Economy> UpgradeTable(TeamData team)
    {
        var file = Resources.Load("TeamsUpdate/teamupdate." + team.TeamName + ".update") as TextAsset;
        return file == null ? null : JsonConvert.DeserializeObject<UpgradableFeature<TeamClass, Economy>>(file.text);
    }

    /// <summary>
    /// What a new player owns, as the server's parameter defaults (answered with status 201): the
    /// free teams (TeamsList's priced 0, listed only in the owned league), each with the record
    /// TeamRow.BuyTeam gives a bought team, and the free formations (FormationsList's priced 0).
    /// The selected team and formation are 0, Parameters2's own defaults.
    /// </summary>
    public static Dictionary<string, string> NewPlayerParameters()
    {
        if (FormationsList.formationsList == null) FormationsList.Intialize();
        var teams = TeamsList.Teams.FindAll(t => t.economy.price == 0);
        var formations = FormationsList.formationsList.FindAll(f => f.economy.price == 0);
        var defaults = new Dictionary<string, string>
        {
            { ParameterNameEnum.TS.ToString(), JsonConvert.SerializeObject(teams.ConvertAll(t => new BaseListParameterItemClass<int>(t.id, t.id))) },
            { ParameterNameEnum.FD.ToString(), JsonConvert.SerializeObject(formations.ConvertAll(f => new BaseListParameterItemClass<int>(f.id, f.id))) },
            { ParameterNameEnum.BO.ToString(), "[{'Id':0,'V':[]}]" }
        };
        foreach (var team in teams)
        {
            var updates = UpgradeTable(team).updates;
            var record = new PlayerTeamData { id = team.id, aimMin = updates.aimUpdates.min, forceMin = updates.forceUpdates.min, timeMin = updates.timeUpdates.min, aimLevel = -1, forceLevel = -1, timeLevel = -1 };
            defaults.Add(ParameterNameEnum.TD + "_" + team.id, JsonConvert.SerializeObject(JsonConvert.SerializeObject(record)));
        }
        return defaults;
    }
}
