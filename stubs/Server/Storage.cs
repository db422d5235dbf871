// Stands in for the backend's storage and shop: player parameters (per event), sources (coin, skill point), the cloud save, goods and buying, store orders the billing service paid.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    public sealed partial class GameServer
    {
        readonly Dictionary<string, JToken> parameterDefaults = new Dictionary<string, JToken>(StringComparer.OrdinalIgnoreCase);
        readonly List<Good> goods = new List<Good>();
        /// <summary>Paid store orders by token: the SKU and whether a purchase used it.</summary>
        readonly Dictionary<string, StoreOrder> storeOrders = new Dictionary<string, StoreOrder>();

        /// <summary>The server's source ids (Economy.EconomyToServerSourceId) and the keys the client reads them by.</summary>
        static string SourceKey(int? id) { return id == 1 ? "coin" : id == 2 ? "skillpoint" : null; }

        sealed class StoreOrder
        {
            public string Sku;
            public bool Used;
        }

        /// <summary>A row of the goods table (SqlDataCreator.SQLData's columns).</summary>
        sealed class Good
        {
            public string Key, Title, ThumbImage, Sku;
            public long Cash, DestinationCount;
            public int? Discount, Source, Destination;
            public int TypeId, EventId;

            /// <summary>The price after the discount, taken as a percentage.</summary>
            public long FinalCash { get { return Discount.HasValue ? Cash * (100 - Discount.Value) / 100 : Cash; } }
        }

        #region Public API
        /// <summary>Sets a balance ("coin", "skillpoint", or any source key).</summary>
        public void SetBalance(int userId, string source, long value) { lock (gate) Find(userId).Sources[source] = value; }

        /// <summary>Stores a parameter value (JSON) for the user, as setparameters with Replace would.</summary>
        public void SetParameter(int userId, string name, string json, string eventId = null) { lock (gate) Find(userId).Parameters[ParameterKey(eventId, name)] = JToken.Parse(json); }

        /// <summary>The default a parameter nobody set is answered with (status 201).</summary>
        public void SetParameterDefault(string name, string json) { lock (gate) parameterDefaults[name] = JToken.Parse(json); }

        /// <summary>
        /// Adds rows to the goods table, in SqlDataCreator.SQLData's form: Key, Title, ThumbImage, Cash, Discount,
        /// CashSourceId (1 coin, 2 skill point, null free or store), DestinationSourceId, DestinationCount,
        /// SKUProductId (a store good), TypeId (GoodType).
        /// </summary>
        public void AddGood(string json)
        {
            lock (gate)
            {
                foreach (JObject row in Objects(json))
                {
                    var good = new Good
                    {
                        Key = (string)Field(row, "Key"), Title = (string)Field(row, "Title"), ThumbImage = (string)Field(row, "ThumbImage"),
                        Sku = (string)Field(row, "SKUProductId"), Cash = FieldLong(row, "Cash"), DestinationCount = FieldLong(row, "DestinationCount"),
                        Discount = Field(row, "Discount") == null ? (int?)null : (int)FieldLong(row, "Discount"),
                        Source = Field(row, "CashSourceId") == null ? (int?)null : (int)FieldLong(row, "CashSourceId"),
                        Destination = Field(row, "DestinationSourceId") == null ? (int?)null : (int)FieldLong(row, "DestinationSourceId"),
                        TypeId = (int)FieldLong(row, "TypeId")
                    };
                    if (good.Key == null) throw new ArgumentException("A good needs a Key");
                    goods.RemoveAll(g => g.Key == good.Key);
                    JObject ev = events.Find(e => good.Key.Equals((string)Field(Field(e, "good") as JObject, "Key")));
                    if (ev != null) good.EventId = (int)FieldLong(ev, "Id");
                    goods.Add(good);
                }
            }
        }

        /// <summary>The billing service's part: a paid order of sku under token, which one purchase may use.</summary>
        public void AcceptStorePurchase(string sku, string token) { lock (gate) storeOrders[token] = new StoreOrder { Sku = sku }; }
        #endregion

        void StorageRoutes()
        {
            core["storage/getparameters"] = c => c.User == null ? Unauthorized() : Ok(ReadParameters(c.User, c.Text("eventId"), c.Text("parameters")));
            core["storage/getparametersbyuserid"] = c =>
            {
                if (c.User == null) return Unauthorized();
                Account other = accounts.Find(u => u.Id == c.Int("userId"));
                return other == null ? Fail(404, "No such user") : Ok(ReadParameters(other, c.Text("eventId"), c.Text("parameters")));
            };
            core["storage/setparameters"] = c => c.User == null ? Unauthorized() : Ok(WriteParameters(c.User, c.Arg("request")));
            core["storage/set"] = c =>
            {
                if (c.User == null) return Unauthorized();
                c.User.CloudSave = c.Text("Data");
                return Ok(null, "Saved");
            };
            core["storage/get"] = c => c.User == null ? Unauthorized() : c.User.CloudSave == null ? Fail(404, "No saved data") : Ok(SavedData(c.User.CloudSave));
            core["storage/getcompetitor"] = Competitor;
            core["source/getmyvalue/*"] = c =>
            {
                if (c.User == null) return Unauthorized();
                long value;
                return Ok(c.User.Sources.TryGetValue(c.Tail, out value) ? value : 0);
            };
            core["source/setmyvalue/*"] = SetSource;
            core["good/get"] = c => Ok(new JArray(goods.Select(g => new JObject
            {
                ["Key"] = g.Key, ["Title"] = g.Title, ["ThumbImage"] = g.ThumbImage, ["Cash"] = g.Cash, ["Discount"] = g.Discount ?? 0,
                ["FinalCash"] = g.FinalCash, ["CashUnit"] = SourceKey(g.Source) ?? (string.IsNullOrEmpty(g.Sku) ? "" : "store")
            })));
            core["good/buy"] = c => Buy(c, c.Text("GoodKey"), c.Int("MyClubId"), false);
            core["good/purchase"] = c => Buy(c, c.Text("GoodKey"), null, true);
        }

        Account Find(int userId)
        {
            Account u = accounts.Find(x => x.Id == userId);
            if (u == null) throw new ArgumentException("No user " + userId);
            return u;
        }

        #region Parameters
        static string ParameterKey(string eventId, string name)
        {
            return (string.IsNullOrEmpty(eventId) || eventId == "null" ? "null" : eventId.Trim()) + "|" + name.Trim();
        }

        /// <summary>One item per name: 200 with the value held, 201 with only the default, 204 when neither.</summary>
        JArray ReadParameters(Account u, string eventId, string names)
        {
            var items = new JArray();
            foreach (string name in (names ?? "").Split(',').Select(n => n.Trim()).Where(n => n.Length > 0))
            {
                JToken value, fallback;
                bool held = u.Parameters.TryGetValue(ParameterKey(eventId, name), out value);
                parameterDefaults.TryGetValue(name, out fallback);
                items.Add(ParameterItem(held ? 200 : fallback != null ? 201 : 204, name, held ? value : null, fallback));
            }
            return items;
        }

        static JObject ParameterItem(int status, string name, JToken value, JToken fallback, string message = "")
        {
            return new JObject
            {
                ["Status"] = status, ["Message"] = message,
                ["Data"] = new JObject { ["Parameter"] = name, ["Value"] = value == null ? JValue.CreateNull() : value.DeepClone(), ["DefaultValue"] = fallback == null ? JValue.CreateNull() : fallback.DeepClone() }
            };
        }

        /// <summary>Applies IParameter items {Value, Operation (0 Replace, 1 Increase, 2 Decrease), EventId, Parameter}; each answers its new value.</summary>
        JArray WriteParameters(Account u, JToken request)
        {
            var items = new JArray();
            if (request == null) return items;
            foreach (JObject item in (request is JArray ? request.Children<JObject>().ToList() : new List<JObject> { request as JObject ?? new JObject() }))
            {
                string name = (string)Field(item, "Parameter");
                if (string.IsNullOrWhiteSpace(name))
                {
                    items.Add(ParameterItem(400, "", null, null, "Parameter is required"));
                    continue;
                }
                string key = ParameterKey((string)Field(item, "EventId"), name);
                JToken value = Field(item, "Value") ?? JValue.CreateNull(), old, fallback;
                parameterDefaults.TryGetValue(name, out fallback);
                int operation = (int)FieldLong(item, "Operation");
                if (operation != 0)
                {
                    JToken start = u.Parameters.TryGetValue(key, out old) ? old : fallback ?? new JValue(0);
                    value = Add(start, value, operation == 2 ? -1 : 1);
                    if (value == null)
                    {
                        items.Add(ParameterItem(400, name, null, fallback, "Only a number can be increased or decreased"));
                        continue;
                    }
                }
                u.Parameters[key] = value.DeepClone();
                items.Add(ParameterItem(200, name, value, fallback));
            }
            return items;
        }

        static JToken Add(JToken start, JToken delta, int sign)
        {
            bool whole = start.Type == JTokenType.Integer && delta.Type == JTokenType.Integer;
            if (whole) return new JValue((long)start + sign * (long)delta);
            bool numbers = (start.Type == JTokenType.Integer || start.Type == JTokenType.Float) && (delta.Type == JTokenType.Integer || delta.Type == JTokenType.Float);
            return numbers ? new JValue((double)start + sign * (double)delta) : null;
        }
        #endregion

        #region Cloud save and sources
        static JToken SavedData(string data)
        {
            try { return JToken.Parse(data); }
            catch (JsonException) { return data; }
        }

        /// <summary>
        /// Another player's data as PlayerData: their cloud save, with the plain (not list, not JSON) parameters they hold
        /// written over it under the same names (LVL as "Lvl", DeviceId as "DI", PlayerData's names for them).
        /// </summary>
        Reply Competitor(Call c)
        {
            if (c.User == null) return Unauthorized();
            Account other = accounts.Find(u => u.Id == c.Int("CompetitorUserId"));
            if (other == null) return Fail(404, "No such user");
            var data = other.CloudSave == null ? new JObject() : SavedData(other.CloudSave) as JObject ?? new JObject();
            foreach (var pair in other.Parameters.Where(p => p.Key.StartsWith("null|") && !p.Key.Contains('_') && p.Value is JValue && !p.Value.ToString().TrimStart().StartsWith("[") && !p.Value.ToString().TrimStart().StartsWith("{")))
            {
                string name = pair.Key.Substring(5);
                data[name == "LVL" ? "Lvl" : name == "DeviceId" ? "DI" : name] = pair.Value.DeepClone();
            }
            return Ok(data);
        }

        Reply SetSource(Call c)
        {
            if (c.User == null) return Unauthorized();
            long? increment = c.Long("ValueIncrement"), replacement = c.Long("ValueReplacement");
            if (!increment.HasValue && !replacement.HasValue) return Fail(400, "ValueIncrement or ValueReplacement is required");
            long value;
            c.User.Sources.TryGetValue(c.Tail, out value);
            c.User.Sources[c.Tail] = replacement ?? value + increment.Value;
            c.User.SourceLog.Add(c.Tail + " " + (replacement.HasValue ? "=" + replacement : "+" + increment) + " " + c.Text("ChangeLog"));
            return Ok(null, "Saved");
        }
        #endregion

        #region Buying
        bool TakeStoreOrder(string sku, string token)
        {
            StoreOrder order;
            if (sku == null || token == null || !storeOrders.TryGetValue(token, out order) || order.Used || !sku.Equals(order.Sku, StringComparison.OrdinalIgnoreCase)) return false;
            order.Used = true;
            return true;
        }

        /// <summary>
        /// Buys a good: a store good, or a package's (whose SKU is the good's key or SKU), needs a paid order of
        /// that SKU (SKUToken), and the package's then subscribes; a coin or skill-point good is paid from that
        /// balance; the destination balance gets DestinationCount; an event's good joins the event with MyClubId;
        /// StorageParameters are set. Answers GoodBuyResult (or GoodPurchaseResult for good/purchase).
        /// </summary>
        Reply Buy(Call c, string key, int? clubId, bool purchaseShape)
        {
            if (c.User == null) return Unauthorized();
            Account u = c.User;
            Good good = goods.Find(g => g.Key == key);
            if (good == null) return Fail(404, "No good " + key);
            string source = SourceKey(good.Source), destination = SourceKey(good.Destination);
            long balance;
            u.Sources.TryGetValue(source ?? "", out balance);
            if (good.EventId != 0 && u.EventClubs.ContainsKey(good.EventId)) return Fail(400, "Already joined this event");
            JObject package = packages.Find(p => key.Equals((string)Field(p, "SKU"), StringComparison.OrdinalIgnoreCase) || (good.Sku != null && good.Sku.Equals((string)Field(p, "SKU"), StringComparison.OrdinalIgnoreCase)));
            string sku = package != null ? (string)Field(package, "SKU") : good.Sku;
            if (!string.IsNullOrEmpty(sku))
            {
                if (!TakeStoreOrder(sku, c.Text("SKUToken"))) return Fail(403, "The purchase is not verified");
            }
            else if (source != null)
            {
                if (balance < good.FinalCash)
                {
                    var shortOf = new JObject { ["Cash"] = balance, ["NeededCash"] = good.FinalCash - balance };
                    return new Reply { Status = 400, Data = purchaseShape ? shortOf : null, Message = "Not enough " + source };
                }
                u.Sources[source] = balance - good.FinalCash;
            }
            if (destination != null)
            {
                u.Sources.TryGetValue(destination, out balance);
                u.Sources[destination] = balance + good.DestinationCount;
            }
            if (good.EventId != 0) u.EventClubs[good.EventId] = clubId ?? 0;
            if (package != null) u.Packages.Add((int)FieldLong(package, "Id"));
            JToken storage = c.Arg("StorageParameters");
            u.Purchases.Add(key);
            long sourceCash = source == null ? -1 : u.Sources[source], destinationCash = destination == null ? -1 : u.Sources[destination];
            if (purchaseShape) return Ok(new JObject { ["Cash"] = source != null ? sourceCash : destinationCash, ["NeededCash"] = 0 });
            return Ok(new JObject
            {
                ["sourceCash"] = sourceCash, ["destinationCash"] = destinationCash, ["GoodType"] = good.TypeId,
                ["data"] = storage == null ? JValue.CreateNull() : WriteParameters(u, storage)
            });
        }
        #endregion
    }
}
