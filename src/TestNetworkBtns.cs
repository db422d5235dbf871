/*
 * Test MonoBehaviour for Photon PUN that provides button handlers to connect, disconnect, rejoin,
 * create rooms, raise events and match with a friend, plus network callbacks that mostly log.
 * Start connects with the project settings and sends raised events to OnEvent. DisconnectBtn sets
 * reconnectAfterDisconnect, and OnDisconnectedFromPhoton clears it and connects again. Friend
 * matching runs from FindFriendClick to OnUpdatedFriendList to JoinFriendToRoom.
 * OnChangeConnectionClick works through NetworkManager.Instance, not through this class's own
 * disconnect and rejoin methods.
 */
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.Chat;
using System;
using UnityEngine;
using UnityEngine.UI;

public class TestNetworkBtns : Photon.PunBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awakened instance wins.
    /// </summary>
    public static TestNetworkBtns instance;
    /// <summary>
    /// Local toggle for OnChangeConnectionClick only; it is not read from PhotonNetwork state.
    /// </summary>
    private bool isDisconnect;
    public UILabel LogTxt;
    public UILabel Timer;
    public InputField EventId;
    private ChatClient chatClient;
    private bool reconnectAfterDisconnect;

    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        ConnectToPhotonServer();
        // Assigning OnEventCall replaces any handler set earlier.
        PhotonNetwork.OnEventCall = OnEvent;
    }
    bool PrintCatched = false;
    void Update()
    {
        // PrintCatched limits the PeerCreated log to once, until OnConnectionFail resets it for
        // the next attempt.
        if (PhotonNetwork.connectionStateDetailed == ClientState.PeerCreated && PrintCatched == false)
        {
            PrintCatched = true;
            Debug.Log("Update: State: " + PhotonNetwork.connectionStateDetailed + " - Time: " + Time.time);
        }
        Debug.Log("Ready: " + PhotonNetwork.connectedAndReady);
    }
    
    public void CreateRoomClick()
    {
        // Creates a room named "test" with default options, unlike CreateRoom, which lets the
        // server pick the name.
        PhotonNetwork.CreateRoom("test");
    }
    public override void OnCreatedRoom()
    {
        Debug.Log("Room created");
    }
    public override void OnConnectedToMaster()
    {
        Debug.Log("OnConnectedToMaster: " + PhotonNetwork.AuthValues.UserId);
    }
    

    public override void OnFailedToConnectToPhoton(DisconnectCause cause)
    {
        Debug.Log("OnFailedToConnectToPhoton (1)");
    }

    public override void OnConnectionFail(DisconnectCause cause)
    {
        Debug.Log($"OnConnectionFail (1). State: {PhotonNetwork.connectionStateDetailed} - connectedAndReady:{PhotonNetwork.connectedAndReady} - Time:{Time.time}");
        // Reset here so the next PeerCreated state is logged again.
        PrintCatched = false;
    }

    public override void OnDisconnectedFromPhoton()
    {
        Debug.Log($"OnDisconnectedFromPhoton (2) - State:{PhotonNetwork.connectionStateDetailed} - connectedAndReady{PhotonNetwork.connectedAndReady} - Time:{Time.time}");
        if (reconnectAfterDisconnect)
        {
            reconnectAfterDisconnect = false;
            ConnectToPhotonServer();
        }


    }

    /// <summary>
    /// Each click flips isDisconnect and swaps the log text. The child label is set to the opposite
    /// state's text.
    /// </summary>
    public void OnChangeConnectionClick()
    {
        if (!isDisconnect)
        {
            NetworkManager.Instance.DisconnectBtn();
            isDisconnect = true;
            LogTxt.text = "Dicconnected";
            LogTxt.color = Color.red;
            GetComponentInChildren<UILabel>().text = "Connected";
        }
        else
        {
            NetworkManager.Instance.RejoinBtn();
            isDisconnect = false;
            LogTxt.text = "Connected";
            LogTxt.color = Color.yellow;
            GetComponentInChildren<UILabel>().text = "Dicconnected";
        }
    }

    public void OnRematchRequestClick()
    {
        PlayersController.Instance.RematchOnClick();
    }
    public void OnAcceptRematchRequestClick()
    {
        PlayersController.Instance.RematchAcceptedOnClick();
    }
    public void ConnectBtn()
    {
        PhotonNetwork.ReconnectAndRejoin();
    }

    public void SendEvent()
    {
        // int.Parse throws on non-numeric input, and the byte cast keeps only the low 8 bits, so
        // 300 becomes 44.
        byte eventCode = (byte)int.Parse(EventId.text);
        bool reliable = true;
        // AddToRoomCache keeps the event in the room cache, so players who join later also receive
        // it.
        RaiseEventOptions raiseEventOptions = new RaiseEventOptions { CachingOption = EventCaching.AddToRoomCache };
        PhotonNetwork.RaiseEvent(eventCode, null, reliable, raiseEventOptions);
    }

    public void ConnectToPhotonServer()
    {
        Debug.Log(PhotonNetwork.connectionStateDetailed);
        PhotonNetwork.ConnectUsingSettings("v4.0");
        Debug.Log(PhotonNetwork.connectionStateDetailed);
    }

    public void RejoinBtn()
    {
        PhotonNetwork.ReconnectAndRejoin();
    }

    public void DisconnectBtn()
    {
        // The flag is set before Disconnect so that OnDisconnectedFromPhoton sees it when the
        // disconnect completes.
        reconnectAfterDisconnect = true;
        PhotonNetwork.Disconnect();
        // A new connection starts once the disconnect has completed.
    }

    public void OnEvent(byte eventCode, object content, int senderId)
    {
        Debug.Log(eventCode + " | " + senderId);
    }

    public void CreateRoom()
    {
        // PlayerTtl keeps a leaving player's slot for 20000 ms (20 s), and EmptyRoomTtl keeps an
        // empty room for 20*2*1000 = 40000 ms (40 s). There are at most two players, with the
        // named plugin and custom property C0 set to 1.
        RoomOptions roomOptions = new RoomOptions
        {
            PlayerTtl = 20000,
            MaxPlayers = (byte)2,
            Plugins = new string[] { "PvpGoalCount" },
            CustomRoomProperties = new Hashtable { { "C0", 1 } },
            EmptyRoomTtl = 20 * 2 * 1000,
        };
        PhotonNetwork.CreateRoom(null, roomOptions, null);
    }

    public void FindFriendClick()
    {
        // The result arrives later in OnUpdatedFriendList.
        string[] friendsToSearch = new string[] { "1148" };
        PhotonNetwork.FindFriends(friendsToSearch);
    }

    public override void OnUpdatedFriendList()
    {
        Debug.Log("Online friends:");
        foreach (var friend in PhotonNetwork.Friends)
        {
            Debug.Log(friend);
            Debug.Log(friend.IsOnline);
        }

        // Only the first listed friend is checked, and a join is attempted only if that friend is
        // online and not already in a room.
        if (PhotonNetwork.Friends.Count != 0 && PhotonNetwork.Friends[0].IsOnline && !PhotonNetwork.Friends[0].IsInRoom)
        {
            JoinFriendToRoom(PhotonNetwork.Friends[0].Name);
        }
    }

    public void JoinFriendToRoom(string friendId)
    {
        RoomOptions roomOptions = new RoomOptions();
        roomOptions.IsVisible = false;
        // The name joins both user ids, the ordinally lower one first, so both friends build the
        // same name. For example, "7" and "1148" give "1148_7". IsVisible false keeps the
        // room out of lobby listings.
        string ownId = PhotonNetwork.player.UserId;
        string room_name = string.CompareOrdinal(ownId, friendId) < 0 ? ownId + "_" + friendId : friendId + "_" + ownId;
        Debug.Log("Friend room name: " + room_name);
        // A player already in a room skips the join. The return value only shows whether the
        // request was sent, and the outcome arrives in callbacks such as OnJoinedRoom.
        if (!PhotonNetwork.inRoom)
        {
            if (PhotonNetwork.JoinOrCreateRoom(room_name, roomOptions, TypedLobby.Default))
            {
                Debug.Log("Success friend matchMaking");
            }
            else
            {
                Debug.Log("Failed friend matchMaking");
            }
        }
        else
        {
            Debug.Log("You joined room before");
        }
    }

    public override void OnJoinedRoom()
    {
        Debug.Log("Joined");
    }

    public override void OnReceivedRoomListUpdate()
    {
        RoomInfo[] rooms = PhotonNetwork.GetRoomList();

        foreach (RoomInfo room in rooms)
        {
        }
    }

    public override void OnOwnershipRequest(object[] viewAndPlayer)
    {
        Debug.Log("1111111111");
    }

    public void Chat()
    {
        // Logs true only when a chat client exists and reports it can chat.
        Debug.Log(chatClient != null && chatClient.CanChat);
    }
}
