/*
 * Holds the Java class names used for lookups through JNI. All of them are built from one package
 * prefix, so they change together.
 */
namespace Appmediation.Android {
    public class Consts {
        public const string UnityActivityClassName = "com.unity3d.player.UnityPlayer";
        public const string AMPackageName = "com.appmediation.sdk";

        public const string AMSDKClassName = AMPackageName + ".AMSDK";

        public const string BannerClassName = AMPackageName + ".AMBanner";
        public const string InterstitialClassName = AMPackageName + ".AMInterstitial";
        public const string RVideoClassName = AMPackageName + ".AMRewardedVideo";
        
        public const string BannerListenerClassName = AMPackageName + ".listeners.AMBannerListener";
        /// <summary>
        /// The interstitial and rewarded proxies spell out these listener names as literals, so a
        /// rename must be made in both places.
        /// </summary>
        public const string InterstitialListenerClassName = AMPackageName + ".listeners.AMInterstitialListener";
        public const string RWListenerClassName = AMPackageName + ".listeners.AMRewardedListener";
      
        public const string AdTypeClassName = AMPackageName + ".models.AdType";

        public const string AMBannerSizeClassName = AMPackageName + ".AMBannerSize";
        /// <summary>
        /// The $ is the JVM's binary-name separator for a nested class, here GdprConsent inside
        /// AMSDK.
        /// </summary>
        public const string ConsentClassName = AMPackageName + ".AMSDK$GdprConsent";
    }
}
