/*
 * Connects Unity Ads to the shared advertising framework, reporting placement states as errors. A
 * unit's LoadAd checks whether its placement is ready and, if so, shows it at once. The show
 * result comes back through HandleShowResult, which turns it into a close, a close with reward, or
 * an error on SingletonList<UnityNetwork>.Instance. The callback is attached through ShowOptions
 * built in each unit's Init, so Init must run before the first show.
 */
using System;

using UnityEngine;
using UnityEngine.Advertisements;


public class UnityNetwork : AdvertisingNetwork<UnityNetwork, UnityNetwork.AdsUnitType, PlacementState>
{
    public enum AdsUnitType
    {
        Video,
        RewardVideo
    }

    public UnityNetwork()
    {
        NetworkType = AdsNetworkType.Unity;
    }

    public override IAdvertisingNetwork GetNetwork() => this;

    public override void Init()
    {
        Debug.logger.Log("UnityAds Init");
        foreach (AdvertisingUnit item in advertisingUnits)
            item.Init();

        // On platforms without Unity Ads support, initialization is skipped, but units are still
        // initialized.
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize(networkAppKey, DebugMode);
        }
    }

    public override bool isInitialized()
    {
        Debug.logger.Log("UnityAds isInitialized : " + Advertisement.isInitialized); 
        return Advertisement.isInitialized;
    }

    public override string GetVersion()
    {
        Debug.logger.Log("UnityAds Version : " + Advertisement.version);
        return Advertisement.version;
    }

    public override void SetDebugMode(bool debugMode)
    {
        Debug.logger.Log("UnityAds DebugMode : " + debugMode);
        // Debug mode only takes effect through Initialize, so the whole Init runs again. This also
        // re-runs every unit's Init and rebuilds its ShowOptions.
        DebugMode = debugMode;
        Init();
    }

    public override void OnError(AdvertisingUnit advertisingUnit, PlacementState error)
    {
        base.OnError(advertisingUnit, error);

        switch (error)
        {
            case PlacementState.NotAvailable: break;
            case PlacementState.Disabled: break;
            case PlacementState.Waiting: break;
            case PlacementState.NoFill: break;
            case PlacementState.Ready: break;
            default: break;
        }
    }

    public class UnityVideoAdsUnit : AdvertisingUnit
    {
        protected ShowOptions showOptions;

        public UnityVideoAdsUnit() : base()
        {
            unitType = AdsUnitType.Video;
        }

        void OnAdSkiped()
        {
            Debug.Log("OnAdSkiped");
            SingletonList<UnityNetwork>.Instance.OnClosed(this);
        }

        void OnClosed()
        {
            Debug.Log("OnClosed");
            SingletonList<UnityNetwork>.Instance.OnClosed(this);

            // Rewarding depends on unitType, so UnityVideoReward only needs to change the type in
            // its constructor.
            if (unitType == AdsUnitType.RewardVideo)
                SingletonList<UnityNetwork>.Instance.OnReward(this);
        }


        void HandleShowResult(ShowResult result)
        {
            if (result == ShowResult.Finished)
            {
                Debug.Log("Video completed - Offer a reward to the player");
                OnClosed();
            }
            else if (result == ShowResult.Skipped)
            {
                Debug.LogWarning("Video was skipped - Do NOT reward the player");
                OnAdSkiped();
            }
            else if (result == ShowResult.Failed)
            {
                Debug.LogError("Video failed to show");
                // A failed show is reported as NoFill, whatever the real placement state.
                SingletonList<UnityNetwork>.Instance.OnError(this, PlacementState.NoFill);
            }
        }

        public override void LoadAd()
        {
            base.LoadAd();
            SingletonList<UnityNetwork>.Instance.ShowState = showState;

            // No request is made here. A placement that is not ready fails at once, with its
            // current state, for example Waiting or NoFill, as the error value.
            if (Advertisement.IsReady(unitKey))
                OnAdLoaded();
            else
            {
                var error = Advertisement.GetPlacementState(unitKey);
                SingletonList<UnityNetwork>.Instance.OnError(this, error);
            }
        }

        public override void OnAdLoaded()
        {
            base.OnAdLoaded();
            SingletonList<UnityNetwork>.Instance.ShowState = showState;
            ShowAd();
        }

        public override void ShowAd()
        {
            base.ShowAd();
            SingletonList<UnityNetwork>.Instance.ShowState = showState;
            Advertisement.Show(unitKey, showOptions);
        }

        public override void HideAd()
        {
            base.HideAd();
            SingletonList<UnityNetwork>.Instance.ShowState = showState;
        }

        public override void Init()
        {
            base.Init();
            showOptions = new ShowOptions { resultCallback = HandleShowResult };
        }
    }

    public class UnityVideoReward : UnityVideoAdsUnit
    {
        public UnityVideoReward() : base()
        {
            unitType = AdsUnitType.RewardVideo;
        }
    }
}
