/*
 * Builds a sample upgrade definition with two dominance tiers and steps its dominance level
 * forward, showing progress on a UI Image bar. Fill, run from an inspector button, must come
 * before gotonextlevel, which reads the object Fill creates.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class UpgradeItemsTestClass : MonoBehaviour
{
    public UpgradableFeature<TeamClass, Economy> upgradableItems;
    public UnityEngine.UI.Image dominanceUpdatesBar;
    [Sirenix.OdinInspector.Button]
    void Fill()
    {
        upgradableItems = new UpgradableFeature<TeamClass, Economy>();
        upgradableItems.item = new TeamClass();
        upgradableItems.updates = new UpgradableFeature<TeamClass, Economy>.UpdatableItems();
        upgradableItems.updates.aimUpdates = new UpgradableFeature<TeamClass, Economy>.UpgradableItem();
        upgradableItems.updates.dominanceUpdates = new UpgradableFeature<TeamClass, Economy>.UpgradableItem();
        upgradableItems.updates.forceUpdates = new UpgradableFeature<TeamClass, Economy>.UpgradableItem();
        upgradableItems.updates.timeUpdates = new UpgradableFeature<TeamClass, Economy>.UpgradableItem();

        // Aim, force and time get one-element arrays whose only slot stays null; only the
        // dominance tiers are filled.
        upgradableItems.updates.aimUpdates.upgradableItem = new UpgradableFeature<TeamClass, Economy>.Upgradable[1];
        upgradableItems.updates.dominanceUpdates.upgradableItem = new UpgradableFeature<TeamClass, Economy>.Upgradable[2];
        upgradableItems.updates.forceUpdates.upgradableItem = new UpgradableFeature<TeamClass, Economy>.Upgradable[1];
        upgradableItems.updates.timeUpdates.upgradableItem = new UpgradableFeature<TeamClass, Economy>.Upgradable[1];

        // Dominance has two tiers, at indices 0 and 1, so max 1 is the last index; -1 means no
        // tier bought yet.
        upgradableItems.updates.dominanceUpdates.max = 1;
        upgradableItems.updates.dominanceUpdates.min = 0;
        upgradableItems.DominanceCurrentLavel = -1;

        upgradableItems.updates.dominanceUpdates.upgradableItem[0] = new UpgradableFeature<TeamClass, Economy>.Upgradable();
        upgradableItems.updates.dominanceUpdates.upgradableItem[0].economies = new List<Economy>();
        upgradableItems.updates.dominanceUpdates.upgradableItem[0].economies.Add(new Economy(EconomyType.Coin, 500));
        upgradableItems.updates.dominanceUpdates.upgradableItem[0].economies[0].goodKey = "teamupdate.economy.pers.update1";
        upgradableItems.updates.dominanceUpdates.upgradableItem[0].good_itemId = "pers";
        // Next and previous ids here are plain level numbers, not the key form DeSerializeJson
        // builds.
        upgradableItems.updates.dominanceUpdates.upgradableItem[0].nextLevelID = "1";
        upgradableItems.updates.dominanceUpdates.upgradableItem[0].prevLevelID = "-1";
        upgradableItems.updates.dominanceUpdates.upgradableItem[0].value = 0f;

        upgradableItems.updates.dominanceUpdates.upgradableItem[1] = new UpgradableFeature<TeamClass, Economy>.Upgradable();
        upgradableItems.updates.dominanceUpdates.upgradableItem[1].economies = new List<Economy>();
        upgradableItems.updates.dominanceUpdates.upgradableItem[1].economies.Add(new Economy(EconomyType.Coin, 1000));
        upgradableItems.updates.dominanceUpdates.upgradableItem[1].economies[0].goodKey = "teamupdate.economy.pers.update2";
        upgradableItems.updates.dominanceUpdates.upgradableItem[1].good_itemId = "pers";
        upgradableItems.updates.dominanceUpdates.upgradableItem[1].nextLevelID = "2";
        upgradableItems.updates.dominanceUpdates.upgradableItem[1].prevLevelID = "0";
        upgradableItems.updates.dominanceUpdates.upgradableItem[1].value = 1f;




        var fs = JsonConvert.SerializeObject(upgradableItems);

    }

    /// <summary>
    /// Raises the dominance level by one until it reaches max, then sets the bar to (level + 1) /
    /// 10. Starting from -1, the first call gives level 0 and fill 0.1, the second gives 1 and 0.2,
    /// and later calls keep level 1 and 0.2.
    /// </summary>
    public void gotonextlevel()
    {
        if (upgradableItems.DominanceCurrentLavel < upgradableItems.updates.dominanceUpdates.max)
            upgradableItems.DominanceCurrentLavel = ++upgradableItems.DominanceCurrentLavel;

        dominanceUpdatesBar.fillAmount = (upgradableItems.DominanceCurrentLavel + 1) / 10f;
    }
}
