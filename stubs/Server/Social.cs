// Stands in for the backend's social side: friends, push notifications (handed to this device through Firebase Messaging), leaderboards, events.
using System;
using System.Collections.Generic;
using System.Linq;
using Firebase.Messaging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    public sealed partial class GameServer
    {
        readonly List<Link> links = new List<Link>();
        readonly List<Notification> notifications = new List<Notification>();
        readonly Dictionary<int, Board> boards = new Dictionary<int, Board>();
        readonly List<JObject> events = new List<JObject>();
        readonly HashSet<string> eventsSent = new HashSet<string>();

        /// <summary>A friendship between two accounts: From asked (or blocked), State a FriendState (0 pending, 1 accepted, 3 blocked).</summary>
        sealed class Link
        {
            public int From, To, State;
        }

        sealed class Notification
        {
            public int Id, From, To, TypeId, State;
            public string Title, Body, Data;
            public bool Delivered;
        }

        /// <summary>A leaderboard: its description (when added) and the points held by users and clubs.</summary>
        sealed class Board
        {
            public int Id;
            public int? GameKey;
            public string Title, Description, ParameterKey;
            public bool Listed;
            public readonly Dictionary<int, long> Users = new Dictionary<int, long>();
            public readonly Dictionary<int, long> Clubs = new Dictionary<int, long>();
        }

        /// <summary>A push as the server keeps it: sender, receiver, FcmModel's notification and data, State (1 delivered, 2 seen), whether this device got it.</summary>
        public sealed class NotificationInfo
        {
            public int Id, FromUserId, ToUserId, TypeId, State;
            public string Title, Body, Data;
            public bool Delivered;
        }

        #region Public API
        public IReadOnlyList<NotificationInfo> Notifications
        {
            get
            {
                lock (gate)
                {
                    return notifications.Select(n => new NotificationInfo
                    {
                        Id = n.Id, FromUserId = n.From, ToUserId = n.To, TypeId = n.TypeId, State = n.State, Title = n.Title, Body = n.Body,
                        Data = n.Data, Delivered = n.Delivered
                    }).ToList();
                }
            }
        }

        /// <summary>
        /// Adds events in EventResponseClass's form (Id, Title, StartedAt, EndedAt, status, good, extra, banners, Clubs,
        /// Matchs, Parameters, SharedParameters); event/get lists them without the last four, event/get/{id} with them.
        /// event/get with force=false lists only the events not yet sent to that device (the rest are in its cache), and
        /// an event added again is sent again. The event's good joins the goods table (buying it joins the event with MyClubId).
        /// </summary>
        public void AddEvent(string json)
        {
            lock (gate)
            {
                foreach (JObject ev in Objects(json))
                {
                    int id = (int)FieldLong(ev, "Id");
                    events.RemoveAll(e => FieldLong(e, "Id") == id);
                    eventsSent.RemoveWhere(sent => sent.EndsWith("|" + id));
                    events.Add(ev);
                    var good = Field(ev, "good") as JObject;
                    string key = (string)Field(good, "Key");
                    if (key == null) continue;
                    Good known = goods.Find(g => g.Key == key);
                    if (known == null)
                    {
                        int source = (int)FieldLong(good, "CashSourceId");
                        known = new Good { Key = key, Title = (string)Field(ev, "Title"), Cash = FieldLong(good, "Cash"), TypeId = (int)FieldLong(good, "TypeId"), Source = source == 1 || source == 2 ? source : (int?)null };
                        goods.Add(known);
                    }
                    known.EventId = id;
                }
            }
        }

        /// <summary>Describes leaderboards (LeaderBoardModel's Id, Title, Description, plus GameKey and the ParameterKey postpoint names).</summary>
        public void AddLeaderBoard(string json)
        {
            lock (gate)
            {
                foreach (JObject row in Objects(json))
                {
                    Board board = BoardOf((int)FieldLong(row, "Id"));
                    board.Title = (string)Field(row, "Title");
                    board.Description = (string)Field(row, "Description");
                    board.ParameterKey = (string)Field(row, "ParameterKey");
                    board.GameKey = Field(row, "GameKey") == null ? (int?)null : (int)FieldLong(row, "GameKey");
                    board.Listed = true;
                }
            }
        }

        /// <summary>The points a user holds on a leaderboard (the match server's or a test's part).</summary>
        public void SetPoints(int leaderBoardId, int userId, long point) { lock (gate) BoardOf(leaderBoardId).Users[userId] = point; }

        /// <summary>The points a club holds on a leaderboard.</summary>
        public void SetClubPoints(int leaderBoardId, int clubId, long point) { lock (gate) BoardOf(leaderBoardId).Clubs[clubId] = point; }
        #endregion

        void SocialRoutes()
        {
            core["friend/getall"] = Friends;
            core["friend/request"] = FriendRequest;
            core["friend/changestate"] = ChangeFriendState;
            core["pushnotification/updateuserfcmid"] = UpdateFcmId;
            core["pushnotification/send"] = SendPush;
            core["pushnotification/changestate"] = c =>
            {
                if (c.User == null) return Unauthorized();
                Notification n = notifications.Find(x => x.Id == c.Int("NotificationId") && x.To == c.User.Id);
                if (n == null) return Fail(404, "No such notification");
                n.State = c.Int("State") ?? n.State;
                return Ok(null, "State saved");
            };
            core["leaderboard/postpoint"] = PostPoint;
            core["leaderboard/getleaderboardsbygamekey"] = c =>
            {
                int? game = c.Int("gamekey");
                return Paged(c, boards.Values.Where(b => b.Listed && (b.GameKey == null || b.GameKey == game)).OrderBy(b => b.Id)
                    .Select(b => (JToken)new JObject { ["Id"] = b.Id, ["Title"] = b.Title, ["Description"] = b.Description }));
            };
            core["leaderboard/user/getallpoints"] = UserPoints;
            core["leaderboard/user/getallpointsonmultipledatabase"] = MergedPoints;
            core["leaderboard/club/getallpoints"] = ClubPoints;
            core["leaderboard/getcompetiterrank"] = c =>
            {
                var rows = Ranked(BoardOf(c.Int("leaderBoardId") ?? 0).Users);
                int index = rows.FindIndex(r => r.Key == c.Int("CompetitorUserId"));
                return index < 0 ? Fail(404, "No points on this leaderboard") : Ok(UserRow(rows[index], index + 1));
            };
            core["event/get"] = c =>
            {
                var listed = events.Where(e => c.Bool("force") != false || !eventsSent.Contains(c.DeviceId + "|" + FieldLong(e, "Id"))).OrderBy(e => FieldLong(e, "Id"));
                Reply page = Paged(c, listed.Select(e => (JToken)EventModel(e, c.User, false)));
                foreach (JObject ev in (JArray)page.Data) eventsSent.Add(c.DeviceId + "|" + FieldLong(ev, "Id"));
                return page;
            };
            core["event/get/*"] = c =>
            {
                JObject ev = events.Find(e => FieldLong(e, "Id").ToString() == c.Tail);
                return ev == null ? Fail(404, "No such event") : Ok(EventModel(ev, c.User, true));
            };
            core["event/join"] = c =>
            {
                JObject ev = events.Find(e => (Field(e, "Clubs") as JArray ?? new JArray()).Any(club => FieldLong(club as JObject, "Id") == c.Int("MyClubId")));
                return ev == null ? Fail(404, "No event has this club") : Buy(c, (string)Field(Field(ev, "good") as JObject, "Key"), c.Int("MyClubId"), true);
            };
            core["match/takepart"] = TakePart;
        }

        #region Friends
        Link LinkOf(int a, int b) { return links.Find(l => (l.From == a && l.To == b) || (l.From == b && l.To == a)); }

        JObject FriendModel(Account other, Link link, int me)
        {
            JToken avatar;
            other.Parameters.TryGetValue("null|AI", out avatar);
            return new JObject
            {
                ["Id"] = other.Id, ["Avatar"] = avatar == null ? null : avatar.ToString(), ["Nickname"] = other.Nickname, ["Username"] = other.Username,
                ["YouRequested"] = link != null && link.From == me, ["State"] = link == null ? 4 : link.State
            };
        }

        /// <summary>state=1 friends; state=0 with YouRequested true (sent) or false (received); state=3 the ones I blocked; search=q accounts whose username or nickname holds q (State 4 when no link).</summary>
        Reply Friends(Call c)
        {
            if (c.User == null) return Unauthorized();
            int me = c.User.Id;
            string search = c.Text("search");
            if (search != null)
            {
                var found = search.Trim().Length == 0 ? new List<Account>() : accounts.Where(u => u.Id != me && (u.Username.IndexOf(search.Trim(), StringComparison.OrdinalIgnoreCase) >= 0
                    || (u.Nickname ?? "").IndexOf(search.Trim(), StringComparison.OrdinalIgnoreCase) >= 0)).ToList();
                return Paged(c, found.Select(u => (JToken)FriendModel(u, LinkOf(me, u.Id), me)));
            }
            int state = c.Int("state") ?? 1;
            bool? mine = c.Bool("YouRequested");
            var chosen = links.Where(l => l.State == state && (l.From == me || l.To == me));
            if (state == 0 && mine.HasValue) chosen = chosen.Where(l => (l.From == me) == mine.Value);
            if (state == 3) chosen = chosen.Where(l => l.From == me);
            return Paged(c, chosen.ToList().Select(l => (JToken)FriendModel(accounts.Find(u => u.Id == (l.From == me ? l.To : l.From)), l, me)));
        }

        /// <summary>A request by username; one the other already sent is accepted. 500 when it was already sent (the client reads it so).</summary>
        Reply FriendRequest(Call c)
        {
            if (c.User == null) return Unauthorized();
            string name = c.Text("Username");
            Account other = name == null ? null : accounts.Find(u => name.Equals(u.Username, StringComparison.OrdinalIgnoreCase));
            if (other == null) return Fail(404, "No such user");
            if (other == c.User) return Fail(400, "You cannot befriend yourself");
            Link link = LinkOf(c.User.Id, other.Id);
            if (link != null && link.State == 3) return Fail(403, "Blocked");
            if (link != null && link.State == 1) return Fail(500, "Already friends");
            if (link != null && link.From == c.User.Id) return Fail(500, "Request already sent");
            if (link != null)
            {
                link.State = 1;
                return Ok(null, "Friend request accepted");
            }
            links.Add(new Link { From = c.User.Id, To = other.Id, State = 0 });
            var pending = links.Where(l => l.State == 0 && l.To == other.Id).Select(l => FriendModel(accounts.Find(u => u.Id == l.From), l, other.Id));
            Push(c.User, other, 1, null, null, new JArray(pending).ToString(Formatting.None));
            return Ok(null, "Friend request sent");
        }

        /// <summary>State 1 accepts a request the other sent; 2 removes the link (deny, unfriend, unblock); 3 blocks.</summary>
        Reply ChangeFriendState(Call c)
        {
            if (c.User == null) return Unauthorized();
            Account other = accounts.Find(u => u.Id == c.Int("SubUserId"));
            if (other == null) return Fail(404, "No such user");
            Link link = LinkOf(c.User.Id, other.Id);
            switch (c.Int("State"))
            {
                case 1:
                    if (link == null || link.State != 0 || link.From != other.Id) return Fail(404, "No request from this user");
                    link.State = 1;
                    return Ok(null, "Accepted");
                case 2:
                    if (link == null) return Fail(404, "No link with this user");
                    if (link.State == 3 && link.From != c.User.Id) return Fail(403, "Blocked");
                    links.Remove(link);
                    return Ok(null, "Removed");
                case 3:
                    links.Remove(link);
                    links.Add(new Link { From = c.User.Id, To = other.Id, State = 3 });
                    return Ok(null, "Blocked");
                default:
                    return Fail(400, "Unknown state");
            }
        }
        #endregion

        #region Push notifications
        /// <summary>Keeps the account's FCM token and the device it came from; the token leaves any other account.</summary>
        Reply UpdateFcmId(Call c)
        {
            if (c.User == null) return Unauthorized();
            string id = c.Text("FcmId");
            if (string.IsNullOrEmpty(id)) return Fail(400, "FcmId is required");
            foreach (Account u in accounts.Where(u => u.FcmId == id)) u.FcmId = u.FcmDevice = null;
            c.User.FcmId = id;
            c.User.FcmDevice = c.DeviceId;
            return Ok(null, "Saved");
        }

        /// <summary>Sends FcmModel {notification{Title, Body}, notificationTypeId, data} to ReciverUserId; 403 when that account has no FCM token.</summary>
        Reply SendPush(Call c)
        {
            if (c.User == null) return Unauthorized();
            Account to = accounts.Find(u => u.Id == c.Int("ReciverUserId"));
            if (to == null) return Fail(404, "No such user");
            if (to.FcmId == null) return Fail(403, "The user cannot receive a push");
            var fcm = c.Arg("FcmModel") as JObject;
            var note = Field(fcm, "notification") as JObject;
            JToken data = Field(fcm, "data");
            string content = data == null ? "" : data.Type == JTokenType.String ? (string)data : data.ToString(Formatting.None);
            Notification n = Push(c.User, to, (int)FieldLong(fcm, "notificationTypeId"), (string)Field(note, "Title"), (string)Field(note, "Body"), content);
            return Ok(new JObject { ["NotificationId"] = n.Id, ["Body"] = n.Body ?? "", ["Title"] = n.Title ?? "" });
        }

        /// <summary>
        /// Keeps a push and, when the receiver's token was registered from this device (the game running here),
        /// hands it to Firebase Messaging with the data keys the client reads: content, notificationTypeId, Id.
        /// </summary>
        Notification Push(Account from, Account to, int type, string title, string body, string content)
        {
            var n = new Notification { Id = notifications.Count + 1, From = from.Id, To = to.Id, TypeId = type, Title = title, Body = body, Data = content };
            notifications.Add(n);
            // Only a token registered from this device gets the message; the other pushes are only
            // kept with Delivered false. FCM would deliver to whichever device holds the token.
            if (to.FcmId != null && to.FcmDevice != null && to.FcmDevice == UnityEngine.SystemInfo.deviceUniqueIdentifier)
            {
                n.Delivered = true;
                var message = new FirebaseMessage { From = from.Id.ToString() };
                message.Data["content"] = content ?? "";
                message.Data["notificationTypeId"] = type.ToString();
                message.Data["Id"] = n.Id.ToString();
                if (title != null) message.Data["title"] = title;
                if (body != null) message.Data["body"] = body;
                FirebaseMessaging.Deliver(message);
            }
            return n;
        }
        #endregion

        #region Leaderboards
        Board BoardOf(int id)
        {
            Board board;
            if (!boards.TryGetValue(id, out board)) boards[id] = board = new Board { Id = id };
            return board;
        }

        /// <summary>Points from the highest; equal points by id.</summary>
        static List<KeyValuePair<int, long>> Ranked(Dictionary<int, long> points)
        {
            return points.OrderByDescending(p => p.Value).ThenBy(p => p.Key).ToList();
        }

        JObject UserRow(KeyValuePair<int, long> row, int rank)
        {
            Account u = accounts.Find(x => x.Id == row.Key);
            JToken avatar = null;
            if (u != null) u.Parameters.TryGetValue("null|AI", out avatar);
            return new JObject
            {
                ["RN"] = rank, ["UserId"] = row.Key.ToString(), ["Point"] = row.Value, ["Nickname"] = u == null ? null : u.Nickname,
                ["Avatar"] = avatar == null ? null : avatar.ToString()
            };
        }

        /// <summary>Sets the caller's points on every leaderboard of the ParameterKey; answers the first one's rank.</summary>
        Reply PostPoint(Call c)
        {
            if (c.User == null) return Unauthorized();
            string key = c.Text("ParameterKey");
            long point;
            if (!long.TryParse(c.Text("Point"), out point)) return Fail(400, "Point is not a number");
            var chosen = boards.Values.Where(b => key != null && key.Equals(b.ParameterKey, StringComparison.OrdinalIgnoreCase)).OrderBy(b => b.Id).ToList();
            if (chosen.Count == 0) return Fail(404, "No leaderboard for " + key);
            foreach (Board board in chosen) board.Users[c.User.Id] = point;
            var rows = Ranked(chosen[0].Users);
            return Ok(new JObject { ["MyRank"] = rows.FindIndex(r => r.Key == c.User.Id) + 1, ["MyPoint"] = point });
        }

        Reply UserPoints(Call c)
        {
            var rows = Ranked(BoardOf(c.Int("leaderBoardId") ?? 0).Users);
            int me = c.User == null ? -1 : rows.FindIndex(r => r.Key == c.User.Id);
            Reply page = Paged(c, rows.Select((r, i) => (JToken)UserRow(r, i + 1)));
            page.Data = new JObject { ["MyRank"] = me + 1, ["MyPoint"] = me < 0 ? 0 : rows[me].Value, ["LeaderBoard"] = page.Data };
            return page;
        }

        /// <summary>The four boards' rows ranked together; each row names its board and project.</summary>
        Reply MergedPoints(Call c)
        {
            var sources = new[] { "jaamBartar", "leagueBartar", "soccerChampion", "LeagueBartarMTN" };
            var rows = new List<JObject>();
            foreach (string project in sources)
            {
                int id = c.Int(project + "LeaderBoardId") ?? 0;
                if (id == 0 || !boards.ContainsKey(id)) continue;
                foreach (var point in boards[id].Users)
                {
                    JObject row = UserRow(point, 0);
                    row.Remove("RN");
                    row["LeaderBoardId"] = id;
                    row["Project"] = char.ToLowerInvariant(project[0]) + project.Substring(1);
                    rows.Add(row);
                }
            }
            rows = rows.OrderByDescending(r => (long)r["Point"]).ThenBy(r => int.Parse((string)r["UserId"])).ToList();
            for (int i = 0; i < rows.Count; i++) rows[i]["Rank"] = i + 1;
            int me = c.User == null ? -1 : rows.FindIndex(r => (string)r["UserId"] == c.User.Id.ToString());
            Reply page = Paged(c, rows);
            page.Data = new JObject { ["MyRank"] = me + 1, ["MyPoint"] = me < 0 ? 0 : (long)rows[me]["Point"], ["LeaderBoardPoints"] = page.Data };
            return page;
        }

        /// <summary>Club points; the clubs of the event whose Parameters hold this board are ranked too (at 0 until they score). My rank is my club's in that event.</summary>
        Reply ClubPoints(Call c)
        {
            int id = c.Int("leaderBoardId") ?? 0;
            var points = new Dictionary<int, long>(BoardOf(id).Clubs);
            JObject ev = events.Find(e => (Field(e, "Parameters") as JArray ?? new JArray()).Any(p => (Field(p as JObject, "LeaderBoards") as JArray ?? new JArray()).Any(b => FieldLong(b as JObject, "Id") == id)));
            var clubs = ev == null ? new List<JObject>() : (Field(ev, "Clubs") as JArray ?? new JArray()).Children<JObject>().ToList();
            foreach (JObject club in clubs)
            {
                if (!points.ContainsKey((int)FieldLong(club, "Id"))) points[(int)FieldLong(club, "Id")] = 0;
            }
            var rows = Ranked(points);
            int myClub = 0;
            if (ev != null && c.User != null) c.User.EventClubs.TryGetValue((int)FieldLong(ev, "Id"), out myClub);
            int me = myClub == 0 ? -1 : rows.FindIndex(r => r.Key == myClub);
            Reply page = Paged(c, rows.Select((r, i) =>
            {
                JObject club = clubs.Find(x => FieldLong(x, "Id") == r.Key);
                return (JToken)new JObject { ["RN"] = i + 1, ["ClubId"] = r.Key, ["Point"] = r.Value, ["Title"] = club == null ? null : Field(club, "Title"), ["ThumbImage"] = club == null ? null : Field(club, "ThumbImage") };
            }));
            page.Data = new JObject { ["MyRank"] = me + 1, ["MyPoint"] = me < 0 ? 0 : rows[me].Value, ["LeaderBoard"] = page.Data };
            return page;
        }
        #endregion

        #region Events
        /// <summary>The event as this user sees it (MyClubId: the club joined with, 0 before); the list leaves out the full info.</summary>
        static JObject EventModel(JObject ev, Account u, bool full)
        {
            var model = (JObject)ev.DeepClone();
            if (!full)
            {
                foreach (string name in new[] { "Clubs", "Matchs", "Parameters", "SharedParameters" })
                {
                    JProperty property = model.Properties().FirstOrDefault(p => p.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
                    if (property != null) property.Remove();
                }
            }
            int club = 0;
            if (u != null) u.EventClubs.TryGetValue((int)FieldLong(ev, "Id"), out club);
            model["MyClubId"] = club;
            return model;
        }

        /// <summary>Pays an event match's entry (its Price from PriceSourceId's balance).</summary>
        Reply TakePart(Call c)
        {
            if (c.User == null) return Unauthorized();
            JObject match = events.SelectMany(e => (Field(e, "Matchs") as JArray ?? new JArray()).Children<JObject>()).FirstOrDefault(m => FieldLong(m, "Id") == c.Int("id"));
            if (match == null) return Fail(404, "No such match");
            string source = SourceKey((int)FieldLong(match, "PriceSourceId"));
            long price = FieldLong(match, "Price"), balance;
            if (source == null || price == 0) return Ok(null, "Joined");
            c.User.Sources.TryGetValue(source, out balance);
            if (balance < price) return Fail(400, "Not enough " + source);
            c.User.Sources[source] = balance - price;
            return Ok(null, "Joined");
        }
        #endregion
    }
}
