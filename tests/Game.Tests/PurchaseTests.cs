/*
 * Drives purchases through simulated UI events and checks both the labels shown and what the
 * scripted server stored. Restart boots the game again and goes online, and Answer presses the
 * dialog's positive or negative button; the tests chain these in the order the dialogs appear.
 * InAppStore.PayNext makes the next store purchase succeed, while a purchase made without it ends
 * as Cancelled. Server balances, parameters and packages are set before each UI action and read
 * back afterwards.
 */
using System;
using System.Linq;
using Billing;
using TordeLix;
using UnityEngine;
using Xunit;

/// <summary>Purchases: the bank's store packs, the balance check, the hourly gift, the subscription.</summary>
public class PurchaseTests : GameTest
{
    /// <summary>
    /// The path ends with a slash, so callers append message or a button name straight onto it.
    /// </summary>
    const string Dialog = "dont destroy/UI Root (2)/dialog box/panel/";
    const string CoinPack = "SoccerMenu/Bank Panel/Panel/scroll/pages/Money/grid/Money item(Clone)";
    const string Coins = "SoccerMenu/MainMenuHUD/MoneyPanelLabel";

    /// <summary>The game starts again and the player goes online.</summary>
    static void Restart()
    {
        Boot.Start();
        Type("SoccerMenu/SimpleContorller GoOnline");
        WaitForMenu();
    }

    static void Answer(bool yes)
    {
        // Only the button's name differs between yes and no.
        Type(Dialog + (yes ? "positive" : "negative") + " button OnClick");
    }

    [Fact]
    public void BankCoinPackAddsItsCoinsOnlyWhenTheStorePaid()
    {
        int id = SignIn();
        Server.SetBalance(id, "coin", 1000);
        Server.AddGood(Scenes.Goods());
        Type("SoccerMenu/Bank money button OnClick");
        Type(CoinPack + " Buy");
        // The store has not been told to pay, so this first purchase is cancelled and no good/buy
        // request is sent.
        Answer(true);
        Type("wait 0.5");
        Assert.Equal("Cancelled", Label(Dialog + "message"));
        Assert.DoesNotContain(Server.Received, r => r.Endpoint == "good/buy");
        Answer(true);

        // Only the next purchase is paid.
        InAppStore.PayNext(Server);
        Type(CoinPack + " Buy");
        Answer(true);
        WaitFor(() => Label(Dialog + "message") == "SuccessBuy");
        Type("wait 2");
        // 6150 is the starting 1000 plus the pack's coins, and the label and the server balance
        // must both show it.
        Assert.Equal("6150", Label(Coins));
        Assert.Equal(6150, Server.User(id).Balances["coin"]);
        // Exactly one in-app log is kept, and it must name the pack's product id.
        Assert.Contains("coinpack0000v00", Server.InAppLogs.Single());
    }

    [Fact]
    public void CoinGoodBeyondTheBalanceIsRefusedBeforeAnythingIsSent()
    {
        SignIn();
        TeamsList.Intialize();
        // The first team priced in coins above zero is picked, and the local coins are set one
        // short of its price.
        var team = TeamsList.Teams.First(t => t.economy.sourceType == EconomyType.Coin && t.economy.price > 0).economy;
        PublicManager.Instance.Sources.Coin = team.price - 1;
        // The request count is taken here so the test can show that the refusal sends nothing.
        int sent = Server.Received.Count;
        PurchaseController.Instance.BuyItem(team, -1, null, null, EconomyMessageBoxType.Purchase, null);
        Type("wait 1");
        Assert.Equal("NotEnoughFund", Label(Dialog + "message"));
        Assert.Equal(sent, Server.Received.Count);
        Answer(false);

        // A balance equal to the price is enough, and the question dialog shows without waiting on
        // the server.
        PublicManager.Instance.Sources.Coin = team.price;
        PurchaseController.Instance.BuyItem(team, -1, null, null, EconomyMessageBoxType.Purchase, null);
        Assert.Equal("BuyQuestion", Label(Dialog + "message"));
    }

    [Fact]
    public void HourlyGiftAfterAnHourAddsItsCoinsAndTheNextWaitsAnotherHour()
    {
        int id = SignIn();
        // Both flags are set true, the values the tutorial tests expect once the tutorial and its
        // hints are done.
        Server.SetParameter(id, "ITD", "true");
        Server.SetParameter(id, "ITTD", "true");
        // The last claim was 3590 s ago, so the gift is due in 10 s: the counter shows 1' and a 12
        // s wait passes the hour.
        Server.SetParameter(id, "LTC", (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 3590).ToString());
        Restart();
        Server.AddGood(Scenes.Goods());
        Assert.Equal("1'", Label("SoccerMenu/SimpleContorller/GiftCounterLable"));
        Type("wait 12");
        Assert.NotNull(GameObject.Find("SoccerMenu/SimpleContorller/GiftFlayerObject"));

        Type("SoccerMenu/SimpleContorller/Gift OnClick");
        WaitFor(() => PublicManager.Instance.Sources.Coin == 300);
        // The claim resets LTC to the current time locally, and the server must store the same
        // value as a string.
        long claimed = PublicManager.Instance.Parameters2.LastTimeChecked.LocalValue;
        Assert.InRange(PublicManager.Instance.NowTime - claimed, 0, 1);
        Assert.Equal(claimed.ToString(), Server.User(id).Parameters["LTC"]);
        Type("wait 2");
        Assert.Null(GameObject.Find("SoccerMenu/SimpleContorller/GiftFlayerObject"));
        // The next gift is a full hour away.
        Assert.Equal("60'", Label("SoccerMenu/SimpleContorller/GiftCounterLable"));
    }

    [Fact]
    public void TorvevanSubscriptionAnsweredUnpaidAtGoingOnlineLeavesThePlayerUnsubscribed()
    {
        Server.AddPackage("{'Id':1,'Title':'Monthly','SKU':'com.fenvevan.jaambartar.subscription'}");
        // The user already exists, and its token is stored encrypted in prefs together with the
        // guest flag and market before boot reads them.
        int id = Server.AddUser("player", "09121234567", out string token);
        PlayerPrefs.SetString(VelroraKit.PREFS_SECRET_KEY, AES.Encrypt(token));
        PlayerPrefs.SetInt("isguest", 1);
        PlayerPrefs.SetInt("market", (int)MarketName.Torvevan);
        Boot.Start();
        Type("SoccerMenu/SimpleContorller GoOnline");
        // No payment was set up, so the subscription asked for while going online is cancelled.
        WaitFor(() => Label(Dialog + "message") == "Cancelled");
        Type("wait 1");
        Assert.False(PublicManager.Instance.IsOnlineUser);
        Assert.False(PublicManager.Instance.HavePackage);
        Assert.False(Server.User(id).HavePackage);
        Assert.NotNull(GameObject.Find("SoccerMenu/Subscription button"));
        // The cancelled payment is never sent for verification.
        Assert.DoesNotContain(Server.Received, r => r.Endpoint == "subscribepackage/joinverify");
    }

    [Fact]
    public void TorvevanSubscriptionPaidAtGoingOnlineIsHeldUntilUnsubscribed()
    {
        Server.AddPackage("{'Id':1,'Title':'Monthly','SKU':'com.fenvevan.jaambartar.subscription'}");
        PlayerPrefs.SetInt("market", (int)MarketName.Torvevan);
        // The payment is set up before signing in, so the subscription asked for while going
        // online is paid.
        InAppStore.PayNext(Server);
        int id = SignIn();
        Assert.True(PublicManager.Instance.HavePackage);
        Assert.True(Server.User(id).HavePackage);
        Assert.Null(GameObject.Find("SoccerMenu/Subscription button"));

        Type("SoccerMenu/Profile button OnClick");
        Type("SoccerMenu/Profile panel/Unsubscribe button OnClick");
        Assert.Equal("UnsubQuestion", Label(Dialog + "message"));
        Answer(true);
        WaitFor(() => Label(Dialog + "message") == "UnSubscriptionSuccesfulPrompt");
        Assert.False(Server.User(id).HavePackage);
    }
}
