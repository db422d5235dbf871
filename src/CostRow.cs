/*
 * Sets up one price row from an Economy entry: hides the currency icon and shows a localized "buy"
 * or "free" text for store, free and zero-price coin items, and otherwise shows a coin or medal
 * icon sized for the row type next to the price.
 */
using UnityEngine;

public class CostRow : MonoBehaviour
{
    // Fields
    public UISprite Unit;

    public UILabel Cost;

    /// <summary>
    /// Kept from the last SetData call and used only to pick sprites, sizes and text format inside
    /// that call.
    /// </summary>
    private CostRowType type;

    // Methods
    public void SetData(Economy economy, CostRowType rowType)
    {
        type = rowType;
        // With no Unit assigned nothing is drawn, though the row type is still stored.
        if (Unit != null)
        {
            // A coin price of 0 falls into this branch as well, so it reads as free rather than
            // "0". For example, Coin with price 0 gives a hidden icon and the "Free" text.
            if (economy.sourceType == EconomyType.Store || economy.sourceType == EconomyType.Free || ((economy.sourceType == EconomyType.Coin || economy.sourceType == EconomyType.Coin) && economy.price == 0))
            {
                Unit.gameObject.SetActive(value: false);
                if (economy.sourceType == EconomyType.Store)
                {
                    Cost.text = string.Format(Localization.Get("BuyByMoney"), economy.price);
                }
                else
                {
                    Cost.text = Localization.Get("Free");
                }
                // Only formation rows resize the label to 200x40 when there is no icon beside it.
                if (type == CostRowType.FORMATION)
                {
                    Cost.GetComponent<UIWidget>().SetDimensions(200, 40);
                }
            }
            else
            {
                Unit.gameObject.SetActive(value: true);
                // Coach rows use a different coin sprite from other rows, while any non-coin
                // source uses the medal sprite in every row type.
                if (type == CostRowType.COACH)
                {
                    Unit.spriteName = ((economy.sourceType == EconomyType.Coin) ? "Team_Banner_Money" : "icon_Medal");
                }
                else
                {
                    Unit.spriteName = ((economy.sourceType == EconomyType.Coin) ? "Icon_Money_white" : "icon_Medal");
                }
                // Formation rows take 52x47 whatever the currency, while other rows use 50x45 for
                // coins and 60x60 for anything else.
                if (type == CostRowType.FORMATION)
                {
                    Unit.GetComponent<UIWidget>().SetDimensions(52, 47);
                }
                else if (economy.sourceType == EconomyType.Coin)
                {
                    Unit.GetComponent<UIWidget>().SetDimensions(50, 45);
                }
                else
                {
                    Unit.GetComponent<UIWidget>().SetDimensions(60, 60);
                }
                // For example, a Coin entry priced 50 in a MATCH row shows the coin icon at 50x45
                // and 50 inserted into the "MatchEntry" text, while the same entry in a plain row
                // shows just "50".
                if (type == CostRowType.MATCH || type == CostRowType.EVENT)
                {
                    Cost.text = string.Format(Localization.Get("MatchEntry"), economy.price);
                }
                else
                {
                    Cost.text = economy.price.ToString();
                }
            }
        }
    }
}
