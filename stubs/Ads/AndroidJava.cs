// Stands in for Unity's Android Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy), with the Java side played in C#: Android's Intent and UnityPlayer here, the Appmediation SDK in Appmediation.cs; any other class logs each call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal readonly JavaObject peer;

        internal AndroidJavaObject(JavaObject peer) { this.peer = peer; }
        public AndroidJavaObject(string className, params object[] args) { peer = JavaVM.FindClass(className).New(JavaVM.ToJava(args)); }

        public void Call(string methodName, params object[] args) { peer.Call(methodName, JavaVM.ToJava(args)); }
        public T Call<T>(string methodName, params object[] args) { return JavaVM.FromJava<T>(peer.Call(methodName, JavaVM.ToJava(args))); }
        public void CallStatic(string methodName, params object[] args) { peer.Class.CallStatic(methodName, JavaVM.ToJava(args)); }
        public T CallStatic<T>(string methodName, params object[] args) { return JavaVM.FromJava<T>(peer.Class.CallStatic(methodName, JavaVM.ToJava(args))); }
        public T GetStatic<T>(string fieldName) { return JavaVM.FromJava<T>(peer.Class.GetStatic(fieldName)); }
        /// <summary>
        /// Does nothing in this stub. Unity's Dispose releases the JNI global reference held for
        /// the Java object.
        /// </summary>
        public void Dispose() { }
        public override string ToString() { return peer.ToString(); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(JavaVM.FindClass(className)) { }
    }

    /// <summary>A C# object that Java sees as an implementation of a Java interface.</summary>
    public class AndroidJavaProxy
    {
        readonly string javaInterfaceName;

        public AndroidJavaProxy(string javaInterface) { javaInterfaceName = javaInterface; }

        /// <summary>Java called an interface method: runs the C# method of that name whose parameters take the arguments.</summary>
        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            args = args ?? new object[0];
            var method = GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == methodName && Accepts(m.GetParameters(), args));
            if (method == null) throw new Exception("No such proxy method: " + javaInterfaceName + "." + methodName + " with " + args.Length + " arguments");
            try { return method.Invoke(this, args) as AndroidJavaObject; }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        static bool Accepts(ParameterInfo[] parameters, object[] args)
        {
            if (parameters.Length != args.Length) return false;
            for (int i = 0; i < args.Length; i++)
                if (args[i] == null ? parameters[i].ParameterType.IsValueType : !parameters[i].ParameterType.IsInstanceOfType(args[i])) return false;
            return true;
        }

        public override string ToString() { return "proxy of " + javaInterfaceName; }
    }

    /// <summary>The Java side: the classes by name, and the conversions at the bridge.</summary>
    internal static class JavaVM
    {
        /// <summary>What a call on an unknown class answers: null, false or 0, or a plain java.lang.Object where an object is asked for.</summary>
        internal static readonly object Unknown = new object();

        static readonly Dictionary<string, Func<JavaClass>> known = new Dictionary<string, Func<JavaClass>>
        {
            { "android.content.Intent", () => new IntentClass() },
            { "com.unity3d.player.UnityPlayer", () => new UnityPlayerClass() },
            { AppmediationSdk.SdkClass, () => new AppmediationSdk() },
            { AppmediationSdk.BannerClass, () => new AppmediationBanner() },
            { AppmediationSdk.InterstitialClass, () => new AppmediationAd(AppmediationSdk.InterstitialClass, "INTERSTITIAL", false) },
            { AppmediationSdk.RewardedClass, () => new AppmediationAd(AppmediationSdk.RewardedClass, "REWARDED_VIDEO", true) },
            { AppmediationSdk.AdTypeClass, () => new JavaEnumClass(AppmediationSdk.AdTypeClass, "BANNER", "INTERSTITIAL", "REWARDED_VIDEO") },
            { AppmediationSdk.ConsentClass, () => new JavaEnumClass(AppmediationSdk.ConsentClass, "AGREE", "DISAGREE") },
            { AppmediationSdk.ErrorClass, () => new JavaEnumClass(AppmediationSdk.ErrorClass, "NOT_INITIALIZED") },
        };
        static readonly Dictionary<string, JavaClass> classes = new Dictionary<string, JavaClass>();

        internal static JavaClass FindClass(string name)
        {
            lock (classes)
            {
                if (!classes.TryGetValue(name, out var found))
                    classes[name] = found = known.TryGetValue(name, out var make) ? make() : new JavaClass(name);
                return found;
            }
        }

        internal static object[] ToJava(object[] args)
        {
            return (args ?? new object[] { null }).Select(a => a is AndroidJavaObject o ? o.peer : a).ToArray();
        }

        internal static T FromJava<T>(object value)
        {
            bool wantsObject = typeof(AndroidJavaObject).IsAssignableFrom(typeof(T));
            if (value == Unknown) return wantsObject ? (T)(object)new AndroidJavaObject(new JavaObject(FindClass("java.lang.Object"))) : default(T);
            if (value is JavaObject peer && wantsObject) return (T)(object)new AndroidJavaObject(peer);
            if (value == null) return default(T);
            return value is T same ? same : (T)Convert.ChangeType(value, typeof(T));
        }

        /// <summary>Java calls a proxy on a later frame, on the main thread; Java objects arrive as AndroidJavaObject.</summary>
        internal static void Callback(AndroidJavaProxy proxy, string method, params object[] args)
        {
            if (proxy == null) return;
            var converted = args.Select(a => a is JavaObject o ? new AndroidJavaObject(o) : a).ToArray();
            AdsDriver.NextFrame(() => proxy.Invoke(method, converted));
        }

        internal static object LogUnknown(string call, object[] args)
        {
            Debug.Log("Android: " + call + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a == null ? "null" : a.ToString())) + ") is not played on this machine");
            return Unknown;
        }
    }

    /// <summary>A Java object: a call on a method its class does not play is logged and answers JavaVM.Unknown.</summary>
    internal class JavaObject
    {
        readonly JavaClass type;
        internal JavaObject(JavaClass type) { this.type = type; }
        internal virtual JavaClass Class { get { return type; } }
        /// <summary>
        /// No Java code runs here: an unplayed method is logged and answers JavaVM.Unknown.
        /// FromJava turns that into a default value or a bare java.lang.Object. Unity instead runs
        /// the Java method, or throws AndroidJavaException when it does not exist.
        /// </summary>
        internal virtual object Call(string method, object[] args) { return JavaVM.LogUnknown(Class.Name + "#" + method, args); }
        public override string ToString() { return Class.Name + "@" + GetHashCode().ToString("x"); }
    }

    internal class JavaClass : JavaObject
    {
        internal readonly string Name;
        internal JavaClass(string name) : base(null) { Name = name; }
        internal override JavaClass Class { get { return this; } }
        internal virtual JavaObject New(object[] args) { JavaVM.LogUnknown("new " + Name, args); return new JavaObject(this); }
        internal virtual object CallStatic(string method, object[] args) { return JavaVM.LogUnknown(Name + "." + method, args); }
        internal virtual object GetStatic(string field) { return JavaVM.LogUnknown(Name + "." + field, null); }
        public override string ToString() { return "class " + Name; }
    }

    internal sealed class JavaEnumClass : JavaClass
    {
        readonly Dictionary<string, JavaEnum> constants;
        internal JavaEnumClass(string name, params string[] names) : base(name) { constants = names.ToDictionary(n => n, n => new JavaEnum(this, n)); }
        internal override object GetStatic(string field) { return constants.TryGetValue(field, out var constant) ? constant : base.GetStatic(field); }
    }

    internal sealed class JavaEnum : JavaObject
    {
        internal readonly string Name;
        internal JavaEnum(JavaClass type, string name) : base(type) { Name = name; }
        internal override object Call(string method, object[] args) { return method == "name" || method == "toString" ? Name : base.Call(method, args); }
        public override string ToString() { return Name; }
    }

    /// <summary>android.content.Intent: keeps what is set on it; the setters answer the intent itself.</summary>
    internal sealed class IntentClass : JavaClass
    {
        static readonly Dictionary<string, string> constants = new Dictionary<string, string>
        {
            { "ACTION_SEND", "android.intent.action.SEND" }, { "ACTION_VIEW", "android.intent.action.VIEW" },
            { "EXTRA_TEXT", "android.intent.extra.TEXT" }, { "EXTRA_SUBJECT", "android.intent.extra.SUBJECT" },
        };
        internal IntentClass() : base("android.content.Intent") { }
        internal override object GetStatic(string field) { return constants.TryGetValue(field, out var value) ? value : base.GetStatic(field); }
        internal override JavaObject New(object[] args)
        {
            var intent = new Intent(this);
            if (args.Length > 0) intent.Call("setAction", args.Take(1).ToArray());
            if (args.Length > 1) intent.Call("setData", args.Skip(1).Take(1).ToArray());
            return intent;
        }
    }

    internal sealed class Intent : JavaObject
    {
        readonly Dictionary<string, object> fields = new Dictionary<string, object>();
        readonly Dictionary<string, object> extras = new Dictionary<string, object>();
        internal Intent(JavaClass type) : base(type) { }
        internal override object Call(string method, object[] args)
        {
            switch (method)
            {
                case "setAction": fields["act"] = args[0]; return this;
                case "setType": fields["typ"] = args[0]; return this;
                case "setPackage": fields["pkg"] = args[0]; return this;
                case "setData": fields["dat"] = args[0]; return this;
                case "addFlags": case "setFlags": fields["flg"] = args[0]; return this;
                case "putExtra": extras[(string)args[0]] = args[1]; return this;
                case "toString": return ToString();
                default: return base.Call(method, args);
            }
        }
        public override string ToString()
        {
            var parts = fields.Select(f => f.Key + "=" + f.Value).ToList();
            if (extras.Count > 0) parts.Add("extras={" + string.Join(", ", extras.Select(e => e.Key + "=" + e.Value)) + "}");
            return "Intent { " + string.Join(" ", parts) + " }";
        }
    }

    /// <summary>com.unity3d.player.UnityPlayer: currentActivity, whose startActivity logs the intent it would start.</summary>
    internal sealed class UnityPlayerClass : JavaClass
    {
        readonly Activity activity = new Activity();
        internal UnityPlayerClass() : base("com.unity3d.player.UnityPlayer") { }
        internal override object GetStatic(string field) { return field == "currentActivity" ? activity : base.GetStatic(field); }

        sealed class Activity : JavaObject
        {
            internal Activity() : base(JavaVM.FindClass("com.unity3d.player.UnityPlayerActivity")) { }
            internal override object Call(string method, object[] args)
            {
                if (method != "startActivity") return base.Call(method, args);
                Debug.Log("Android: startActivity " + args[0]);
                return null;
            }
        }
    }
}
