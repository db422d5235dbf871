/*
 * Drives the team upgrade panel. showRowUpgradeOfSelectedTeam loads the chosen team's upgrade
 * tiers from a JSON text asset into the static upgradableItems and syncs minimum and saved levels
 * with the stored team data. refreshUI then pushes each stat's tier, bar levels and next price
 * into the child UpgradeRow components. UpgradeRow prices purchases from that same static object
 * and raises its levels on success, so showRowUpgradeOfSelectedTeam must run first. Levels index
 * each stat's tier array, with -1 meaning nothing bought, and DeSerializeJson generates the JSON
 * files from each team's base aim, time and force.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Sirenix.OdinInspector;
using System.IO;
using Newtonsoft.Json;

public class TeamUpgradeController : MonoBehaviour
{
    /// <summary>
    /// Pairs a team id with its team name; DeSerializeJson collects one per team and writes the
    /// list to teamsdata.json.
    /// </summary>
    public struct TeamInfoJson
    {
        [SerializeField]
        public int ID;
        [SerializeField]
        public string name;
    }
    /// <summary>
    /// Picks which stat an UpgradeRow controls; refreshUI and OnItemBuyed have no DOMINANCE branch,
    /// and Buy gives a DOMINANCE purchase a default Economy and no level change.
    /// </summary>
    public enum UpgradeItemsEnum
    {
        AIM,
        FORCE,
        DOMINANCE,
        TIME,
    }

    /// <summary>
    /// Set in Awake; UpgradeRow reads this field directly, not through the Instance property.
    /// </summary>
    public static TeamUpgradeController instance;
    /// <summary>
    /// Tiers and current levels of the team shown in the panel, shared with every UpgradeRow and
    /// replaced on each showRowUpgradeOfSelectedTeam call, so only one team's data is live at a
    /// time.
    /// </summary>
    public static UpgradableFeature<TeamClass, Economy> upgradableItems;
    /// <summary>
    /// Good keys of every aim, force and time tier of the current team, in that order, rebuilt on
    /// each team selection.
    /// </summary>
    public List<string> allItemID;
    public UpgradeRow[] upgradeRows;
    public GameObject TeamUpgradePanel;
    public UI2DSprite teamFlagSprite;
    public UILabel teamName;

    public TeamData selectedTeamData;
    public TeamRow selectedTeamRow;

    public string currentGoodID;

    List<TeamInfoJson> teamInfoJson;
    void Awake()
    {
        instance = this;
        // GetComponentsInChildren without includeInactive skips rows on inactive objects, so only
        // rows active at Awake are refreshed later.
        upgradeRows = GetComponentsInChildren<UpgradeRow>();
    }

    void Start()
    {
    }

    /// <summary>
    /// Falls back to the controller held by SimpleContorller when Awake has not set instance yet,
    /// and caches it.
    /// </summary>
    public static TeamUpgradeController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = SimpleContorller.Instance.teamUpgradeController;
            }
            return instance;
        }
    }

    /// <summary>
    /// Shows the upgrades for one team and records it as the selected team. The team must already
    /// have an entry in TeamsData, because FindIndex returns -1 for a missing id and that index is
    /// used directly.
    /// </summary>
    public void showRowUpgradeOfSelectedTeam(TeamData _selectedTeamData, TeamRow _selectedTeamRow)
    {
        selectedTeamData = _selectedTeamData;
        selectedTeamRow = _selectedTeamRow;
        PublicManager.Instance.Parameters2.SelectedTeam.LocalValue = _selectedTeamData.id;
        selectedTeamRow.LeagueController.ReDraw();

        // Resources.Load takes the path without extension, so this reads a text asset named like
        // the teamupdate.<TeamName>.update.txt files DeSerializeJson writes. If no such asset
        // exists the as-cast gives null and reading .text throws.
        upgradableItems = JsonConvert.DeserializeObject<UpgradableFeature<TeamClass, Economy>>((Resources.Load("TeamsUpdate/teamupdate." + selectedTeamData.TeamName + ".update") as TextAsset).text);

        int teamId = PublicManager.Instance.Parameters2.TeamsData.LocalValue.FindIndex(x => x.Id == selectedTeamData.id);

        // Copies the file's base level for each stat into the stored team data; dominance gets no
        // min here.
        PublicManager.Instance.Parameters2.TeamsData.LocalValue[teamId].Value.aimMin = upgradableItems.updates.aimUpdates.min;
        PublicManager.Instance.Parameters2.TeamsData.LocalValue[teamId].Value.forceMin = upgradableItems.updates.forceUpdates.min;
        PublicManager.Instance.Parameters2.TeamsData.LocalValue[teamId].Value.timeMin = upgradableItems.updates.timeUpdates.min;
        // A stored level of -1 means none saved, so the level from the file is kept; any other
        // stored level overrides it. Generated files start every level at -1.
        if (PublicManager.Instance.Parameters2.TeamsData.LocalValue[teamId].Value.timeLevel != -1)
            upgradableItems.TimeCurrentLavel = PublicManager.Instance.Parameters2.TeamsData.LocalValue[teamId].Value.timeLevel;

        if (PublicManager.Instance.Parameters2.TeamsData.LocalValue[teamId].Value.aimLevel != -1)
            upgradableItems.AimCurrentLavel = PublicManager.Instance.Parameters2.TeamsData.LocalValue[teamId].Value.aimLevel;

        if (PublicManager.Instance.Parameters2.TeamsData.LocalValue[teamId].Value.forceLevel != -1)
            upgradableItems.ForceCurrentLavel = PublicManager.Instance.Parameters2.TeamsData.LocalValue[teamId].Value.forceLevel;

        // Falls back to the team's own good key when the time stat has no tiers.
        currentGoodID = upgradableItems.updates.timeUpdates.upgradableItem.Length > 0 ? upgradableItems.updates.timeUpdates.upgradableItem[0].good_itemId : selectedTeamData.economy.goodKey;

        allItemID = new List<string>();

        for (int i = 0; i < upgradableItems.updates.aimUpdates.upgradableItem.Length; i++)
        {
            // Takes only each tier's first economy key; generated tiers hold exactly one economy.
            allItemID.Add(upgradableItems.updates.aimUpdates.upgradableItem[i].economies[0].goodKey);
        }
        for (int i = 0; i < upgradableItems.updates.forceUpdates.upgradableItem.Length; i++)
        {
            allItemID.Add(upgradableItems.updates.forceUpdates.upgradableItem[i].economies[0].goodKey);
        }
        for (int i = 0; i < upgradableItems.updates.timeUpdates.upgradableItem.Length; i++)
        {
            allItemID.Add(upgradableItems.updates.timeUpdates.upgradableItem[i].economies[0].goodKey);
        }
        refreshUI();
    }



    /// <summary>
    /// Generator run from an Odin inspector button. For every team in TeamsList it builds a fresh
    /// upgrade definition and writes it as indented JSON into a Teams Update folder on the desktop,
    /// overwriting earlier files, then writes the id–name list. It reuses the static
    /// upgradableItems as scratch, so running it replaces whatever team the panel had loaded.
    /// </summary>
    [Button]
    void DeSerializeJson()
    {
        teamInfoJson = new List<TeamInfoJson>();
        TeamsList.Intialize();
        for (int i = 0; i < TeamsList.Teams.Count; i++)
        {
            upgradableItems = new UpgradableFeature<TeamClass, Economy>();
            upgradableItems.item = new TeamClass();
            upgradableItems.updates = new UpgradableFeature<TeamClass, Economy>.UpdatableItems();
            upgradableItems.updates.aimUpdates = new UpgradableFeature<TeamClass, Economy>.UpgradableItem();
            upgradableItems.updates.dominanceUpdates = new UpgradableFeature<TeamClass, Economy>.UpgradableItem();
            upgradableItems.updates.forceUpdates = new UpgradableFeature<TeamClass, Economy>.UpgradableItem();
            upgradableItems.updates.timeUpdates = new UpgradableFeature<TeamClass, Economy>.UpgradableItem();

            upgradableItems.teamID = TeamsList.Teams[i].id;

            // Maps a base stat onto a level from 1 to 10: aim spans 0.71 to 1.5, time 17 to 25 and
            // force 1 to 1.5, so the range start gives (0 + 0.1) * 10 = 1 and the end gives (0.9 +
            // 0.1) * 10 = 10. For aim 1.1: (0.39 / 0.79 * 0.9 + 0.1) * 10 ≈ 5.44, which rounds to
            // 5, so aimMIIn = 5 tiers are generated.
            int aimLevel = Mathf.RoundToInt(((TeamsList.Teams[i].aim - 0.71f) / 0.79f * 0.9f + 0.1f) * 10);
            int aimMIIn = 10 - aimLevel;
            int timeLevel = Mathf.RoundToInt(((TeamsList.Teams[i].time - 17f) / 8f * 0.9f + 0.1f) * 10);
            int timeMIIn = 10 - timeLevel;
            int ForceLevel = Mathf.RoundToInt(((TeamsList.Teams[i].force - 1f) / 0.5f * 0.9f + 0.1f) * 10);
            int ForceMIIn = 10 - ForceLevel;

            // -1 marks every stat as not upgraded; showRowUpgradeOfSelectedTeam keeps it unless
            // the stored team data has a saved level.
            upgradableItems.aimCurrentLavel = -1;
            upgradableItems.timeCurrentLavel = -1;
            upgradableItems.forceCurrentLavel = -1;

            // The string picks the value table in fillForJson and also becomes part of each tier's
            // key; force uses Power.
            fillForJson(aimMIIn, TeamsList.Teams[i], "Aim", ref upgradableItems.updates.aimUpdates.upgradableItem, ref upgradableItems.updates.aimUpdates);
            fillForJson(timeMIIn, TeamsList.Teams[i], "Time", ref upgradableItems.updates.timeUpdates.upgradableItem, ref upgradableItems.updates.timeUpdates);
            fillForJson(ForceMIIn, TeamsList.Teams[i], "Power", ref upgradableItems.updates.forceUpdates.upgradableItem, ref upgradableItems.updates.forceUpdates);

            var fs = JsonConvert.SerializeObject(upgradableItems);
            string path = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "/Teams Update";
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);


            teamInfoJson.Add(new TeamInfoJson()
            {
                ID = TeamsList.Teams[i].id,
                name = TeamsList.Teams[i].TeamName
            });

            using (StreamWriter outputFile = new StreamWriter(path + "/teamupdate." + TeamsList.Teams[i].TeamName + ".update.txt"))
            {
                outputFile.Write(JsonConvert.SerializeObject(upgradableItems, Formatting.Indented));
            }
        }

        using (StreamWriter outputFile = new StreamWriter(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "/Teams Update/" + "teamsdata.json"))
        {
            outputFile.Write(JsonConvert.SerializeObject(teamInfoJson, Formatting.Indented));
        }

        //dominance
        upgradableItems.updates.dominanceUpdates.upgradableItem = new UpgradableFeature<TeamClass, Economy>.Upgradable[2];


        //other
        upgradableItems.updates.forceUpdates.upgradableItem = new UpgradableFeature<TeamClass, Economy>.Upgradable[1];
        upgradableItems.updates.timeUpdates.upgradableItem = new UpgradableFeature<TeamClass, Economy>.Upgradable[1];

        upgradableItems.updates.dominanceUpdates.max = 1;
        upgradableItems.updates.dominanceUpdates.min = 0;
        upgradableItems.DominanceCurrentLavel = -1;

        upgradableItems.updates.dominanceUpdates.upgradableItem[1] = new UpgradableFeature<TeamClass, Economy>.Upgradable();
        upgradableItems.updates.dominanceUpdates.upgradableItem[1].economies = new List<Economy>();
        upgradableItems.updates.dominanceUpdates.upgradableItem[1].economies.Add(new Economy(EconomyType.Coin, 1000));
        upgradableItems.updates.dominanceUpdates.upgradableItem[1].economies[0].goodKey = "teamupdate.economy.pers.update2";
        upgradableItems.updates.dominanceUpdates.upgradableItem[1].good_itemId = "pers";
        upgradableItems.updates.dominanceUpdates.upgradableItem[1].nextLevelID = "2";
        upgradableItems.updates.dominanceUpdates.upgradableItem[1].prevLevelID = "0";
        upgradableItems.updates.dominanceUpdates.upgradableItem[1].value = 1f;
    }

    /// <summary>
    /// Builds the tier array for one stat. It makes upgradeItemLen tiers; min becomes 10 - len, the
    /// base level, and max becomes 9 - min, which is always len - 1, the last array index. Tier j
    /// covers absolute level j + min: for len 4, min is 6, max is 3 and the tiers cover levels 6 to
    /// 9. A len of 0 gives an empty array with min 10 and max -1.
    /// </summary>
    void fillForJson(int upgradeItemLen, TeamData teamData, string name, ref UpgradableFeature<TeamClass, Economy>.Upgradable[] upgradableItems, ref UpgradableFeature<TeamClass, Economy>.UpgradableItem upgradeItem)
    {
        upgradeItem.min = 10 - upgradeItemLen;
        upgradeItem.max = 9 - upgradeItem.min;
        upgradableItems = new UpgradableFeature<TeamClass, Economy>.Upgradable[upgradeItemLen];
        for (int j = 0; j < upgradeItemLen; j++)
        {
            upgradableItems[j] = new UpgradableFeature<TeamClass, Economy>.Upgradable();
            if (name == "Aim")
                fillAimEconomyAndValue(ref upgradableItems[j].economies, ref upgradableItems[j].value, j + upgradeItem.min, ref teamData);
            else if (name == "Time")
                fillTimeEconomyAndValue(ref upgradableItems[j].economies, ref upgradableItems[j].value, j + upgradeItem.min, ref teamData);
            else if (name == "Power")
                fillForceEconomyAndValue(ref upgradableItems[j].economies, ref upgradableItems[j].value, j + upgradeItem.min, ref teamData);

            // Overwrites the key the helper just set. The helper uses a short lowercase tag, but
            // the saved key uses name, e.g. first eight characters of the team key + Aim + 06 +
            // v00. The team good key needs at least eight characters for Substring.
            for (int i = 0; i < upgradableItems[j].economies.Count; i++)
                upgradableItems[j].economies[i].goodKey = teamData.economy.goodKey.Substring(0, 8) + name + (j + upgradeItem.min).ToString("00") + "v" + 0.ToString("00");

            upgradableItems[j].good_itemId = teamData.economy.goodKey;

            // Links each tier to the next level's key; the last tier, where j equals max, gets an
            // empty string.
            if (j < upgradeItem.max)
                upgradableItems[j].nextLevelID = teamData.economy.goodKey.Substring(0, 8) + name + (j + upgradeItem.min + 1).ToString("00") + "v" + 0.ToString("00");
            else
                upgradableItems[j].nextLevelID = string.Empty;


            // j + min > min is simply j > 0, so only the first tier has no previous key.
            if (j + upgradeItem.min > upgradeItem.min)
                upgradableItems[j].prevLevelID = teamData.economy.goodKey.Substring(0, 8) + name + (j + upgradeItem.min - 1).ToString("00") + "v" + 0.ToString("00");
            else
                upgradableItems[j].prevLevelID = string.Empty;
        }
    }
    /// <summary>
    /// Sets the aim value and medal price for absolute level j. Values step by about 0.087 from
    /// 0.71 to 1.5, and the price climbs from 0 to 15. j must be 0 to 9: any other value adds no
    /// economy, and indexing economies[0] then fails.
    /// </summary>
    void fillAimEconomyAndValue(ref List<Economy> economies, ref float value, int j, ref TeamData tmdata)
    {
        economies = new List<Economy>();

        switch (j)
        {
            case 0: value = 0.71f; economies.Add(new Economy(EconomyType.Medal, 0)); break;
            case 1: value = 0.797f; economies.Add(new Economy(EconomyType.Medal, 1)); break;
            case 2: value = 0.884f; economies.Add(new Economy(EconomyType.Medal, 2)); break;
            case 3: value = 0.971f; economies.Add(new Economy(EconomyType.Medal, 3)); break;
            case 4: value = 1.058f; economies.Add(new Economy(EconomyType.Medal, 5)); break;
            case 5: value = 1.145f; economies.Add(new Economy(EconomyType.Medal, 6)); break;
            case 6: value = 1.232f; economies.Add(new Economy(EconomyType.Medal, 7)); break;
            case 7: value = 1.319f; economies.Add(new Economy(EconomyType.Medal, 9)); break;
            case 8: value = 1.406f; economies.Add(new Economy(EconomyType.Medal, 12)); break;
            case 9: value = 1.5f; economies.Add(new Economy(EconomyType.Medal, 15)); break;
        }
        economies[0].goodKey = tmdata.economy.goodKey.Substring(0, 8) + "aim" + j.ToString("00") + "v" + 0.ToString("00");
    }

    /// <summary>
    /// Same scheme for time: values run from 17 to 25 in steps of 0.88, with a last step of 0.96,
    /// and prices match aim's.
    /// </summary>
    void fillTimeEconomyAndValue(ref List<Economy> economies, ref float value, int j, ref TeamData tmdata)
    {
        economies = new List<Economy>();

        switch (j)
        {
            case 0: value = 17f; economies.Add(new Economy(EconomyType.Medal, 0)); break;
            case 1: value = 17.88f; economies.Add(new Economy(EconomyType.Medal, 1)); break;
            case 2: value = 18.76f; economies.Add(new Economy(EconomyType.Medal, 2)); break;
            case 3: value = 19.64f; economies.Add(new Economy(EconomyType.Medal, 3)); break;
            case 4: value = 20.52f; economies.Add(new Economy(EconomyType.Medal, 5)); break;
            case 5: value = 21.4f; economies.Add(new Economy(EconomyType.Medal, 6)); break;
            case 6: value = 22.28f; economies.Add(new Economy(EconomyType.Medal, 7)); break;
            case 7: value = 23.16f; economies.Add(new Economy(EconomyType.Medal, 9)); break;
            case 8: value = 24.04f; economies.Add(new Economy(EconomyType.Medal, 12)); break;
            case 9: value = 25f; economies.Add(new Economy(EconomyType.Medal, 15)); break;
        }

        economies[0].goodKey = tmdata.economy.goodKey.Substring(0, 8) + "tim" + j.ToString("00") + "v" + 0.ToString("00");
    }

    /// <summary>
    /// Same scheme for force: values run from 1 to 1.5 in steps of 0.055, with a last step of 0.06.
    /// Levels 3 to 5 cost j + 1 medals, so 4, 5 and 6.
    /// </summary>
    void fillForceEconomyAndValue(ref List<Economy> economies, ref float value, int j, ref TeamData tmdata)
    {


        economies = new List<Economy>();

        switch (j)
        {
            case 0: value = 1f; economies.Add(new Economy(EconomyType.Medal, 0)); break;
            case 1: value = 1.055f; economies.Add(new Economy(EconomyType.Medal, 3)); break;
            case 2: value = 1.11f; economies.Add(new Economy(EconomyType.Medal, 3)); break;
            case 3: value = 1.165f; economies.Add(new Economy(EconomyType.Medal, j + 1)); break;
            case 4: value = 1.22f; economies.Add(new Economy(EconomyType.Medal, j + 1)); break;
            case 5: value = 1.275f; economies.Add(new Economy(EconomyType.Medal, j + 1)); break;
            case 6: value = 1.33f; economies.Add(new Economy(EconomyType.Medal, 8)); break;
            case 7: value = 1.385f; economies.Add(new Economy(EconomyType.Medal, 11)); break;
            case 8: value = 1.44f; economies.Add(new Economy(EconomyType.Medal, 15)); break;
            case 9: value = 1.5f; economies.Add(new Economy(EconomyType.Medal, 20)); break;
        }

        economies[0].goodKey = tmdata.economy.goodKey.Substring(0, 8) + "frc" + j.ToString("00") + "v" + 0.ToString("00");
    }

    /// <summary>
    /// Updates every UpgradeRow from the static upgradableItems, so a team must be loaded first.
    /// For each AIM, FORCE or TIME row it hides the price label's first child and the buy button
    /// once the level reaches max. It then puts the next tier's price or the localized UpgradeFull
    /// text in the label and fills the bars from the current tier.
    /// </summary>
    public void refreshUI()
    {
        for (int i = 0; i < upgradeRows.Length; i++)
        {
            if (upgradeRows[i].itemType == UpgradeItemsEnum.AIM)
            {
                if (upgradableItems.aimCurrentLavel >= upgradableItems.updates.aimUpdates.max)
                {
                    upgradeRows[i].upgradePriceLabel.transform.GetChild(0).gameObject.SetActive(false);
                    upgradeRows[i].upgradeButton.gameObject.SetActive(false);
                }
                else
                {
                    upgradeRows[i].upgradePriceLabel.transform.GetChild(0).gameObject.SetActive(true);
                    upgradeRows[i].upgradeButton.gameObject.SetActive(true);
                }
                var nextUpdatePrice = string.Empty;
                // The next tier is index level + 1, so a level of -1 prices tier 0. With max 3:
                // level -1 shows tier 0's price, level 2 shows tier 3's, and level 3 shows
                // UpgradeFull.
                if (upgradableItems.aimCurrentLavel < upgradableItems.updates.aimUpdates.max)
                    nextUpdatePrice = upgradableItems.updates.aimUpdates.upgradableItem[upgradableItems.aimCurrentLavel + 1].economies[0].price.ToString();
                else
                    nextUpdatePrice = Localization.Get("UpgradeFull");

                // Skipped when the stat has no tiers; then max is -1, so level -1 already counts
                // as full. A level of -1 shows tier 0, and the row also gets the raw level and min
                // for its bars.
                if (upgradableItems.updates.aimUpdates.upgradableItem.Length > 0)
                    upgradeRows[i].fill(upgradableItems.updates.aimUpdates.upgradableItem[upgradableItems.aimCurrentLavel == -1 ? 0 : upgradableItems.aimCurrentLavel], nextUpdatePrice, upgradableItems.aimCurrentLavel, upgradableItems.updates.aimUpdates.min);
            }
            else if (upgradeRows[i].itemType == UpgradeItemsEnum.FORCE)
            {
                // Force repeats the aim steps with its own level, max, tiers and min; here the
                // button hides only when the level equals max.
                if (upgradableItems.forceCurrentLavel == upgradableItems.updates.forceUpdates.max)
                {
                    upgradeRows[i].upgradePriceLabel.transform.GetChild(0).gameObject.SetActive(false);
                    upgradeRows[i].upgradeButton.gameObject.SetActive(false);
                }
                else
                {
                    upgradeRows[i].upgradePriceLabel.transform.GetChild(0).gameObject.SetActive(true);
                    upgradeRows[i].upgradeButton.gameObject.SetActive(true);
                }
                var nextUpdatePrice = string.Empty;
                if (upgradableItems.forceCurrentLavel < upgradableItems.updates.forceUpdates.max)
                    nextUpdatePrice = upgradableItems.updates.forceUpdates.upgradableItem[upgradableItems.forceCurrentLavel + 1].economies[0].price.ToString();
                else
                    nextUpdatePrice = Localization.Get("UpgradeFull");
                if (upgradableItems.updates.forceUpdates.upgradableItem.Length > 0)
                    upgradeRows[i].fill(upgradableItems.updates.forceUpdates.upgradableItem[upgradableItems.forceCurrentLavel == -1 ? 0 : upgradableItems.forceCurrentLavel], nextUpdatePrice, upgradableItems.forceCurrentLavel, upgradableItems.updates.forceUpdates.min);
            }
            else if (upgradeRows[i].itemType == UpgradeItemsEnum.TIME)
            {
                if (upgradableItems.timeCurrentLavel == upgradableItems.updates.timeUpdates.max)
                {
                    upgradeRows[i].upgradePriceLabel.transform.GetChild(0).gameObject.SetActive(false);
                    upgradeRows[i].upgradeButton.gameObject.SetActive(false);
                }
                else
                {
                    upgradeRows[i].upgradePriceLabel.transform.GetChild(0).gameObject.SetActive(true);
                    upgradeRows[i].upgradeButton.gameObject.SetActive(true);
                }
                var nextUpdatePrice = string.Empty;
                if (upgradableItems.timeCurrentLavel < upgradableItems.updates.timeUpdates.max)
                    nextUpdatePrice = upgradableItems.updates.timeUpdates.upgradableItem[upgradableItems.timeCurrentLavel + 1].economies[0].price.ToString();
                else
                    nextUpdatePrice = Localization.Get("UpgradeFull");
                if (upgradableItems.updates.timeUpdates.upgradableItem.Length > 0)
                    upgradeRows[i].fill(upgradableItems.updates.timeUpdates.upgradableItem[upgradableItems.timeCurrentLavel == -1 ? 0 : upgradableItems.timeCurrentLavel], nextUpdatePrice, upgradableItems.timeCurrentLavel, upgradableItems.updates.timeUpdates.min);
            }
        }
    }

    /// <summary>
    /// Plays the panel's alpha and position tweens backwards and deactivates the panel only after
    /// the alpha tween's duration, so the fade finishes while it is still active. It then re-stores
    /// the selected team, redraws the league and refreshes the team's row from selectedTeamData, so
    /// a team must have been shown first.
    /// </summary>
    public void OnBackClick()
    {
        var tween = TeamUpgradePanel.GetComponent<TweenAlpha>();
        tween.PlayReverse();
        TeamUpgradePanel.GetComponent<TweenPosition>().PlayReverse();
        DOVirtual.DelayedCall(tween.duration, () =>
        {
            TeamUpgradePanel.gameObject.SetActive(false);
        });
        PublicManager.Instance.Parameters2.SelectedTeam.LocalValue = selectedTeamData.id;
        selectedTeamRow.LeagueController.ReDraw();
        selectedTeamRow.SetData(selectedTeamData);
    }
}
