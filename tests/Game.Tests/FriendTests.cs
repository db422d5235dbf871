/*
 * Exercises the friend panel with several registered players. The signed-in client is driven
 * through the UI, and the other players act from simulated phones. Player creates each user and
 * keeps its token in tokens, which SignInAs and FromPhone later read, so a player must be made
 * with Player before either is used for them. FromPhone posts straight to the server API under
 * that player's token, while PhotonPhone gives them a Photon client so they count as online and
 * can create or join rooms. Challenge puts these together into the setup shared by the
 * friendly-match invitation scenarios.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TordeLix;
using UnityEngine;
using Xunit;

/// <summary>Friends from the friend button: finding and adding, requests, the block list, online status, friendly matches, invitations.</summary>
public class FriendTests : GameTest
{
    const string Panel = "SoccerMenu/Friend panel";
    const string AddRow = Panel + "/Add friend/Table/Add friend row(Clone)";
    const string FriendRow = Panel + "/Friends/Table/Friend row(Clone)";
    const string Dialog = "dont destroy/UI Root (2)/dialog box/panel";
    const string Prompts = "dont destroy/UI Root (2)/prompts panel";
    const string Timer = "SoccerMenu/MatchMaking/Friend timer";

    /// <summary>
    /// Filled only by Player; SignInAs and FromPhone throw for any id not created through it.
    /// </summary>
    readonly Dictionary<int, string> tokens = new Dictionary<int, string>();

    /// <summary>A registered player the server knows: on their own phone until this device signs in as them.</summary>
    int Player(string nickname, string phone)
    {
        int id = Server.AddUser(nickname, phone, out string token);
        tokens[id] = token;
        return id;
    }

    string Username(int id) { return Server.User(id).Username; }

    /// <summary>Signs this device in as the player, as SignIn does with a new one.</summary>
    void SignInAs(int id)
    {
        // The client signs in from the encrypted token stored under this key, so switching the
        // stored token switches the player on the next boot.
        PlayerPrefs.SetString(VelroraKit.PREFS_SECRET_KEY, AES.Encrypt(tokens[id]));
        PlayerPrefs.SetInt("isguest", 1);
        Boot.Start();
        Type("SoccerMenu/SimpleContorller GoOnline");
        WaitForMenu();
    }

    static void OpenFriends()
    {
        Type("SoccerMenu/Friend button OnClick");
        Type("wait 1");
    }

    /// <summary>What the player's own phone sends the server (their token, their device); answers the reply's status.</summary>
    int FromPhone(int id, string endpoint, object body)
    {
        // Posts the body as JSON with the player's token and a per-player DeviceId, then blocks on
        // the reply. The returned number is the "status" field of the JSON body, not the HTTP
        // status code.
        using (var http = new HttpClient())
        {
            var request = new HttpRequestMessage(HttpMethod.Post, Server.Url + "/api/standalone/" + endpoint);
            request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            request.Headers.Add("SecretKey", tokens[id]);
            request.Headers.Add("DeviceId", "phone of " + id);
            return (int)JObject.Parse(http.Send(request).Content.ReadAsStringAsync().Result)["status"];
        }
    }

    void Befriend(int asker, int answerer)
    {
        // The answerer accepts with State 1, naming the asker by SubUserId, so both are friends
        // before the client ever signs in.
        FromPhone(asker, "friend/request", new { Username = Username(answerer) });
        FromPhone(answerer, "friend/ChangeState", new { SubUserId = asker, State = 1 });
    }

    /// <summary>The player's phone, connected to Photon.</summary>
    static CloudClient PhotonPhone(int id)
    {
        // Waits until connected, so the player counts as online when the friend list is read.
        var phone = PhotonCloud.CreateClient(id.ToString());
        phone.Connect("v4.0");
        WaitFor(() => phone.IsConnectedAndReady);
        return phone;
    }

    static Transform[] Rows(string page)
    {
        // Takes every child of the page's table, active or not.
        return GameObject.Find(Panel + "/" + page + "/Table").transform.Cast<Transform>().ToArray();
    }

    static string[] Names(string page)
    {
        return Rows(page).Select(row => row.Find("name").GetComponent<UILabel>().text).ToArray();
    }

    static void Search(string text)
    {
        // Always switches to the Add tab first, so it can be called from any tab; the search field
        // is filled through Type's "type" command.
        Type(Panel + "/Add tab OnClick");
        Type("type " + Panel + "/Add friend/search " + text);
        Type(Panel + "/Add friend/Find button OnClick");
        Type("wait 1");
    }

    static void OpenTab(string tab)
    {
        Type(Panel + "/" + tab + " tab OnClick");
        Type("wait 1");
    }

    /// <summary>
    /// The first send notifies Bob with TypeId 1 and Ali's username. The second send gets status
    /// 500 from the server, yet the label stays FriReqSent and no dialog opens.
    /// </summary>
    [Fact]
    public void FindAndAddAFriendAndSendingAgainIsTakenAsAlreadySent()
    {
        int bob = Player("Bob", "09120000002");
        int ali = Player("Ali", "09120000001");
        SignInAs(ali);
        OpenFriends();
        Search("bo");
        Assert.Equal(new[] { Username(bob) }, Names("Add friend"));
        Type(AddRow + " AddFriendClick");
        WaitFor(() => Label(AddRow + "/Add button/label") == "FriReqSent");
        Assert.Contains(Server.Notifications, n => n.ToUserId == bob && n.TypeId == 1 && n.Data.Contains(Username(ali)));
        Type(AddRow + " AddFriendClick");
        WaitFor(() => Server.Received.Count(r => r.Endpoint == "friend/request") == 2);
        Type("wait 1");
        Assert.Equal(500, Server.Received.Last(r => r.Endpoint == "friend/request").Status);
        Assert.Equal("FriReqSent", Label(AddRow + "/Add button/label"));
        Assert.Null(GameObject.Find(Dialog));
    }

    /// <summary>
    /// Both players share this device, each switching in with SignInAs. Deleting on Ali's side also
    /// empties Bob's friend list on the server.
    /// </summary>
    [Fact]
    public void TheOtherPlayerAcceptsBothListsShowEachOtherUntilUnfriended()
    {
        int bob = Player("Bob", "09120000002");
        int ali = Player("Ali", "09120000001");
        SignInAs(ali);
        OpenFriends();
        Search(Username(bob));
        Type(AddRow + "/Add button OnClick");
        OpenTab("Sent");
        Assert.Equal(new[] { Username(bob) }, Names("Sent"));

        SignInAs(bob);
        OpenFriends();
        OpenTab("Requests");
        Assert.Equal(new[] { Username(ali) }, Names("Requests"));
        Type(Panel + "/Requests/Table/Request row(Clone)/Accept button OnClick");
        WaitFor(() => Rows("Requests").Length == 0);
        OpenTab("Friends");
        Assert.Equal(new[] { Username(ali) }, Names("Friends"));

        SignInAs(ali);
        OpenFriends();
        Assert.Equal(new[] { Username(bob) }, Names("Friends"));
        Type(FriendRow + "/Delete button OnClick");
        Assert.Equal("DelFriendQuestion", Label(Dialog + "/message"));
        Type(Dialog + "/positive button OnClick");
        WaitFor(() => Rows("Friends").Length == 0);
        Assert.Empty(Server.User(bob).Friends);
    }

    /// <summary>
    /// Ali's request came first, and the Deny click lands on Ali's row, as the later replies show.
    /// Ali can ask again (200), while the blocked Cid gets 403 until unblocked.
    /// </summary>
    [Fact]
    public void DenyDropsTheRequestAndBlockKeepsTheAskerOutUntilUnblocked()
    {
        int bob = Player("Bob", "09120000002");
        int ali = Player("Ali", "09120000001");
        int cid = Player("Cid", "09120000003");
        FromPhone(ali, "friend/request", new { Username = Username(bob) });
        FromPhone(cid, "friend/request", new { Username = Username(bob) });
        SignInAs(bob);
        OpenFriends();
        OpenTab("Requests");
        Assert.Equal(new[] { Username(ali), Username(cid) }, Names("Requests"));
        Type(Panel + "/Requests/Table/Request row(Clone)/Deny button OnClick");
        WaitFor(() => Rows("Requests").Length == 1);
        Type(Panel + "/Requests/Table/Request row(Clone)/Block button OnClick");
        WaitFor(() => Rows("Requests").Length == 0);
        OpenTab("Black list");
        Assert.Equal(new[] { Username(cid) }, Names("Black list"));
        Assert.Equal(200, FromPhone(ali, "friend/request", new { Username = Username(bob) }));
        Assert.Equal(403, FromPhone(cid, "friend/request", new { Username = Username(bob) }));

        Type(Panel + "/Black list/Table/Blocked row(Clone)/Unblock button OnClick");
        WaitFor(() => Rows("Black list").Length == 0);
        Assert.Equal(200, FromPhone(cid, "friend/request", new { Username = Username(bob) }));
    }

    /// <summary>
    /// The news panel that opens after sign-in is closed first. The pushed request then shows in
    /// its own pop-up with exactly one row, and the showFriendRequest flag is already cleared.
    /// Accepting there closes the pop-up and makes Bob Ali's friend on the server.
    /// </summary>
    [Fact]
    public void ARequestThatArrivesByPushPopsUpAndIsAcceptedThere()
    {
        int bob = Player("Bob", "09120000002");
        int ali = Player("Ali", "09120000001");
        SignInAs(ali);
        Type("wait 2");
        Type(Prompts + "/NewsPanel/Close button OnClick");
        FromPhone(bob, "friend/request", new { Username = Username(ali) });
        const string PopUp = Prompts + "/FriendRequestPanel";
        WaitFor(() => GameObject.Find(PopUp + "/scroll/Table/Request row(Clone)") != null);
        Type("wait 1");
        Assert.Single(GameObject.Find(PopUp + "/scroll/Table").transform.Cast<Transform>());
        Assert.Equal(Username(bob), Label(PopUp + "/scroll/Table/Request row(Clone)/name"));
        Assert.False(PublicManager.Instance.showFriendRequest);
        Type(PopUp + "/scroll/Table/Request row(Clone)/Accept button OnClick");
        WaitFor(() => GameObject.Find(PopUp) == null);
        Assert.Equal(new List<int> { bob }, Server.User(ali).Friends);
    }

    /// <summary>
    /// Bob was befriended first and his phone is on Photon, so row 0 offers an enabled match
    /// button. Cid has no Photon client, so row 1 is offline and disabled. Once Bob's phone sits in
    /// a room he reads as offline again after the panel is reopened.
    /// </summary>
    [Fact]
    public void FriendsShowOnlineWhileTheirPhoneIsConnectedAndNotInARoom()
    {
        int ali = Player("Ali", "09120000001");
        int bob = Player("Bob", "09120000002");
        int cid = Player("Cid", "09120000003");
        Befriend(bob, ali);
        Befriend(cid, ali);
        SignInAs(ali);
        var bobsPhone = PhotonPhone(bob);
        OpenFriends();
        var rows = Rows("Friends");
        Assert.Equal("FriMatch", rows[0].Find("Challenge button/label").GetComponent<UILabel>().text);
        Assert.True(rows[0].Find("Challenge button").GetComponent<UIButton>().isEnabled);
        Assert.Equal("FriOffline", rows[1].Find("Challenge button/label").GetComponent<UILabel>().text);
        Assert.False(rows[1].Find("Challenge button").GetComponent<UIButton>().isEnabled);

        bobsPhone.CreateRoom("a match", new RoomOptions { MaxPlayers = 2 }, null, 0);
        WaitFor(() => bobsPhone.InRoom);
        Type(Panel + "/Back button/back OnClick");
        OpenFriends();
        Assert.Equal("FriOffline", Rows("Friends")[0].Find("Challenge button/label").GetComponent<UILabel>().text);
    }

    /// <summary>
    /// Bob's phone is on Photon (and can take pushes); Ali, past the tutorial (the match rows show only
    /// then) and signed in here, challenges him to the first match the friend match panel offers.
    /// Returns Bob's phone.
    /// </summary>
    CloudClient Challenge(int ali, int bob, bool bobTakesPushes = true)
    {
        // Sets ITD to true by default for every player before sign-in. Without bobTakesPushes, Bob
        // has no FCM id, which is what the no-push scenario relies on.
        Server.SetParameterDefault(ParameterNameEnum.ITD.ToString(), "true");
        if (bobTakesPushes) FromPhone(bob, "pushnotification/UpdateUserFcmId", new { FcmId = "bob's token" });
        Befriend(bob, ali);
        SignInAs(ali);
        var bobsPhone = PhotonPhone(bob);
        OpenFriends();
        Type(FriendRow + "/Challenge button OnClick");
        Type(Panel + "/Friend match panel/scroll/grid/Match row(Clone)/Play button OnClick");
        Type("wait 1");
        return bobsPhone;
    }

    /// <summary>
    /// Returns null when no room has the name.
    /// </summary>
    static CloudRoom Room(string name) { return PhotonCloud.Rooms.SingleOrDefault(r => r.Name == name); }

    /// <summary>
    /// The invitation is the only TypeId 0 notification; its data names Ali and match 0. The room,
    /// named friendly_&lt;ali&gt;_&lt;bob&gt;, is hidden. The friend panel gives way to the waiting
    /// timer, which still reads between 1 and 28 after 2 s. Bob joins by name, and the client is in
    /// that same room with both users.
    /// </summary>
    [Fact]
    public void AChallengeOpensAHiddenRoomAndInvitesTheFriendWhoJoinsIt()
    {
        int ali = Player("Ali", "09120000001");
        int bob = Player("Bob", "09120000002");
        var bobsPhone = Challenge(ali, bob);
        var invitation = Server.Notifications.Single(n => n.TypeId == 0);
        Assert.Equal(bob, invitation.ToUserId);
        var message = JObject.Parse(invitation.Data);
        Assert.Equal(ali, (int)message["UserId"]);
        Assert.Equal(0, (int)message["matchId"]);
        var room = Room("friendly_" + ali + "_" + bob);
        Assert.False(room.IsVisible);
        Assert.NotNull(GameObject.Find(Timer));
        Assert.Null(GameObject.Find(Panel));
        Type("wait 2");
        Assert.InRange(int.Parse(Label(Timer + "/time")), 1, 28);

        bobsPhone.JoinRoom(room.Name);
        WaitFor(() => bobsPhone.InRoom);
        Assert.Equal(new[] { ali.ToString(), bob.ToString() }, room.Actors.Select(a => a.UserId).OrderBy(id => id).ToArray());
        Assert.Equal(room.Name, PhotonNetwork.room.Name);
    }

    /// <summary>
    /// Bob sends a push whose data is 1, which the inviter takes as a rejection: FriRejMsg shows,
    /// the timer closes and the room is left.
    /// </summary>
    [Fact]
    public void TheFriendRejectingTheInvitationTellsTheInviter()
    {
        int ali = Player("Ali", "09120000001");
        int bob = Player("Bob", "09120000002");
        Challenge(ali, bob);
        FromPhone(bob, "pushnotification/Send", new { ReciverUserId = ali, FcmModel = new { notification = new { Title = "FriNotTitle", Body = "FriNotBody" }, data = 1 } });
        WaitFor(() => Label(Dialog + "/message") == "FriRejMsg");
        Assert.Null(GameObject.Find(Timer));
        Type("wait 1");
        Assert.False(PhotonNetwork.inRoom);
    }

    /// <summary>
    /// After the cancel the timer and room are gone and no dialog shows. Still only one TypeId 0
    /// notification exists, so cancelling sends nothing to Bob.
    /// </summary>
    [Fact]
    public void CancellingWithdrawsTheInvitationSilently()
    {
        int ali = Player("Ali", "09120000001");
        int bob = Player("Bob", "09120000002");
        Challenge(ali, bob);
        Type(Timer + "/Cancel button OnClick");
        Type("wait 1");
        Assert.Null(GameObject.Find(Timer));
        Assert.Null(GameObject.Find(Dialog));
        Assert.False(PhotonNetwork.inRoom);
        Assert.Single(Server.Notifications, n => n.TypeId == 0);
    }

    /// <summary>
    /// Roles reversed: Ali's phone owns the hidden room, named as FriendMatchHandler.RoomName gives
    /// it, and pushes the invitation to Bob on this device. The dialog joins the notification title
    /// with a line built from matchId 2. No sends Ali a notification whose data is "1", the same
    /// value a rejection carries, and joins nothing. Yes joins Ali's room as a FriendlyMatch and
    /// calls pushnotification/ChangeState.
    /// </summary>
    [Fact]
    public void AnInvitationShowsOnTheFriendsPhoneWhereNoAnswersTheInviterAndYesJoinsTheRoom()
    {
        int ali = Player("Ali", "09120000001");
        int bob = Player("Bob", "09120000002");
        Befriend(ali, bob);
        FromPhone(ali, "pushnotification/UpdateUserFcmId", new { FcmId = "ali's token" });
        Server.SetBalance(bob, "coin", 200);
        SignInAs(bob);
        var alisPhone = PhotonPhone(ali);
        string name = FriendMatchHandler.RoomName(ali, bob);
        alisPhone.CreateRoom(name, new RoomOptions { IsVisible = false, MaxPlayers = 2 }, "gameLobby", 2);
        WaitFor(() => alisPhone.InRoom);
        var invitation = new { ReciverUserId = bob, FcmModel = new { notification = new { Title = "FriNotTitle", Body = "FriNotBody" }, notificationTypeId = 0, data = new { UserId = ali, UserName = Username(ali), matchId = 2 } } };
        FromPhone(ali, "pushnotification/Send", invitation);
        WaitFor(() => GameObject.Find(Dialog) != null);
        Assert.Equal("FriNotTitle\n بازی Match2", Label(Dialog + "/message"));
        Type(Dialog + "/negative button OnClick");
        WaitFor(() => Server.Notifications.Any(n => n.ToUserId == ali && n.Data == "1"));
        Assert.False(PhotonNetwork.inRoom);

        FromPhone(ali, "pushnotification/Send", invitation);
        WaitFor(() => GameObject.Find(Dialog) != null);
        Type(Dialog + "/positive button OnClick");
        WaitFor(() => PhotonNetwork.inRoom);
        Assert.Equal(name, PhotonNetwork.room.Name);
        Assert.Equal(2, Room(name).PlayerCount);
        Assert.Equal(MatchType.FriendlyMatch, PublicManager.Instance.matchType);
        Assert.Contains(Server.Received, r => r.Endpoint == "pushnotification/ChangeState" && r.UserId == bob && r.Status == 200);
    }

    /// <summary>
    /// With no FCM id for Bob the client shows FriNoPushMsg, leaves the room it opened and drops
    /// the timer.
    /// </summary>
    [Fact]
    public void AFriendNoPushReachesIsNotInvitedAndTheRoomIsLeft()
    {
        int ali = Player("Ali", "09120000001");
        int bob = Player("Bob", "09120000002");
        Challenge(ali, bob, false);
        Assert.Equal("FriNoPushMsg", Label(Dialog + "/message"));
        Assert.False(PhotonNetwork.inRoom);
        Assert.Null(GameObject.Find(Timer));
    }

    const string Invite = Panel + "/Invite";

    /// <summary>
    /// The empty submit sends no request: only two campaign/setmyinvitecode calls are recorded, 400
    /// for the unknown code and 200 for Bob's username. Success hides the Code section and records
    /// Bob as the inviter, and the section stays hidden after signing in again.
    /// </summary>
    [Fact]
    public void AnInviteCodeIsSubmittedOnceAndTheSectionHides()
    {
        int bob = Player("Bob", "09120000002");
        int ali = Player("Ali", "09120000001");
        SignInAs(ali);
        OpenFriends();
        OpenTab("Invite");
        Type(Invite + "/Code/Submit button OnClick");
        Type("type " + Invite + "/Code/code nobody");
        Type(Invite + "/Code/Submit button OnClick");
        Type("wait 1");
        Assert.Null(GameObject.Find(Dialog));
        Assert.NotNull(GameObject.Find(Invite + "/Code"));
        Type("type " + Invite + "/Code/code " + Username(bob));
        Type(Invite + "/Code/Submit button OnClick");
        WaitFor(() => GameObject.Find(Invite + "/Code") == null);
        Assert.Equal(new[] { 400, 200 }, Server.Received.Where(r => r.Endpoint == "campaign/setmyinvitecode").Select(r => r.Status));
        Assert.Equal(bob, Server.User(ali).InvitedBy);
        Assert.True(PublicManager.Instance.Parameters2.Invited.LocalValue);

        SignInAs(ali);
        OpenFriends();
        OpenTab("Invite");
        Assert.Null(GameObject.Find(Invite + "/Code"));
    }

    /// <summary>
    /// Sharing is observed through the log lines it produces here. The handler is removed in
    /// finally, so it cannot outlive the scenario if a step throws.
    /// </summary>
    [Fact]
    public void SharingHandsTheMessageToTelegramAndToSms()
    {
        var log = new List<string>();
        LogCallback keep = (message, stack, type) => log.Add(message);
        Application.logMessageReceived += keep;
        try
        {
            SignIn();
            OpenFriends();
            OpenTab("Invite");
            Type(Invite + "/Share/Telegram button OnClick");
            Type(Invite + "/Share/Sms button OnClick");
        }
        finally { Application.logMessageReceived -= keep; }
        Assert.Contains("Android: startActivity Intent { act=android.intent.action.SEND typ=text/plain pkg=org.telegram.messenger extras={android.intent.extra.TEXT=تست متن} }", log);
        Assert.Contains("Application.OpenURL: sms:?body=تست متن", log);
    }
}
