// Stands in for the GameAnalytics Unity SDK (GameAnalyticsSDK): each event is written to the engine log.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAResourceFlowType { Undefined = 0, Source = 1, Sink = 2 }

    public static class GameAnalytics
    {
        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            Debug.Log("GameAnalytics resource event: " + flowType + " " + amount + " " + currency + " (" + itemType + "/" + itemId + ")");
        }

        public static void NewBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType)
        {
            Debug.Log("GameAnalytics business event: " + amount + " " + currency + " (" + itemType + "/" + itemId + ", cart " + cartType + ")");
        }
    }
}
