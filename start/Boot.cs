// The start's boot: starts the backend stand-in unless GAME_SERVER names a server (and gives it the game's goods catalogue, the market's subscription package, a new player's defaults, the version settings and the minimum build GAME_MIN_BUILD names), registers the scenes Unity would read from its asset files and the room plugins of the online matches, then loads "Merged" and creates the market GAME_MARKET names, as a market's build does first.
using System;
using Newtonsoft.Json;
using Server;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>What the program does when it starts; the tests boot through it too.</summary>
public static class Boot
{
    /// <summary>The backend stand-in this process started, if GAME_SERVER did not name one.</summary>
    public static GameServer Server { get; private set; }

    /// <summary>
    /// Clears the engine and the game's process-wide state, registers the scenes and loads
    /// "Merged", creates the market GAME_MARKET names (a MarketName), and runs the first frame.
    /// </summary>
    public static void Start()
    {
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER")))
        {
            Server = new GameServer().Start();
            Environment.SetEnvironmentVariable("GAME_SERVER", Server.Url);
        }
        PlayerLoop.Reset();
        FreshStatics();
        Scenes.RegisterRoomPlugins(() => GameServer.At(Environment.GetEnvironmentVariable("GAME_SERVER")));
        SceneManager.Register("Merged", Scenes.BuildMerged);
        SceneManager.Register("Start", Scenes.BuildMerged);
        SceneManager.Register("Tutorial", Scenes.BuildTutorial);
        SceneManager.Register("TestSdk", Scenes.BuildTestSdk);
        SceneManager.Register("PhotonReporter", Scenes.BuildPhotonReporter);
        SceneManager.Register("Exporters", Scenes.BuildExporters);
        SceneManager.Register("Demos", Scenes.BuildDemos);
        SceneManager.Register("SDKSetupSampleScene", Scenes.BuildSDKSetupSample);
        SceneManager.Register("BannerSampleScene", Scenes.BuildBannerSample);
        SceneManager.Register("InterstitialSampleScene", Scenes.BuildInterstitialSample);
        SceneManager.Register("RewardedVideoSampleScene", Scenes.BuildRewardedVideoSample);
        PlayerLoop.LoadSceneNow("Merged");
        var market = Environment.GetEnvironmentVariable("GAME_MARKET");
        if (!string.IsNullOrEmpty(market)) Market.CreateMarket((MarketName)Enum.Parse(typeof(MarketName), market, true), true);
        if (Server != null)
        {
            Server.AddGood(Scenes.Goods());
            var subscription = PublicManager.Instance.SubscriptionData[0];
            Server.AddPackage(JsonConvert.SerializeObject(new { Id = 1, Title = subscription.name, SKU = subscription.economy.goodKey }));
            foreach (var parameter in Scenes.NewPlayerParameters()) Server.SetParameterDefault(parameter.Key, parameter.Value);
            foreach (var flag in Scenes.TutorialFlags()) Server.SetParameterDefault(flag.Key, flag.Value);
            Server.SetSetting("VersionData", Scenes.VersionSettings());
            Server.MinimumBuild = Environment.GetEnvironmentVariable("GAME_MIN_BUILD");
        }
        PlayerLoop.RunFrames(1);
    }

    /// <summary>
    /// The game's statics as a fresh process has them: the market is picked again from
    /// PlayerPrefs, and the menu's once-a-run flags start over.
    /// </summary>
    static void FreshStatics()
    {
        Market.mymarket = null;
        NewsController.isNewsLoaded = NewsController.newsPanelShowed = NewsController.isTrying = false;
        SimpleContorller.afterTutorialDone = SimpleContorller.textTutorialDone = false;
        TextOnlyTutorial.CurrenTextesTutorial = default(TextOnlyTutorial.TextesTutorial);
        SubscriptionTutorialManager.isSeen = false;
        MainMenuHUDContoroller.FirstRun = false;
    }
}
