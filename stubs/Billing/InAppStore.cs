// Stands in for the market's in-app billing (the store app that takes the player's payment for a store good): every purchase is answered on a later frame as not paid, cancelled by the user, unless a test paid it.
using System;
using System.Collections.Generic;
using Server;
using UnityEngine;

namespace Billing
{
    /// <summary>
    /// The store. Purchase answers on the next frame: cancelled, unless a test's PayNext paid that
    /// purchase; a paid one comes with an order id and a purchase token ("orderId", "purchaseToken"),
    /// which the store reports to the backend stand-in (AcceptStorePurchase) so that it accepts them once.
    /// </summary>
    public static class InAppStore
    {
        static GameServer paidOn;

        /// <summary>Asks the player to pay for sku; one of the two answers follows on the next frame.</summary>
        public static void Purchase(string sku, string payload, Action<Dictionary<string, string>> paid, Action cancelled)
        {
            GameServer server = paidOn;
            paidOn = null;
            PlayerLoop.Post(() =>
            {
                if (server == null)
                {
                    cancelled();
                    return;
                }
                var order = new Dictionary<string, string>
                {
                    { "orderId", "order-" + Guid.NewGuid().ToString("N").Substring(0, 12) },
                    { "purchaseToken", Guid.NewGuid().ToString("N") },
                    { "developerPayload", payload ?? "" }
                };
                server.AcceptStorePurchase(sku, order["purchaseToken"]);
                paid(order);
            });
        }

        /// <summary>The test's call: the next purchase is paid, and its order is reported to server.</summary>
        public static void PayNext(GameServer server) { paidOn = server; }
    }
}
