// Stands in for the game's backend (the core server under /api/standalone/, the prediction server under /api/, the news files): a loopback HTTP server that keeps in memory what clients send and answers each endpoint VelroraKit calls in the Response<T> envelope.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    /// <summary>
    /// The backend stand-in. <c>new GameServer().Start()</c> listens on a free 127.0.0.1 port; point the
    /// game at <see cref="Url"/> through GAME_SERVER. Requests are routed by the path after "/api/standalone/"
    /// (core) or "/api/" (prediction), case-insensitively; any other path is a file put there by PutFile.
    /// Every answer is HTTP 200 with {status, data, message, totalpage}; an error keeps HTTP 200 and sets
    /// status: 401 without a valid SecretKey/Token header, 404 for what the memory lacks, 400 for a refused
    /// request, 403 for an unpaid purchase or a user push cannot reach.
    /// Memory starts empty: users, tokens, parameters, balances (0), friends and predictions come from
    /// requests; the catalogue (goods, packages, events, leaderboards, settings, files, prediction events
    /// and matches) only from the admin calls.
    /// Public API. Run: Start, Stop, Url. Read: Received, LastCodeFor (the SMS "sent", also printed to the
    /// log), Users, User, Notifications, InAppLogs. Set: AddUser, SetBalance, SetParameter,
    /// SetParameterDefault, AddGood, AddPackage, AddEvent, AddLeaderBoard, SetPoints, SetClubPoints,
    /// SetSetting, PutFile, MinimumBuild, AddPredictionEvent, AddPredictionMatch, SetMatchResult, Now. Billing:
    /// AcceptStorePurchase(sku, token) registers a paid order that good/buy or subscribepackage/joinverify
    /// accept once.
    /// </summary>
    public sealed partial class GameServer : IDisposable
    {
        readonly object gate = new object();
        readonly Dictionary<string, Func<Call, Reply>> core = new Dictionary<string, Func<Call, Reply>>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, Func<Call, Reply>> prediction = new Dictionary<string, Func<Call, Reply>>(StringComparer.OrdinalIgnoreCase);
        readonly List<ReceivedRequest> received = new List<ReceivedRequest>();
        readonly Dictionary<string, string> files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, JToken> settings = new Dictionary<string, JToken>(StringComparer.OrdinalIgnoreCase);
        readonly List<string> inAppLogs = new List<string>();
        HttpListener listener;

        public GameServer()
        {
            AccountRoutes();
            StorageRoutes();
            SocialRoutes();
            PredictionRoutes();
            core["settings/get"] = GetSetting;
            core["cafebazar/createlog"] = c =>
            {
                inAppLogs.Add(c.Json == null ? "{}" : c.Json.ToString(Formatting.None));
                return Ok(null, "Log saved");
            };
            core["infrastructure/currentdate"] = c => Ok(new JObject { ["Timestamp"] = Now().ToUnixTimeSeconds(), ["Date"] = Now().UtcDateTime.ToString("o") });
            core["infrastructure/detectoperator/*"] = DetectOperator;
        }

        /// <summary>"http://127.0.0.1:PORT" once started.</summary>
        public string Url { get; private set; }

        /// <summary>The server's clock (currentdate, prediction deadlines); the real one unless a test sets it.</summary>
        public Func<DateTimeOffset> Now { get; set; } = () => DateTimeOffset.UtcNow;

        static readonly Dictionary<string, GameServer> running = new Dictionary<string, GameServer>();

        /// <summary>The stand-in running in this process at a URL (GAME_SERVER), or null: the room plugin reports results to it.</summary>
        public static GameServer At(string url) { lock (running) return url != null && running.TryGetValue(url, out var server) ? server : null; }

        /// <summary>Listens on a free loopback port and serves requests on pool threads.</summary>
        public GameServer Start()
        {
            for (int attempt = 0; listener == null; attempt++)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                var candidate = new HttpListener();
                candidate.Prefixes.Add("http://127.0.0.1:" + port + "/");
                try
                {
                    candidate.Start();
                    listener = candidate;
                    Url = "http://127.0.0.1:" + port;
                }
                catch (HttpListenerException)
                {
                    candidate.Close();
                    if (attempt == 9) throw;
                }
            }
            lock (running) running[Url] = this;
            HttpListener serving = listener;
            Task.Run(async () =>
            {
                while (serving.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await serving.GetContextAsync(); }
                    catch (Exception) { break; }
                    _ = Task.Run(() => Serve(context));
                }
            });
            return this;
        }

        public void Stop()
        {
            if (listener == null) return;
            lock (running) running.Remove(Url);
            try { listener.Stop(); listener.Close(); } catch (Exception) { }
            listener = null;
        }

        public void Dispose() { Stop(); }

        #region Public reads and admin calls
        /// <summary>Every request served so far, in order.</summary>
        public IReadOnlyList<ReceivedRequest> Received { get { lock (gate) return received.ToList(); } }

        /// <summary>The bodies of cafebazar/createlog (the store purchase log), as JSON.</summary>
        public IReadOnlyList<string> InAppLogs { get { lock (gate) return inAppLogs.ToList(); } }

        /// <summary>The value answered by settings/get for a request whose first group has this Key.</summary>
        public void SetSetting(string key, string json) { lock (gate) settings[key] = JToken.Parse(json); }

        /// <summary>A file served at any path ending in name (e.g. "news_fa.zip"); data carries content as is.</summary>
        public void PutFile(string name, string content) { lock (gate) files[name] = content; }

        /// <summary>The oldest build ("1.2") the game's room plugin lets play; an older one is told to update. Null (the default): any build.</summary>
        public string MinimumBuild { get; set; }
        #endregion

        #region Serving
        /// <summary>One request as the server saw it: the endpoint (path after the api prefix), query, body, the user its token named, and the status answered.</summary>
        public sealed class ReceivedRequest
        {
            public string Method;
            public string Endpoint;
            public bool Prediction;
            public string Query;
            public string Body;
            public int? UserId;
            public int Status;

            public override string ToString() { return Method + " " + Endpoint + Query + " " + Body + " -> " + Status; }
        }

        /// <summary>A parsed request: the JSON body (POST) or query (GET) arguments, the tail of a path with a trailing id, the caller.</summary>
        sealed class Call
        {
            public string Method, Endpoint, Tail, Body, Token, DeviceId;
            public JToken Json;
            public Dictionary<string, string> Query = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            public Account User;

            public JToken Arg(string name)
            {
                var body = Json as JObject;
                JToken value;
                if (body != null && body.TryGetValue(name, StringComparison.OrdinalIgnoreCase, out value) && value.Type != JTokenType.Null) return value;
                string text;
                return Query.TryGetValue(name, out text) ? new JValue(text) : null;
            }

            public string Text(string name)
            {
                JToken value = Arg(name);
                return value == null ? null : value.Type == JTokenType.String ? (string)value : value.ToString(Formatting.None);
            }

            public long? Long(string name)
            {
                long number;
                string text = Text(name);
                return text != null && long.TryParse(text, out number) ? number : (long?)null;
            }

            public int? Int(string name) { long? number = Long(name); return number.HasValue ? (int)number.Value : (int?)null; }

            public bool? Bool(string name)
            {
                bool flag;
                string text = Text(name);
                return text != null && bool.TryParse(text, out flag) ? flag : (bool?)null;
            }

            /// <summary>Email when the body has one, else Phone: the client's "@" rule seen from the server.</summary>
            public string Address()
            {
                string email = Text("Email");
                return !string.IsNullOrWhiteSpace(email) ? email.Trim().ToLowerInvariant() : Text("Phone") == null ? null : Text("Phone").Trim();
            }
        }

        struct Reply
        {
            public int Status;
            public JToken Data;
            public string Message;
            public int TotalPage;
        }

        static Reply Ok(JToken data, string message = "") { return new Reply { Status = 200, Data = data, Message = message, TotalPage = 1 }; }
        static Reply Fail(int status, string message) { return new Reply { Status = status, Message = message }; }
        static Reply Unauthorized() { return Fail(401, "Unauthorized"); }

        /// <summary>The page of items the query asks for (pageindex from 0, pagesize, default 10), with totalpage.</summary>
        static Reply Paged(Call c, IEnumerable<JToken> items, int defaultSize = 10)
        {
            var all = items.ToList();
            long size = Math.Max(1, c.Int("pagesize") ?? defaultSize), index = Math.Max(0, c.Int("pageindex") ?? 0);
            var page = all.Skip((int)Math.Min(int.MaxValue, index * size)).Take((int)Math.Min(int.MaxValue, size));
            return new Reply { Status = 200, Data = new JArray(page), Message = "", TotalPage = (int)Math.Max(1, (all.Count + size - 1) / size) };
        }

        void Serve(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            var record = new ReceivedRequest { Method = request.HttpMethod, Query = request.Url.Query };
            Reply reply;
            int http = 200;
            try
            {
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8)) record.Body = reader.ReadToEnd();
                var call = new Call { Method = request.HttpMethod, Body = record.Body, DeviceId = request.Headers["DeviceId"] };
                call.Token = request.Headers["SecretKey"] ?? request.Headers["Token"];
                foreach (string pair in request.Url.Query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int eq = pair.IndexOf('=');
                    string key = Uri.UnescapeDataString(eq < 0 ? pair : pair.Substring(0, eq));
                    call.Query[key] = eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
                }
                lock (gate)
                {
                    reply = Dispatch(call, Uri.UnescapeDataString(request.Url.AbsolutePath), record);
                    record.UserId = call.User == null ? (int?)null : call.User.Id;
                    record.Status = reply.Status;
                    received.Add(record);
                }
            }
            catch (Exception e)
            {
                Log("server error on " + request.Url.AbsolutePath + ": " + e);
                http = 500;
                reply = Fail(500, e.Message);
                lock (gate) { record.Status = 500; received.Add(record); }
            }
            var envelope = new JObject { ["status"] = reply.Status, ["data"] = reply.Data, ["message"] = reply.Message ?? "", ["totalpage"] = reply.TotalPage };
            byte[] bytes = Encoding.UTF8.GetBytes(envelope.ToString(Formatting.None));
            try
            {
                context.Response.StatusCode = http;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception) { }
        }

        /// <summary>Finds the handler: the prefix decides core or prediction, the other table is tried next; "x/*" takes a trailing id.</summary>
        Reply Dispatch(Call call, string path, ReceivedRequest record)
        {
            string lower = path.ToLowerInvariant();
            int at = lower.IndexOf("/api/standalone/");
            bool predicting = false;
            string endpoint;
            if (at >= 0) endpoint = path.Substring(at + "/api/standalone/".Length);
            else if ((at = lower.IndexOf("/api/")) >= 0)
            {
                endpoint = path.Substring(at + "/api/".Length);
                predicting = true;
            }
            else endpoint = path;
            endpoint = endpoint.Trim('/');
            record.Endpoint = endpoint;
            record.Prediction = predicting;
            call.Endpoint = endpoint;
            if (!string.IsNullOrEmpty(call.Body) && call.Body.TrimStart().Length > 0)
            {
                try { call.Json = JToken.Parse(call.Body); }
                catch (JsonException) { return Fail(400, "The body is not JSON"); }
            }
            call.User = UserOfToken(call.Token);
            var tables = predicting ? new[] { prediction, core } : new[] { core, prediction };
            Func<Call, Reply> handler;
            foreach (var table in tables)
            {
                if (table.TryGetValue(endpoint, out handler)) return handler(call);
            }
            int slash = endpoint.LastIndexOf('/');
            if (slash > 0)
            {
                call.Tail = endpoint.Substring(slash + 1);
                foreach (var table in tables)
                {
                    if (table.TryGetValue(endpoint.Substring(0, slash) + "/*", out handler)) return handler(call);
                }
            }
            string file;
            if (files.TryGetValue(endpoint.Substring(slash + 1), out file)) return Ok(file);
            if (endpoint.Substring(slash + 1).StartsWith("news_", StringComparison.OrdinalIgnoreCase)) return Ok(Zip("[]"));
            return Fail(404, "Not found: " + endpoint);
        }

        /// <summary>The news files' form: Base64 of the text's length (int32, little-endian) and its BZip2; no news is an empty list.</summary>
        static string Zip(string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            using (var memory = new MemoryStream())
            {
                memory.Write(BitConverter.GetBytes(bytes.Length), 0, 4);
                using (var bzip = new ICSharpCode.SharpZipLib.BZip2.BZip2OutputStream(memory) { IsStreamOwner = false }) bzip.Write(bytes, 0, bytes.Length);
                return Convert.ToBase64String(memory.ToArray());
            }
        }

        /// <summary>Writes a server line to the log (standard error, silenced by GAME_LOG=0, as the game's log).</summary>
        static void Log(string line)
        {
            if (Environment.GetEnvironmentVariable("GAME_LOG") != "0") Console.Error.WriteLine("[Server] " + line);
        }

        static JToken Field(JObject json, string name)
        {
            JToken value;
            return json != null && json.TryGetValue(name, StringComparison.OrdinalIgnoreCase, out value) && value.Type != JTokenType.Null ? value : null;
        }

        static long FieldLong(JObject json, string name)
        {
            JToken value = Field(json, name);
            long number;
            return value != null && long.TryParse(value.ToString(), out number) ? number : 0;
        }

        /// <summary>The JSON given to an admin call as a list of objects (one object or an array).</summary>
        static IEnumerable<JObject> Objects(string json)
        {
            JToken token = JToken.Parse(json);
            return token is JArray ? token.Children<JObject>().ToList() : new List<JObject> { (JObject)token };
        }
        #endregion

        #region Settings and operator
        Reply GetSetting(Call c)
        {
            var group = c.Json is JArray ? c.Json.First as JObject : c.Json as JObject;
            string key = group == null ? c.Text("Key") : (string)Field(group, "Key");
            JToken value;
            return key != null && settings.TryGetValue(key, out value) ? Ok(value.DeepClone()) : Fail(404, "No setting " + key);
        }

        /// <summary>The operator by the number's prefix, with the client's own prefix table (LoginAgentController).</summary>
        static Reply DetectOperator(Call c)
        {
            var prefixes = new[]
            {
                new[] { "^(0?93[01356789])", "mtn" }, new[] { "^(0?94[01356789])", "mtn" }, new[] { "^(0?90[0123456789])", "mtn" },
                new[] { "^(0?9[19])", "mci" }, new[] { "^0?91[013456789]", "mci" }, new[] { "^(0?932)", "taliya" },
                new[] { "^(0?92[0])", "rightel" }, new[] { "^(0?92[12])", "rightel prepaid" }
            };
            foreach (var prefix in prefixes)
            {
                if (System.Text.RegularExpressions.Regex.IsMatch(c.Tail, prefix[0]))
                {
                    return Ok(new JObject { ["Operator"] = prefix[1], ["IsMCI"] = prefix[1] == "mci", ["MSISDN"] = c.Tail });
                }
            }
            return Fail(404, "Unknown operator");
        }
        #endregion
    }
}
