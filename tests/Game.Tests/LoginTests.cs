using System;
using System.Linq;
using TordeLix;
using UnityEngine;
using Xunit;

/// <summary>Login and account from the connect button: each market's register flow, the profile's nickname and logout, the prompts.</summary>
public class LoginTests : GameTest
{
    /// <summary>
    /// These are scene paths used with GameObject.Find and as targets of typed commands. Dialog is
    /// the message label of the shared dialog box, whose text is compared with keys such as
    /// HaveProblem.
    /// </summary>
    const string Panel = "SoccerMenu/login register panel";
    const string Dialog = "dont destroy/UI Root (2)/dialog box/panel/message";
    const string Prompts = "dont destroy/UI Root (2)/prompts panel";

    /// <summary>An install of another market's build: a fresh start with GAME_MARKET naming it.</summary>
    static void UseMarket(MarketName market)
    {
        // Set before Boot.Start so the restarted game starts with this market. GameTest's
        // constructor sets it back to null for the next test.
        Environment.SetEnvironmentVariable("GAME_MARKET", market.ToString());
        Boot.Start();
    }

    static void GoOnline()
    {
        Type("SoccerMenu/SimpleContorller GoOnline");
        // Either page counts as open. With GAME_MARKET unset, the tests click Register on
        // LoginRegisterUI first; the market tests call EnterNumber straight after, on LoginPage.
        WaitFor(() => GameObject.Find(Panel + "/LoginRegisterUI") != null || GameObject.Find(Panel + "/LoginPage") != null);
    }

    static void EnterNumber(string phone)
    {
        // The type command fills the phone input as the user would, and the Register button then
        // submits it.
        Type("type " + Panel + "/LoginPage/phone " + phone);
        Type(Panel + "/LoginPage/Register button OnClick");
    }

    /// <summary>Types the code the server "sent by SMS" to the phone, once the code page is up.</summary>
    void EnterCode(string phone)
    {
        WaitFor(() => GameObject.Find(Panel + "/ActivationPage/code") != null);
        Type("type " + Panel + "/ActivationPage/code " + Server.LastCodeFor(phone));
        Type(Panel + "/ActivationPage/Ok button OnClick");
    }

    void AssertLoggedIn(string phone)
    {
        WaitForMenu();
        // Looks up the server's record through the id the client loaded, so the phone and the
        // Verified flag are checked on the server's side, not only in the client.
        var user = Server.User(PublicManager.Instance.ProfileData.Id);
        Assert.Equal(phone, user.Phone);
        Assert.True(user.Verified);
        // isguest is expected to hold 1 after a phone login as well, the same value SignIn writes
        // for a registered player.
        Assert.Equal(1, PlayerPrefs.GetInt("isguest", 0));
        Assert.True(VelroraKit.Instance.isAuthenticated());
        Assert.True(PublicManager.Instance.IsOnlineUser);
        // A finished login removes the whole login panel, not only its pages.
        Assert.Null(GameObject.Find(Panel));
    }

    [Fact]
    public void BackKeyClosesTheLoginPanel()
    {
        var exceptions = new System.Collections.Generic.List<string>();
        // Only messages logged as exceptions are collected, so an exception thrown while the key
        // closes the panel fails the test instead of passing unseen.
        LogCallback note = (message, stackTrace, type) => { if (type == LogType.Exception) exceptions.Add(message); };
        Application.logMessageReceived += note;
        GoOnline();
        Type("key Escape");
        // One second of game time lets the close run to its end before the panel and the collected
        // exceptions are checked.
        Type("wait 1");
        // Detached before the asserts, so a failing assert does not leave the handler on
        // Application.logMessageReceived for later tests.
        Application.logMessageReceived -= note;
        Assert.Null(GameObject.Find(Panel));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void RegisterWithPhoneAndSmsCodeOnCafeBazaar()
    {
        GoOnline();
        Type(Panel + "/LoginRegisterUI/Register button OnClick");
        EnterNumber("09121234567");
        EnterCode("09121234567");
        AssertLoggedIn("09121234567");
        // The verify call must have reached the server and been answered with 200, and no request
        // body may carry TestPhone.Pass.
        Assert.Contains(Server.Received, r => r.Endpoint == "user/Verify" && r.Status == 200);
        Assert.DoesNotContain(Server.Received, r => r.Body.Contains(TestPhone.Pass));
    }

    [Fact]
    public void MalformedNumberIsRefusedAndNothingIsSent()
    {
        GoOnline();
        Type(Panel + "/LoginRegisterUI/Register button OnClick");
        // A seven-digit number. The test expects the EnterFilled dialog and no loading overlay,
        // which means no request was started.
        EnterNumber("0912123");
        Assert.Equal("EnterFilled", Label(Dialog));
        Assert.Null(GameObject.Find("dont destroy/UI Root (2)/loading"));
        Type("dont destroy/UI Root (2)/dialog box/panel/positive button OnClick");
        // Eleven digits but a different leading pair; this one gets HaveProblem instead.
        EnterNumber("08121234567");
        Assert.Equal("HaveProblem", Label(Dialog));
        // A second of game time gives any late request the chance to arrive before the server's
        // log is checked for user/ or otp/ calls.
        Type("wait 1");
        Assert.DoesNotContain(Server.Received, r => r.Endpoint.StartsWith("user/") || r.Endpoint.StartsWith("otp/"));
    }

    [Fact]
    public void RegisterOnHamrahAvalWithTheOtpTheSmsReaderReceives()
    {
        // Adds the package catalogue entry for this market. The new number is never subscribed to
        // it, so HavePackage stays false at the end.
        Server.AddPackage("{\"Id\":1,\"Title\":\"monthly\",\"SKU\":\"com.fenvevan.leaguebartar\"}");
        UseMarket(MarketName.HamrahAval);
        GoOnline();
        EnterNumber("09127654321");
        WaitFor(() => GameObject.Find(Panel + "/ActivationPage/code") != null);
        // Hands the code to the SMS reader instead of typing it into the field, then confirms with
        // Ok as the user would.
        Type("SoccerMenu/SMSReader MessageReceived " + Server.LastCodeFor("09127654321"));
        Type(Panel + "/ActivationPage/Ok button OnClick");
        AssertLoggedIn("09127654321");
        // This market's confirm request must carry SourceChannel LB, and the endpoint string is
        // matched exactly.
        Assert.Contains(Server.Received, r => r.Endpoint == "otp/confrimcode" && r.Body.Contains("\"SourceChannel\":\"LB\""));
        Assert.False(PublicManager.Instance.HavePackage);
    }

    [Fact]
    public void HamrahAvalSubscribeButtonThroughTheSmsCodeIsRefusedUnpaid()
    {
        Server.AddPackage("{\"Id\":1,\"Title\":\"monthly\",\"SKU\":\"com.fenvevan.leaguebartar\"}");
        UseMarket(MarketName.HamrahAval);
        Server.AddGood(Scenes.Goods());
        GoOnline();
        EnterNumber("09127654321");
        EnterCode("09127654321");
        WaitForMenu();
        Type("SoccerMenu/Subscription button OnClick");
        WaitFor(() => GameObject.Find("dont destroy/UI Root (2)/input box/panel") != null);
        // The same code used at registration is typed into the subscription input box. The test
        // expects it refused with HaveProblem, no package recorded on client or server, and the
        // Subscription button still shown.
        Type("type dont destroy/UI Root (2)/input box/panel/input " + Server.LastCodeFor("09127654321"));
        Type("dont destroy/UI Root (2)/input box/panel/positive button OnClick");
        WaitFor(() => Label(Dialog) == "HaveProblem");
        Assert.False(PublicManager.Instance.HavePackage);
        Assert.False(Server.Users.Single().HavePackage);
        Assert.NotNull(GameObject.Find("SoccerMenu/Subscription button"));
    }

    [Fact]
    public void RegisterOnTorvevanWithAKnownNumberLogsInWithTheResetCode()
    {
        // A known, subscribed account. AddUser creates it on the server and Subscribe ties it to
        // package 1, which is why HavePackage is true at the end.
        Server.AddPackage("{\"Id\":1,\"Title\":\"monthly\",\"SKU\":\"com.fenvevan.jaambartar.subscription\"}");
        int id = Server.AddUser("Guest", "09351234567", out _);
        Server.Subscribe(id, 1);
        UseMarket(MarketName.Torvevan);
        GoOnline();
        EnterNumber("09351234567");
        EnterCode("09351234567");
        AssertLoggedIn("09351234567");
        // The id matches the account made by AddUser, so the login reuses it rather than creating
        // a new one.
        Assert.Equal(id, PublicManager.Instance.ProfileData.Id);
        // The makeready request carrying this GameKey is expected to be refused with 400, yet the
        // login still completes through the code.
        Assert.Contains(Server.Received, r => r.Endpoint == "user/makeready" && r.Body.Contains("\"GameKey\":\"95390680\"") && r.Status == 400);
        Assert.True(PublicManager.Instance.HavePackage);
    }

    [Fact]
    public void RegisterOnHamrahJaamWithAKnownNumberLogsInWithTheResetCode()
    {
        Server.AddPackage("{\"Id\":1,\"Title\":\"monthly\",\"SKU\":\"com.fenvevan.leaguebartar\"}");
        int id = Server.AddUser("Guest", "09361234567", out _);
        Server.Subscribe(id, 1);
        UseMarket(MarketName.HamrahJaam);
        GoOnline();
        EnterNumber("09361234567");
        EnterCode("09361234567");
        AssertLoggedIn("09361234567");
        // Same flow as the test above, but this market's makeready body must carry SourceChannel
        // LBC.
        Assert.Contains(Server.Received, r => r.Endpoint == "user/makeready" && r.Body.Contains("\"SourceChannel\":\"LBC\""));
    }

    [Fact]
    public void NewTorvevanNumberWithoutSubscriptionIsRegisteredButPlaysOffline()
    {
        UseMarket(MarketName.Torvevan);
        GoOnline();
        EnterNumber("09391234567");
        // WaitForMenu would wait for a profile id above zero, which this flow never loads. Instead
        // the wait is for the offline state, the overlay gone and half a second of the level.
        WaitFor(() => !PublicManager.Instance.IsOnlineUser && GameObject.Find("dont destroy/UI Root (2)/loading") == null && Time.timeSinceLevelLoad > 0.5f);
        // Single() also asserts that exactly one account was created.
        Assert.True(Server.Users.Single().Verified);
        Assert.Equal(1, PlayerPrefs.GetInt("isguest", 0));
        // No profile fetch was made, which fits the player staying offline.
        Assert.DoesNotContain(Server.Received, r => r.Endpoint == "user/me");
    }

    [Fact]
    public void ChangeNicknameWhileItIsGuest()
    {
        // The account starts with the nickname Guest, the case the test name refers to.
        int id = SignIn("Guest");
        Type("SoccerMenu/Profile button OnClick");
        Type("SoccerMenu/Profile panel/Nickname button OnClick");
        Type("type dont destroy/UI Root (2)/input box/panel/input Ali");
        Type("dont destroy/UI Root (2)/input box/panel/positive button OnClick");
        // Waits for the server round trip, then checks the new nickname both in the server's
        // record and on the profile panel's label.
        WaitFor(() => Label(Dialog) == "ChangeNickNmaeSuccesfull");
        Assert.Equal("Ali", Server.User(id).Nickname);
        Assert.Equal("Ali", Label("SoccerMenu/Profile panel/name"));
        Type("dont destroy/UI Root (2)/dialog box/panel/positive button OnClick");
        Type("SoccerMenu/Profile panel/Nickname button OnClick");
        // A second attempt is refused at once with OnceChangeNickName, with no server round trip
        // to wait for.
        Assert.Equal("OnceChangeNickName", Label(Dialog));
    }

    [Fact]
    public void LogoutShowsTheLoginPanelAndClearsThePrefs()
    {
        SignIn();
        Type("SoccerMenu/Profile button OnClick");
        Type("SoccerMenu/Profile panel/Logout button OnClick");
        Assert.Equal("LogoutQuestion", Label(Dialog));
        // Confirming LogoutQuestion must bring back the guest option and remove the secret,
        // isguest and Setting prefs keys.
        Type("dont destroy/UI Root (2)/dialog box/panel/positive button OnClick");
        Assert.NotNull(GameObject.Find(Panel + "/LoginRegisterUI/Guest button"));
        Assert.False(PlayerPrefs.HasKey(VelroraKit.PREFS_SECRET_KEY));
        Assert.False(PlayerPrefs.HasKey("isguest"));
        Assert.False(PlayerPrefs.HasKey("Setting"));
    }

    [Fact]
    public void RegisterNagLeadsAGuestToRegisterInPlace()
    {
        PlayAsGuest();
        int id = PublicManager.Instance.ProfileData.Id;
        // ShowRegister is called directly rather than waiting for the timed prompt to come up on
        // its own.
        PromptContorller.Instance.ShowRegister();
        Type(Prompts + "/RegisterPanel/Cancel button OnClick");
        Type("wait 0.5");
        Assert.Null(GameObject.Find(Prompts));
        // Cancelling pushes NextTimePrompRegister past NowTime.
        Assert.True(PublicManager.Instance.setting.NextTimePrompRegister > PublicManager.Instance.NowTime);
        PromptContorller.Instance.ShowRegister();
        Type(Prompts + "/RegisterPanel/Ok button OnClick");
        EnterNumber("09121112233");
        EnterCode("09121112233");
        // This path shows RegisterSuccesful after the code, and that dialog is dismissed before
        // the login is checked.
        WaitFor(() => Label(Dialog) == "RegisterSuccesful");
        Type("dont destroy/UI Root (2)/dialog box/panel/positive button OnClick");
        AssertLoggedIn("09121112233");
        // The id is unchanged and the server's Guest flag is cleared: the guest account itself is
        // registered, not replaced by a new one.
        Assert.Equal(id, PublicManager.Instance.ProfileData.Id);
        Assert.False(Server.User(id).Guest);
        Assert.DoesNotContain(Server.Received, r => r.Body.Contains(TestPhone.Pass));
    }

    [Fact]
    public void NoInternetOffersRetryThatLogsInOnceTheServerIsBack()
    {
        // With the server down the guest login cannot get through, which brings up
        // NoInternetPanel.
        Server.Stop();
        GoOnline();
        Type(Panel + "/LoginRegisterUI/Guest button OnClick");
        WaitFor(() => GameObject.Find(Prompts + "/NoInternetPanel") != null);
        Server.Start();
        // GAME_SERVER is set from Server.Url again after the restart, so the retry goes to the
        // address the server now listens on.
        Environment.SetEnvironmentVariable("GAME_SERVER", Server.Url);
        Type(Prompts + "/NoInternetPanel/Retry button OnClick");
        WaitForMenu();
        // Exactly one account exists and it is a guest, made by the retry.
        Assert.True(Server.Users.Single().Guest);
        Assert.Null(GameObject.Find(Prompts + "/NoInternetPanel"));
    }
}
