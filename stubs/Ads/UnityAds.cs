// Stands in for Unity Ads (UnityEngine.Advertisements): initialising makes every named placement ready on the next frame (no fill while GAME_ADS_NO_FILL names Unity), and a shown ad finishes on the next frame.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public enum PlacementState { Ready, NotAvailable, Disabled, Waiting, NoFill }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    /// <summary>
    /// Placements are Ready once initialisation completes (a frame after Initialize) and while no ad
    /// is showing, or NoFill while GAME_ADS_NO_FILL names Unity; a placement with no id is not one of
    /// the game's, so it is never available.
    /// </summary>
    public static class Advertisement
    {
        static bool showing;

        public static bool isSupported { get { return true; } }
        public static bool isInitialized { get; private set; }
        public static string version { get { return "3.7.5 stand-in"; } }

        public static void Initialize(string gameId, bool testMode)
        {
            Debug.Log("Unity Ads: initializing game " + gameId + (testMode ? " in test mode" : ""));
            showing = false;
            AdsDriver.NextFrame(() => isInitialized = true);
        }

        public static bool IsReady(string placementId) { return GetPlacementState(placementId) == PlacementState.Ready; }

        public static PlacementState GetPlacementState(string placementId)
        {
            return !isInitialized || string.IsNullOrEmpty(placementId) ? PlacementState.NotAvailable : AdsStock.Empty("Unity") ? PlacementState.NoFill : showing ? PlacementState.Waiting : PlacementState.Ready;
        }

        /// <summary>Shows the ad to the end (Finished); a placement that is not ready answers Failed.</summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            var callback = showOptions == null ? null : showOptions.resultCallback;
            if (!IsReady(placementId))
            {
                Debug.LogError("Unity Ads: placement " + placementId + " is not ready");
                AdsDriver.NextFrame(() => { if (callback != null) callback(ShowResult.Failed); });
                return;
            }
            showing = true;
            Debug.Log("Unity Ads: showing placement " + placementId);
            AdsDriver.NextFrame(() => { showing = false; if (callback != null) callback(ShowResult.Finished); });
        }
    }
}
