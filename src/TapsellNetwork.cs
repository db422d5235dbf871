/*
 * Connects the Tapsell SDK to the shared advertising framework through three unit families:
 * banners shown by the SDK, full-screen ads requested and then shown from a stored TapsellAd, and
 * native banners drawn into a TapsellNativeAdsArea. Each family's LoadAd issues the SDK request
 * with its callbacks. The success callback calls OnAdLoaded, which shows the ad at once, while
 * failure callbacks report an ErrorType to SingletonList<TapsellNetwork>.Instance. Finish results
 * arrive through one static reward listener that routes them by zone id, and the network's
 * ShowState is copied from the acting unit at each step.
 */
using System;

using UnityEngine;

using TapsellSDK;

public class TapsellNetwork : AdvertisingNetwork<TapsellNetwork, TapsellNetwork.AdsUnitType, TapsellNetwork.ErrorType>
{
    public enum AdsUnitType
    {
        RewardBased,
        InterstitialVideo,
        InterstitialBanner,
        PreRollVideo,
        NativeVideo,
        NativeBanner,
        StandardBanner
    }

    public enum ErrorType
    {
        NoAdAvailable,
        TapsellError,
        NoNetwork,
        Expiring
    }

    public TapsellNetwork()
    {
        NetworkType = AdsNetworkType.Tapsell;
    }

    public override IAdvertisingNetwork GetNetwork() => this;

    public override void Init()
    {
        Debug.logger.Log("Tapsel Init");
        foreach (AdvertisingUnit item in advertisingUnits)
            item.Init();
        Tapsell.initialize(networkAppKey);
    }

    public override string GetVersion()
    {
        Debug.logger.Log("Tapsell Version : " + Tapsell.getVersion());
        return Tapsell.getVersion();
    }

    public override void SetDebugMode(bool debugMode)
    {
        Debug.logger.Log("Tapsell DeubgMode : " + debugMode);
        Tapsell.setDebugMode(debugMode);
    }

    public override void OnError(AdvertisingUnit advertisingUnit, ErrorType error)
    {
        base.OnError(advertisingUnit, error);

        switch (error)
        {
            case ErrorType.NoAdAvailable: break;
            case ErrorType.TapsellError: break;
            case ErrorType.NoNetwork: break;
            case ErrorType.Expiring: break;
            default: break;
        }
    }

    /// <summary>
    /// Reports initialized unconditionally, without asking the SDK.
    /// </summary>
    public override bool isInitialized()
    {
        Debug.logger.Log("Tapsell isInitialized : " + true);
        return true;
    }

    public abstract class TapsellAdvertisingUnit : AdvertisingUnit
    {
        protected TapsellAdvertisingUnit()
        {

        }

        /// <summary>
        /// Every finish counts as a close. A reward is added only when the result is both completed
        /// and rewarded, so a rewarded but incomplete view gives none.
        /// </summary>
        public virtual void OnClosed(TapsellAdFinishedResult result)
        {
            SingletonList<TapsellNetwork>.Instance.OnClosed(this);

            if (result.completed && result.rewarded)
                SingletonList<TapsellNetwork>.Instance.OnReward(this);
        }

        /// <summary>
        /// Each SDK failure callback maps to one ErrorType. The zone id and error details are not
        /// passed on to the network.
        /// </summary>
        public void OnNoAdAvailable(string zoneId)
        {
            Debug.Log("Action: onNoAdAvailableAction");
            SingletonList<TapsellNetwork>.Instance.OnError(this, ErrorType.NoAdAvailable);
        }

        public void OnError(TapsellError tapsellError)
        {
            Debug.Log("Action: onErrorAction");
            SingletonList<TapsellNetwork>.Instance.OnError(this, ErrorType.TapsellError);
        }

        public void OnNoNetwork(string zoneId)
        {
            Debug.Log("Action: onNoNetworkAction");
            SingletonList<TapsellNetwork>.Instance.OnError(this, ErrorType.NoNetwork);
        }

        /// <summary>
        /// The reward listener is global in the SDK. Each unit's Init sets the same dispatcher, which
        /// passes OnClosed to the unit whose zone finished.
        /// </summary>
        public override void Init()
        {
            base.Init();
            Tapsell.setRewardListener(OnAdFinished);
        }

        /// <summary>
        /// Scans the network's units in order and stops at the first whose unitKey equals the zone
        /// id. A result for a zone with no matching unit is dropped without any report.
        /// </summary>
        private static void OnAdFinished(TapsellAdFinishedResult result)
        {
            foreach (AdvertisingUnit item in SingletonList<TapsellNetwork>.Instance.advertisingUnits)
            {
                TapsellAdvertisingUnit unit = item as TapsellAdvertisingUnit;
                if (unit != null && unit.unitKey == result.zoneId)
                {
                    unit.OnClosed(result);
                    return;
                }
            }
        }

    }

    public abstract class TapsellBannerAdsUnit : TapsellAdvertisingUnit
    {


        /// <summary>
        /// These values are cast to int and passed as they are to requestBannerAd, so their numbers
        /// must match the codes the SDK expects; the same holds for EnumGravity.
        /// </summary>
        public enum EnumBannerType
        {
            _320x50 = 1,
            _320x100 = 2,
            _250x250 = 3,
            _300x250 = 4
        }

        public enum EnumGravity
        {
            TOP = 1,
            BOTTOM = 2,
            LEFT = 3,
            RIGHT = 4,
            CENTER = 5
        }

        public EnumBannerType bannerType = EnumBannerType._300x250;

        public EnumGravity horizontalGravity = EnumGravity.BOTTOM;
        public EnumGravity verticalGravity = EnumGravity.CENTER;

        public TapsellBannerAdsUnit()
        {
            
        }

        public override void LoadAd()
        {
            base.LoadAd();

            SingletonList<TapsellNetwork>.Instance.ShowState = showState;
            // OnHideBanner is passed as the SDK's hide callback and routes to HideAd. An SDK-side
            // hide therefore updates showState and calls hideBannerAd just like a local hide.
            Tapsell.requestBannerAd(unitKey,
                                    (int)bannerType,
                                    (int)horizontalGravity,
                                    (int)verticalGravity,
                                    OnBannerRequestFilled,
                                    OnNoAdAvailable,
                                    OnError,
                                    OnNoNetwork,
                                    OnHideBanner);
        }

        public override void ShowAd()
        {
            base.ShowAd();

            SingletonList<TapsellNetwork>.Instance.ShowState = showState;
            Tapsell.showBannerAd(unitKey);
        }

        public override void HideAd()
        {
            base.HideAd();

            SingletonList<TapsellNetwork>.Instance.ShowState = showState;
            Tapsell.hideBannerAd(unitKey);
        }

        public override void OnAdLoaded()
        {
            base.OnAdLoaded();

            SingletonList<TapsellNetwork>.Instance.ShowState = showState;
            ShowAd();
        }

        public void OnBannerRequestFilled(string zoneId)
        {
            Debug.Log("Action: onBannerRequestFilledAction");
            OnAdLoaded();
        }

        public void OnHideBanner(string zoneId)
        {
            Debug.Log("Action: onHideBannerAction");
            HideAd();
        }

    }

    public abstract class TapsellVideoAdsUnit : TapsellAdvertisingUnit
    {
        /// <summary>
        /// Passed to requestAd as its cache flag.
        /// </summary>
        public bool cached;

        public TapsellShowOptions showOption;

        /// <summary>
        /// Set by OnAdAvailable or OnExpiring. ShowAd passes it to showAd, so it must be filled
        /// before ShowAd runs.
        /// </summary>
        protected TapsellAd tapsellAd;


        public TapsellVideoAdsUnit()
        {
            showOption = new TapsellShowOptions();
        }

        public override void HideAd()
        {
            base.HideAd();

        }

        public override void LoadAd()
        {
            base.LoadAd();

            SingletonList<TapsellNetwork>.Instance.ShowState = showState;
            Tapsell.requestAd(unitKey, cached, OnAdAvailable, OnNoAdAvailable, OnError, OnNoNetwork, OnExpiring);
        }

        public override void OnAdLoaded()
        {
            base.OnAdLoaded();

            SingletonList<TapsellNetwork>.Instance.ShowState = showState;
            ShowAd();

        }

        public override void ShowAd()
        {
            base.ShowAd();

            SingletonList<TapsellNetwork>.Instance.ShowState = showState;
            Tapsell.showAd(tapsellAd, showOption);
        }

        public void OnAdAvailable(TapsellAd tapsellAd)
        {
            Debug.Log("Action: onAdAvailableAction");

            // Stored before OnAdLoaded because that call goes straight to ShowAd, which reads this
            // field.
            this.tapsellAd = tapsellAd;
            OnAdLoaded();
            SingletonList<TapsellNetwork>.Instance.ShowState = showState;

        }


        public void OnExpiring(TapsellAd tapsellAd)
        {
            Debug.Log("Action: onExpiringAction");

            this.tapsellAd = tapsellAd;
            // The expiring ad replaces the stored one, and the unit is marked OnError before the
            // network is told.
            showState = ShowState.OnError;
            SingletonList<TapsellNetwork>.Instance.OnError(this, ErrorType.Expiring);
        }

    }

    public abstract class TapsellNativeAdsUnit : TapsellAdvertisingUnit
    {
        
        public TapsellNativeAdsArea adsArea;

        /// <summary>
        /// Stays null until OnAdRequestFilled. ShowAd dereferences it, so showing before a fill
        /// throws.
        /// </summary>
        protected TapsellNativeBannerAd tapsellNativeBannerAd = null;

        public TapsellNativeAdsUnit()
        {
            

        }

        public override void LoadAd()
        {
            base.LoadAd();

            SingletonList<TapsellNetwork>.Instance.ShowState = showState;
            Tapsell.requestNativeBannerAd(adsArea, unitKey, OnAdRequestFilled, OnNoAdAvailable, OnError, OnNoNetwork);
        }

        public override void ShowAd()
        {
            base.ShowAd();

            SingletonList<TapsellNetwork>.Instance.ShowState = showState;
            adsArea.SetTapsellNativeAdsAreaData(tapsellNativeBannerAd);
            adsArea.ShowNativeAd();
            // onShown tells the SDK the ad was displayed, and the unit then reports OnClosed at
            // once. This class has no later close event for native ads, and the panel stays
            // visible until HideAd.
            tapsellNativeBannerAd.onShown();
            SingletonList<TapsellNetwork>.Instance.OnClosed(this);
        }

        public override void HideAd()
        {
            base.HideAd();
            SingletonList<TapsellNetwork>.Instance.ShowState = showState;
            adsArea.HideNativeAd();
        }


        public override void OnAdLoaded()
        {
            base.OnAdLoaded();
            SingletonList<TapsellNetwork>.Instance.ShowState = showState;
            ShowAd();
        }

        public void OnAdRequestFilled(TapsellNativeBannerAd tapsellNativeAd)
        {
            Debug.Log("Action: onAdRequestFilledAction");

            tapsellNativeBannerAd = tapsellNativeAd;
            OnAdLoaded();
        }


    }

    public class TapsellNativeBannerAdsUnit : TapsellNativeAdsUnit
    {
        public TapsellNativeBannerAdsUnit()
        {
            unitType = AdsUnitType.NativeBanner;
        }
    }

    public class TapsellNativeVideoAdsUnit : TapsellNativeAdsUnit
    {
        public TapsellNativeVideoAdsUnit()
        {
            unitType = AdsUnitType.NativeVideo;
        }
    }

    public class TapsellStandardBannerAdsUnit : TapsellBannerAdsUnit
    {
        public TapsellStandardBannerAdsUnit()
        {
            unitType = AdsUnitType.StandardBanner;
        }
    }

    /// <summary>
    /// Uses the video request-and-show path, not the SDK banner path.
    /// </summary>
    public class TapsellInterstitialBannerAdsUnit : TapsellVideoAdsUnit
    {
        public TapsellInterstitialBannerAdsUnit()
        {
            unitType = AdsUnitType.InterstitialBanner;

        }
    }

    public class TapsellRewardBasedAdsUnit : TapsellVideoAdsUnit
    {
        public TapsellRewardBasedAdsUnit()
        {
            unitType = AdsUnitType.RewardBased;
        }
    }

    public class TapsellVideoInterstitialAdsUnit : TapsellVideoAdsUnit
    {
        public TapsellVideoInterstitialAdsUnit()
        {
            unitType = AdsUnitType.InterstitialVideo;
        }
    }

}
