/*
 * Turns the game's teams, formations, coin and medal packs, chat packs and coaches into store-item
 * rows and writes them as indented JSON files on the desktop. Each builder reads its source items,
 * makes one SQLData row from each item's economy entry and appends it to the shared sqlDatas list.
 * Before it starts, each builder notes how long the list is, so its own file holds only the rows
 * it added. ExportAll clears the list, runs every builder in turn, then writes the whole list
 * again as one combined file. Team rows also pull upgrade tiers from per-team JSON resources.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

public class SqlDataCreator : MonoBehaviour
{

    /// <summary>
    /// One exported row. Json.NET writes each public field under its own name, so renaming a field
    /// renames the JSON property; the nullable discount and date fields come out as null.
    /// </summary>
    [Serializable]
    public class SQLData
    {
        public string Title;
        public string Description;
        public string Key;
        public int Priority;
        public int Cash;
        public int? Discount;
        public DateTime? DiscountFrom;
        public DateTime? DiscountTo;
        public string ThumbImage;
        public int GameId;
        public int CreatorId;
        public int UpdaterId;
        public DateTime? UpdatedAt;
        public int Status;       
        /// <summary>
        /// Typed object so it can hold whatever Economy.EconomyToServerSourceId returns, whatever
        /// its type.
        /// </summary>
        public object CashSourceId;
        public object DestinationSourceId;
        public int DestinationCount;
        public string SKUProductId;
        public int TypeId;
    }
    /// <summary>
    /// Shared accumulator. The builders only append to it; only ExportAll replaces it with an empty
    /// list.
    /// </summary>
    public List<SQLData> sqlDatas;

    /// <summary>
    /// Odin's Button attribute shows this method as a clickable button in the inspector, so it can
    /// be run from the editor.
    /// </summary>
    [Button(Name = "Teams")]
    void SQLTeam()
    {
        // Loads TeamsList before TeamsList.Teams is read.
        TeamsList.Intialize();
        // Marks where this run's rows begin. For example, with 10 rows already present, rows from
        // index 10 on belong to this export.
        int start = sqlDatas.Count;

        Debug.Log(DateTime.Now);

        foreach (var team in TeamsList.Teams)
        {
            SQLData data = new SQLData();

            data.Title = Localization.Get(team.TeamName) + " (" + team.id + ")";
            data.Description = Localization.Get(team.TeamName) + " (" + team.id + ")";
            data.Key = team.economy.goodKey;
            data.Priority = 1;
            // Store-priced items get Cash 0 because they are bought through the store SKU rather
            // than in-game currency; otherwise the in-game price is used.
            data.Cash = team.economy.sourceType == EconomyType.Store ? 0 : team.economy.price;
            data.Discount = null;
            data.DiscountFrom = null;
            data.DiscountTo = null;
            data.ThumbImage = "/Content/home-2-bg-1-2.png";
            data.GameId = 1;
            data.CreatorId = 1;
            data.UpdaterId = 1;
            data.UpdatedAt = null;
            data.Status = 1;
            data.CashSourceId = Economy.EconomyToServerSourceId(team.economy.sourceType);
            data.DestinationSourceId = Economy.EconomyToServerSourceId(team.economy.destinationType);
            // Only store-sourced items carry an SKU, taken from the good key; all others get an
            // empty string.
            data.SKUProductId = team.economy.sourceType == EconomyType.Store ? team.economy.goodKey : string.Empty;
            // Type code 9 marks a store-bought item and 4 an in-game purchase. The pack builders
            // use 8 and 2 instead.
            data.TypeId = team.economy.sourceType == EconomyType.Store ? 9 : 4;
 
            sqlDatas.Add(data);

            var teamUpdate = new UpgradableFeature<TeamClass, Economy>();
            teamUpdate.item = new TeamClass();
            teamUpdate.updates = new UpgradableFeature<TeamClass, Economy>.UpdatableItems();
            teamUpdate.updates.aimUpdates = new UpgradableFeature<TeamClass, Economy>.UpgradableItem();
            teamUpdate.updates.dominanceUpdates = new UpgradableFeature<TeamClass, Economy>.UpgradableItem();
            teamUpdate.updates.forceUpdates = new UpgradableFeature<TeamClass, Economy>.UpgradableItem();
            teamUpdate.updates.timeUpdates = new UpgradableFeature<TeamClass, Economy>.UpgradableItem();
            // The resource path is built from the team name. If no TextAsset exists there,
            // textAsset is null, reading .text throws, and the method stops before any file is
            // written.
            TextAsset textAsset = Resources.Load("TeamsUpdate/teamupdate." + team.TeamName + ".update") as TextAsset;
            // The deserialized object replaces the empty one built just above, so the upgrade
            // lists come from the resource file.
            teamUpdate = JsonConvert.DeserializeObject<UpgradableFeature<TeamClass, Economy>>(textAsset.text);
            // Each upgrade kind is exported under its own localized label. Its min value sets the
            // level number of its first tier.
            SaveUpgradeItem(sqlDatas, teamUpdate.updates.aimUpdates.upgradableItem, data.Title, "Aim", teamUpdate.updates.aimUpdates.min);
            SaveUpgradeItem(sqlDatas, teamUpdate.updates.forceUpdates.upgradableItem, data.Title, "Power", teamUpdate.updates.forceUpdates.min);
            SaveUpgradeItem(sqlDatas, teamUpdate.updates.timeUpdates.upgradableItem, data.Title, "Time", teamUpdate.updates.timeUpdates.min);
        }

        // Writes only this call's rows. With start 10 and 25 rows now in the list, GetRange(10,
        // 15) takes the 15 new ones.
        SaveInDesktop("teams", sqlDatas.GetRange(start, sqlDatas.Count - start));
    }

    /// <summary>
    /// Appends one row per upgrade tier to the given list, priced from the tier's first economy
    /// entry. The counter i turns tier position into a level number. An empty economies array on
    /// any tier throws at the [0] index.
    /// </summary>
    void SaveUpgradeItem(List<SQLData> sqlDatas, UpgradableFeature<TeamClass, Economy>.Upgradable[] upgradebleItem, string teamName, string paramName, int minLevel)
    {
        int i = 0;

        foreach (var item in upgradebleItem)
        {
            SQLData data = new SQLData();
            // Level is minLevel plus position. With minLevel 3 and label "Aim", the three tiers
            // are titled "Aim 3 Team", "Aim 4 Team" and "Aim 5 Team", where Team is the team title
            // passed in.
            data.Title = Localization.Get(paramName) + " " + (minLevel + i).ToString() + " " + teamName;
            data.Description = Localization.Get(paramName) + " " + (minLevel + i).ToString() + " " + teamName;
            data.Key = item.economies[0].goodKey;
            data.Priority = 1;
            data.Cash = item.economies[0].sourceType == EconomyType.Store ? 0 : item.economies[0].price;
            data.Discount = null;
            data.DiscountFrom = null;
            data.DiscountTo = null;
            data.ThumbImage = "/Content/home-2-bg-1-2.png";
            data.GameId = 1;
            data.CreatorId = 1;
            data.UpdaterId = 1;
            data.UpdatedAt = null;
            data.Status = 1;
            data.CashSourceId = Economy.EconomyToServerSourceId(item.economies[0].sourceType);
            data.DestinationSourceId = Economy.EconomyToServerSourceId(item.economies[0].destinationType);
            data.SKUProductId = item.economies[0].sourceType == EconomyType.Store ? item.economies[0].goodKey : string.Empty;
            data.TypeId = item.economies[0].sourceType == EconomyType.Store ? 9 : 4;

            sqlDatas.Add(data);
            i++;
        }
    }

    [Button(Name = "Formation")]
    void SQLFormation()
    {

        // Loads the formations list before it is iterated.
        FormationsList.Intialize();
        int start = sqlDatas.Count;


        Debug.Log(DateTime.Now);

        foreach (var formation in FormationsList.formationsList)
        {
            SQLData data = new SQLData();

            // The title is the localized word "Formation" followed by the formation's own name,
            // which is not localized.
            data.Title = Localization.Get("Formation") +  " " + formation.name;
            data.Description = Localization.Get("Formation") +  " " + formation.name;
            data.Key = formation.economy.goodKey;
            data.Priority = 1;
            data.Cash = formation.economy.sourceType == EconomyType.Store ? 0 : formation.economy.price;
            data.Discount = null;
            data.DiscountFrom = null;
            data.DiscountTo = null;
            data.ThumbImage = "/Content/home-2-bg-1-2.png";
            data.GameId = 1;
            data.CreatorId = 1;
            data.UpdaterId = 1;
            data.UpdatedAt = null;
            data.Status = 1;
            data.CashSourceId = Economy.EconomyToServerSourceId(formation.economy.sourceType);
            data.DestinationSourceId = Economy.EconomyToServerSourceId(formation.economy.destinationType);
            data.SKUProductId = formation.economy.sourceType == EconomyType.Store ? formation.economy.goodKey : string.Empty;
            data.TypeId = formation.economy.sourceType == EconomyType.Store ? 9 : 4;

            sqlDatas.Add(data);
        }

        SaveInDesktop("formations", sqlDatas.GetRange(start, sqlDatas.Count - start));
    }

    /// <summary>
    /// Fills PublicManager.Instance.BanksData from an embedded JSON literal, replacing any earlier
    /// value on each call. Json.NET accepts the single-quoted property names used here.
    /// </summary>
    public void LoadBankPacksData()
    {
        string jsonData = "{'MoneyPacksData':[{'id':0,'promotion':3,'economy':{'destinationType':2,'currency':5150,'goodKey':'coinpack0000v00','sourceType':4,'price':1000}},{'id':1,'promotion':4,'economy':{'destinationType':2,'currency':15600,'goodKey':'coinpack0001v00','sourceType':4,'price':2000}},{'id':2,'promotion':5,'economy':{'destinationType':2,'currency':47250,'goodKey':'coinpack0002v00','sourceType':4,'price':5000}},{'id':3,'promotion':6,'economy':{'destinationType':2,'currency':106000,'goodKey':'coinpack0003v00','sourceType':4,'price':10000}},{'id':4,'promotion':7,'economy':{'destinationType':2,'currency':267500,'goodKey':'coinpack0004v00','sourceType':4,'price':20000}},{'id':5,'promotion':10,'economy':{'destinationType':2,'currency':770000,'goodKey':'coinpack0005v00','sourceType':4,'price':50000}}],'MedalsPacksData':[{'id':0,'promotion':0,'economy':{'destinationType':3,'currency':100,'goodKey':'medalpack0000v00','sourceType':4,'price':1000}},{'id':1,'promotion':0,'economy':{'destinationType':3,'currency':220,'goodKey':'medalpack0001v00','sourceType':4,'price':2000}},{'id':2,'promotion':0,'economy':{'destinationType':3,'currency':550,'goodKey':'medalpack0002v00','sourceType':4,'price':5000}},{'id':3,'promotion':0,'economy':{'destinationType':3,'currency':1100,'goodKey':'medalpack0003v00','sourceType':4,'price':10000}},{'id':4,'promotion':0,'economy':{'destinationType':3,'currency':2500,'goodKey':'medalpack0004v00','sourceType':4,'price':20000}}]}";
        PublicManager.Instance.BanksData = JsonConvert.DeserializeObject<BankData>(jsonData);
    }


    /// <summary>
    /// Replaces PublicManager.Instance.SubscriptionData with a list read from an embedded
    /// single-quoted JSON literal.
    /// </summary>
    public void LoadSubscriptionData()
    {
        string jsonData = "[{'name':'Monthly Subscription','Id':0,'Economy':{'goodKey':'com.fenvevan.leaguebartar','sourceType':4,'destinationType':2,'price':0}},{'name':'Hourly Gift','Id':1,'Economy':{'goodKey':'hourlygift000v00','sourceType':2,'destinationType':2,'price':0}},{'name':'Video Coin','Id':2,'Economy':{'goodKey':'videoreward00v00','sourceType':2,'destinationType':2,'price':0}},{'name':'Video Medal','Id':3,'Economy':{'goodKey':'videoreward01v00','sourceType':3,'destinationType':3,'price':0}}]";
        PublicManager.Instance.SubscriptionData = JsonConvert.DeserializeObject<List<SubscriptionData>>(jsonData);
    }

    [Button(Name = "Medal Pack")]
    void SQLMedalPack()
    {

        // Reloads the bank data so the medal list comes from the embedded JSON and not from a
        // value set elsewhere.
        LoadBankPacksData();

        int start = sqlDatas.Count;
        foreach (BankItemData item in PublicManager.Instance.BanksData.MedalsPacksData)
        {
            SQLData data = new SQLData();

            // The title shows the amount of currency the pack grants, not its price.
            data.Title = Localization.Get("MEDAL") + " " + item.economy.currency;
            data.Description = Localization.Get("MEDAL") + " " + item.economy.currency;
            data.Key = item.economy.goodKey;
            data.Priority = 1;
            data.Cash = item.economy.sourceType == EconomyType.Store ? 0 : item.economy.price;
            data.Discount = null;
            data.DiscountFrom = null;
            data.DiscountTo = null;
            data.ThumbImage = "/Content/home-2-bg-1-2.png";
            data.GameId = 1;
            data.CreatorId = 1;
            data.UpdaterId = 1;
            data.UpdatedAt = null;
            data.Status = 1;
            data.CashSourceId = Economy.EconomyToServerSourceId(item.economy.sourceType);
            data.DestinationSourceId = Economy.EconomyToServerSourceId(item.economy.destinationType);
            data.SKUProductId = item.economy.sourceType == EconomyType.Store ? item.economy.goodKey : string.Empty;
            // Packs use type codes 8 for store and 2 for in-game, unlike the 9 and 4 used for
            // teams, formations, chats and coaches.
            data.TypeId = item.economy.sourceType == EconomyType.Store ? 8 : 2;

            sqlDatas.Add(data);
        }

        SaveInDesktop("medalPack", sqlDatas.GetRange(start, sqlDatas.Count - start));
    }

    [Button(Name = "Coin Pack")]
    void SQLMoneyPack()
    {

        // Same reload as for medal packs; either pack button can run on its own.
        LoadBankPacksData(); 

        int start = sqlDatas.Count;
        foreach (BankItemData item in PublicManager.Instance.BanksData.MoneyPacksData)
        {
            SQLData data = new SQLData();

            data.Title = Localization.Get("COIN") + " " + item.economy.currency;
            data.Description = Localization.Get("COIN") + " " + item.economy.currency;
            data.Key = item.economy.goodKey;
            data.Priority = 1;
            data.Cash = item.economy.sourceType == EconomyType.Store ? 0 : item.economy.price;
            data.Discount = null;
            data.DiscountFrom = null;
            data.DiscountTo = null;
            data.ThumbImage = "/Content/home-2-bg-1-2.png";
            data.GameId = 1;
            data.CreatorId = 1;
            data.UpdaterId = 1;
            data.UpdatedAt = null;
            data.Status = 1;
            data.CashSourceId = Economy.EconomyToServerSourceId(item.economy.sourceType);
            data.DestinationSourceId = Economy.EconomyToServerSourceId(item.economy.destinationType);
            data.SKUProductId = item.economy.sourceType == EconomyType.Store ? item.economy.goodKey : string.Empty;
            data.TypeId = item.economy.sourceType == EconomyType.Store ? 8 : 2;

            sqlDatas.Add(data);
        }

        SaveInDesktop("coinPack", sqlDatas.GetRange(start, sqlDatas.Count - start));
    }

    [Button(Name = "Chat Pack")]
    void SQLChatPack()
    {

        // Fills PublicManager.Instance.ChatsData before it is read.
        PublicManager.Instance.LoadChatsData();
        int start = sqlDatas.Count;

        foreach (ChatData chatItem in PublicManager.Instance.ChatsData)
        {
            SQLData data = new SQLData();

            // The conditional binds before the concatenation. Message-type items get only the
            // localized "BuyChats"; every other type gets "BuyEmoji" plus the localized ChatPack_
            // name for its packageId.
            data.Title = chatItem.type == ChatTypeEnum.Message ? Localization.Get("BuyChats") : Localization.Get("BuyEmoji") + " " + Localization.Get("ChatPack_" + chatItem.packageId.ToString());
            data.Description = chatItem.type == ChatTypeEnum.Message ? Localization.Get("BuyChats") : Localization.Get("BuyEmoji") + " " + Localization.Get("ChatPack_" + chatItem.packageId.ToString());
            data.Key = chatItem.economy.goodKey;
            data.Priority = 1;
            data.Cash = chatItem.economy.sourceType == EconomyType.Store ? 0 : chatItem.economy.price;
            data.Discount = null;
            data.DiscountFrom = null;
            data.DiscountTo = null;
            data.ThumbImage = "/Content/home-2-bg-1-2.png";
            data.GameId = 1;
            data.CreatorId = 1;
            data.UpdaterId = 1;
            data.UpdatedAt = null;
            data.Status = 1;
            data.CashSourceId = Economy.EconomyToServerSourceId(chatItem.economy.sourceType);
            data.DestinationSourceId = Economy.EconomyToServerSourceId(chatItem.economy.destinationType);
            data.SKUProductId = chatItem.economy.sourceType == EconomyType.Store ? chatItem.economy.goodKey : string.Empty;
            data.TypeId = chatItem.economy.sourceType == EconomyType.Store ? 9 : 4;

            sqlDatas.Add(data);
        }

        SaveInDesktop("chatPack", sqlDatas.GetRange(start, sqlDatas.Count - start));
    }

    [Button(Name = "Coach")]
    void SQLCoaches()
    {
        // Fills PublicManager.Instance.CoachesData before the loop reads it.
        PublicManager.Instance.LoadCoachesData();
        int start = sqlDatas.Count;

        foreach (var coach in PublicManager.Instance.CoachesData)
        {
            SQLData data = new SQLData();

            // Both the "Coach" prefix and the coach's name go through Localization.
            data.Title = Localization.Get("Coach") + " " + Localization.Get(coach.Name);
            data.Description = Localization.Get("Coach") + " " + Localization.Get(coach.Name);
            data.Key = coach.economy.goodKey;
            data.Priority = 1;
            data.Cash = coach.economy.sourceType == EconomyType.Store ? 0 : coach.economy.price;
            data.Discount = null;
            data.DiscountFrom = null;
            data.DiscountTo = null;
            data.ThumbImage = "/Content/home-2-bg-1-2.png";
            data.GameId = 1;
            data.CreatorId = 1;
            data.UpdaterId = 1;
            data.UpdatedAt = null;
            data.Status = 1;
            data.CashSourceId = Economy.EconomyToServerSourceId(coach.economy.sourceType);
            data.DestinationSourceId = Economy.EconomyToServerSourceId(coach.economy.destinationType);
            data.SKUProductId = coach.economy.sourceType == EconomyType.Store ? coach.economy.goodKey : string.Empty;
            data.TypeId = coach.economy.sourceType == EconomyType.Store ? 9 : 4;

            sqlDatas.Add(data);
        }

        SaveInDesktop("coaches", sqlDatas.GetRange(start, sqlDatas.Count - start));
    }


    /// <summary>
    /// Each builder still writes its own file, so one run writes the six per-type files plus the
    /// combined goods file. Builder order sets the row order in goods.
    /// </summary>
    [Button(Name = "Export All")]
    public void ExportAll()
    {
        // Starting from a fresh list means goods holds only this run's rows, and each builder's
        // start index begins where the previous one ended.
        sqlDatas = new List<SQLData>();

        SQLChatPack();
        SQLCoaches();
        SQLFormation();
        SQLMedalPack();
        SQLMoneyPack();
        SQLTeam();

        // Writes every row collected above, in builder order.
        SaveInDesktop("goods", sqlDatas);
    }

    /// <summary>
    /// Serializes any value as indented JSON to &lt;Desktop&gt;\fileName.json. StreamWriter creates
    /// the file or overwrites it, so running a builder again replaces its earlier output.
    /// </summary>
    private void SaveInDesktop<T>(string fileName, T  Data)
    {
        string desktopPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop) + "\\" + fileName + ".json";
        // The using block disposes the writer, which flushes the text to disk before the method
        // returns.
        using (StreamWriter writer = new StreamWriter(desktopPath))
        {
            writer.Write(JsonConvert.SerializeObject(Data,Formatting.Indented));
        }
    }
}
