// The bank part of the menu: BankContorller with its coin and medal rows, and the store purchase side.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UIExtensions;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// What the goods the catalogue gives no amount for give: the video rewards what the game's own
    /// log lines say they give (NetworkAdsAction.Reward: 300 coins, 2 medals); the hourly gift, a free
    /// coin reward too, the same as the coin video.
    /// </summary>
    static readonly Dictionary<string, int> RewardAmounts = new Dictionary<string, int>
    {
        { "hourlygift000v00", 300 }, { "videoreward00v00", 300 }, { "videoreward01v00", 2 }
    };

    /// <summary>
    /// "Bank Panel": a scroll view whose two pages (Money, Medal) hold the rows BankContorller adds
    /// from the market's bank data; the bank buttons open it on their page. The purchase controller
    /// of the scene (MarketStoreHandler) sits beside it.
    /// </summary>
    static void BuildBank(GameObject menu)
    {
        Node("StoreEventHandler", menu).AddComponent<MarketStoreHandler>();
        var bankPanel = Node("Bank Panel", menu, false);
        var panel = Node("Panel", bankPanel);
        PlayTween(Node("back", panel), "back", bankPanel, false);
        var scroll = Node("scroll", panel).AddComponent<UIScrollView>();
        scroll.gameObject.AddComponent<UIPanel>();
        var pages = Node("pages", scroll.gameObject);
        pages.AddComponent<Grid>().type = Grid.Type.Horizontal;
        var centerOnChild = pages.AddComponent<CenterOnChildsNewGrid>();
        var moneyGrid = BankPage(pages, "Money");
        var medalsGrid = BankPage(pages, "Medal");

        var bank = bankPanel.AddComponent<BankContorller>();
        bank.CenterOnChild = centerOnChild;
        bank.MoneyGrid = moneyGrid;
        bank.MedalsGrid = medalsGrid;
        bank.TopDownButton = Button(panel, "TopDown button", bank, "OnTopDownButton").transform;
        bank.MedalLable = Label(panel, "Medal label", "MEDAL").transform;
        bank.MoneyItem = BankRow("Money item");
        bank.MedalItem = BankRow("Medal item");
        BankButton(menu, "Bank money button", bankPanel, bank, "OPenMoneyPanel", () => SimpleContorller.Instance.MoneyClicked());
        BankButton(menu, "Bank medal button", bankPanel, bank, "OPenMedalPanel", () => SimpleContorller.Instance.MedalClicked());
    }

    /// <summary>A page of the bank: a widget the pages' grid lays out, holding the grid of rows.</summary>
    static Grid BankPage(GameObject pages, string name)
    {
        var page = Node(name, pages).AddComponent<UIWidget>();
        page.SetDimensions(800, 600);
        var grid = Node("grid", page.gameObject).AddComponent<Grid>();
        grid.type = Grid.Type.Vertical;
        return grid;
    }

    /// <summary>A row prefab: BankItemRow's banner and labels are the blanks named after its fields.</summary>
    static GameObject BankRow(string name)
    {
        return PlayerLoop.BuildPrefab(() =>
        {
            var row = new GameObject(name);
            row.AddComponent<UIWidget>().SetDimensions(700, 100);
            row.AddComponent<BankItemRow>();
            return row;
        });
    }

    /// <summary>A bank button: it opens the panel on its page, as SimpleContorller's bank buttons do.</summary>
    static void BankButton(GameObject menu, string name, GameObject bankPanel, BankContorller bank, string page, EventDelegate.Callback clicked)
    {
        var button = Button(menu, name, bank, page);
        button.onClick.Add(new EventDelegate(clicked));
        button.gameObject.AddComponent<UIPlayTween>().tweenTarget = bankPanel;
    }

    /// <summary>
    /// The goods of the running market's catalogue (its bank packs and SubscriptionData) as the
    /// server's goods rows, in the form and by the rules of the game's exporter (SqlDataCreator: a
    /// store good is priced by its SKU, a pack is type 8 from the store and 2 otherwise), each with
    /// the amount it gives: a pack's currency, or the RewardAmounts above. The market has loaded its
    /// catalogue once the scene is up. Then the teams (TeamsList), the upgrade tiers of each team
    /// that has an upgrade table, and the formations (FormationsList), by SQLTeam's and
    /// SQLFormation's rules: type 9 from the store and 4 otherwise, nothing given but the item.
    /// </summary>
    public static string Goods()
    {
        var rows = new List<SqlDataCreator.SQLData>();
        void Add(Economy economy, int storeType, int type, int count)
        {
            bool store = economy.sourceType == EconomyType.Store;
            rows.Add(new SqlDataCreator.SQLData
            {
                Title = economy.goodKey,
                Key = economy.goodKey,
                Cash = store ? 0 : economy.price,
                CashSourceId = Economy.EconomyToServerSourceId(economy.sourceType),
                DestinationSourceId = Economy.EconomyToServerSourceId(economy.destinationType),
                DestinationCount = count,
                SKUProductId = store ? economy.goodKey : string.Empty,
                TypeId = store ? storeType : type
            });
        }
        var bank = PublicManager.Instance.BanksData;
        foreach (var good in bank.MoneyPacksData.Concat(bank.MedalsPacksData).Cast<GoodEconomy>().Concat(PublicManager.Instance.SubscriptionData))
            Add(good.economy, 8, 2, RewardAmounts.TryGetValue(good.economy.goodKey, out int reward) ? reward : good.economy.currency);
        if (FormationsList.formationsList == null) FormationsList.Intialize();
        var items = new List<Economy>();
        foreach (var team in TeamsList.Teams)
        {
            items.Add(team.economy);
            var table = UpgradeTable(team);
            if (table == null) continue;
            foreach (var tier in table.updates.aimUpdates.upgradableItem.Concat(table.updates.forceUpdates.upgradableItem).Concat(table.updates.timeUpdates.upgradableItem))
                items.Add(tier.economies[0]);
        }
        items.AddRange(FormationsList.formationsList.Select(f => f.economy));
        foreach (var economy in items) Add(economy, 9, 4, 0);
        return JsonConvert.SerializeObject(rows);
    }
}
