// Stand-in for Photon PUN classic's PhotonNetwork, TypedLobby and RaiseEventOptions; built into the game assembly because they use the PUN enums src/ADSDefines1.cs declares.
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();

    public TypedLobby() { Name = string.Empty; Type = LobbyType.Default; }
    public TypedLobby(string name, LobbyType type) { Name = name; Type = type; }

    public string Name;
    public LobbyType Type;
    public bool IsDefault { get { return Type == LobbyType.Default && string.IsNullOrEmpty(Name); } }
    public override string ToString() { return string.Format("lobby '{0}'[{1}]", Name, Type); }
}

/// <summary>
/// PUN's RaiseEventOptions also carries interest group, sequence channel, webhook and encryption
/// settings; this stub has only caching, receivers and target actors.
/// </summary>
public class RaiseEventOptions
{
    public static readonly RaiseEventOptions Default = new RaiseEventOptions();

    public EventCaching CachingOption;
    public ReceiverGroup Receivers;
    public int[] TargetActors;
}

/// <summary>
/// PUN's static entry, driving the cloud's local client (PhotonCloud.Local). Every answer comes on
/// a later frame as PUN's callback message; room events go to OnEventCall.
/// </summary>
public static class PhotonNetwork
{
    public delegate void EventCallback(byte eventCode, object content, int senderId);

    /// <summary>Receives the events other actors (or the room's plugin, sender 0) raise in the room.</summary>
    public static EventCallback OnEventCall;
    public static float BackgroundTimeout = 60f;
    static int maxResends = 5;
    static CloudClient hooked;

    /// <summary>
    /// A cloud reset also empties OnEventCall here, which PUN's own delegate never does on its own.
    /// </summary>
    static PhotonNetwork() { PhotonCloud.AfterReset += () => OnEventCall = null; }

    static CloudClient Client
    {
        get
        {
            var client = PhotonCloud.Local;
            if (!ReferenceEquals(client, hooked))
            {
                hooked = client;
                client.EventReceived += (code, content, sender) => { var handler = OnEventCall; if (handler != null) handler(code, content, sender); };
            }
            return client;
        }
    }

    /// <summary>
    /// The value is clamped to 3..10 as in PUN, but it is only stored and read back here, while PUN
    /// hands it to its peer as the resend limit.
    /// </summary>
    public static int MaxResendsBeforeDisconnect { get { return maxResends; } set { maxResends = System.Math.Max(3, System.Math.Min(10, value)); } }
    public static bool autoJoinLobby { get { return Client.AutoJoinLobby; } set { Client.AutoJoinLobby = value; } }
    public static AuthenticationValues AuthValues { get { return Client.AuthValues; } set { Client.AuthValues = value; } }
    public static TypedLobby lobby
    {
        // Each read builds a new TypedLobby, so changing its fields changes nothing; PUN returns
        // the lobby object it keeps.
        get { return new TypedLobby(Client.LobbyName, (LobbyType)Client.LobbyType); }
        set { Client.LobbyName = value == null ? string.Empty : value.Name; Client.LobbyType = value == null ? (byte)0 : (byte)value.Type; }
    }
    public static PhotonPlayer player { get { return Client.LocalPlayer; } }
    public static Room room { get { return Client.Room; } }
    public static List<FriendInfo> Friends { get { return Client.Friends; } }
    public static bool connected { get { return Client.IsConnected; } }
    public static bool connectedAndReady { get { return Client.IsConnectedAndReady; } }
    public static bool inRoom { get { return Client.InRoom; } }
    public static bool insideLobby { get { return Client.InLobby; } }
    public static ClientState connectionStateDetailed { get { return Client.State; } }
    public static ConnectionState connectionState
    {
        get
        {
            var client = Client;
            switch (client.State)
            {
                case ClientState.PeerCreated:
                case ClientState.Disconnected: return ConnectionState.Disconnected;
                case ClientState.Disconnecting: return ConnectionState.Disconnecting;
                default: return client.IsConnected ? ConnectionState.Connected : ConnectionState.Connecting;
            }
        }
    }
    public static int countOfRooms { get { return Client.IsConnected ? PhotonCloud.CountOfRooms : 0; } }
    public static int countOfPlayers { get { return Client.IsConnected ? PhotonCloud.CountOfPlayers : 0; } }
    public static int countOfPlayersInRooms { get { return Client.IsConnected ? PhotonCloud.CountOfPlayersInRooms : 0; } }
    public static int countOfPlayersOnMaster { get { return Client.IsConnected ? PhotonCloud.CountOfPlayersOnMaster : 0; } }
    /// <summary>The cloud's time in seconds.</summary>
    public static double time { get { return PhotonCloud.Now; } }

    public static bool ConnectUsingSettings(string gameVersion) { return Client.Connect(gameVersion); }
    public static void Disconnect() { Client.Disconnect(); }
    public static bool ReconnectAndRejoin() { return Client.ReconnectAndRejoin(); }
    public static bool JoinLobby(TypedLobby typedLobby)
    {
        typedLobby = typedLobby ?? TypedLobby.Default;
        var client = Client;
        if (!client.JoinLobby(typedLobby.Name, (byte)typedLobby.Type)) return false;
        client.LobbyName = typedLobby.Name;
        client.LobbyType = (byte)typedLobby.Type;
        return true;
    }
    public static bool CreateRoom(string roomName) { return CreateRoom(roomName, null, null); }
    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        return Client.CreateRoom(roomName, roomOptions, typedLobby == null ? null : typedLobby.Name, typedLobby == null ? (byte)0 : (byte)typedLobby.Type);
    }
    public static bool JoinRoom(string roomName) { return Client.JoinRoom(roomName); }
    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        return Client.JoinOrCreateRoom(roomName, roomOptions, typedLobby == null ? null : typedLobby.Name, typedLobby == null ? (byte)0 : (byte)typedLobby.Type);
    }
    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers, MatchmakingMode matchingType, TypedLobby typedLobby, string sqlLobbyFilter)
    {
        return Client.JoinRandomRoom(expectedCustomRoomProperties, expectedMaxPlayers, (byte)matchingType, typedLobby == null ? null : typedLobby.Name, typedLobby == null ? (byte)0 : (byte)typedLobby.Type, sqlLobbyFilter);
    }
    public static bool LeaveRoom(bool becomeInactive = true) { return Client.LeaveRoom(becomeInactive); }
    public static bool FindFriends(string[] friendsToFind) { return Client.FindFriends(friendsToFind); }
    /// <summary>The rooms of the joined lobby (empty outside a lobby).</summary>
    public static RoomInfo[] GetRoomList() { return Client.RoomList; }
    /// <summary>
    /// sendReliable is ignored: every event travels through the cloud the same way, while PUN sends
    /// unreliable events without resends.
    /// </summary>
    public static bool RaiseEvent(byte eventCode, object eventContent, bool sendReliable, RaiseEventOptions options)
    {
        options = options ?? RaiseEventOptions.Default;
        return Client.RaiseEvent(eventCode, eventContent, options.CachingOption, (byte)options.Receivers, options.TargetActors);
    }
}
