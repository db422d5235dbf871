/*
 * Drives the game's ad features end to end through typed commands and checks the outcome in
 * labels, scene objects and the engine log. Each test sets server data, signs in or loads a scene,
 * triggers a button, then waits on a label or searches the captured log lines. The static log is
 * filled by one handler for the whole class and emptied in the constructor, so each test sees only
 * the messages written since it began.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Ads: rewarded videos through the networks in the server's order, the stadium boards, the Appmediation samples.</summary>
public class AdsTests : GameTest
{
    const string Dialog = "dont destroy/UI Root (2)/dialog box/panel/";
    const string Video = "SoccerMenu/VideoAds button";
    const string Coins = "SoccerMenu/MainMenuHUD/MoneyPanelLabel", Medals = "SoccerMenu/MainMenuHUD/MedalPanelLabel";

    /// <summary>The engine's log since the test began (the ad services and the samples write there).</summary>
    static readonly List<string> log = new List<string>();

    /// <summary>
    /// The handler is attached once, in the static constructor; attaching it per instance would add
    /// another handler for every test and log each message several times.
    /// </summary>
    static AdsTests()
    {
        Application.logMessageReceived += (message, stackTrace, type) => log.Add(message);
    }

    public AdsTests()
    {
        // xUnit builds a new instance for every test, so clearing here drops the messages left by
        // earlier tests.
        log.Clear();
    }

    /// <summary>A player online with the server's order of video networks and the goods the videos pay.</summary>
    void SignInWithOrder(string order)
    {
        // The order is spliced in as a JSON array literal, so callers pass it already bracketed
        // and quoted, e.g. "['Unity','Tapsell','Tapligh']".
        Server.SetSetting("VersionData", "{'VideoAdsNetworkOrder':" + order + "}");
        SignIn();
        Server.AddGood(Scenes.Goods());
    }

    [Fact]
    public void RewardedVideoPaysCoinsThenMedalsThroughTheFirstNetworkInTheOrder()
    {
        SignInWithOrder("['Unity','Tapsell','Tapligh']");
        Type(Video + " OnClick");
        // The first video pays 300 coins and no medals; the log shows Unity Ads, first in the
        // order, served it and Tapsell was never asked.
        WaitFor(() => Label(Coins) == "300");
        Assert.Contains(log, l => l.StartsWith("Unity Ads: showing placement rewardedVideo"));
        Assert.DoesNotContain(log, l => l.StartsWith("Tapsell: showing"));
        Assert.Equal("0", Label(Medals));

        // A second of game time passes before the second video, which pays 2 medals and leaves the
        // coins at 300.
        Type("wait 1");
        Type(Video + " OnClick");
        WaitFor(() => Label(Medals) == "2");
        Assert.Equal("300", Label(Coins));
    }

    [Fact]
    public void NetworkWithoutAnAdPassesToTheNextAndNoneLeftTellsThePlayer()
    {
        SignInWithOrder("['Tapsell','Tapligh','Unity']");
        // With Tapsell named in the variable, the request falls through to Tapligh, next in the
        // order, which pays the 300 coins.
        Environment.SetEnvironmentVariable("GAME_ADS_NO_FILL", "Tapsell");
        Type(Video + " OnClick");
        WaitFor(() => Label(Coins) == "300");
        Assert.Contains(log, l => l.StartsWith("ShowAdvertising Network :Tapligh"));
        Assert.DoesNotContain(log, l => l.StartsWith("Tapsell: showing"));

        // Once all three networks are named, none is left: the player gets the NoViedoAds dialog,
        // and dismissing it clears the loading overlay and pays no medals.
        Environment.SetEnvironmentVariable("GAME_ADS_NO_FILL", "Tapsell,Tapligh,Unity");
        Type("wait 1");
        Type(Video + " OnClick");
        WaitFor(() => Label(Dialog + "message") == "NoViedoAds");
        Type(Dialog + "positive button OnClick");
        Assert.Null(GameObject.Find("dont destroy/UI Root (2)/loading"));
        Assert.Equal("0", Label(Medals));
    }

    [Fact]
    public void StadiumBoardsShowTheMatchsImagesAndLinkAtKickOff()
    {
        string image = Convert.ToBase64String(new Texture2D(92, 41).EncodeToPNG()), wide = Convert.ToBase64String(new Texture2D(184, 41).EncodeToPNG());
        // Trace of the boards: AdsId [1,0,0,1] indexes AdsRowData, so boards 0 to 3 get the 184-,
        // 92-, 92- and 184-wide images the widths assertion checks; match id 2 is listed in
        // MatchId, so this entry applies.
        Server.SetSetting("ADSData", "{'version':1,'AdsRowData':['" + image + "','" + wide + "'],'AdsInMatch':[{'MatchId':[1,2],'AdsId':[1,0,0,1],'AdsUrl':'example.com'}]}");
        SignIn();
        // The one-by-one match that matchmaking found, handed over as MatchmakingController does.
        PublicManager.Instance.matchType = MatchType.OneByOne;
        PublicManager.Instance.matchData = new MatchData { id = 2, GoalsToWin = 2 };
        PublicManager.Instance.StartMatch();
        Type("wait 0.1");
        Assert.Equal("example.com", GameObject.Find("SoccerField/Ads/url left").GetComponent<TextMesh>().text);
        Assert.Equal("example.com", GameObject.Find("SoccerField/Ads/url right").GetComponent<TextMesh>().text);
        var widths = Enumerable.Range(0, 4).Select(i => GameObject.Find("SoccerField/Ads/board" + i).GetComponent<SpriteRenderer>().sprite.texture.width);
        Assert.Equal(new[] { 184, 92, 92, 184 }, widths);
    }

    [Fact]
    public void AppmediationSamplesButtonsReachTheSdkAndItsAnswersReachTheScripts()
    {
        // Each sample scene is reached with SceneChange and a short wait before the next command
        // targets its Canvas; the status label and the log carry the SDK's answers back.
        SceneManager.LoadScene("SDKSetupSampleScene");
        Type("wait 0.1");
        Type("Canvas StartInitializing");
        Assert.Contains(log, l => l == "Appmediation: initialized with app key YOUR_APP_KEY");

        Type("Canvas SceneChange 2");
        Type("wait 0.1");
        Type("Canvas LoadBanner");
        WaitFor(() => Status() == "Banner loaded.");
        Type("Canvas ShowBanner");
        WaitFor(() => Status() == "Banner shown.");
        Type("Canvas HideBanner");
        Type("Canvas DestroyBanner");
        Assert.Contains(log, l => l == "Appmediation: banner hidden");
        Assert.Equal("Banner is destroyed.", Status());

        Type("Canvas SceneChange 3");
        Type("wait 0.1");
        Type("Canvas LoadInterstitial");
        WaitFor(() => Status() == "Interstitial loaded.");
        Type("Canvas ShowInterstitial");
        WaitFor(() => Status() == "Interstitial closed.");
        Assert.Contains(log, l => l == "<AM> Status update: 'Interstitial shown.'");

        Type("Canvas SceneChange 4");
        Type("wait 0.1");
        Type("Canvas LoadRewarded");
        WaitFor(() => Status() == "Rewarded loaded.");
        Type("Canvas ShowRewarded");
        WaitFor(() => Status() == "Rewarded closed.");
        Assert.Contains(log, l => l.StartsWith("<AM> Status update: 'Rewarded completed."));
    }

    static string Status()
    {
        return GameObject.Find("Canvas/Status Label").GetComponent<Text>().text;
    }
}
