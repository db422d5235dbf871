/*
 * Connects the Appmediation SDK to the network base through an interstitial unit and a rewarded
 * unit. Awake sets test mode and initializes the SDK with the app key, and Init subscribes each
 * unit to the SDK's interstitial or rewarded events. A unit's LoadAd asks the SDK to load, and the
 * load event shows the ad at once. The close, failure and reward events pass to the network
 * singleton, which forwards them to the requesting package. Each unit step also copies the unit's
 * state to the network, so the network leaves Ready while an ad is in progress.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Appmediation.Api;
using UnityEngine.SceneManagement;
using AMSDK = Appmediation.Api.AMSDK;
using AdType = Appmediation.Api.AMSDK.AdType;
using Debug = UnityEngine.Debug;
/// <summary>
/// Passes itself as T, so AppmediationNetwork.Instance resolves to this component.
/// </summary>
public class AppmediationNetwork : AdvertisingNetwork<AppmediationNetwork,AdType,AppmediationNetwork.ErrorType>
{
    public enum ErrorType 
    {
        LoadFailed,
        NoNetwork,
        Expiring,
    }
    
    /// <summary>
    /// Sets the type that ADSController uses to match configs and network order entries to this
    /// network.
    /// </summary>
    public AppmediationNetwork() : base()
    {
       this.NetworkType = AdsNetworkType.Appmediation;
    }

    /// <summary>
    /// Sets test mode before initializing the SDK with the app key.
    /// </summary>
    void Awake()
    {
        Debug.Log("Appmediation Init");
        SetDebugMode(this.DebugMode);
        AMSDK.InitializeSDK(this.networkAppKey);
    }


    public override IAdvertisingNetwork GetNetwork()
    {
        return this;
    }

    public override void Init()
    {
        foreach (var item in advertisingUnits)
        {
            
            item.Init();
        }
    }

    /// <summary>
    /// Always reports initialized, without querying the SDK.
    /// </summary>
    public override bool isInitialized()
    {
        Debug.Log("Appmediation isInitialized : " + true);
        return true;
    }

    public override string GetVersion()
    {
        Debug.Log("Appmediation Version : " + AMSDK.GetSDKVersion());
        return AMSDK.GetSDKVersion();
    }

    public override void SetDebugMode(bool debugMode)
    {
        Debug.Log("Appmediation DebugMode : " + debugMode);
        AMSDK.SetTestMode(debugMode);
    }

   
    /// <summary>
    /// The base call sets the error state and starts the package's retry; the switch adds nothing
    /// per error.
    /// </summary>
    public override void OnError(AdvertisingUnit advertisingUnit,ErrorType error)
    {
        base.OnError(advertisingUnit,error);
        switch (error)
        {
            case ErrorType.LoadFailed:
              
                break;
            case ErrorType.Expiring:
             
                break;
            case ErrorType.NoNetwork:
             
                break;
            default:
                break;
        }
    }
    
    /// <summary>
    /// Interstitial unit driven by the SDK's single AMInterstitial instance.
    /// </summary>
    public class AMInterstitialAdsUnit : AdvertisingUnit
    {

        public  AMInterstitialAdsUnit() : base()
        {
            this.unitType = AdType.Interstitial;
        }
        
        /// <summary>
        /// Closing returns the network to Ready and lets the package report the ad and run
        /// ClosedAction.
        /// </summary>
        void OnClosed()
        {
            Debug.Log("OnClosed");
            AppmediationNetwork.Instance.OnClosed(this);
            
        }

        /// <summary>
        /// Copies OnLoad to the network, so further requests are refused until a close or an error.
        /// </summary>
        public override void LoadAd()
        {
            base.LoadAd();
            AppmediationNetwork.Instance.ShowState = showState;
            AMInterstitial.Instance.LoadAd();
        }

        /// <summary>
        /// Shows the ad as soon as the SDK reports the load.
        /// </summary>
        public override void OnAdLoaded()
        {
            base.OnAdLoaded();
            AppmediationNetwork.Instance.ShowState = showState;
            ShowAd();
        }

        public override void ShowAd()
        {
            base.ShowAd();
            AppmediationNetwork.Instance.ShowState = showState;
            AMInterstitial.Instance.Show();
        }

        public override void HideAd()
        {
            base.HideAd();
            AppmediationNetwork.Instance.ShowState = showState;
        }

        #region UnityEvents
        void HandleOnAdDidClose(object sender, EventArgs args)
        {
            OnClosed();
        }
        void HandleOnAdDidLoad(object sender, EventArgs args)
        {
            OnAdLoaded();
        }
        /// <summary>
        /// Every load failure is reported as LoadFailed, and the package then tries the next
        /// config.
        /// </summary>
        void HandleOnAdDidFailToLoad(object sender, AMFailedToLoadEventArgs args)
        {
            Debug.Log(args.Message);
            AppmediationNetwork.Instance.OnError(this, ErrorType.LoadFailed);
        }
        #endregion

        /// <summary>
        /// Removing each handler before adding it leaves a single subscription if Init runs again;
        /// removal matches by target and method, so a new delegate instance still unsubscribes the
        /// old one.
        /// </summary>
        public override void Init()
        {
            base.Init();
            AMInterstitial.Instance.OnAdDidClose -= new EventHandler<EventArgs>(HandleOnAdDidClose);
            AMInterstitial.Instance.OnAdDidLoad -= new EventHandler<EventArgs>(HandleOnAdDidLoad);
            AMInterstitial.Instance.OnAdDidFailToLoad -= new EventHandler<AMFailedToLoadEventArgs>(HandleOnAdDidFailToLoad);
            
            AMInterstitial.Instance.OnAdDidClose += new EventHandler<EventArgs>(HandleOnAdDidClose);
            AMInterstitial.Instance.OnAdDidLoad += new EventHandler<EventArgs>(HandleOnAdDidLoad);
            AMInterstitial.Instance.OnAdDidFailToLoad += new EventHandler<AMFailedToLoadEventArgs>(HandleOnAdDidFailToLoad);
        }
    }
    
    /// <summary>
    /// Follows the interstitial unit's flow through AMRewarded and adds the reward event.
    /// </summary>
    public class AMRewardedAdsUnit : AdvertisingUnit
    {
        public  AMRewardedAdsUnit() : base()
        {
            this.unitType = AdType.Rewarded;
        }
        public override void LoadAd()
        {
            base.LoadAd();
            AppmediationNetwork.Instance.ShowState = showState;
            AMRewarded.Instance.LoadAd();
        }
        public override void OnAdLoaded()
        {
            base.OnAdLoaded();
            AppmediationNetwork.Instance.ShowState = showState;
            ShowAd();
        }
        public override void ShowAd()
        {
            base.ShowAd();
            AppmediationNetwork.Instance.ShowState = showState;
            AMRewarded.Instance.Show();
        }

        void OnClosed()
        {
            Debug.Log("OnClosed");
            AppmediationNetwork.Instance.OnClosed(this);
            
        }
        #region UnityEvents
        void HandleOnAdDidClose(object sender, EventArgs args)
        {
            OnClosed();
        }
        void HandleOnAdDidLoad(object sender, EventArgs args)
        {
            OnAdLoaded();
        }
        void HandleOnAdDidFailToLoad(object sender, AMFailedToLoadEventArgs args)
        {
            Debug.Log(args.Message);
            AppmediationNetwork.Instance.OnError(this, ErrorType.LoadFailed);
        }
        /// <summary>
        /// Reward comes separately from close: the package fires RewardAction here and ClosedAction
        /// when the ad closes.
        /// </summary>
        void HandleOnAdDidCompleteWithReward(object sender, AMRewardEventArgs args)
        {
            Debug.Log("Rewarded completed. " + args.Amount + " " + args.Currency + " received.");
            AppmediationNetwork.Instance.OnReward(this);
        
        }
        #endregion

        /// <summary>
        /// Uses the same remove-then-add pattern, including the reward event.
        /// </summary>
        public override void Init()
        {
            base.Init();
            AMRewarded.Instance.OnAdDidClose -= new EventHandler<EventArgs>(HandleOnAdDidClose);
            AMRewarded.Instance.OnAdDidLoad -= new EventHandler<EventArgs>(HandleOnAdDidLoad);
            AMRewarded.Instance.OnAdDidFailToLoad -= new EventHandler<AMFailedToLoadEventArgs>(HandleOnAdDidFailToLoad);
            AMRewarded.Instance.OnAdDidCompleteWithReward -= new EventHandler<AMRewardEventArgs>(HandleOnAdDidCompleteWithReward);
            
            AMRewarded.Instance.OnAdDidClose += new EventHandler<EventArgs>(HandleOnAdDidClose);
            AMRewarded.Instance.OnAdDidLoad += new EventHandler<EventArgs>(HandleOnAdDidLoad);
            AMRewarded.Instance.OnAdDidFailToLoad += new EventHandler<AMFailedToLoadEventArgs>(HandleOnAdDidFailToLoad);
            AMRewarded.Instance.OnAdDidCompleteWithReward += new EventHandler<AMRewardEventArgs>(HandleOnAdDidCompleteWithReward);
        }
    }
}
