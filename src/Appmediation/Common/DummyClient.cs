/*
 * Implements all four client interfaces with methods that only log. Each method writes "Dummy "
 * plus its own name, found through reflection, to the Unity console, and returns a fixed value
 * where one is needed. Because one class implements every interface, a single member such as
 * IsLoaded, or an event such as OnAdDidLoad, serves each interface that declares it. This class
 * raises none of its events, so subscribers never hear from it.
 */
using System;
using System.Reflection;

namespace Appmediation.Common
{
    public class DummyClient : IAMSDKClient, IAMBannerClient, IAMInterstitialClient, IAMRewardedClient
    {
        /// <summary>
        /// MethodBase.GetCurrentMethod().Name gives ".ctor" for a constructor, so both constructors
        /// log "Dummy .ctor".
        /// </summary>
        public DummyClient()
        {
            UnityEngine.Debug.Log("Dummy " + MethodBase.GetCurrentMethod().Name);
        }
        
        /// <summary>
        /// Takes a banner position but ignores it, and logs the same text as the parameterless
        /// constructor.
        /// </summary>
        public DummyClient(Api.AMBanner.Position position)
        {
            UnityEngine.Debug.Log("Dummy " + MethodBase.GetCurrentMethod().Name);
        }
    
        // EVENTS
        public event EventHandler<EventArgs> OnAdDidLoad;
        public event EventHandler<Api.AMFailedToLoadEventArgs> OnAdDidFailToLoad;
        public event EventHandler<EventArgs> OnAdDidShow;
        public event EventHandler<EventArgs> OnAdDidClose;
        public event EventHandler<EventArgs> OnAdDidClick;
        public event EventHandler<Api.AMRewardEventArgs> OnAdDidCompleteWithReward;

        // CLIENT
        public void Initialize(string appKey)
        {
            // The app key is ignored and nothing is started, so the other calls behave the same
            // before and after Initialize.
            UnityEngine.Debug.Log("Dummy " + MethodBase.GetCurrentMethod().Name);
        }

        public void AutoLoad(Api.AMSDK.AdType adTypes)
        {
            UnityEngine.Debug.Log("Dummy " + MethodBase.GetCurrentMethod().Name);
        }

        public void SetLoggingMode (bool loggingMode) {
            UnityEngine.Debug.Log("Dummy " + MethodBase.GetCurrentMethod().Name);
        }

        public void SetTestMode(bool testMode)
        {
            UnityEngine.Debug.Log("Dummy " + MethodBase.GetCurrentMethod().Name);
        }

        public void SetUserIdentifier(string identifier)
        {
            UnityEngine.Debug.Log("Dummy " + MethodBase.GetCurrentMethod().Name);
        }

        public void SetUserConsent(bool consent)
        {
            UnityEngine.Debug.Log("Dummy " + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Always reports no consent, whatever was passed to SetUserConsent, which only logs.
        /// </summary>
        public bool GetUserConsent()
        {
            UnityEngine.Debug.Log("Dummy " + MethodBase.GetCurrentMethod().Name);
            return false;
        }

        public void AutoGDPRConsent (bool enabled) {
            UnityEngine.Debug.Log("Dummy " + MethodBase.GetCurrentMethod().Name);
        }

        public void ShowGDPRMessage()
        {
            UnityEngine.Debug.Log("Dummy " + MethodBase.GetCurrentMethod().Name);
        }

        public string GetSDKVersion()
        {
            UnityEngine.Debug.Log("Dummy " + MethodBase.GetCurrentMethod().Name);
            // Returns a fixed version string instead of asking any SDK.
            return "DummyVersion";
        }

        // BANNER CLIENT

        public void CreateBanner (Api.AMBanner.Position position)
        {
            // The position is ignored and no state is kept, so the banner calls can come in any
            // order.
            UnityEngine.Debug.Log("Dummy " + MethodBase.GetCurrentMethod().Name);
        }

        public void LoadBanner()
        {
            UnityEngine.Debug.Log("Dummy " + MethodBase.GetCurrentMethod().Name);
        }

        public void ShowBanner()
        {
            UnityEngine.Debug.Log("Dummy " + MethodBase.GetCurrentMethod().Name);
        }

        public void HideBanner()
        {
            UnityEngine.Debug.Log("Dummy " + MethodBase.GetCurrentMethod().Name);
        }

        public void DestroyBanner()
        {
            UnityEngine.Debug.Log("Dummy " + MethodBase.GetCurrentMethod().Name);
        }

    // INTERSTITIAL CLIENT
    public void CreateInterstitial()
    {
        UnityEngine.Debug.Log("Dummy " + MethodBase.GetCurrentMethod().Name);
    }

    public void LoadInterstitial()
    {
        UnityEngine.Debug.Log("Dummy " + MethodBase.GetCurrentMethod().Name);
    }

    /// <summary>
    /// Serves both the interstitial and the rewarded interfaces and always returns true, so a
    /// caller that checks readiness before showing goes on to Show, which only logs.
    /// </summary>
    public bool IsLoaded()
    {
        UnityEngine.Debug.Log("Dummy " + MethodBase.GetCurrentMethod().Name);
        return true;
    }

    public void ShowInterstitial()
    {
        UnityEngine.Debug.Log("Dummy " + MethodBase.GetCurrentMethod().Name);
    }

    public void DestroyInterstitial()
    {
        UnityEngine.Debug.Log("Dummy " + MethodBase.GetCurrentMethod().Name);
    }

    // REWARDED CLIENT
    public void CreateRewarded()
    {
        UnityEngine.Debug.Log("Dummy " + MethodBase.GetCurrentMethod().Name);
    }

    public void LoadRewarded()
    {
        UnityEngine.Debug.Log("Dummy " + MethodBase.GetCurrentMethod().Name);
    }

    public void ShowRewarded()
    {
        UnityEngine.Debug.Log("Dummy " + MethodBase.GetCurrentMethod().Name);
    }

    public void DestroyRewarded()
    {
        UnityEngine.Debug.Log("Dummy " + MethodBase.GetCurrentMethod().Name);
    }
    }
}
