// Stand-in for the Photon cloud that PUN talks to (master server, lobbies, game servers, room plugins): one in-process cloud in static state, ticked by a hidden driver object.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// The fake Photon cloud. Clients (PhotonCloud.Local behind PhotonNetwork, and any made with
/// CreateClient, such as a bot) connect, list lobbies, create and join rooms, set properties and
/// raise events; the server side acts at once and every answer or notification reaches a client on
/// a later frame. A room whose RoomOptions.Plugins names a registered plugin gets one, which sees
/// the room's joins, leaves, events and property changes and can raise events itself. The cloud is
/// cleared when PlayerLoop.Reset destroys its driver, or by Reset(); plugin registrations stay.
/// </summary>
public static class PhotonCloud
{
    static readonly Queue<KeyValuePair<int, Action>> later = new Queue<KeyValuePair<int, Action>>();
    static readonly Dictionary<string, Func<CloudRoom, RoomPlugin>> plugins = new Dictionary<string, Func<CloudRoom, RoomPlugin>>();
    static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> messages = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
    static readonly System.Random random = new System.Random();
    internal static readonly List<CloudClient> online = new List<CloudClient>();
    internal static readonly List<CloudRoom> rooms = new List<CloudRoom>();
    static CloudClient local;
    static PhotonCloudDriver driver;
    static bool driverMade;
    static int serialIndex;

    /// <summary>Raised after the cloud was cleared (PUN's static state is cleared with it).</summary>
    public static event Action AfterReset;

    /// <summary>The game's own client, the one PhotonNetwork drives; its callbacks go to every MonoBehaviour by name.</summary>
    public static CloudClient Local { get { Touch(); return local ?? (local = new CloudClient(true)); } }
    /// <summary>A further client in the cloud (a bot, another player); drive it through its methods and events.</summary>
    public static CloudClient CreateClient(string userId) { Touch(); return new CloudClient(false) { AuthValues = new AuthenticationValues(userId) }; }
    public static IList<CloudRoom> Rooms { get { Touch(); return rooms.AsReadOnly(); } }
    public static IList<CloudClient> Clients { get { Touch(); return online.AsReadOnly(); } }
    /// <summary>The cloud's clock in seconds (PhotonNetwork.time).</summary>
    public static double Now { get { return Time.realtimeSinceStartup; } }
    /// <summary>
    /// These counts are computed afresh on each read, while Photon's master server sends its
    /// statistics only from time to time, so PUN's values lag behind.
    /// </summary>
    public static int CountOfRooms { get { return rooms.Count; } }
    public static int CountOfPlayers { get { return online.Count; } }
    public static int CountOfPlayersInRooms { get { return online.Count(c => c.serverRoom != null); } }
    public static int CountOfPlayersOnMaster { get { return online.Count(c => c.serverRoom == null); } }

    /// <summary>Registers the plugin a room gets when RoomOptions.Plugins names it.</summary>
    public static void RegisterPlugin(string name, Func<CloudRoom, RoomPlugin> factory) { plugins[name] = factory; }

    /// <summary>Forgets every client, room and pending delivery (the engine's reset does this through the driver).</summary>
    public static void Reset()
    {
        later.Clear();
        online.Clear();
        foreach (var room in rooms) room.timers.Clear();
        rooms.Clear();
        local = null;
        var old = driver;
        driver = null;
        driverMade = false;
        if (old != null) UnityEngine.Object.Destroy(old.gameObject);
        var handler = AfterReset;
        if (handler != null) handler();
    }

    static void Touch()
    {
        if (driverMade && driver == null) Reset();
        if (driver != null) return;
        var go = new GameObject("[PhotonCloud]");
        UnityEngine.Object.DontDestroyOnLoad(go);
        driver = go.AddComponent<PhotonCloudDriver>();
        driverMade = true;
    }

    internal static void DriverDestroyed(PhotonCloudDriver destroyed)
    {
        if (!ReferenceEquals(destroyed, driver)) return;
        driver = null;
        Reset();
    }

    /// <summary>Runs an action on a later frame, in order.</summary>
    internal static void Later(Action action)
    {
        Touch();
        // The action runs on the driver's first tick in a later frame, in queue order, with no
        // latency or loss, unlike traffic to Photon's servers.
        later.Enqueue(new KeyValuePair<int, Action>(Time.frameCount, action));
    }

    internal static void Tick(PhotonCloudDriver caller)
    {
        if (!ReferenceEquals(caller, driver)) return;
        int frame = Time.frameCount;
        while (later.Count > 0 && later.Peek().Key < frame) Guard(later.Dequeue().Value);
        double now = Now;
        foreach (var room in rooms.ToList()) room.Tick(now);
        var listings = new Dictionary<string, string>();
        foreach (var client in online.Where(c => c.State == ClientState.JoinedLobby).ToList())
        {
            string key = client.joinedLobbyType + ":" + client.joinedLobbyName, signature;
            if (!listings.TryGetValue(key, out signature))
                listings[key] = signature = string.Join("\n", Listing(client.joinedLobbyName, client.joinedLobbyType).Select(r => r + " " + r.CustomProperties));
            if (signature == client.roomListSignature) continue;
            client.roomListSignature = signature;
            client.roomList = Listing(client.joinedLobbyName, client.joinedLobbyType);
            client.Fire("OnReceivedRoomListUpdate");
        }
    }

    internal static void Guard(Action action)
    {
        try { action(); }
        catch (Exception e) { Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); }
    }

    internal static void GoOnline(CloudClient client) { if (!online.Contains(client)) online.Add(client); }
    internal static void GoOffline(CloudClient client) { online.Remove(client); }
    internal static CloudRoom FindRoom(string name) { return rooms.FirstOrDefault(r => r.Name == name); }

    internal static JoinResult CreateRoom(CloudClient client, string name, RoomOptions options, string lobbyName, byte lobbyType)
    {
        if (name != null && FindRoom(name) != null) return JoinResult.Fail(ErrorGameIdAlreadyExists, "A game with the specified id already exist.");
        var room = new CloudRoom(name ?? Guid.NewGuid().ToString(), options, lobbyName, lobbyType);
        rooms.Add(room);
        foreach (var plugin in room.Plugins ?? new string[0])
        {
            Func<CloudRoom, RoomPlugin> factory;
            // An unregistered plugin name only logs a warning, and the room is made without that
            // plugin; Photon's servers refuse a create that names a plugin they lack, with a
            // plugin mismatch error.
            if (!plugins.TryGetValue(plugin, out factory))
            {
                if (!string.IsNullOrEmpty(plugin)) Debug.LogWarning("Photon cloud: no plugin '" + plugin + "' is registered; room '" + room.Name + "' runs without one.");
                continue;
            }
            Guard(() => room.Plugin = factory(room));
            if (room.Plugin != null) { room.Plugin.Room = room; break; }
        }
        var result = room.Join(client, true, false);
        if (result.Actor == null) room.Remove();
        return result;
    }

    internal const short ErrorInvalidOperation = -2, ErrorGameIdAlreadyExists = 32766, ErrorGameFull = 32765, ErrorGameClosed = 32764,
        ErrorNoRandomMatchFound = 32760, ErrorGameDoesNotExist = 32758, ErrorFoundInactiveJoiner = 32749, ErrorRejoinerNotFound = 32748, ErrorFoundActiveJoiner = 32746;

    /// <summary>Matchmaking for JoinRandomRoom: open, visible, not full rooms of the lobby whose lobby properties match.</summary>
    internal static CloudRoom PickRandom(string userId, string lobbyName, byte lobbyType, Hashtable expected, byte maxPlayers, byte mode, string sqlFilter, out short code, out string message)
    {
        code = 0;
        message = null;
        Func<Hashtable, bool> filter = null;
        if (lobbyType == 2 && !string.IsNullOrEmpty(sqlFilter))
        {
            try { filter = LobbySqlFilter.Parse(sqlFilter); }
            catch (FormatException e) { code = ErrorInvalidOperation; message = e.Message; return null; }
        }
        var candidates = rooms.Where(r => r.LobbyName == lobbyName && r.LobbyType == lobbyType && r.IsVisible && r.IsOpen
            && (r.MaxPlayers == 0 || r.actors.Count < r.MaxPlayers) && (maxPlayers == 0 || r.MaxPlayers == maxPlayers)
            && !r.actors.Any(a => a.UserId == userId)).ToList();
        candidates = candidates.Where(r =>
        {
            var properties = r.LobbyProperties();
            return (expected == null || expected.All(p => LobbySqlFilter.Compare(properties[p.Key], p.Value) == 0)) && (filter == null || filter(properties));
        }).ToList();
        if (candidates.Count == 0)
        {
            code = ErrorNoRandomMatchFound;
            message = "No match found";
            return null;
        }
        if (mode == 2) return candidates[random.Next(candidates.Count)];
        if (mode == 1) return candidates[serialIndex++ % candidates.Count];
        return candidates[0];
    }

    internal static FriendInfo Friend(string userId)
    {
        var client = online.LastOrDefault(c => c.UserId == userId);
        return new FriendInfo { Name = userId, IsOnline = client != null, Room = client != null && client.serverRoom != null ? client.serverRoom.Name : "" };
    }

    /// <summary>The rooms a lobby lists: visible ones, each with only its lobby properties.</summary>
    internal static RoomInfo[] Listing(string lobbyName, byte lobbyType)
    {
        return rooms.Where(r => r.LobbyName == lobbyName && r.LobbyType == lobbyType && r.IsVisible).Select(r =>
        {
            var info = new RoomInfo { name = r.Name, playerCount = r.PlayerCount, maxPlayers = r.MaxPlayers, open = r.IsOpen, visible = r.IsVisible };
            Merge(info.customProperties, r.LobbyProperties());
            return info;
        }).ToArray();
    }

    /// <summary>Copies what travels over the wire (tables, arrays) so that sender and receivers never share it.</summary>
    internal static object Copy(object value)
    {
        var table = value as Hashtable;
        // Only Hashtables and one-dimensional arrays are copied; any other object, such as a
        // Dictionary or an instance of a custom class, reaches receivers as the same instance,
        // while Photon serializes what it sends and rejects types it cannot serialize.
        if (table != null) return CopyTable(table);
        var array = value as Array;
        if (array == null || array.Rank != 1) return value;
        var copy = (Array)array.Clone();
        if (!array.GetType().GetElementType().IsValueType)
            for (int i = 0; i < copy.Length; i++) copy.SetValue(Copy(copy.GetValue(i)), i);
        return copy;
    }

    internal static Hashtable CopyTable(Hashtable table)
    {
        if (table == null) return null;
        var copy = new Hashtable(table.Count);
        foreach (var pair in table) copy[pair.Key] = Copy(pair.Value);
        return copy;
    }

    /// <summary>Merges custom properties as PUN does: string keys only, a null value removes the key.</summary>
    internal static void Merge(Hashtable target, Hashtable changes)
    {
        if (changes == null) return;
        foreach (var pair in changes)
        {
            if (!(pair.Key is string)) continue;
            if (pair.Value == null) target.Remove(pair.Key);
            else target[pair.Key] = pair.Value;
        }
    }

    internal sealed class CachedEvent
    {
        public int Sender;
        public byte Code;
        public object Content;
        public bool Global;
    }

    internal sealed class JoinResult
    {
        public CloudRoom Room;
        public RoomActor Actor;
        public bool Created;
        public short Code;
        public string Message;
        public Hashtable Properties;
        public List<PhotonPlayer> Players;
        public List<CachedEvent> Cached;

        public static JoinResult Fail(short code, string message) { return new JoinResult { Code = code, Message = message }; }
    }

    /// <summary>Calls a PUN callback by name on every MonoBehaviour of the active objects (once per component, the most derived method).</summary>
    internal static void SendMonoMessage(string name, object argument)
    {
        foreach (var behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            if (behaviour == null) continue;
            var method = FindMessage(behaviour.GetType(), name);
            if (method == null) continue;
            var target = behaviour;
            Guard(() => method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument }));
        }
    }

    static MethodInfo FindMessage(Type type, string name)
    {
        var key = new KeyValuePair<Type, string>(type, name);
        MethodInfo found;
        if (messages.TryGetValue(key, out found)) return found;
        for (var t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
        return messages[key] = found;
    }
}

/// <summary>The hidden per-frame driver of the cloud.</summary>
internal sealed class PhotonCloudDriver : MonoBehaviour
{
    void Update() { PhotonCloud.Tick(this); }
    void OnDestroy() { PhotonCloud.DriverDestroyed(this); }
}

/// <summary>An actor of a room as the server keeps it; inactive (Client null) after a leave or drop while PlayerTtl lasts.</summary>
public sealed class RoomActor
{
    internal double inactiveSince;

    internal RoomActor(int actorNumber, string userId, Hashtable properties) { ActorNumber = actorNumber; UserId = userId; Properties = properties; }

    public int ActorNumber { get; private set; }
    public string UserId { get; private set; }
    public Hashtable Properties { get; private set; }
    public CloudClient Client { get; internal set; }
    public bool IsActive { get { return Client != null; } }
}

/// <summary>
/// A room plugin (the game server of a room): the cloud calls these on the room's changes, and the
/// plugin acts through Room (BroadcastEvent, SetProperties, SetActorProperties, timers, IsOpen).
/// </summary>
public abstract class RoomPlugin
{
    public CloudRoom Room { get; internal set; }
    public virtual void OnCreateGame(RoomActor creator) { }
    public virtual void OnJoin(RoomActor actor, bool rejoin) { }
    /// <summary>inactive: the actor may still rejoin (PlayerTtl); false when it is gone for good.</summary>
    public virtual void OnLeave(RoomActor actor, bool inactive) { }
    /// <summary>An event an actor raised; return false to keep it from its receivers.</summary>
    public virtual bool OnRaiseEvent(RoomActor sender, byte code, object content) { return true; }
    /// <summary>targetActor 0 for room properties; sender null when the server set them.</summary>
    public virtual void OnSetProperties(RoomActor sender, int targetActor, Hashtable changed) { }
    public virtual void OnCloseGame() { }
}

/// <summary>A room on the game server: its actors, properties, event cache, plugin and timers.</summary>
public sealed class CloudRoom
{
    internal readonly List<RoomActor> actors = new List<RoomActor>();
    internal readonly List<PhotonCloud.CachedEvent> cache = new List<PhotonCloud.CachedEvent>();
    internal readonly List<Timer> timers = new List<Timer>();
    int nextActor = 1;
    double emptySince;
    bool open, visible;

    internal sealed class Timer
    {
        public double Due, Interval;
        public Action Callback;
    }

    internal CloudRoom(string name, RoomOptions options, string lobbyName, byte lobbyType)
    {
        Name = name;
        LobbyName = lobbyName;
        LobbyType = lobbyType;
        MaxPlayers = options.MaxPlayers;
        open = options.IsOpen;
        visible = options.IsVisible;
        PlayerTtl = options.PlayerTtl;
        EmptyRoomTtl = options.EmptyRoomTtl;
        CleanupCacheOnLeave = options.CleanupCacheOnLeave;
        Plugins = options.Plugins;
        PropertiesListedInLobby = options.CustomRoomPropertiesForLobby ?? new string[0];
        CustomProperties = new Hashtable();
        PhotonCloud.Merge(CustomProperties, PhotonCloud.CopyTable(options.CustomRoomProperties));
        emptySince = PhotonCloud.Now;
    }

    public string Name { get; private set; }
    public string LobbyName { get; private set; }
    public byte LobbyType { get; private set; }
    public byte MaxPlayers { get; private set; }
    public int PlayerTtl { get; private set; }
    public int EmptyRoomTtl { get; private set; }
    public bool CleanupCacheOnLeave { get; private set; }
    public string[] Plugins { get; private set; }
    public string[] PropertiesListedInLobby { get; private set; }
    /// <summary>The server's copy; change it through SetProperties so that the clients hear of it.</summary>
    public Hashtable CustomProperties { get; private set; }
    public RoomPlugin Plugin { get; internal set; }
    public IList<RoomActor> Actors { get { return actors.AsReadOnly(); } }
    public int PlayerCount { get { return actors.Count(a => a.IsActive); } }
    /// <summary>The active actor with the lowest number.</summary>
    public int MasterClientId { get { var master = actors.Where(a => a.IsActive).OrderBy(a => a.ActorNumber).FirstOrDefault(); return master == null ? 0 : master.ActorNumber; } }
    public bool IsRemoved { get; private set; }
    public bool IsOpen { get { return open; } set { open = value; foreach (var view in Views()) view.open = value; } }
    public bool IsVisible { get { return visible; } set { visible = value; foreach (var view in Views()) view.visible = value; } }

    IEnumerable<Room> Views() { return actors.Where(a => a.IsActive && a.Client.Room != null && a.Client.Room.server == this).Select(a => a.Client.Room).ToList(); }

    /// <summary>Sends an event from the server (senderActor 0) or in an actor's name to the given actors, or to all active ones.</summary>
    public void BroadcastEvent(byte code, object content, int[] targetActors = null, int senderActor = 0, bool addToCache = false)
    {
        if (addToCache) cache.Add(new PhotonCloud.CachedEvent { Sender = senderActor, Code = code, Content = PhotonCloud.Copy(content), Global = true });
        Deliver(code, content, senderActor, actors.Where(a => a.IsActive && (targetActors == null || targetActors.Contains(a.ActorNumber))));
    }

    public void SetProperties(Hashtable changes) { SetRoomProperties(null, changes); }
    public void SetActorProperties(int actorNumber, Hashtable changes) { SetPlayerProperties(null, actorNumber, changes); }

    /// <summary>Runs callback after dueMs of cloud time, then every intervalMs if it is positive; the room's removal stops it.</summary>
    public object CreateTimer(Action callback, int dueMs, int intervalMs = 0)
    {
        var timer = new Timer { Due = PhotonCloud.Now + dueMs / 1000.0, Interval = intervalMs / 1000.0, Callback = callback };
        timers.Add(timer);
        return timer;
    }

    public void StopTimer(object timer) { timers.Remove(timer as Timer); }

    internal Hashtable LobbyProperties()
    {
        var properties = new Hashtable();
        foreach (var key in PropertiesListedInLobby) if (CustomProperties.ContainsKey(key)) properties[key] = CustomProperties[key];
        return properties;
    }

    internal PhotonCloud.JoinResult Join(CloudClient client, bool created, bool rejoin)
    {
        if (IsRemoved) return PhotonCloud.JoinResult.Fail(PhotonCloud.ErrorGameDoesNotExist, "Game does not exist");
        var actor = actors.FirstOrDefault(a => a.UserId == client.UserId);
        if (rejoin)
        {
            if (actor == null) return PhotonCloud.JoinResult.Fail(PhotonCloud.ErrorRejoinerNotFound, "Rejoining actor not found in the room.");
            if (actor.IsActive) return PhotonCloud.JoinResult.Fail(PhotonCloud.ErrorFoundActiveJoiner, "The user is already active in the room.");
            PhotonCloud.Merge(actor.Properties, PhotonCloud.CopyTable(client.LocalPlayer.CustomProperties));
        }
        else
        {
            if (actor != null) return actor.IsActive ? PhotonCloud.JoinResult.Fail(PhotonCloud.ErrorFoundActiveJoiner, "The user is already active in the room.")
                : PhotonCloud.JoinResult.Fail(PhotonCloud.ErrorFoundInactiveJoiner, "The user is inactive in the room; rejoin it.");
            if (!open) return PhotonCloud.JoinResult.Fail(PhotonCloud.ErrorGameClosed, "Game closed");
            if (MaxPlayers > 0 && actors.Count >= MaxPlayers) return PhotonCloud.JoinResult.Fail(PhotonCloud.ErrorGameFull, "Game full");
            actor = new RoomActor(nextActor++, client.UserId, PhotonCloud.CopyTable(client.LocalPlayer.CustomProperties));
            actors.Add(actor);
        }
        actor.Client = client;
        client.serverRoom = this;
        client.serverActor = actor;
        var result = new PhotonCloud.JoinResult
        {
            Room = this, Actor = actor, Created = created, Properties = PhotonCloud.CopyTable(CustomProperties),
            Players = actors.Select(a => Snapshot(client, a)).ToList(),
            Cached = cache.Select(e => new PhotonCloud.CachedEvent { Sender = e.Sender, Code = e.Code, Content = PhotonCloud.Copy(e.Content) }).ToList()
        };
        foreach (var other in actors.Where(a => a.IsActive && a != actor).ToList())
        {
            var receiver = other.Client;
            var player = Snapshot(receiver, actor);
            receiver.Post(() => receiver.PlayerJoined(player));
        }
        var plugin = Plugin;
        if (plugin != null) PhotonCloud.Guard(() => { if (created) plugin.OnCreateGame(actor); else plugin.OnJoin(actor, rejoin); });
        return result;
    }

    static PhotonPlayer Snapshot(CloudClient viewer, RoomActor actor)
    {
        return new PhotonPlayer(viewer, false, actor.ActorNumber, actor.UserId) { IsInactive = !actor.IsActive, customProperties = PhotonCloud.CopyTable(actor.Properties) };
    }

    internal void Leave(RoomActor actor, bool becomeInactive)
    {
        var client = actor.Client;
        if (client == null) return;
        if (client.serverActor == actor) { client.serverRoom = null; client.serverActor = null; }
        actor.Client = null;
        bool inactive = becomeInactive && PlayerTtl != 0;
        if (inactive) actor.inactiveSince = PhotonCloud.Now;
        else Drop(actor);
        NotifyLeft(actor, inactive);
        if (actors.Any(a => a.IsActive)) return;
        emptySince = PhotonCloud.Now;
        if (actors.Count == 0 && EmptyRoomTtl <= 0) Remove();
    }

    void Drop(RoomActor actor)
    {
        actors.Remove(actor);
        if (CleanupCacheOnLeave) cache.RemoveAll(e => e.Sender == actor.ActorNumber && !e.Global);
    }

    void NotifyLeft(RoomActor actor, bool inactive)
    {
        foreach (var other in actors.Where(a => a.IsActive).ToList())
        {
            var receiver = other.Client;
            receiver.Post(() => receiver.PlayerLeft(actor.ActorNumber, inactive));
        }
        var plugin = Plugin;
        if (plugin != null) PhotonCloud.Guard(() => plugin.OnLeave(actor, inactive));
    }

    internal void Raise(RoomActor sender, byte code, object content, EventCaching caching, byte receivers, int[] targetActors)
    {
        bool forward = true;
        var plugin = Plugin;
        if (plugin != null) PhotonCloud.Guard(() => forward = plugin.OnRaiseEvent(sender, code, content));
        if (!forward) return;
        // Removal here needs the exact event code and touches only the sender's own events; Photon
        // also treats code 0 as any code and can filter the removal by the content's keys.
        if (caching == EventCaching.RemoveFromRoomCache)
        {
            cache.RemoveAll(e => e.Code == code && e.Sender == sender.ActorNumber);
            return;
        }
        if (caching == EventCaching.AddToRoomCache || caching == EventCaching.AddToRoomCacheGlobal)
            cache.Add(new PhotonCloud.CachedEvent { Sender = sender.ActorNumber, Code = code, Content = PhotonCloud.Copy(content), Global = caching == EventCaching.AddToRoomCacheGlobal });
        var active = actors.Where(a => a.IsActive);
        int master = MasterClientId;
        if (targetActors != null) active = active.Where(a => targetActors.Contains(a.ActorNumber));
        else if (receivers == 2) active = active.Where(a => a.ActorNumber == master);
        else if (receivers != 1) active = active.Where(a => a != sender);
        Deliver(code, content, sender.ActorNumber, active);
    }

    void Deliver(byte code, object content, int sender, IEnumerable<RoomActor> receivers)
    {
        foreach (var actor in receivers.ToList())
        {
            var client = actor.Client;
            var copy = PhotonCloud.Copy(content);
            client.Post(() => client.ReceiveEvent(code, copy, sender));
        }
    }

    internal void SetRoomProperties(RoomActor sender, Hashtable changes)
    {
        changes = PhotonCloud.CopyTable(changes);
        PhotonCloud.Merge(CustomProperties, changes);
        var plugin = Plugin;
        if (plugin != null) PhotonCloud.Guard(() => plugin.OnSetProperties(sender, 0, changes));
        foreach (var actor in actors.Where(a => a.IsActive).ToList())
        {
            var client = actor.Client;
            var copy = PhotonCloud.CopyTable(changes);
            client.Post(() => client.RoomPropertiesChanged(copy));
        }
    }

    internal void SetPlayerProperties(RoomActor sender, int actorNumber, Hashtable changes)
    {
        var target = actors.FirstOrDefault(a => a.ActorNumber == actorNumber);
        if (target == null) return;
        changes = PhotonCloud.CopyTable(changes);
        PhotonCloud.Merge(target.Properties, changes);
        var plugin = Plugin;
        if (plugin != null) PhotonCloud.Guard(() => plugin.OnSetProperties(sender, actorNumber, changes));
        foreach (var actor in actors.Where(a => a.IsActive).ToList())
        {
            var client = actor.Client;
            var copy = PhotonCloud.CopyTable(changes);
            client.Post(() => client.PlayerPropertiesChanged(actorNumber, copy));
        }
    }

    internal void Tick(double now)
    {
        foreach (var timer in timers.ToList())
        {
            if (now + 1e-9 < timer.Due || !timers.Contains(timer)) continue;
            if (timer.Interval > 0) timer.Due = Math.Max(timer.Due + timer.Interval, now); else timers.Remove(timer);
            PhotonCloud.Guard(timer.Callback);
            if (IsRemoved) return;
        }
        foreach (var actor in actors.Where(a => !a.IsActive && PlayerTtl > 0 && now - a.inactiveSince >= PlayerTtl / 1000.0).ToList())
        {
            Drop(actor);
            NotifyLeft(actor, false);
        }
        if (actors.Count == 0 && now - emptySince >= EmptyRoomTtl / 1000.0) Remove();
    }

    internal void Remove()
    {
        if (IsRemoved) return;
        IsRemoved = true;
        PhotonCloud.rooms.Remove(this);
        timers.Clear();
        var plugin = Plugin;
        if (plugin != null) PhotonCloud.Guard(plugin.OnCloseGame);
    }
}
