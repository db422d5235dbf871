/*
 * Base for store integrations, with virtual callbacks for market events keyed by the store's item
 * type T. Market purchases are logged and reported from the shared purchaseLog, and completed
 * purchases are checked for subscription verification. Cancellation hides the loading panel.
 */
using System.Collections.Generic;
using TordeLix;
using UnityEngine;

public abstract class StoreEventHandler<T> : PurchaseController
{
    /// <summary>
    /// Reads purchaseLog as it stands, so its fields must be set before this handler runs.
    /// </summary>
    public virtual void onMarketPurchase(T pvi, string payload, Dictionary<string, string> extra)
    {
        Debug.logger.Log("onMarketPurchase");
        Debug.logger.Log("onMarketPurchase userID=" + purchaseLog.userID +
                     "    itemID=" + purchaseLog.itemID +
                     "price=" + purchaseLog.price +
                     "   currency=" + purchaseLog.currency +
                     "   orderId=" + purchaseLog.orderId);

        // Reports the finished market purchase to the TordeLix in-app log using the same
        // purchaseLog fields.
        Singleton<VelroraKit>.Instance.SendInAppLog(
            purchaseLog.userID,
            purchaseLog.itemID,
            purchaseLog.price,
            purchaseLog.currency,
            purchaseLog.orderId,
            purchaseLog.purchaseToken,
            null, true, true);
    }

    /// <summary>
    /// Relies on purchasedPack from BuyItem. For a store good, only the key matching the first
    /// subscription entry is verified, and only on the two market types tested, so SubscriptionData
    /// must hold at least one entry.
    /// </summary>
    protected virtual void onItemPurchased(T pvi, string payload)
    {
        AudioManager.instance.onPurchasedSound();
        Debug.Log(" in on Item purchase");
        if (purchasedPack.sourceType != EconomyType.Store)
        {
            Debug.logger.Log("<color=orange> bought " + purchasedPack.goodKey + " with PurchaseWithVirtualItem</color>");
        }
        else
        {
            Debug.logger.Log("<color=orange> bought " + purchasedPack.goodKey + " with Market</color>");

            if (purchasedPack.goodKey !=
                PublicManager.Instance.SubscriptionData[0].economy.goodKey)
            {
                Debug.logger.Log("<color=orange> bought " + purchasedPack.goodKey + " with PurchaseWithMarket</color>");
            }
            else if (Market.mymarket is TorvevanMarket || Market.mymarket is HAMRAHJAAMMarket)
            {
                // The stored callback receives the verification status, or true whenever testmode
                // is on.
                Singleton<VelroraKit>.Instance.VerifySubscribe(purchasedPack.goodKey,
                   purchaseLog.purchaseToken, Market.mymarket.channelName,
                     (status, response, message, code) =>
                     {
                         if (ItemPurchasedCallback != null)
                         {
                             OnItemPurchasedCallback(status || PublicManager.Instance.testmode);
                         }
                     }, true, true);
            }
        }



    }

    /// <summary>
    /// These handlers only log; a subclass overrides them to react.
    /// </summary>
    protected virtual void onMarketRefund(T pvi) { Debug.logger.LogError("onMarketRefund", "Error Code: "); }
    protected virtual void onUnexpectedStoreError(int errorCode) { Debug.logger.LogWarning("onUnexpectedStoreError", "Error Code: " + errorCode); }
    protected virtual void onBillingSupported() { Debug.logger.Log("onBillingSupported"); }
    protected virtual void onBillingNotSupported() { Debug.logger.Log("onBillingNotSupported"); }
    protected virtual void onMarketPurchaseStarted(T pvi) { Debug.logger.Log("onMarketPurchaseStarted: "); }
    protected virtual void onItemPurchaseStarted(T pvi) { Debug.logger.Log("onItemPurchaseStarted: "); }
    /// <summary>
    /// Hides the loading panel that Buy showed, so the UI is not left blocked after a cancel.
    /// </summary>
    protected virtual void onMarketPurchaseCancelled(T pvi)
    {
        Debug.logger.Log("onMarketPurchaseCancelled: ");
        LoaingPanel.Instance.HideLoading();
    }
    protected virtual void onMarketPurchaseDeferred(T pvi, string payload) { Debug.logger.Log("onMarketPurchaseDeferred"); }
    protected virtual void onRestoreTransactionsStarted() { Debug.logger.Log("onRestoreTransactionsStarted"); }
    protected virtual void onRestoreTransactionsFinished(bool success) { Debug.logger.Log("onRestoreTransactionsFinished : " + success); }
    protected virtual void onVerificationStarted(T pvi) { Debug.logger.Log("onVerificationStarted"); }
}
