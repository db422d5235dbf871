// Stand-in for UnityEngine's Debug/ILogger, Application, SystemInfo, PlayerPrefs (a file under persistentDataPath), JsonUtility (Unity's rules over Newtonsoft) and Resources (text from Resources/, blank art, registered prefabs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public delegate void LogCallback(string condition, string stackTrace, LogType type);

    public interface ILogHandler
    {
        void LogFormat(LogType logType, Object context, string format, params object[] args);
        void LogException(Exception exception, Object context);
    }

    public interface ILogger : ILogHandler
    {
        bool logEnabled { get; set; }
        void Log(object message);
        void Log(string tag, object message);
        void Log(LogType logType, object message);
        void LogWarning(string tag, object message);
        void LogError(string tag, object message);
        void LogFormat(LogType logType, string format, params object[] args);
        void LogException(Exception exception);
    }

    public class Logger : ILogger
    {
        public bool logEnabled { get; set; } = true;
        public void Log(object message) { Write(LogType.Log, message); }
        public void Log(string tag, object message) { Write(LogType.Log, tag + ": " + message); }
        public void Log(LogType logType, object message) { Write(logType, message); }
        public void LogWarning(string tag, object message) { Write(LogType.Warning, tag + ": " + message); }
        public void LogError(string tag, object message) { Write(LogType.Error, tag + ": " + message); }
        public void LogFormat(LogType logType, string format, params object[] args) { Write(logType, string.Format(format, args)); }
        public void LogFormat(LogType logType, Object context, string format, params object[] args) { Write(logType, string.Format(format, args)); }
        public void LogException(Exception exception) { LogException(exception, null); }
        public void LogException(Exception exception, Object context) { if (logEnabled) Debug.Emit(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? ""); }
        void Write(LogType type, object message) { if (logEnabled) Debug.Emit(type, message == null ? "Null" : message.ToString(), ""); }
    }

    /// <summary>Writes the log to standard error (GAME_LOG=0 silences it) and to Application.logMessageReceived.</summary>
    public static class Debug
    {
        static readonly Logger defaultLogger = new Logger();
        public static ILogger logger { get { return defaultLogger; } }
        public static ILogger unityLogger { get { return defaultLogger; } }
        /// <summary>
        /// This stub always gives true, whereas Unity gives true only in the Editor and in
        /// development builds.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message) { defaultLogger.Log(message); }
        public static void Log(object message, Object context) { defaultLogger.Log(message); }
        public static void LogFormat(string format, params object[] args) { defaultLogger.LogFormat(LogType.Log, format, args); }
        public static void LogWarning(object message) { defaultLogger.Log(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { defaultLogger.Log(LogType.Warning, message); }
        public static void LogWarningFormat(string format, params object[] args) { defaultLogger.LogFormat(LogType.Warning, format, args); }
        public static void LogError(object message) { defaultLogger.Log(LogType.Error, message); }
        public static void LogError(object message, Object context) { defaultLogger.Log(LogType.Error, message); }
        public static void LogErrorFormat(string format, params object[] args) { defaultLogger.LogFormat(LogType.Error, format, args); }
        public static void LogException(Exception exception) { defaultLogger.LogException(exception); }
        public static void LogException(Exception exception, Object context) { defaultLogger.LogException(exception); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 direction, Color color) { }

        internal static void Emit(LogType type, string message, string stackTrace)
        {
            // Every entry goes to standard error, with the stack trace appended only for
            // exceptions. A Unity player writes its log to the player log file instead.
            if (Environment.GetEnvironmentVariable("GAME_LOG") != "0")
                Console.Error.WriteLine("[" + type + "] " + message + (type == LogType.Exception ? "\n" + stackTrace : ""));
            Application.RaiseLog(message, stackTrace, type);
        }
    }

    public static class Application
    {
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string message, string stackTrace, LogType type) { logMessageReceived?.Invoke(message, stackTrace, type); }

        /// <summary>GAME_DATA_DIR, else a folder in the temp dir.</summary>
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "puck-soccer-data");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        /// <summary>
        /// This is the folder holding the binaries, not the game's data folder that Unity reports.
        /// </summary>
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        public static string temporaryCachePath { get { return Path.GetTempPath(); } }
        /// <summary>
        /// This stub returns a fixed string, unlike Unity, which returns the version set in the
        /// project's player settings.
        /// </summary>
        public static string version { get { return "1.0"; } }
        /// <summary>
        /// These flags always describe an Android mobile player outside the Editor, whatever
        /// machine runs the code. Unity reports the actual platform.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        /// <summary>No browser here: the address is written to the log.</summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
        public static void Quit() { PlayerLoop.Quit(); }
    }

    public static class SystemInfo
    {
        /// <summary>GAME_DEVICE_ID, else a stable id of this data folder (each data folder is one device).</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                var id = Environment.GetEnvironmentVariable("GAME_DEVICE_ID");
                if (!string.IsNullOrEmpty(id)) return id;
                var hash = SHA1.HashData(Encoding.UTF8.GetBytes(Path.GetFullPath(Application.persistentDataPath)));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
        public static string deviceName { get { return Environment.MachineName; } }
        /// <summary>
        /// This is a fixed label, unlike Unity, which reports the device's hardware model.
        /// </summary>
        public static string deviceModel { get { return "stand-in"; } }
        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
    }

    /// <summary>Keeps the preferences in PlayerPrefs.json under persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        static string loadedFrom;
        static Dictionary<string, string[]> values = new Dictionary<string, string[]>();

        static Dictionary<string, string[]> Values
        {
            get
            {
                var file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (file != loadedFrom)
                {
                    loadedFrom = file;
                    values = File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, string[]>>(File.ReadAllText(file)) ?? new Dictionary<string, string[]>() : new Dictionary<string, string[]>();
                }
                return values;
            }
        }

        static void Set(string key, string type, string value) { Values[key] = new[] { type, value }; Save(); }
        static string Get(string key, string type) { return Values.TryGetValue(key, out var v) && v[0] == type ? v[1] : null; }

        public static void SetInt(string key, int value) { Set(key, "int", value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { var v = Get(key, "int"); return v == null ? defaultValue : int.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
        public static void SetFloat(string key, float value) { Set(key, "float", value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { var v = Get(key, "float"); return v == null ? defaultValue : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
        public static void SetString(string key, string value) { Set(key, "string", value ?? ""); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, "string") ?? defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void Save() { File.WriteAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"), JsonConvert.SerializeObject(Values, Formatting.Indented)); }
    }

    /// <summary>Unity's JsonUtility rules: public or [SerializeField] fields only, no properties or dictionaries, field names as keys; bad JSON is an ArgumentException.</summary>
    public static class JsonUtility
    {
        class FieldsOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                for (var t = objectType; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                            && Engine.IsJsonSerializable(f.FieldType)) members.Add(f);
                return members;
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.PropertyName = member.Name;
                property.Ignored = false;
                property.Readable = property.Writable = true;
                return property;
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsOnly(),
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };

        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        }
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            try { return JsonConvert.DeserializeObject(json, type, settings); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            try { JsonConvert.PopulateObject(json, objectToOverwrite, settings); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }
    }

    /// <summary>
    /// Text assets come from the Resources folder beside the binaries (a file named after the
    /// path, with any extension); art (sprites, textures, audio, materials, fonts) is a blank
    /// placeholder named after the path; a GameObject is the prefab the start registered.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Func<Object>> factories = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> built = new Dictionary<string, Object>();
        static readonly Type[] artTypes = { typeof(Sprite), typeof(Texture), typeof(Texture2D), typeof(AudioClip), typeof(Material), typeof(Font) };

        public static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        /// <summary>Registers an asset (a prefab built with PlayerLoop.BuildPrefab) for a Resources path; built on first load.</summary>
        public static void Register(string path, Func<Object> factory) { path = Normalize(path); factories[path] = factory; built.Remove(path); }

        static string Normalize(string path) { return path.Replace('\\', '/').Trim('/'); }

        static string FindFile(string path)
        {
            var full = Path.Combine(Folder, path);
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            var name = Path.GetFileName(full);
            return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileName(f) == name)
                ?? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
        }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            path = Normalize(path);
            if (factories.TryGetValue(path, out var factory))
            {
                if (!built.TryGetValue(path, out var asset) || asset == null) built[path] = asset = factory();
                if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
            }
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                var file = FindFile(path);
                if (file != null) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
            }
            var art = artTypes.FirstOrDefault(t => systemTypeInstance.IsAssignableFrom(t) && systemTypeInstance != typeof(Object));
            // A load of an art type never fails in this stub: any path, existing or not, gives a
            // new blank placeholder on each call. Unity returns null when no asset exists at the
            // path and returns the same asset on repeated loads. Here only other types, such as an
            // unregistered prefab or a missing text file, come back null.
            if (art == null) return null;
            var blank = art == typeof(Texture) ? typeof(Texture2D) : art;
            var placeholder = (Object)Activator.CreateInstance(blank, true);
            placeholder.name = path.Substring(path.LastIndexOf('/') + 1);
            return placeholder;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var dir = Path.Combine(Folder, Normalize(path));
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Load<T>(Normalize(path) + "/" + Path.GetFileNameWithoutExtension(f))).Where(a => a != null).ToArray();
        }
    }
}

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
