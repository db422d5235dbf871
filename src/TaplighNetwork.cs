/*
 * Connects the Tapligh SDK, reached through TaplighInterface.Instance, to the shared advertising
 * framework, with one unit class per ad kind. A unit's LoadAd registers its own callbacks on the
 * interface and requests the ad. The ready callback leads to OnAdLoaded, which shows the ad at
 * once. The show result then flows through layered OnAdResult overrides that report errors, closes
 * and rewards to the network singleton. Units and network share
 * SingletonList<TaplighNetwork>.Instance, whose ShowState is copied from the acting unit at each
 * step.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

public class TaplighNetwork : AdvertisingNetwork<TaplighNetwork, TaplighNetwork.AdsUnitType, LoadErrorStatus>
{
    public enum AdsUnitType
    {
        Banner,
        Video,
        RewardedBanner,
        RewardedVideo
    }

    public TaplighNetwork()
    {
        NetworkType = AdsNetworkType.Tapligh;
    }

    public override IAdvertisingNetwork GetNetwork() => this;

    public override void Init()
    {
        Debug.logger.Log("Tapligh Init");
        // Every unit runs its own Init before the SDK is initialized with networkAppKey.
        foreach (AdvertisingUnit item in advertisingUnits)
            item.Init();
        TaplighInterface.Instance.InitializeTapligh(networkAppKey);
    }

    public override string GetVersion()
    {
        Debug.logger.Log("Tapligh Version : " + TaplighInterface.Instance.GetTaplighVersion());
        return TaplighInterface.Instance.GetTaplighVersion();
    }

    public override void SetDebugMode(bool debugMode)
    {
        Debug.logger.Log("Tapligh DebugMode : " + debugMode);
        TaplighInterface.Instance.SetTestEnable(debugMode);
    }

    public override bool isInitialized()
    {
        Debug.logger.Log("Tapligh isInitialized : " + TaplighInterface.Instance.IsInitializeDone());
        return TaplighInterface.Instance.IsInitializeDone();
    }

    public override void OnError(AdvertisingUnit advertisingUnit, LoadErrorStatus error)
    {
        base.OnError(advertisingUnit, error);

        switch (error)
        {
            case LoadErrorStatus.NO_INTERNET_ACCSSES: break;
            case LoadErrorStatus.BAD_TOKEN_USED: break;
            case LoadErrorStatus.AD_UNIT_DISABLED: break;
            case LoadErrorStatus.AD_UNIT_NOT_FOUND: break;
            case LoadErrorStatus.INTERNAL_ERROR: break;
            case LoadErrorStatus.NO_AD_READY: break;
            case LoadErrorStatus.AD_UNIT_NOT_READY: break;
        }
    }

    /// <summary>
    /// Holds the load, show and result path shared by all Tapligh units; subclasses only set
    /// unitType and add the result cases for their ad kind.
    /// </summary>
    public abstract class TaplighAdsUnit : AdvertisingUnit
    {
        public TaplighAdsUnit()
        {

        }

        void OnAdClicked()
        {
            Debug.Log("OnAdClicked");
        }

        public override void LoadAd()
        {
            base.LoadAd();

            // The interface keeps one listener of each kind, so these assignments replace those
            // set by any earlier LoadAd. Only the unit that loaded most recently receives error,
            // ready and result callbacks.
            SingletonList<TaplighNetwork>.Instance.ShowState = showState;
            TaplighInterface.Instance.OnLoadErrorListener = OnLoadError;
            TaplighInterface.Instance.OnLoadReadyListener = OnAdReady;
            TaplighInterface.Instance.OnAdListener = OnAdResult;
            TaplighInterface.Instance.LoadAd(unitKey);
        }

        /// <summary>
        /// Serves both load failures and the show results that OnAdResult maps to errors. The unit
        /// is marked OnError before the network is told, so the network's handler sees that state.
        /// </summary>
        public void OnLoadError(string unitKey, LoadErrorStatus error)
        {
            showState = ShowState.OnError;
            SingletonList<TaplighNetwork>.Instance.OnError(this, error);
        }
        public void OnAdReady(string unitKey, string token)
        {
            OnAdLoaded();
        }

        /// <summary>
        /// Several show results are sent to the error path. NO_INTERNET_ACSSES is reported as
        /// INTERNAL_ERROR. Subclasses call this first, so
        /// those errors are raised before the close and reward handling.
        /// </summary>
        public virtual void OnAdResult(AdResult result, string token)
        {
            switch (result)
            {
                case AdResult.BAD_TOKEN_USED: OnLoadError(unitKey, LoadErrorStatus.BAD_TOKEN_USED); break;
                case AdResult.INTERNAL_ERROR: OnLoadError(unitKey, LoadErrorStatus.INTERNAL_ERROR); break;
                case AdResult.NO_AD_READY: OnLoadError(unitKey, LoadErrorStatus.NO_AD_READY); break;
                case AdResult.NO_INTERNET_ACSSES: OnLoadError(unitKey, LoadErrorStatus.INTERNAL_ERROR); break;
                // Completion is left to TaplighVideoAdsUnit, which handles it after this base
                // call.
                case AdResult.AD_VIEWED_COMPLETELY: break;
                case AdResult.AD_CLICKED: OnAdClicked(); break;

            }
        }

        public override void HideAd()
        {
            base.HideAd();
        }

        /// <summary>
        /// Loading and showing are chained. Once the SDK reports the unit ready, the ad is shown
        /// without any outside ShowAd call, and the network's ShowState is refreshed in between.
        /// </summary>
        public override void OnAdLoaded()
        {
            base.OnAdLoaded();

            SingletonList<TaplighNetwork>.Instance.ShowState = showState;
            ShowAd();
        }

        public override void ShowAd()
        {
            base.ShowAd();

            SingletonList<TaplighNetwork>.Instance.ShowState = showState;
            TaplighInterface.Instance.ShowAd(unitKey);
        }

        public override void Init()
        {
            base.Init();
        }

    }

    public class TaplighVideoAdsUnit : TaplighAdsUnit
    {
        public TaplighVideoAdsUnit()
        {
            unitType = AdsUnitType.Video;
        }

        void OnAdViewedCompletely()
        {
            Debug.Log("OnAdViewedCompletely");
        }

        /// <summary>
        /// Virtual so the rewarded video unit can add a reward to the close after a full view.
        /// </summary>
        public virtual void OnAdVideoClosedAfterFullView()
        {
            Debug.Log("OnAdVideoClosedAfterFullView");
            SingletonList<TaplighNetwork>.Instance.OnClosed(this);
        }

        void OnAdVideoClosedOnView()
        {
            Debug.Log("OnAdVideoClosedOnView");
            SingletonList<TaplighNetwork>.Instance.OnClosed(this);
        }


        /// <summary>
        /// The base call runs first, so error results are raised before the video results
        /// are handled.
        /// </summary>
        public override void OnAdResult(AdResult result, string token)
        {
            base.OnAdResult(result, token);
            switch (result)
            {
                case AdResult.AD_VIEWED_COMPLETELY: OnAdViewedCompletely(); ; break;
                case AdResult.AD_VIDEO_CLOSED_AFTER_FULL_VIEW: OnAdVideoClosedAfterFullView(); break;
                case AdResult.AD_VIDEO_CLOSED_ON_VIEW: OnAdVideoClosedOnView(); break;
            }

            // Runs after every result, so showState ends as Ready even when the base call has just
            // set it to OnError through OnLoadError.
            showState = ShowState.Ready;
        }


    }

    public class TaplighBannerAdsUnit : TaplighAdsUnit
    {
        public TaplighBannerAdsUnit()
        {
            unitType = AdsUnitType.Banner;
        }

        protected virtual void OnAdImageClosed()
        {
            Debug.Log("OnAdImageClosed");
            SingletonList<TaplighNetwork>.Instance.OnClosed(this);
        }

        public override void OnAdResult(AdResult result, string token)
        {
            base.OnAdResult(result, token);

            switch (result)
            {
                case AdResult.AD_IMAGE_CLOSED: OnAdImageClosed(); break;
            }

            // As with video, every result leaves the banner Ready, including error results.
            showState = ShowState.Ready;
        }

    }

    public class TaplighRewardBannerAdsUnit : TaplighBannerAdsUnit
    {
        public TaplighRewardBannerAdsUnit()
        {
            unitType = AdsUnitType.RewardedBanner;
        }

        /// <summary>
        /// The base runs first, so the network receives OnClosed before OnReward for this unit.
        /// </summary>
        protected override void OnAdImageClosed()
        {
            base.OnAdImageClosed();
            SingletonList<TaplighNetwork>.Instance.OnReward(this);
        }
    }

    public class TaplighRewardVideoAdsUnit : TaplighVideoAdsUnit
    {
        public TaplighRewardVideoAdsUnit()
        {
            unitType = AdsUnitType.RewardedVideo;
        }
        /// <summary>
        /// Replaces the base method rather than calling it, repeating its close report and then
        /// adding OnReward. Only a close after full view rewards; a close during viewing goes
        /// through OnAdVideoClosedOnView without a reward.
        /// </summary>
        public override void OnAdVideoClosedAfterFullView()
        {
            Debug.Log("OnAdVideoClosedAfterFullView");
            SingletonList<TaplighNetwork>.Instance.OnClosed(this);
            Debug.Log("OnReward");
            SingletonList<TaplighNetwork>.Instance.OnReward(this);

        }
    }

}
