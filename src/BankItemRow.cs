/*
 * Shows one bank pack and buys it. SetData stores the pack and fills either the coin labels or the
 * medal labels, depending on the economy's destination type. Buy sends the stored economy to
 * PurchaseController, so SetData must run first.
 */
using UnityEngine;

public class BankItemRow : MonoBehaviour
{
    public BankContorller contoroller;
    public BankItemData bankData;
    public UISprite ItemSprite;
    public UILabel MoneyCount;
    public UILabel Off;
    public UILabel MoneyIncreased;
    public UILabel cost;

    public UILabel MedalCount;
    public UILabel CostWithMoney;
    public UILabel CostWithCurrency;

    public void Buy()
    {
        PurchaseController.Instance.BuyItem(bankData.economy, -1, null, null, EconomyMessageBoxType.Purchase, null);
    }

    public void SetData(BankItemData data)
    {
        bankData = data;

        if (data.economy.destinationType == EconomyType.Coin)
        {
            // The id counts from zero, so id 0 shows the sprite ending in 1.
            ItemSprite.spriteName = "Bank_Banner_Pack" + (data.id + 1);
            MoneyCount.text = bankData.economy.currency.ToString();
            Off.text = "%" + bankData.promotion;
            // Currency plus the promotion share, computed as a double: 1000 currency at a
            // promotion of 20 gives 1000 + 200.0 and shows "1200".
            MoneyIncreased.text =
                (bankData.economy.currency + bankData.economy.currency * bankData.promotion * 0.01).ToString();
            cost.text = string.Format(Localization.Get("BuyByMoney"), data.economy.price);
        }
        else
        {
            ItemSprite.spriteName = "Medal_Banner_Pack" + (data.id + 1);
            MedalCount.text = data.economy.currency.ToString();
            CostWithCurrency.text = string.Format(Localization.Get("BuyByMoney"), data.economy.price);
            CostWithMoney.text = data.economy.price.ToString();
        }
    }
}
