using System.Collections.Generic;
using Billing;
using UnityEngine;

/// <summary>
/// The purchase controller of the scene: store goods are paid through the market's billing
/// (InAppStore), whose answers come in as StoreEventHandler's events; goods paid in coins or
/// medals are bought from the server. The item type is the good's key, the store's product id.
/// </summary>
public class MarketStoreHandler : StoreEventHandler<string>
{
    private bool storeInitialized;

    void Awake()
    {
        Instance = this;
        InitStore();
    }

    public override void InitStore()
    {
        storeInitialized = true;
        onBillingSupported();
        Market.mymarket.StoreEventHandler_onSoomlaStoreInitialized();
    }

    public override bool IsStoreInitialized()
    {
        return storeInitialized;
    }

    protected override void BuyFromMarket(string goodKey)
    {
        onMarketPurchaseStarted(goodKey);
        InAppStore.Purchase(goodKey, payload, extra => onMarketPurchase(goodKey, payload, extra), () => onMarketPurchaseCancelled(goodKey));
    }

    protected override void BuyFromServer(string goodKey)
    {
        onItemPurchaseStarted(goodKey);
        purchaseLog = new PurchaseLog();
        BuyGood(status =>
        {
            if (status)
            {
                onItemPurchased(goodKey, payload);
            }
        });
    }

    /// <summary>
    /// A paid order: its ids fill the purchase log that the base sends to the server's log; then
    /// the good is bought with the order's token, except the subscription, which onItemPurchased
    /// verifies with the token instead.
    /// </summary>
    public override void onMarketPurchase(string pvi, string payload, Dictionary<string, string> extra)
    {
        purchaseLog = new PurchaseLog
        {
            userID = PublicManager.Instance.ProfileData.Id.ToString(),
            itemID = pvi,
            price = purchasedPack.price,
            currency = purchasedPack.currency,
            orderId = extra["orderId"],
            purchaseToken = extra["purchaseToken"]
        };
        base.onMarketPurchase(pvi, payload, extra);
        if (pvi == PublicManager.Instance.SubscriptionData[0].economy.goodKey)
        {
            onItemPurchased(pvi, payload);
        }
        else
        {
            BuyGood(status =>
            {
                if (status)
                {
                    onItemPurchased(pvi, payload);
                }
            });
        }
    }

    /// <summary>
    /// The player left the store without paying: nothing is bought, the player is told, and the
    /// purchase reports that it failed.
    /// </summary>
    protected override void onMarketPurchaseCancelled(string pvi)
    {
        base.onMarketPurchaseCancelled(pvi);
        DialogBoxUI.Show(TranslateHelper.Cancelled, DialogBoxButton.Ok, null, false);
        OnItemPurchasedCallback(false);
    }
}
