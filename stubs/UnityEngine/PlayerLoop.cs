// Stand-in for Unity's player loop, messages, coroutines, Invoke, Time and scene loading, on virtual time; PlayerLoop is the one entry for the start and the tests.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// Runs the engine's frames on virtual time: each frame advances the clock by FrameTime and runs
    /// Start, FixedUpdate (fixed step), Update, coroutines and Invoke, LateUpdate, end-of-frame
    /// coroutines, then due destroys and a pending scene load. It waits in real time only while a
    /// web request is pending.
    /// </summary>
    public static class PlayerLoop
    {
        public static float FrameTime = 0.02f;
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        static int pendingRequests;

        public static bool QuitRequested { get; internal set; }
        public static IEnumerable<GameObject> Roots { get { return Engine.roots.Where(g => !g.destroyed).ToList(); } }

        /// <summary>Runs an action on the main thread at the start of the next frame.</summary>
        public static void Post(Action action) { posted.Enqueue(action); }
        public static void BeginRequest() { Interlocked.Increment(ref pendingRequests); }
        public static void EndRequest() { Interlocked.Decrement(ref pendingRequests); }

        public static void RunFrames(int count) { for (int i = 0; i < count && !QuitRequested; i++) RunFrame(); }
        public static void RunSeconds(float seconds)
        {
            double end = Time.unscaled + seconds - 1e-6;
            while (Time.unscaled < end && !QuitRequested) RunFrame();
        }
        /// <summary>Runs frames until the condition holds or maxSeconds of game time pass; returns the condition.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 60f)
        {
            double end = Time.unscaled + maxSeconds;
            while (!condition())
            {
                if (Time.unscaled >= end || QuitRequested) return condition();
                RunFrame();
            }
            return true;
        }

        /// <summary>Loads a registered scene at once (the start's first load), as LoadScene does at a frame's end.</summary>
        public static void LoadSceneNow(string name) { Engine.LoadScene(name); }

        /// <summary>Builds a prefab asset: its objects get the scene defaults but no messages, and live outside every scene.</summary>
        public static GameObject BuildPrefab(Func<GameObject> build)
        {
            var root = Engine.BuildLoaded(build);
            root.isAsset = true;
            Engine.roots.Remove(root);
            return root;
        }

        /// <summary>Destroys every object, clears the clock, the queues and the quit flag (a fresh boot in the same process).</summary>
        public static void Reset()
        {
            foreach (var root in Engine.roots.ToList()) Engine.DestroyNow(root);
            Engine.Clear();
            while (posted.TryDequeue(out _)) { }
            Time.Reset();
            Debug.logger.logEnabled = true;
            QuitRequested = false;
        }

        public static void RunFrame()
        {
            if (Volatile.Read(ref pendingRequests) > 0) Thread.Sleep((int)(FrameTime * 1000));
            Time.BeginFrame(FrameTime);
            while (posted.TryDequeue(out var action)) Engine.Guard(action);
            Engine.RunStarts();
            while (Time.fixedTimeValue + Time.fixedDeltaTime <= Time.timeValue + 1e-7)
            {
                Time.fixedTimeValue += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Engine.Broadcast("FixedUpdate");
                Engine.ResumeCoroutines(WaitKind.FixedUpdate);
                Time.inFixedStep = false;
            }
            Engine.Broadcast("Update");
            Engine.ResumeCoroutines(WaitKind.Frame);
            Engine.RunInvokes();
            Engine.Broadcast("LateUpdate");
            Engine.ResumeCoroutines(WaitKind.EndOfFrame);
            Engine.RunDueDestroys();
            if (SceneManager.pendingScene != null)
            {
                var name = SceneManager.pendingScene;
                SceneManager.pendingScene = null;
                Engine.LoadScene(name);
            }
            Input.EndFrame();
        }

        internal static void Quit()
        {
            foreach (var behaviour in Engine.behaviours.ToList())
                if (behaviour.awoken && !behaviour.destroyed) Engine.Call(behaviour, "OnApplicationQuit");
            QuitRequested = true;
        }
    }

    public static class Time
    {
        internal static double timeValue, unscaled, fixedTimeValue, levelLoadTime;
        internal static bool inFixedStep;
        static float delta;

        public static float time { get { return (float)(inFixedStep ? fixedTimeValue : timeValue); } }
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : delta; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get { return (float)fixedTimeValue; } }
        public static float timeScale { get; set; } = 1f;
        public static float unscaledTime { get { return (float)unscaled; } }
        /// <summary>
        /// Always the fixed virtual frame length, even on frames where RunFrame sleeps for a
        /// pending request. Unity measures the real time the last frame took, so its value varies
        /// from frame to frame.
        /// </summary>
        public static float unscaledDeltaTime { get { return PlayerLoop.FrameTime; } }
        /// <summary>
        /// Returns the virtual unscaled clock, which grows by FrameTime each frame, so
        /// WaitForSecondsRealtime counts frames here. Unity returns real wall-clock seconds since
        /// startup.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)unscaled; } }
        /// <summary>
        /// The current frame's scaled delta, not smoothed. Unity averages this value over recent
        /// frames.
        /// </summary>
        public static float smoothDeltaTime { get { return delta; } }
        public static float timeSinceLevelLoad { get { return (float)(timeValue - levelLoadTime); } }
        public static int frameCount { get; private set; }

        internal static void BeginFrame(float frameTime)
        {
            frameCount++;
            unscaled += frameTime;
            delta = frameTime * timeScale;
            timeValue += delta;
        }
        internal static void Reset() { timeValue = unscaled = fixedTimeValue = levelLoadTime = 0; frameCount = 0; delta = 0; timeScale = 1f; }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }

    /// <summary>An operation a coroutine can wait on; it resumes once isDone holds.</summary>
    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; internal set; }
        /// <summary>
        /// Only ever 0 or 1 in this stub. Unity reports intermediate values while an operation
        /// runs, such as scene loading.
        /// </summary>
        public virtual float progress { get { return isDone ? 1f : 0f; } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal WaitKind kind;
        internal object waitingOn;
        internal double resumeAt;
        internal int frameSet;
        internal bool finished;
    }

    internal enum WaitKind { Frame, FixedUpdate, EndOfFrame }

    public struct Scene
    {
        readonly string sceneName;
        internal Scene(string name) { sceneName = name; }
        public string name { get { return sceneName; } }
        public bool isLoaded { get { return sceneName != null && sceneName == SceneManager.activeSceneName; } }
        public GameObject[] GetRootGameObjects() { var n = sceneName; return Engine.roots.Where(g => g.sceneName == n && !g.keptOnLoad).ToArray(); }
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static readonly Dictionary<Tuple<Type, bool>, FieldInfo[]> fieldCache = new Dictionary<Tuple<Type, bool>, FieldInfo[]>();
        static int loading;
        static List<Component> loaded = new List<Component>();

        class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float repeat;
            public int frameSet;
        }

        internal static void Clear()
        {
            roots.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear();
            loading = 0; loaded = new List<Component>();
            SceneManager.activeSceneName = null; SceneManager.pendingScene = null;
        }

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); }
        }

        // ---- messages ----

        static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            string key = type.AssemblyQualifiedName + ":" + name + ":" + parameters;
            if (methods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethodDefinition);
                if (found != null) break;
            }
            methods[key] = found;
            return found;
        }

        /// <summary>Calls a message on a component if it declares it; exceptions are logged, as in Unity.</summary>
        internal static bool Call(Component target, string name, object argument = null, bool withArgument = false)
        {
            var method = withArgument ? FindMethod(target.GetType(), name, 1) ?? FindMethod(target.GetType(), name, 0) : FindMethod(target.GetType(), name, 0);
            if (method == null) return false;
            object result = null;
            Guard(() => result = method.Invoke(target, method.GetParameters().Length == 1 ? new[] { argument } : null));
            if (result is IEnumerator routine && target is MonoBehaviour owner) StartCoroutine(owner, routine);
            return true;
        }

        internal static void SendMessage(GameObject go, string name, object value, SendMessageOptions options)
        {
            bool received = false;
            if (go.activeInHierarchy)
                foreach (var component in go.components.OfType<MonoBehaviour>().ToList())
                    if (!component.destroyed) received |= Call(component, name, value, true);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        internal static void Broadcast(string message)
        {
            foreach (var behaviour in behaviours.ToList())
                if (behaviour.started && behaviour.isActiveAndEnabled) Call(behaviour, message);
        }

        internal static void RunStarts()
        {
            foreach (var behaviour in behaviours.ToList())
                if (!behaviour.started && behaviour.isActiveAndEnabled)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
        }

        // ---- life cycle ----

        static bool IsAsset(GameObject go) { return go.transform.root.gameObject.isAsset; }

        internal static void ComponentAdded(Component component)
        {
            if (component is MonoBehaviour behaviour) behaviours.Add(behaviour);
            if (loading > 0) { loaded.Add(component); return; }
            if (!IsAsset(component.gameObject) && component.gameObject.activeInHierarchy) Activate(component);
        }

        static void Activate(Component component)
        {
            if (!(component is Behaviour behaviour) || behaviour.destroyed) return;
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            if (behaviour.enabled && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy) Call(behaviour, "OnEnable");
        }

        static void Deactivate(Component component)
        {
            if (component is Behaviour behaviour && behaviour.awoken && behaviour.enabled) Call(behaviour, "OnDisable");
            if (component is MonoBehaviour owner) StopCoroutines(owner);
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            if (loading > 0 || IsAsset(go)) return;
            Visit(go.transform, nowActive, true);
        }

        static void Visit(Transform t, bool nowActive, bool first)
        {
            if (t.destroyed || (!first && !t.gameObject.activeSelf) || t.gameObject.activeInHierarchy != nowActive) return;
            foreach (var component in t.gameObject.components.ToList())
                if (nowActive) Activate(component); else Deactivate(component);
            foreach (var child in t.children.ToList()) Visit(child, nowActive, false);
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            Call(behaviour, behaviour.enabled ? "OnEnable" : "OnDisable");
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.timeValue + Math.Max(0f, delay)));
        }

        internal static void RunDueDestroys()
        {
            var due = destroyQueue.Where(d => d.Value <= Time.timeValue + 1e-7).ToList();
            foreach (var entry in due)
            {
                destroyQueue.Remove(entry);
                if (entry.Key) DestroyNow(entry.Key);
            }
        }

        /// <summary>
        /// A Transform passed here is skipped with no message. Unity also refuses to destroy a
        /// Transform, but it logs an error saying to destroy the game object instead.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                var all = go.transform.SelfAndDescendants(true).ToList();
                var components = all.SelectMany(t => t.gameObject.components).ToList();
                foreach (var component in components)
                    if (component is Behaviour b && b.awoken && b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) Call(b, "OnDisable");
                foreach (var component in components)
                    if (component is Behaviour b && b.awoken && !b.destroyed) Call(b, "OnDestroy");
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform); else roots.Remove(go);
                foreach (var component in components) Forget(component);
                foreach (var t in all) t.gameObject.destroyed = true;
            }
            else if (obj is Component component && !(obj is Transform))
            {
                if (component is Behaviour b && b.awoken)
                {
                    if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable");
                    Call(b, "OnDestroy");
                }
                component.gameObject.components.Remove(component);
                Forget(component);
            }
            else if (!(obj is Transform)) obj.destroyed = true;
        }

        static void Forget(Component component)
        {
            component.destroyed = true;
            if (component is MonoBehaviour behaviour)
            {
                behaviours.Remove(behaviour);
                StopCoroutines(behaviour);
                invokes.RemoveAll(i => i.owner == (object)behaviour);
            }
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine { owner = owner, routine = routine };
            coroutine.stack.Push(routine);
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        static void Step(Coroutine co)
        {
            while (!co.finished)
            {
                if (co.stack.Count == 0) { Finish(co); return; }
                var top = co.stack.Peek();
                bool moved = false;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co); return; }
                if (co.finished) return;
                if (!moved) { co.stack.Pop(); continue; }
                var current = top.Current;
                if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitingOn = current;
                co.frameSet = Time.frameCount;
                co.kind = current is WaitForEndOfFrame ? WaitKind.EndOfFrame : current is WaitForFixedUpdate ? WaitKind.FixedUpdate : WaitKind.Frame;
                if (current is WaitForSeconds seconds) co.resumeAt = Time.timeValue + seconds.seconds;
                return;
            }
        }

        static void Finish(Coroutine co) { co.finished = true; coroutines.Remove(co); }

        static bool Ready(Coroutine co, WaitKind kind)
        {
            if (co.finished || co.kind != kind) return false;
            if (kind != WaitKind.Frame) return true;
            if (co.frameSet >= Time.frameCount) return false;
            switch (co.waitingOn)
            {
                case WaitForSeconds _: return Time.timeValue + 1e-7 >= co.resumeAt;
                case Coroutine other: return other.finished;
                case AsyncOperation operation: return operation.isDone;
                default: return true;
            }
        }

        internal static void ResumeCoroutines(WaitKind kind)
        {
            foreach (var co in coroutines.ToList())
                if (Ready(co, kind)) Step(co);
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine coroutine) { if (coroutine != null && coroutine.owner == (object)owner) Finish(coroutine); }
        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in coroutines.Where(c => c.owner == (object)owner && c.routine == routine).ToList()) Finish(co);
        }
        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines.Where(c => c.owner == (object)owner).ToList()) Finish(co);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.timeValue + delay, repeat = repeat, frameSet = Time.frameCount });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method) { invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method)); }
        internal static bool IsInvoking(MonoBehaviour owner, string method) { return invokes.Any(i => i.owner == (object)owner && i.method == method); }

        internal static void RunInvokes()
        {
            foreach (var entry in invokes.ToList())
            {
                if (entry.frameSet >= Time.frameCount || entry.due > Time.timeValue + 1e-7 || !invokes.Contains(entry)) continue;
                if (entry.repeat >= 0f) entry.due += Math.Max(entry.repeat, PlayerLoop.FrameTime); else invokes.Remove(entry);
                if (!entry.owner.destroyed && !Call(entry.owner, entry.method))
                    Debug.LogError("Trying to Invoke method: " + entry.owner.GetType().Name + "." + entry.method + " couldn't be called.");
            }
        }

        // ---- finding ----

        internal static IEnumerable<Object> LiveObjects(Type type, bool includeInactive)
        {
            foreach (var root in roots.ToList())
                foreach (var t in root.transform.SelfAndDescendants(includeInactive))
                {
                    if (type.IsInstanceOfType(t.gameObject)) yield return t.gameObject;
                    foreach (var component in t.gameObject.components)
                        if (type.IsInstanceOfType(component) && !component.destroyed) yield return component;
                }
        }

        internal static GameObject FindActive(string name)
        {
            if (name.Contains("/"))
            {
                var path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                foreach (var root in roots.ToList())
                {
                    if (root.name != path.Substring(0, slash) || !root.activeInHierarchy) continue;
                    var found = root.transform.Find(path.Substring(slash + 1));
                    if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
                }
                if (name.StartsWith("/")) return null;
                return LiveObjects(typeof(GameObject), false).Cast<GameObject>().FirstOrDefault(g => g.transform.Path.EndsWith("/" + path));
            }
            return LiveObjects(typeof(GameObject), false).Cast<GameObject>().FirstOrDefault(g => g.name == name);
        }

        // ---- scenes and Unity's serialized-field defaults ----

        internal static void LoadScene(string name)
        {
            if (!SceneManager.builders.TryGetValue(name, out var builder))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (var root in roots.Where(r => !r.keptOnLoad).ToList()) DestroyNow(root);
            SceneManager.activeSceneName = name;
            Time.levelLoadTime = Time.timeValue;
            BuildLoaded(() => { builder(); return null; });
        }

        /// <summary>
        /// Runs a builder with messages held back, gives every serialized field still null Unity's
        /// value, then sends Awake/OnEnable to each active component in creation order.
        /// </summary>
        internal static GameObject BuildLoaded(Func<GameObject> build)
        {
            var outer = loaded;
            loaded = new List<Component>();
            loading++;
            GameObject root = null;
            List<Component> created;
            try
            {
                Guard(() => root = build());
                for (int i = 0; i < loaded.Count; i++)
                    if (IsGameType(loaded[i].GetType())) FillDefaults(loaded[i], loaded[i], loaded[i].gameObject, 0);
            }
            finally
            {
                loading--;
                created = loaded;
                loaded = outer;
            }
            if (loading > 0) { loaded.AddRange(created); return root; }
            if (root == null)
                foreach (var component in created)
                    if (!component.destroyed && !IsAsset(component.gameObject) && component.gameObject.activeInHierarchy) Activate(component);
            return root;
        }

        static bool IsGameType(Type type) { return type.Assembly != typeof(Object).Assembly; }

        /// <summary>
        /// The fields Unity serializes: on the game's types, public or [SerializeField] fields of a
        /// serializable type; on a stand-in's types (for Instantiate only), every field.
        /// </summary>
        static FieldInfo[] SerializedFields(Type type, bool forDefaults)
        {
            var key = Tuple.Create(type, forDefaults);
            if (fieldCache.TryGetValue(key, out var cached)) return cached;
            var fields = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) continue;
                    if (IsGameType(t) ? (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serializable(f.FieldType) : !forDefaults) fields.Add(f);
                }
            return fieldCache[key] = fields.ToArray();
        }

        internal static bool IsJsonSerializable(Type t) { return !typeof(Object).IsAssignableFrom(t) && Serializable(t); }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsClass && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);
        }

        static void FillDefaults(object target, Component component, GameObject owner, int depth)
        {
            foreach (var field in SerializedFields(target.GetType(), true))
            {
                if (field.FieldType.IsValueType || field.GetValue(target) != null) continue;
                var value = DefaultFor(field.FieldType, field.Name, component, owner, depth);
                if (value != null) field.SetValue(target, value);
            }
        }

        /// <summary>
        /// Unlike Unity, which leaves an unassigned object reference null, this fills a null
        /// reference field with a made-up object. A GameObject or Transform field gets a new active
        /// placeholder child named after the field. A game component field gets the first live or
        /// just-loaded instance of its type, or a new one on an inactive placeholder. An engine
        /// component gets a new one on an active placeholder, and any other engine object gets a
        /// fresh instance named after the field.
        /// </summary>
        static object DefaultFor(Type type, string name, Component component, GameObject owner, int depth)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            if (type == typeof(GameObject)) return Placeholder(name, owner, true);
            if (type == typeof(Transform)) return Placeholder(name, owner, true).transform;
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (IsGameType(type))
                {
                    var existing = loaded.Concat(LiveObjects(type, true)).FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
                    if (existing != null || type.IsAbstract) return existing;
                    return Placeholder(name, owner, false).AddComponent(type);
                }
                return type.IsAbstract || type == typeof(RectTransform) ? null : Placeholder(name, owner, true).AddComponent(type);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (type.IsAbstract) return null;
                var asset = (Object)(type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type));
                asset.name = name;
                return asset;
            }
            if (depth < 7 && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                var instance = Activator.CreateInstance(type, true);
                if (IsGameType(type)) FillDefaults(instance, component, owner, depth + 1);
                return instance;
            }
            return null;
        }

        static GameObject Placeholder(string name, GameObject owner, bool active)
        {
            var go = new GameObject(name);
            go.transform.SetParent(owner.transform, false);
            go.activeSelfValue = active;
            return go;
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Tuple<Vector3, Quaternion> placement)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo == null)
            {
                var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            loading++;
            var outer = loaded;
            loaded = new List<Component>();
            GameObject root;
            try
            {
                root = CloneTree(sourceGo.transform, null, map, pairs);
                foreach (var pair in pairs) CopyFields(pair.Key, pair.Value, map);
            }
            finally
            {
                loading--;
                var created = loaded;
                loaded = outer;
                if (loading > 0) loaded.AddRange(created);
            }
            root.name = sourceGo.name + "(Clone)";
            root.transform.localPosition = sourceGo.transform.localPosition;
            root.transform.localRotation = sourceGo.transform.localRotation;
            if (parent != null) root.transform.SetParent(parent, worldSpace);
            if (worldSpace && parent != null)
            {
                root.transform.position = sourceGo.transform.position;
                root.transform.rotation = sourceGo.transform.rotation;
            }
            if (placement != null)
            {
                root.transform.position = placement.Item1;
                root.transform.rotation = placement.Item2;
            }
            if (loading == 0 && !IsAsset(root) && root.activeInHierarchy)
                foreach (var pair in pairs) if (pair.Value.gameObject.activeInHierarchy) Activate(pair.Value);
            return map[original];
        }

        static GameObject CloneTree(Transform source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(source.name);
            var src = source.gameObject;
            go.activeSelfValue = src.activeSelfValue;
            go.tag = src.tag;
            go.layer = src.layer;
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = source.localPosition;
            go.transform.localRotation = source.localRotation;
            go.transform.localScale = source.localScale;
            map[src] = go;
            map[source] = go.transform;
            foreach (var component in src.components)
            {
                if (component is Transform || component.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.Attach(go);
                ComponentAdded(copy);
                if (component is Behaviour b) ((Behaviour)copy).enabledValueForClone = b.enabled;
                map[component] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(component, copy));
            }
            foreach (var child in source.children) CloneTree(child, go.transform, map, pairs);
            return go;
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (var field in SerializedFields(source.GetType(), false))
                field.SetValue(target, Map(field.GetValue(source), map, 0));
        }

        static object Map(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _: return value;
                case Array array:
                    var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) copy.SetValue(Map(array.GetValue(i), map, depth), i);
                    return copy;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) newList.Add(Map(item, map, depth));
                    return newList;
            }
            var type = value.GetType();
            if (type.IsValueType || depth >= 7 || !type.IsDefined(typeof(SerializableAttribute), false) || typeof(Delegate).IsAssignableFrom(type)) return value;
            var clone = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
            foreach (var field in SerializedFields(type, false)) field.SetValue(clone, Map(field.GetValue(value), map, depth + 1));
            return clone;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { UnityEngine.SceneManager.pendingScene = sceneName; }
        public static Scene GetActiveScene() { return new Scene(UnityEngine.SceneManager.activeSceneName); }
        /// <summary>Registers the builder that creates a scene's objects (the start's part; Unity reads scene files).</summary>
        public static void Register(string sceneName, Action builder) { UnityEngine.SceneManager.builders[sceneName] = builder; }
    }
}

namespace UnityEngine
{
    internal static class SceneManager
    {
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static string activeSceneName;
        internal static string pendingScene;
    }
}
