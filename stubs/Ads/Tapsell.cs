// Stands in for the Tapsell Unity SDK (TapsellSDK): an ad service that fills every request on a later frame (none while GAME_ADS_NO_FILL names Tapsell) and reports every shown video as watched and rewarded.
using System;
using UnityEngine;

namespace TapsellSDK
{
    public class TapsellAd
    {
        public string adId;
        public string zoneId;
    }

    public class TapsellError
    {
        public string zoneId;
        public string error;
    }

    public class TapsellShowOptions { }

    public class TapsellAdFinishedResult
    {
        public string adId;
        public string zoneId;
        public bool completed;
        public bool rewarded;
    }

    /// <summary>A filled native banner: the ad's texts and images, and the reports the SDK sends back.</summary>
    public class TapsellNativeBannerAd
    {
        readonly string zoneId, title;
        /// <summary>
        /// The images are blank textures of fixed sizes, and the description and call to action are
        /// empty, where the Tapsell SDK gives the filled ad's own texts and images.
        /// </summary>
        readonly Texture2D landscape = new Texture2D(640, 360) { name = "landscape" }, portrait = new Texture2D(360, 640) { name = "portrait" }, icon = new Texture2D(128, 128) { name = "icon" };

        internal TapsellNativeBannerAd(string zoneId) { this.zoneId = zoneId; title = "Tapsell " + zoneId; }
        public string getTitle() { return title; }
        public string getDescription() { return ""; }
        public string getCallToAction() { return ""; }
        public Texture2D getLandscapeBannerImage() { return landscape; }
        public Texture2D getPortraitBannerImage() { return portrait; }
        public Texture2D getIcon() { return icon; }
        public void onShown() { Debug.Log("Tapsell: native ad in zone " + zoneId + " reported shown"); }
        public void onClicked() { Debug.Log("Tapsell: native ad in zone " + zoneId + " clicked, would open its landing page"); }
    }

    /// <summary>
    /// Every request answers on the next frame. Requests before initialize, or for a zone with no
    /// id, answer onError; while GAME_ADS_NO_FILL names Tapsell, the no-ad callback; a shown video
    /// is watched to the end and rewarded (reward listener).
    /// </summary>
    public static class Tapsell
    {
        static string appKey;
        static Action<TapsellAdFinishedResult> rewardListener;

        public static void initialize(string key) { appKey = key; Debug.Log("Tapsell: initialized with key " + key); }
        public static string getVersion() { return "4.0.0 stand-in"; }
        public static void setDebugMode(bool debug) { Debug.Log("Tapsell: debug mode " + debug); }
        public static void setRewardListener(Action<TapsellAdFinishedResult> listener) { rewardListener = listener; }

        public static void requestAd(string zoneId, bool cached, Action<TapsellAd> onAdAvailable, Action<string> onNoAdAvailable, Action<TapsellError> onError, Action<string> onNoNetwork, Action<TapsellAd> onExpiring)
        {
            Answer(zoneId, onError, onNoAdAvailable, () => onAdAvailable(new TapsellAd { adId = Guid.NewGuid().ToString("N"), zoneId = zoneId }));
        }

        /// <summary>
        /// Unlike the Tapsell SDK, no ad is displayed and showOptions is ignored: only the reward
        /// listener hears of the show, a frame later, always as completed and rewarded.
        /// </summary>
        public static void showAd(TapsellAd ad, TapsellShowOptions showOptions)
        {
            var result = new TapsellAdFinishedResult { adId = ad.adId, zoneId = ad.zoneId, completed = true, rewarded = true };
            Debug.Log("Tapsell: showing ad " + ad.adId + " in zone " + ad.zoneId);
            AdsDriver.NextFrame(() => { if (rewardListener != null) rewardListener(result); });
        }

        public static void requestBannerAd(string zoneId, int bannerType, int horizontalGravity, int verticalGravity, Action<string> onBannerRequestFilled, Action<string> onNoBannerAdAvailable, Action<TapsellError> onError, Action<string> onNoNetwork, Action<string> onHideBanner)
        {
            Answer(zoneId, onError, onNoBannerAdAvailable, () => onBannerRequestFilled(zoneId));
        }

        public static void showBannerAd(string zoneId) { Debug.Log("Tapsell: banner in zone " + zoneId + " shown"); }
        public static void hideBannerAd(string zoneId) { Debug.Log("Tapsell: banner in zone " + zoneId + " hidden"); }

        public static void requestNativeBannerAd(MonoBehaviour mono, string zoneId, Action<TapsellNativeBannerAd> onRequestFilled, Action<string> onNoAdAvailable, Action<TapsellError> onError, Action<string> onNoNetwork)
        {
            Answer(zoneId, onError, onNoAdAvailable, () => onRequestFilled(new TapsellNativeBannerAd(zoneId)));
        }

        static void Answer(string zoneId, Action<TapsellError> onError, Action<string> onNoAd, Action filled)
        {
            string error = appKey == null ? "Tapsell is not initialized" : string.IsNullOrEmpty(zoneId) ? "No zone id" : null;
            bool empty = AdsStock.Empty("Tapsell");
            AdsDriver.NextFrame(() =>
            {
                if (error == null && empty) { if (onNoAd != null) onNoAd(zoneId); }
                else if (error == null) filled();
                else if (onError != null) onError(new TapsellError { zoneId = zoneId, error = error });
            });
        }
    }
}
