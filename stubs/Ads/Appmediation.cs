// Stands in for the Appmediation Android SDK (com.appmediation.sdk) that src reaches through the Java bridge: setup on AMSDK, and banner, interstitial and rewarded video ads that load and show at once.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// com.appmediation.sdk.AMSDK. Its state and the ads' listeners live as long as the process, as
    /// in the Java VM (src sets a listener once per process).
    /// </summary>
    internal sealed class AppmediationSdk : JavaClass
    {
        internal const string SdkClass = "com.appmediation.sdk.AMSDK";
        internal const string BannerClass = "com.appmediation.sdk.AMBanner";
        internal const string InterstitialClass = "com.appmediation.sdk.AMInterstitial";
        internal const string RewardedClass = "com.appmediation.sdk.AMRewardedVideo";
        internal const string AdTypeClass = "com.appmediation.sdk.models.AdType";
        internal const string ConsentClass = "com.appmediation.sdk.AMSDK$GdprConsent";
        internal const string ErrorClass = "com.appmediation.sdk.models.AMError";

        internal static bool initialized;
        internal static readonly HashSet<string> autoLoad = new HashSet<string>();
        static bool consent;

        internal AppmediationSdk() : base(SdkClass) { }

        internal override object CallStatic(string method, object[] args)
        {
            switch (method)
            {
                case "init":
                    initialized = true;
                    Debug.Log("Appmediation: initialized with app key " + args[1]);
                    foreach (var type in autoLoad) AutoLoaded(type);
                    return null;
                case "setAutoLoad":
                    var adType = args[0].ToString();
                    if ((bool)args[1] && autoLoad.Add(adType) && initialized) AutoLoaded(adType);
                    else if (!(bool)args[1]) autoLoad.Remove(adType);
                    return null;
                case "setTestMode": Debug.Log("Appmediation: test mode " + args[0]); return null;
                case "setUserIdentifier": Debug.Log("Appmediation: user identifier " + args[0]); return null;
                case "setGdprConsent": consent = args[1].ToString() == "AGREE"; return null;
                case "getGdprConsent": return consent;
                case "getVersion": return "1.0.0 stand-in";
                case "showConsentAutomatically": Debug.Log("Appmediation: show the GDPR notice automatically " + args[0]); return null;
                // Only logs: this stub shows no notice and sends back no answer, so consent
                // changes only through setGdprConsent, unlike the SDK, which puts the GDPR notice
                // on screen.
                case "showGdprNotice": Debug.Log("Appmediation: would show the GDPR notice"); return null;
                default: return base.CallStatic(method, args);
            }
        }

        static void AutoLoaded(string adType)
        {
            if (adType == "INTERSTITIAL") ((AppmediationAd)JavaVM.FindClass(InterstitialClass)).Load();
            else if (adType == "REWARDED_VIDEO") ((AppmediationAd)JavaVM.FindClass(RewardedClass)).Load();
        }
    }

    /// <summary>
    /// com.appmediation.sdk.AMInterstitial and AMRewardedVideo: a load answers onLoaded on a later
    /// frame (onFailed before init); show answers onShowed, then onCompleted for a rewarded video,
    /// then onClosed.
    /// </summary>
    internal sealed class AppmediationAd : JavaClass
    {
        readonly string adType;
        readonly bool rewarded;
        AndroidJavaProxy listener;
        bool loaded;

        internal AppmediationAd(string name, string adType, bool rewarded) : base(name) { this.adType = adType; this.rewarded = rewarded; }

        internal override object CallStatic(string method, object[] args)
        {
            switch (method)
            {
                case "setListener": listener = args[0] as AndroidJavaProxy; return null;
                case "load": Load(); return null;
                case "isReady": return loaded;
                case "show": Show(); return null;
                default: return base.CallStatic(method, args);
            }
        }

        internal void Load()
        {
            if (!AppmediationSdk.initialized)
            {
                JavaVM.Callback(listener, "onFailed", JavaVM.FindClass(AppmediationSdk.ErrorClass).GetStatic("NOT_INITIALIZED"));
                return;
            }
            AdsDriver.NextFrame(() => loaded = true);
            if (rewarded) JavaVM.Callback(listener, "onLoaded", null, null);
            else JavaVM.Callback(listener, "onLoaded");
        }

        void Show()
        {
            if (!loaded)
            {
                Debug.LogWarning("Appmediation: no " + adType + " ad is loaded to show");
                return;
            }
            loaded = false;
            Debug.Log("Appmediation: showing a " + adType + " ad");
            JavaVM.Callback(listener, "onShowed");
            if (rewarded) JavaVM.Callback(listener, "onCompleted", null, null);
            JavaVM.Callback(listener, "onClosed");
            if (AppmediationSdk.autoLoad.Contains(adType)) AdsDriver.NextFrame(Load);
        }
    }

    /// <summary>
    /// com.appmediation.sdk.AMBanner: the last listener set gets the answers; a load answers
    /// onLoaded on a later frame (onFailed before init), show answers onShowed; hide and destroy
    /// take the banner off the screen.
    /// </summary>
    internal sealed class AppmediationBanner : JavaClass
    {
        AndroidJavaProxy listener;
        string position;

        internal AppmediationBanner() : base(AppmediationSdk.BannerClass) { }

        internal override object CallStatic(string method, object[] args)
        {
            switch (method)
            {
                case "setListener": listener = args[0] as AndroidJavaProxy; return null;
                case "setPosition": position = (string)args[0]; return null;
                case "load":
                    if (AppmediationSdk.initialized) JavaVM.Callback(listener, "onLoaded");
                    else JavaVM.Callback(listener, "onFailed", JavaVM.FindClass(AppmediationSdk.ErrorClass).GetStatic("NOT_INITIALIZED"));
                    return null;
                case "show":
                    Debug.Log("Appmediation: showing a banner at the " + position);
                    JavaVM.Callback(listener, "onShowed");
                    return null;
                case "hide": Debug.Log("Appmediation: banner hidden"); return null;
                case "destroy": Debug.Log("Appmediation: banner destroyed"); return null;
                default: return base.CallStatic(method, args);
            }
        }
    }
}
