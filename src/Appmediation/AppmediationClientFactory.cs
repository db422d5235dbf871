/*
 * Supplies the Android client implementations that the public API classes find by name through
 * reflection. The SDK client is a shared single instance, while each Build method returns a new
 * object.
 */
using Appmediation.Common;

namespace Appmediation {
	public class AppmediationClientFactory
	{
		
		public static IAMSDKClient AMSDKInstance() {
                return Appmediation.Android.AMSDKClient.Instance;
		}

		public static IAMBannerClient BuildBannerClient() {
                return new Appmediation.Android.AMBannerClient();
		}

		public static IAMInterstitialClient BuildInterstitialClient() {
                return new Appmediation.Android.AMInterstitialClient();
		}

		public static IAMRewardedClient BuildRewardedClient() {
                return new Appmediation.Android.AMRewardedClient();
		}
	}
}
