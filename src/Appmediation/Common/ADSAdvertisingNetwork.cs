/*
 * Declares event-driven client interfaces for banner, interstitial and rewarded ads. Each raises
 * load, failure, click and show events, and exposes create, load, show and destroy calls.
 * Interstitial and rewarded clients add a close event and IsLoaded, and the rewarded client adds a
 * reward event. An SDK interface covers initialization with an app key, consent, auto-loading,
 * logging and test modes. The file also holds serializable asset-localization data structs, a
 * message struct and a notification icon enum.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Appmediation.Common
{
    public interface IAMBannerClient
    {
        event EventHandler<Appmediation.Api.AMFailedToLoadEventArgs> OnAdDidFailToLoad;
        event EventHandler<EventArgs> OnAdDidLoad;
        event EventHandler<EventArgs> OnAdDidClick;

        event EventHandler<EventArgs> OnAdDidShow;

        void CreateBanner(Appmediation.Api.AMBanner.Position position);

        void DestroyBanner();

        void HideBanner();

        void LoadBanner();

        void ShowBanner();
    }
    
    public interface IAMInterstitialClient
    {
        event EventHandler<Appmediation.Api.AMFailedToLoadEventArgs> OnAdDidFailToLoad;
        event EventHandler<EventArgs> OnAdDidLoad;
        event EventHandler<EventArgs> OnAdDidClick;
        event EventHandler<EventArgs> OnAdDidClose;
        event EventHandler<EventArgs> OnAdDidShow;


        void CreateInterstitial();

        void DestroyInterstitial();

        bool IsLoaded();

        void LoadInterstitial();

        void ShowInterstitial();
    }

    /// <summary>
    /// OnAdDidCompleteWithReward carries AMRewardEventArgs, while the other events use plain
    /// EventArgs or failure args.
    /// </summary>
    public interface IAMRewardedClient
    {
        event EventHandler<Appmediation.Api.AMFailedToLoadEventArgs> OnAdDidFailToLoad;
        event EventHandler<EventArgs> OnAdDidLoad;
        event EventHandler<EventArgs> OnAdDidClick;
        event EventHandler<EventArgs> OnAdDidClose;
        event EventHandler<EventArgs> OnAdDidShow;
        event EventHandler<Appmediation.Api.AMRewardEventArgs> OnAdDidCompleteWithReward;
        void CreateRewarded();

        void DestroyRewarded();

        bool IsLoaded();

        void LoadRewarded();

        void ShowRewarded();
    }

    public interface IAMSDKClient
    {
        void AutoGDPRConsent(bool enabled);
        /// <summary>
        /// AutoLoad takes AMSDK.AdType values that select which ad types to load.
        /// </summary>
        void AutoLoad(Appmediation.Api.AMSDK.AdType adTypes);
        string GetSDKVersion();

        bool GetUserConsent();
        void Initialize(string appKey);
        void SetLoggingMode(bool loggingMode);
        void SetTestMode(bool testMode);
        void SetUserConsent(bool consent);
        void SetUserIdentifier(string identifier);
        void ShowGDPRMessage();
    }
}
namespace AssetLocalizer.DataTypes
{
    /// <summary>
    /// The public fields are also marked SerializeField, so Unity serializes and shows them as it
    /// would any public field.
    /// </summary>
    [Serializable]
    public struct DividedSection
    {
        [SerializeField]
        public string title;

        [SerializeField]
        public Toggles[] toggles;

        [SerializeField]
        public bool intoAtlas;
    }
    public enum AssetType
    {
        Team = 0,
        League = 1,
        Coach = 2
    }
    /// <summary>
    /// Type names the asset category, and teamInfo holds the per-item entries.
    /// </summary>
    [Serializable]
    public struct ItemsInfo
    {

        [SerializeField]
        public AssetType Type;

        [SerializeField]
        public List<TeamInfo> teamInfo;
    }
    [Serializable]
    public struct Languages
    {
        [SerializeField]
        public int index;

        [SerializeField]
        public string language;
    }
    [Serializable]
    public struct Toggles
    {
        [SerializeField]
        public string label;
        [SerializeField]
        public bool state;
    }
}
/// <summary>
/// Icon is a plain int rather than the NotificationIcon enum.
/// </summary>
public struct MessageStruct
{
    public string title;
    public string body;
    public int icon;
}
namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Bell,
        Clock,
        Event,
        Heart,
        Message,
        Star
    }
}
