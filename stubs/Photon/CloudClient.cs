// Stand-in for a Photon LoadBalancing client (PUN classic's NetworkingPeer): one connection to the in-process cloud, its state, its operations and the callbacks they lead to.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// A client of the fake cloud. Operations answer on a later frame: the state changes and the PUN
/// callback named after the answer fires through Callback (name, argument or null) and, for the
/// local client, as a message to every MonoBehaviour; room events arrive through EventReceived.
/// </summary>
public class CloudClient
{
    internal CloudRoom serverRoom;
    internal RoomActor serverActor;
    internal int token;
    internal readonly Dictionary<int, PhotonPlayer> players = new Dictionary<int, PhotonPlayer>();
    internal string roomListSignature, joinedLobbyName = "";
    internal byte joinedLobbyType;
    internal RoomInfo[] roomList = new RoomInfo[0];
    ClientState state = ClientState.PeerCreated, stateBeforeJoin;
    bool initialConnect, fetchingFriends;
    int friendRequest;
    Room room;
    string lastRoomName;

    internal CloudClient(bool isLocal)
    {
        IsLocal = isLocal;
        LocalPlayer = new PhotonPlayer(this, true, -1, null);
        LobbyName = "";
        AutoJoinLobby = true;
    }

    /// <summary>Every PUN callback this client gets: its name and its one argument (null when it has none).</summary>
    public event Action<string, object> Callback;
    /// <summary>Room events: code, content, sender actor number (0 from the server).</summary>
    public event Action<byte, object, int> EventReceived;

    public bool IsLocal { get; private set; }
    public string GameVersion { get; private set; }
    public AuthenticationValues AuthValues { get; set; }
    /// <summary>PUN's autoJoinLobby: on reaching the master server, join LobbyName instead of calling OnConnectedToMaster.</summary>
    public bool AutoJoinLobby { get; set; }
    /// <summary>The lobby joined on reaching the master server (PhotonNetwork.lobby).</summary>
    public string LobbyName { get; set; }
    public byte LobbyType { get; set; }
    public PhotonPlayer LocalPlayer { get; private set; }
    public string UserId { get { return LocalPlayer.UserId; } }
    public ClientState State { get { return state; } }
    public bool IsConnected { get { return !initialConnect && state != ClientState.PeerCreated && state != ClientState.Disconnected && state != ClientState.Disconnecting; } }
    public bool IsConnectedAndReady { get { return IsConnected && (state == ClientState.ConnectedToMaster || state == ClientState.JoinedLobby || state == ClientState.Joined); } }
    public bool InLobby { get { return state == ClientState.JoinedLobby; } }
    public bool InRoom { get { return state == ClientState.Joined; } }
    public Room Room { get { return room; } }
    public IEnumerable<PhotonPlayer> Players { get { return players.Values.OrderBy(p => p.ID).ToList(); } }
    public List<FriendInfo> Friends { get; private set; }
    /// <summary>The room list of the joined lobby, as last received; empty outside a lobby.</summary>
    public RoomInfo[] RoomList { get { return roomList.ToArray(); } }
    bool OnMaster { get { return !initialConnect && (state == ClientState.ConnectedToMaster || state == ClientState.JoinedLobby); } }

    public bool Connect(string gameVersion)
    {
        if (state != ClientState.PeerCreated && state != ClientState.Disconnected)
        {
            Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + state);
            return false;
        }
        GameVersion = gameVersion;
        if (AuthValues == null) AuthValues = new AuthenticationValues();
        // This stub makes a random Guid UserId on the client as soon as Connect is called, whereas
        // Photon Cloud has the server assign a UserId during authentication when none is set.
        if (string.IsNullOrEmpty(AuthValues.UserId)) AuthValues.UserId = Guid.NewGuid().ToString();
        LocalPlayer.UserId = AuthValues.UserId;
        state = ClientState.ConnectingToMasterserver;
        initialConnect = true;
        PhotonCloud.GoOnline(this);
        int t = ++token;
        // Reaching the master server is a single step deferred through PhotonCloud.Later, not a
        // network round trip. A Disconnect or DropConnection in the meantime moves token on, so
        // this pending arrival is dropped.
        PhotonCloud.Later(() => { if (t == token) ArriveOnMaster(); });
        return true;
    }

    public void Disconnect()
    {
        if (state == ClientState.PeerCreated || state == ClientState.Disconnected)
        {
            Debug.LogWarning("Can't execute Disconnect() while not connected. Nothing changed. State: " + state);
            return;
        }
        GoOffline();
        state = ClientState.Disconnecting;
        int t = ++token;
        PhotonCloud.Later(() => { if (t != token) return; Dropped(); Fire("OnDisconnectedFromPhoton"); });
    }

    /// <summary>Loses the connection as a network failure would: OnConnectionFail (OnFailedToConnectToPhoton while connecting), then OnDisconnectedFromPhoton.</summary>
    public void DropConnection(DisconnectCause cause)
    {
        if (state == ClientState.PeerCreated || state == ClientState.Disconnected) return;
        bool connecting = initialConnect;
        GoOffline();
        int t = ++token;
        PhotonCloud.Later(() =>
        {
            if (t != token) return;
            Dropped();
            Fire(connecting ? "OnFailedToConnectToPhoton" : "OnConnectionFail", cause);
            Fire("OnDisconnectedFromPhoton");
        });
    }

    /// <summary>Connects again and rejoins the last room as the same actor (it must still be inactive there).</summary>
    public bool ReconnectAndRejoin()
    {
        if (state != ClientState.PeerCreated && state != ClientState.Disconnected)
        {
            Debug.LogWarning("ReconnectAndRejoin() failed. Can only connect while in state 'Disconnected'. Current state: " + state);
            return false;
        }
        // This stub decides whether it can rejoin by checking for the name of the last joined
        // room. PUN checks for a stored game server address; the warning text is copied from PUN.
        if (lastRoomName == null)
        {
            Debug.LogWarning("ReconnectAndRejoin() failed. It seems the client wasn't connected to a game server before (no address).");
            return false;
        }
        PhotonCloud.GoOnline(this);
        initialConnect = true;
        string name = lastRoomName;
        // The rejoin runs through Join with initialConnect still set. If it fails, Joined sends
        // the client back to the master server before firing OnPhotonJoinRoomFailed, rather than
        // restoring the state it had before.
        Join("OnPhotonJoinRoomFailed", () => { var r = PhotonCloud.FindRoom(name); return r == null ? PhotonCloud.JoinResult.Fail(PhotonCloud.ErrorGameDoesNotExist, "Game does not exist") : r.Join(this, false, true); });
        return true;
    }

    public bool JoinLobby(string name, byte type)
    {
        if (!OnMaster)
        {
            Debug.LogWarning("JoinLobby() failed. Can only join a lobby when connected to the master server. State: " + state);
            return false;
        }
        int t = token;
        PhotonCloud.Later(() => { if (t == token && OnMaster) EnterLobby(name, type); });
        return true;
    }

    public bool CreateRoom(string roomName, RoomOptions options, string lobbyName, byte lobbyType)
    {
        if (!CanJoin("CreateRoom")) return false;
        options = options ?? new RoomOptions();
        ResolveLobby(ref lobbyName, ref lobbyType);
        Join("OnPhotonCreateRoomFailed", () => PhotonCloud.CreateRoom(this, roomName, options, lobbyName, lobbyType));
        return true;
    }

    public bool JoinRoom(string roomName)
    {
        if (!CanJoin("JoinRoom")) return false;
        if (string.IsNullOrEmpty(roomName))
        {
            Debug.LogError("JoinRoom failed. A roomname is required. If you don't know one, how will you join?");
            return false;
        }
        Join("OnPhotonJoinRoomFailed", () => { var r = PhotonCloud.FindRoom(roomName); return r == null ? PhotonCloud.JoinResult.Fail(PhotonCloud.ErrorGameDoesNotExist, "Game does not exist") : r.Join(this, false, false); });
        return true;
    }

    public bool JoinOrCreateRoom(string roomName, RoomOptions options, string lobbyName, byte lobbyType)
    {
        if (!CanJoin("JoinOrCreateRoom")) return false;
        options = options ?? new RoomOptions();
        ResolveLobby(ref lobbyName, ref lobbyType);
        Join("OnPhotonJoinRoomFailed", () =>
        {
            var r = PhotonCloud.FindRoom(roomName);
            return r != null ? r.Join(this, false, false) : PhotonCloud.CreateRoom(this, roomName, options, lobbyName, lobbyType);
        });
        return true;
    }

    /// <summary>Joins a random open room of the lobby (null: the joined lobby, else the default one); matchmakingMode 0 fill, 1 serial, 2 random.</summary>
    public bool JoinRandomRoom(Hashtable expectedProperties, byte expectedMaxPlayers, byte matchmakingMode, string lobbyName, byte lobbyType, string sqlLobbyFilter)
    {
        if (!CanJoin("JoinRandomRoom")) return false;
        ResolveLobby(ref lobbyName, ref lobbyType);
        var expected = PhotonCloud.CopyTable(expectedProperties);
        Join("OnPhotonRandomJoinFailed", () =>
        {
            short code;
            string message;
            var r = PhotonCloud.PickRandom(UserId, lobbyName, lobbyType, expected, expectedMaxPlayers, matchmakingMode, sqlLobbyFilter, out code, out message);
            return r == null ? PhotonCloud.JoinResult.Fail(code, message) : r.Join(this, false, false);
        });
        return true;
    }

    /// <summary>Leaves the room (inactive there while its PlayerTtl lasts if becomeInactive): OnLeftRoom, then back on the master server.</summary>
    public bool LeaveRoom(bool becomeInactive = true)
    {
        if (!InRoom)
        {
            Debug.LogWarning("PhotonNetwork.room is null. You don't have to call LeaveRoom() when you're not in one. State: " + state);
            return false;
        }
        if (serverActor != null) serverRoom.Leave(serverActor, becomeInactive);
        state = ClientState.Leaving;
        int t = ++token;
        PhotonCloud.Later(() =>
        {
            if (t != token) return;
            ClearRoom();
            state = ClientState.ConnectingToMasterserver;
            Fire("OnLeftRoom");
            int t2 = token;
            PhotonCloud.Later(() => { if (t2 == token) ArriveOnMaster(); });
        });
        return true;
    }

    /// <summary>Sends an event to the room; receivers 0 others, 1 all, 2 master client; targetActors, when given, win.</summary>
    public bool RaiseEvent(byte eventCode, object content, EventCaching caching, byte receivers, int[] targetActors)
    {
        if (!InRoom || serverActor == null || eventCode >= 200)
        {
            Debug.LogWarning("RaiseEvent() failed. Your event is not being sent! Check if your are in a Room and the eventCode is not above 200 (0..199).");
            return false;
        }
        serverRoom.Raise(serverActor, eventCode, PhotonCloud.Copy(content), caching, receivers, targetActors == null ? null : targetActors.ToArray());
        return true;
    }

    /// <summary>Asks which of these users are online and in which room: Friends, then OnUpdatedFriendList (only on the master server).</summary>
    public bool FindFriends(string[] userIds)
    {
        if (!OnMaster || fetchingFriends || userIds == null) return false;
        fetchingFriends = true;
        int request = ++friendRequest;
        var ids = userIds.ToArray();
        PhotonCloud.Later(() =>
        {
            if (request != friendRequest || !fetchingFriends) return;
            fetchingFriends = false;
            Friends = ids.Select(PhotonCloud.Friend).ToList();
            Fire("OnUpdatedFriendList");
        });
        return true;
    }

    internal void SetRoomProperties(Room target, Hashtable properties)
    {
        if (properties == null) return;
        if (target != room || !InRoom || serverActor == null)
        {
            Debug.LogWarning("Room.SetCustomProperties failed: the client is not in this room.");
            return;
        }
        PhotonCloud.Merge(room.customProperties, properties);
        serverRoom.SetRoomProperties(serverActor, properties);
    }

    internal void SetPlayerProperties(PhotonPlayer player, Hashtable properties)
    {
        if (properties == null) return;
        if (player.IsLocal && !InRoom)
        {
            PhotonCloud.Merge(player.customProperties, properties);
            return;
        }
        PhotonPlayer known;
        if (!InRoom || serverActor == null || !players.TryGetValue(player.ID, out known) || known != player)
        {
            Debug.LogWarning("PhotonPlayer.SetCustomProperties failed: the player is not in the client's room.");
            return;
        }
        PhotonCloud.Merge(player.customProperties, properties);
        serverRoom.SetPlayerProperties(serverActor, player.ID, properties);
    }

    bool CanJoin(string operation)
    {
        if (OnMaster) return true;
        Debug.LogError(operation + " failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster. State: " + state);
        return false;
    }

    void ResolveLobby(ref string lobbyName, ref byte lobbyType)
    {
        if (lobbyName != null) return;
        lobbyName = InLobby ? joinedLobbyName : "";
        lobbyType = InLobby ? joinedLobbyType : (byte)0;
    }

    /// <summary>Schedules the answer first, then runs the server's part, so that whatever the room sends on the join comes after it.</summary>
    void Join(string failCallback, Func<PhotonCloud.JoinResult> serverPart)
    {
        stateBeforeJoin = state;
        state = ClientState.Joining;
        int t = ++token;
        PhotonCloud.JoinResult result = null;
        PhotonCloud.Later(() => { if (t == token) Joined(result, failCallback); });
        result = serverPart();
    }

    void Joined(PhotonCloud.JoinResult result, string failCallback)
    {
        bool reconnecting = initialConnect;
        initialConnect = false;
        if (result.Actor == null)
        {
            if (!reconnecting) state = stateBeforeJoin;
            else
            {
                state = ClientState.ConnectingToMasterserver;
                int t = token;
                PhotonCloud.Later(() => { if (t == token) ArriveOnMaster(); });
            }
            Fire(failCallback, new object[] { result.Code, result.Message });
            return;
        }
        state = ClientState.Joined;
        lastRoomName = result.Room.Name;
        roomList = new RoomInfo[0];
        roomListSignature = null;
        room = new Room(this, result.Room) { name = result.Room.Name, maxPlayers = result.Room.MaxPlayers, open = result.Room.IsOpen, visible = result.Room.IsVisible };
        PhotonCloud.Merge(room.customProperties, result.Properties);
        players.Clear();
        foreach (var player in result.Players)
        {
            if (player.ID != result.Actor.ActorNumber) { players[player.ID] = player; continue; }
            LocalPlayer.actorNumber = player.ID;
            LocalPlayer.IsInactive = false;
            PhotonCloud.Merge(LocalPlayer.customProperties, player.customProperties);
            players[player.ID] = LocalPlayer;
        }
        if (result.Created) Fire("OnCreatedRoom");
        Fire("OnJoinedRoom");
        foreach (var cached in result.Cached) ReceiveEvent(cached.Code, cached.Content, cached.Sender);
    }

    void ArriveOnMaster()
    {
        initialConnect = false;
        if (AutoJoinLobby) EnterLobby(LobbyName, LobbyType);
        else
        {
            state = ClientState.ConnectedToMaster;
            Fire("OnConnectedToMaster");
        }
    }

    void EnterLobby(string name, byte type)
    {
        joinedLobbyName = name ?? "";
        joinedLobbyType = type;
        state = ClientState.JoinedLobby;
        roomList = new RoomInfo[0];
        roomListSignature = null;
        Fire("OnJoinedLobby");
    }

    void GoOffline()
    {
        if (serverActor != null) serverRoom.Leave(serverActor, true);
        PhotonCloud.GoOffline(this);
    }

    void Dropped()
    {
        state = ClientState.PeerCreated;
        initialConnect = false;
        fetchingFriends = false;
        roomList = new RoomInfo[0];
        ClearRoom();
    }

    void ClearRoom()
    {
        room = null;
        players.Clear();
        LocalPlayer.actorNumber = -1;
    }

    /// <summary>Delivers a server notification on a later frame, unless the client left the room or the connection since.</summary>
    internal void Post(Action action)
    {
        int t = token;
        PhotonCloud.Later(() => { if (t == token) action(); });
    }

    internal void PlayerJoined(PhotonPlayer player)
    {
        PhotonPlayer known;
        if (players.TryGetValue(player.ID, out known)) { known.IsInactive = false; player = known; }
        else players[player.ID] = player;
        Fire("OnPhotonPlayerConnected", player);
    }

    internal void PlayerLeft(int actorNumber, bool inactive)
    {
        PhotonPlayer player;
        if (!players.TryGetValue(actorNumber, out player)) return;
        if (inactive) player.IsInactive = true;
        else players.Remove(actorNumber);
        Fire("OnPhotonPlayerDisconnected", player);
    }

    internal void RoomPropertiesChanged(Hashtable changed)
    {
        if (room == null) return;
        PhotonCloud.Merge(room.customProperties, changed);
        Fire("OnPhotonCustomRoomPropertiesChanged", changed);
    }

    internal void PlayerPropertiesChanged(int actorNumber, Hashtable changed)
    {
        PhotonPlayer player;
        if (!players.TryGetValue(actorNumber, out player)) return;
        PhotonCloud.Merge(player.customProperties, changed);
        Fire("OnPhotonPlayerPropertiesChanged", new object[] { player, changed });
    }

    internal void ReceiveEvent(byte code, object content, int sender)
    {
        var handler = EventReceived;
        if (handler != null) PhotonCloud.Guard(() => handler(code, content, sender));
    }

    internal void Fire(string name, object argument = null)
    {
        var handler = Callback;
        if (handler != null) PhotonCloud.Guard(() => handler(name, argument));
        // Only the client created with isLocal sends messages to MonoBehaviours, as PUN's single
        // connection does. Any other in-process client reports its callbacks only through the
        // Callback event.
        if (IsLocal) PhotonCloud.SendMonoMessage(name, argument);
    }
}
