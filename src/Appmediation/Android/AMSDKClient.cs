/*
 * Wraps the Java SDK's static entry points for SDK-wide settings: start-up, auto-loading, test
 * mode, user identifier, consent, the consent notice and the version. One shared instance holds
 * static handles to three Java classes: the SDK class, its nested consent type and the ad type
 * class. These handles are created once, when this type is initialized, and each call then reads
 * Java constants or the current Unity activity as it needs them.
 */
using Appmediation.Common;
using UnityEngine;

namespace Appmediation.Android {
    public class AMSDKClient : IAMSDKClient
    {
        private static AMSDKClient instance = new AMSDKClient ();
        private static readonly AndroidJavaClass appmediationSdkClass = new AndroidJavaClass (Consts.AMSDKClassName);
        private static readonly AndroidJavaClass gdprConsent = new AndroidJavaClass (Consts.ConsentClassName);
        private static readonly AndroidJavaClass javaAdTypes = new AndroidJavaClass (Consts.AdTypeClassName);

        private AMSDKClient () {
        }

        public static AMSDKClient Instance {
            get {
                return instance;
            }
        }

        public void Initialize (string appKey)
        {
            appmediationSdkClass.CallStatic("init", Util.getCurrentActivity(), appKey);
        }

        /// <summary>
        /// Each flag set in adTypes turns on auto-loading for its Java ad type. No call is made for
        /// a clear flag, so this method never switches auto-loading off. For example, Banner |
        /// Rewarded (value 5) makes two calls, for BANNER and REWARDED_VIDEO, and a value of 0
        /// makes none.
        /// </summary>
        public void AutoLoad (Api.AMSDK.AdType adTypes)
        {
            if ((adTypes & Api.AMSDK.AdType.Banner) == Api.AMSDK.AdType.Banner) 
            {
                // Load banner
                appmediationSdkClass.CallStatic ("setAutoLoad", javaAdTypes.GetStatic<AndroidJavaObject> ("BANNER"), true);
            }

            if ((adTypes & Api.AMSDK.AdType.Interstitial) == Api.AMSDK.AdType.Interstitial) 
            {
                // Load interstitial
                appmediationSdkClass.CallStatic ("setAutoLoad", javaAdTypes.GetStatic<AndroidJavaObject> ("INTERSTITIAL"), true);
            }

            if ((adTypes & Api.AMSDK.AdType.Rewarded) == Api.AMSDK.AdType.Rewarded) 
            {
                // Load rewarded video
                appmediationSdkClass.CallStatic ("setAutoLoad", javaAdTypes.GetStatic<AndroidJavaObject> ("REWARDED_VIDEO"), true);
            }
        }

        public void SetLoggingMode (bool loggingMode) {
        }

        public void SetTestMode(bool testMode)
        {
            appmediationSdkClass.CallStatic("setTestMode", testMode);
        }

        public void SetUserIdentifier (string identifier) {
            appmediationSdkClass.CallStatic ("setUserIdentifier", identifier);
        }

        /// <summary>
        /// The bool is mapped to one of two Java consent constants, AGREE or DISAGREE, and sent
        /// together with the current activity.
        /// </summary>
        public void SetUserConsent (bool consent) {
            AndroidJavaObject gdprConsentObj;
            if (consent) {
                gdprConsentObj = gdprConsent.GetStatic<AndroidJavaObject> ("AGREE");
            } else {
                gdprConsentObj = gdprConsent.GetStatic<AndroidJavaObject> ("DISAGREE");
            }

            appmediationSdkClass.CallStatic ("setGdprConsent", Util.getCurrentActivity (), gdprConsentObj);
        }

        public bool GetUserConsent () {
            return appmediationSdkClass.CallStatic<bool> ("getGdprConsent", Util.getCurrentActivity ());
        }

        public string GetSDKVersion() {
            return appmediationSdkClass.CallStatic<string>("getVersion");
        }


        public void AutoGDPRConsent (bool enabled) {
            appmediationSdkClass.CallStatic ("showConsentAutomatically", enabled);
        }

        /// <summary>
        /// The Java call receives null as its second argument.
        /// </summary>
        public void ShowGDPRMessage () {
            appmediationSdkClass.CallStatic ("showGdprNotice", Util.getCurrentActivity (), null);
        }
    }
}
