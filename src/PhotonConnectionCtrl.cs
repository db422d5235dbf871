/*
 * Connects this client to Photon's SQL lobby under the local profile id and retries after
 * disconnects. A dropped connection triggers up to three automatic reconnects: rejoining the room
 * if NetworkManager reports one, otherwise running the whole lobby connect again. After that it
 * asks the user to retry or switch to offline mode. Joining a lobby or room resets the retry
 * counter and hides the loading panel.
 */
using ExitGames.Client.Photon;
using TordeLix;
using UnityEngine;

public class PhotonConnectionCtrl : Photon.PunBehaviour
{

    public static readonly string GameLobbyName = "gameLobby";
    private int ReconnectCount;
    private int AutoReconnectLimit = 3;
    private bool CheckReconnect;

    private bool Connecting;

    #region Connect / Disconnect

    public void Connect()
    {
        // Prevents a second connect while one is in progress. OnConnected and
        // OnDisconnectedFromPhoton clear the flag.
        if (Connecting) return;
        Connecting = true;             
        CheckReconnect = true;
        Debug.Log("<color=#FF00FF>OnConnectingId: " + PublicManager.Instance.ProfileData.Id +
                  " IsAutheticated: " + VelroraKit.Instance.isAuthenticated() + "</color>");
        // Authentication values are replaced only when the profile id differs, so the same user
        // keeps the existing values.
        if (PhotonNetwork.AuthValues == null || PhotonNetwork.AuthValues.UserId != PublicManager.Instance.ProfileData.Id.ToString())
        {
            Debug.Log("<color=#FF00FF>New photon auth " + PublicManager.Instance.ProfileData.Id +"</color>");
            PhotonNetwork.AuthValues = new AuthenticationValues(PublicManager.Instance.ProfileData.Id.ToString());
        }
        PhotonNetwork.lobby = new TypedLobby(GameLobbyName, LobbyType.SqlLobby);
        PhotonNetwork.ConnectUsingSettings("v4.0");
    }

    public void Disconnect()
    {
        // Cleared before disconnecting, so the resulting OnDisconnectedFromPhoton skips
        // StartReconnecting's retries.
        CheckReconnect = false;
        PhotonNetwork.Disconnect();
    }

    #endregion

    #region OnJoin OnFail

    public override void OnJoinedLobby()
    {
        OnConnected();
        Debug.Log("<color=#FF00FF>Joined to " + PhotonNetwork.lobby + "</color> UserId: " + PhotonNetwork.player.UserId);
    }

    public override void OnJoinedRoom()
    {
        OnConnected();
    }

    void OnConnected()
    {
        Connecting = false;
        ReconnectCount = 0;
        LoaingPanel.Instance.HideLoading();
    }

    public override void OnDisconnectedFromPhoton()
    {
        Debug.Log("<color=#FF00FF>OnDisconnectedFromPhoton</color>");
        Connecting = false;
        StartReconnecting();
    }

    /// <summary>
    /// Trace from ReconnectCount 0: the first drop retries and sets the count to 1. The second drop
    /// shows loading and sets it to 2, and the third sets it to 3. The fourth drop reaches the
    /// limit and shows the prompt. Choosing retry calls Reconnect without resetting the count, so
    /// the next failure prompts again.
    /// </summary>
    void StartReconnecting()
    {
        Debug.Log(CheckReconnect);
        if (!CheckReconnect)
            return;

        if (ReconnectCount >= AutoReconnectLimit)
        {
            LoaingPanel.Instance.HideLoading();
            Debug.Log("Try again message");
            PromptContorller.Instance.ShowNoInternet( (state ) => {
                if (state)
                {
                    Reconnect();
                }
                else
                {
                    Disconnect();
                    PublicManager.Instance.InitOfflineMode();
                }
            });
        }
        else
        {
            if(ReconnectCount == 1)
                LoaingPanel.Instance.ShowLoading();
            ReconnectCount++;
            Reconnect();
        }
    }

    /// <summary>
    /// ReconnectAndRejoin tries to return to the same room. The else branch reruns Connect, whose
    /// Connecting guard was already cleared in OnDisconnectedFromPhoton.
    /// </summary>
    void Reconnect()
    {
        if (NetworkManager.Instance.IsJoined)
        {
            Debug.Log("<color=#FF00FF>Reconnect to room</color>");
            PhotonNetwork.ReconnectAndRejoin();
        }
        else
        {
            Debug.Log("<color=#FF00FF>Reconnect to lobby</color>");
            Connect();
        }
    }

    #endregion
}
