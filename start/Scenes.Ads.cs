// The ads part of the menu: ADSController with its networks and packages, and the rewarded-video button.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The rewarded-video package the video button shows.</summary>
    const string VideoPackage = "VideoReward";

    /// <summary>
    /// "ADSController" with a child per network (the keys and unit ids are the inspector's), and
    /// one package that tries each network's video unit in VideoAdsNetworkOrder; "VideoAds button"
    /// shows it, and its NetworkAdsAction takes the package's callbacks and plays the coin or medal
    /// animation, after which the button shows the other reward. Appmediation is left out: its units
    /// listen to the SDK's process-wide ads and never stop, so every menu load would add a listener.
    /// </summary>
    static void BuildAds(GameObject menu)
    {
        var controller = Node("ADSController", menu).AddComponent<ADSController>();
        var tapsell = Node("Tapsell", controller.gameObject).AddComponent<TapsellNetwork>();
        tapsell.networkAppKey = "tapsell-app-key";
        tapsell.advertisingUnits = new List<TapsellNetwork.AdvertisingUnit> { new TapsellNetwork.TapsellRewardBasedAdsUnit { name = "Video", unitKey = "tapsell-video-zone" } };
        var tapligh = Node("Tapligh", controller.gameObject).AddComponent<TaplighNetwork>();
        tapligh.networkAppKey = "tapligh-app-key";
        tapligh.advertisingUnits = new List<TaplighNetwork.AdvertisingUnit> { new TaplighNetwork.TaplighRewardVideoAdsUnit { name = "Video", unitKey = "tapligh-video-unit" } };
        var unity = Node("Unity", controller.gameObject).AddComponent<UnityNetwork>();
        unity.networkAppKey = "unity-game-id";
        unity.advertisingUnits = new List<UnityNetwork.AdvertisingUnit> { new UnityNetwork.UnityVideoReward { name = "Video", unitKey = "rewardedVideo" } };
        controller.advertisingNetworks = new List<IAdvertisingNetwork> { tapsell, tapligh, unity };

        var button = ButtonObject(menu, "VideoAds button");
        button.GetComponent<UIButton>().onClick.Add(new EventDelegate(() => controller.Show(VideoPackage)));
        var action = button.AddComponent<NetworkAdsAction>();
        action.btnVideo = RewardAnimation(button, null);
        action.btnCoin = RewardAnimation(Node("Coin", button), new EventDelegate(action, "SetVideoIntoMedalAnimation"));
        action.btnMedal = RewardAnimation(Node("Medal", button), new EventDelegate(action, "SetVideoIntoCoinAnimation"));
        var package = new ADSController.ShowAdsPackage
        {
            key = VideoPackage,
            showType = ShowOrderType.networkOrder,
            LoadAction = action.OnLoad,
            ClosedAction = action.OnClose,
            RewardAction = action.Reward,
            ErrorAction = action.OnError
        };
        foreach (var network in controller.advertisingNetworks)
            package.advertisingUnitShowConfigs.Add(new ADSController.AdvertisingUnitConfig { Network = network, advertisingUnitsName = "Video" });
        controller.showPackages.Add(package);
    }

    /// <summary>
    /// The version settings the start gives its own server (settings/get "VersionData"): the video
    /// networks in the order the menu's ADSController lists them. Without them the order stays
    /// null and a video stops at ADSController reading its first entry, the loading overlay up.
    /// </summary>
    public static string VersionSettings()
    {
        var order = ADSController.Instance.advertisingNetworks.Select(network => network.NetworkType).ToList();
        return JsonConvert.SerializeObject(new VersionData { VideoAdsNetworkOrder = order });
    }

    /// <summary>A frame animation that plays once when enabled, then runs its finish callback.</summary>
    static UISpriteAnimation RewardAnimation(GameObject go, EventDelegate finished)
    {
        var animation = go.AddComponent<UISpriteAnimation>();
        animation.loop = false;
        animation.enabled = false;
        if (finished != null) animation.onFinished.Add(finished);
        return animation;
    }
}
