// Stand-in for Photon PUN classic's data types (PhotonPlayer, Room, RoomInfo, FriendInfo, RoomOptions, AuthenticationValues, the enums PUN declares outside src), its GameObject.GetActive extension and Photon Chat's ChatClient.
using System.Linq;
using ExitGames.Client.Photon;

public enum ClientState
{
    PeerCreated, ConnectingToMasterserver, ConnectedToMaster, JoinedLobby, Joining, Joined, Leaving, Disconnecting, Disconnected
}

public enum DisconnectCause
{
    ExceptionOnConnect, Exception, DisconnectByServerTimeout, DisconnectByServerLogic, DisconnectByClientTimeout
}

public enum EventCaching : byte
{
    DoNotCache = 0, AddToRoomCache = 4, AddToRoomCacheGlobal = 5, RemoveFromRoomCache = 6
}

public class AuthenticationValues
{
    public AuthenticationValues() { }
    public AuthenticationValues(string userId) { UserId = userId; }
    public string UserId { get; set; }
    public override string ToString() { return "AuthenticationValues UserId: " + UserId; }
}

public class RoomOptions
{
    public bool IsVisible = true;
    public bool IsOpen = true;
    public byte MaxPlayers;
    /// <summary>Milliseconds a player who left or dropped stays inactive in the room (-1 forever, 0 not at all).</summary>
    public int PlayerTtl;
    /// <summary>Milliseconds an empty room is kept.</summary>
    public int EmptyRoomTtl;
    public bool CleanupCacheOnLeave = true;
    public Hashtable CustomRoomProperties;
    public string[] CustomRoomPropertiesForLobby = new string[0];
    public string[] Plugins;
}

/// <summary>A room as a lobby lists it: name, counts, state and only the properties listed for the lobby.</summary>
public class RoomInfo
{
    internal string name;
    internal int playerCount;
    internal byte maxPlayers;
    internal bool open = true, visible = true;
    internal readonly Hashtable customProperties = new Hashtable();

    public string Name { get { return name; } }
    public int PlayerCount { get { return CountPlayers(); } }
    public byte MaxPlayers { get { return maxPlayers; } }
    public bool IsOpen { get { return open; } }
    public bool IsVisible { get { return visible; } }
    public Hashtable CustomProperties { get { return customProperties; } }

    internal virtual int CountPlayers() { return playerCount; }
    public override string ToString() { return string.Format("Room: '{0}' {1},{2} {4}/{3} players.", name, visible ? "visible" : "hidden", open ? "open" : "closed", maxPlayers, PlayerCount); }
}

/// <summary>The room a client is in, as that client sees it; SetCustomProperties goes through the cloud to every client in it.</summary>
public class Room : RoomInfo
{
    internal readonly CloudClient client;
    internal readonly CloudRoom server;

    internal Room(CloudClient client, CloudRoom server) { this.client = client; this.server = server; }

    internal override int CountPlayers() { return client.players.Values.Count(p => !p.IsInactive); }
    public void SetCustomProperties(Hashtable propertiesToSet) { client.SetRoomProperties(this, propertiesToSet); }
}

/// <summary>A player (actor) as one client sees it; the local player exists before any room, with ID -1.</summary>
public class PhotonPlayer
{
    internal readonly CloudClient client;
    internal int actorNumber = -1;
    internal Hashtable customProperties = new Hashtable();

    internal PhotonPlayer(CloudClient client, bool isLocal, int actorNumber, string userId)
    {
        this.client = client;
        IsLocal = isLocal;
        this.actorNumber = actorNumber;
        UserId = userId;
    }

    public int ID { get { return actorNumber; } }
    public string UserId { get; internal set; }
    public bool IsLocal { get; private set; }
    public bool IsInactive { get; internal set; }
    public Hashtable CustomProperties { get { return customProperties; } }
    public void SetCustomProperties(Hashtable propertiesToSet) { client.SetPlayerProperties(this, propertiesToSet); }
    public override string ToString() { return string.Format("#{0:00} '{1}'{2}", actorNumber, UserId, IsInactive ? " (inactive)" : ""); }
}

public class FriendInfo
{
    public string Name { get; internal set; }
    public bool IsOnline { get; internal set; }
    public string Room { get; internal set; }
    public bool IsInRoom { get { return IsOnline && !string.IsNullOrEmpty(Room); } }
    public override string ToString() { return string.Format("{0}\t is: {1}", Name, !IsOnline ? "offline" : IsInRoom ? "playing" : "on master"); }
}

public static class GameObjectExtensions
{
    public static bool GetActive(this UnityEngine.GameObject target) { return target.activeInHierarchy; }
}

namespace ExitGames.Client.Photon.Chat
{
    /// <summary>Photon Chat's client; no chat service exists here, so it never gets connected.</summary>
    public class ChatClient
    {
        public bool CanChat { get { return false; } }
    }
}
