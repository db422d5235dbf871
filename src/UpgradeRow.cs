/*
 * Drives one stat row of the team upgrade panel. fill shows the current tier's bars and the next
 * price, and Buy builds the upgraded team record and passes it with the price to the purchase
 * flow. OnItemBuyed then advances the shared level and redraws the panel. Rows read and change
 * TeamUpgradeController's static upgradableItems, so a team must be loaded first.
 */
using UnityEngine;

public class UpgradeRow : MonoBehaviour {


    public UILabel upgradePriceLabel;
    public UISprite fixBarSprite;
    public UISprite upgradeBarSprite;
    public UIButton upgradeButton;

    /// <summary>
    /// Set per row; it picks which stat the row shows and buys.
    /// </summary>
    public TeamUpgradeController.UpgradeItemsEnum itemType;
    public UpgradableFeature<TeamClass, Economy>.Upgradable item;
    /// <summary>
    /// Looks up its parts by child name; UpgradeButton, UpgradeBar, FixedBar and UpgradePrice must
    /// each exist as a direct child, or Find returns null and GetComponent throws.
    /// </summary>
    void Awake()
    {
        upgradeButton = transform.Find("UpgradeButton").GetComponent<UIButton>();
        upgradeBarSprite = transform.Find("UpgradeBar").GetComponent<UISprite>();
        fixBarSprite = transform.Find("FixedBar").GetComponent<UISprite>();
        upgradePriceLabel = transform.Find("UpgradePrice").GetComponent<UILabel>();
    }

    /// <summary>
    /// The fixed bar shows the base level min out of 10, and the upgrade bar adds the levels
    /// bought. With min 6, level -1 fills both to 0.6, level 0 gives 0.7, and max level 3 gives (6
    /// + 3 + 1) / 10 = 1.0.
    /// </summary>
    public void fill(UpgradableFeature<TeamClass, Economy>.Upgradable _item,string nextUpdatePrice, int upgradeBarCurrentLevel, int fixedBarCurrentLevel)
    {
        item = _item;

        upgradeBarSprite.fillAmount = (fixedBarCurrentLevel + upgradeBarCurrentLevel + 1) / 10f;
        fixBarSprite.fillAmount = fixedBarCurrentLevel / 10f;
        upgradePriceLabel.text = nextUpdatePrice;
    }

    /// <summary>
    /// Prepares the purchase of the next tier of this row's stat. The stored team entry is copied
    /// through a JsonUtility round trip, so the change goes into a separate object. The price is
    /// the next tier's first economy: index 0 from level -1, level + 1 otherwise. The stored level
    /// becomes the old one plus one, capped at max. At max, or for DOMINANCE, the economy stays a
    /// default Economy and the copy is unchanged, but BuyItem is still called.
    /// </summary>
    public void Buy()
    {

        var lstItem = PublicManager.Instance.Parameters2.TeamsData.LocalValue.Find(x => x.Id == TeamUpgradeController.instance.selectedTeamData.id);
        var newListItem = JsonUtility.FromJson<PlayerTeamData>(JsonUtility.ToJson(lstItem.Value));
        var economy = new Economy();
        var parameter = new ParameterBuilder();
        switch (itemType)
        {
            case TeamUpgradeController.UpgradeItemsEnum.AIM:
                {
                    if (TeamUpgradeController.upgradableItems.aimCurrentLavel < TeamUpgradeController.upgradableItems.updates.aimUpdates.max)
                    {
                        economy = TeamUpgradeController.upgradableItems.updates.aimUpdates.upgradableItem[TeamUpgradeController.upgradableItems.aimCurrentLavel == -1 ? 0 : TeamUpgradeController.upgradableItems.aimCurrentLavel + 1].economies[0];
                        newListItem.aimLevel = Mathf.Min(lstItem.Value.aimLevel + 1, TeamUpgradeController.upgradableItems.updates.aimUpdates.max);
                    }
                }
                break;
            case TeamUpgradeController.UpgradeItemsEnum.FORCE:
                {
                    if (TeamUpgradeController.upgradableItems.forceCurrentLavel < TeamUpgradeController.upgradableItems.updates.forceUpdates.max)
                    {
                        economy = TeamUpgradeController.upgradableItems.updates.forceUpdates.upgradableItem[TeamUpgradeController.upgradableItems.forceCurrentLavel == -1 ? 0 : TeamUpgradeController.upgradableItems.forceCurrentLavel + 1].economies[0];
                        newListItem.forceLevel = Mathf.Min(lstItem.Value.forceLevel + 1, TeamUpgradeController.upgradableItems.updates.forceUpdates.max);
                    }
                }
                break;
            case TeamUpgradeController.UpgradeItemsEnum.DOMINANCE:
                break;
            case TeamUpgradeController.UpgradeItemsEnum.TIME:
                {
                    if (TeamUpgradeController.upgradableItems.timeCurrentLavel < TeamUpgradeController.upgradableItems.updates.timeUpdates.max)
                    {
                        economy = TeamUpgradeController.upgradableItems.updates.timeUpdates.upgradableItem[TeamUpgradeController.upgradableItems.timeCurrentLavel == -1 ? 0 : TeamUpgradeController.upgradableItems.timeCurrentLavel + 1].economies[0];
                        newListItem.timeLevel = Mathf.Min(lstItem.Value.timeLevel + 1, TeamUpgradeController.upgradableItems.updates.timeUpdates.max);
                    }
                }
                break;
            default:
                break;
        }
        // The parameters replace the team's list entry with the copy and set the selected team;
        // they go with the price to BuyItem, and OnItemBuyed receives the result.
        parameter.AddMiddleParam(PublicManager.Instance.Parameters2.TeamsData.SetListUpdateValue(ParameterOperationEnum.Replace, -1, KeyValueAction.ListValue(lstItem.Id, newListItem))).
            AddParam(PublicManager.Instance.Parameters2.SelectedTeam.SetUpdateValue(TeamUpgradeController.instance.selectedTeamData.id, ParameterOperationEnum.Replace));

        PurchaseController.Instance.BuyItem(economy, -1, null, parameter.Parameter.ToArray(), EconomyMessageBoxType.Upgrade, OnItemBuyed);
    }

    /// <summary>
    /// On success, advances only the in-memory level of this row's stat, redraws every row through
    /// refreshUI and plays the upgrade sound; on failure nothing changes.
    /// </summary>
    void OnItemBuyed(bool status)
    {
        if (status)
        {
            switch (itemType)
            {
                case TeamUpgradeController.UpgradeItemsEnum.AIM:
                    {
                        TeamUpgradeController.upgradableItems.aimCurrentLavel++;
                    }
                    break;
                case TeamUpgradeController.UpgradeItemsEnum.FORCE:
                    {
                        TeamUpgradeController.upgradableItems.forceCurrentLavel++;
                    }
                    break;
                case TeamUpgradeController.UpgradeItemsEnum.DOMINANCE:
                    break;
                case TeamUpgradeController.UpgradeItemsEnum.TIME:
                    {
                        TeamUpgradeController.upgradableItems.timeCurrentLavel++;
                    }
                    break;
                default:
                    break;
            }
            TeamUpgradeController.instance.refreshUI();

            AudioManager.instance.teamUpgradeSound();
        }
    }

}
