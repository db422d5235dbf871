using System.Linq;
using System.Net;
using System.Net.Sockets;
using TordeLix;
using UnityEngine;
using Xunit;

/// <summary>The backend client against the server stand-in: accounts, tokens, parameters, errors, push token.</summary>
public class BackendTests : GameTest
{
    [Fact]
    public void GuestIsCreatedWithAnEncryptedTokenSentOnLaterCalls()
    {
        PlayAsGuest();
        var guest = Server.Users.Single();
        Assert.True(guest.Guest);
        Assert.Equal(0, PlayerPrefs.GetInt("isguest", 1));
        // The token is kept encrypted: decrypting the stored prefs value must give something
        // different from it.
        var stored = PlayerPrefs.GetString(VelroraKit.PREFS_SECRET_KEY);
        var token = AES.Decrypt(stored);
        Assert.NotEqual(token, stored);
        Assert.Equal(guest.Id, PublicManager.Instance.ProfileData.Id);
        Assert.Contains(Server.Received, r => r.Endpoint == "user/me" && r.UserId == guest.Id);
        Assert.Contains(Server.Received, r => r.Endpoint.StartsWith("pushnotification/UpdateUserFcmId") && r.Body.Contains(PlayerPrefs.GetString("fcm_token")));
        Assert.Null(GameObject.Find("SoccerMenu/login register panel"));
    }

    [Fact]
    public void SameDeviceRecoversItsGuestInsteadOfMakingAnother()
    {
        PlayAsGuest();
        int id = PublicManager.Instance.ProfileData.Id;
        // Wiping PlayerPrefs makes the client forget its guest; the server still recognizes the
        // device and asks OldGuestExist, and accepting keeps the single account and its id.
        PlayerPrefs.DeleteAll();
        Boot.Start();
        PlayAsGuestAnsweringRecovery();
        Assert.Single(Server.Users);
        Assert.Equal(id, PublicManager.Instance.ProfileData.Id);
    }

    void PlayAsGuestAnsweringRecovery()
    {
        Type("SoccerMenu/SimpleContorller GoOnline");
        WaitFor(() => GameObject.Find("SoccerMenu/login register panel/LoginRegisterUI/Guest button") != null);
        Type("SoccerMenu/login register panel/LoginRegisterUI/Guest button OnClick");
        WaitFor(() => Label("dont destroy/UI Root (2)/dialog box/panel/message") == "OldGuestExist");
        Type("dont destroy/UI Root (2)/dialog box/panel/positive button OnClick");
        WaitForMenu();
    }

    [Fact]
    public void UpdatedParameterComesBackOnTheNextStart()
    {
        PlayAsGuest();
        bool done = false;
        PublicManager.Instance.UpdateParameter(PublicManager.Instance.Parameters2.AvatarId.SetUpdateValue(5), () => done = true);
        WaitFor(() => done);
        // The game starts again and goes online, so the 5 is checked after a fresh start rather
        // than on the object just updated.
        Boot.Start();
        Type("SoccerMenu/SimpleContorller GoOnline");
        WaitForMenu();
        Assert.Equal(5, PublicManager.Instance.Parameters2.AvatarId.LocalValue);
    }

    [Fact]
    public void RefusedTokenAndSilentServerEndInTheErrorCallback()
    {
        PlayerPrefs.SetString(VelroraKit.PREFS_SECRET_KEY, AES.Encrypt("not-a-token"));
        RequestHelper.Instance.Init();
        int code = 0;
        // Success maps to 200 and failure to the callback's code, so code stays 0 only while the
        // call is pending; the refused token must give 401.
        VelroraKit.Instance.FetchProfileData((status, user, message, c) => code = status ? 200 : c);
        WaitFor(() => code != 0);
        Assert.Equal(401, code);

        // Port 0 lets the OS pick a free port; the listener accepts connections but never answers,
        // so the request can only end by its 2 timeout.
        var silent = new TcpListener(IPAddress.Loopback, 0);
        silent.Start();
        code = 0;
        System.Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port);
        var request = VelroraKit.Instance.GetFile<string>(Market.mymarket.newsFetchURL, (status, data, message, c) => code = c, false, false);
        request.timeOut = 2;
        var bundle = new RequestBundleClass();
        bundle.Put(request);
        ServerAccess.Instance.SendBatchRequest(bundle);
        int frame = Time.frameCount;
        WaitFor(() => code != 0, 10);
        Assert.Equal(-1, code);
        // More than 50 frames must pass before -1 arrives, showing the request waited for its
        // timeout instead of failing at once.
        Assert.True(Time.frameCount > frame + 50);
        silent.Stop();
    }
}
