// Stands in for DOTween's tween engine (DG.Tweening): Tween, Tweener, Sequence, the enums, and the hidden "[DOTween]" driver that advances every tween with the player loop's time.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>The hidden driver's component: advances the tweens once a frame; its destruction (PlayerLoop.Reset) drops them all.</summary>
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        void Update() { TweenManager.Update(Time.deltaTime, Time.unscaledDeltaTime); }
        void OnDestroy() { TweenManager.DriverDestroyed(this); }
    }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType { Restart, Yoyo }
    public enum ScrambleMode { None, All, Uppercase, Lowercase, Numerals, Custom }
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic }

    /// <summary>
    /// A tween: it waits its delay, reads its start value, then runs its loops; when done it sets the exact end value,
    /// fires OnComplete and is killed. A tween whose target (or shortcut object) is a destroyed Unity object is killed
    /// without touching it. Callback exceptions are logged and kill the tween.
    /// </summary>
    public abstract class Tween
    {
        const float Epsilon = 1e-5f;

        internal object target;
        internal Object owner;
        internal float delay, duration, delayElapsed, elapsed;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal bool unscaled, started, playing = true, active = true;
        internal TweenCallback onStart, onUpdate, onComplete, onStepComplete;
        internal Sequence parent;
        internal readonly int createdFrame = Time.frameCount;

        internal Tween(float duration) { this.duration = Math.Max(0f, duration); }

        /// <summary>Reads the start value (once, when the tween starts after its delay).</summary>
        internal virtual void Startup() { }
        /// <summary>Sets the value at eased position t (0 = start, 1 = end).</summary>
        internal virtual void Apply(float t) { }

        float FullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }

        /// <summary>Moves the tween on by dt; true once it no longer runs (done or killed), with the unused time left in dt.</summary>
        internal virtual bool Advance(ref float dt)
        {
            if (!active) return true;
            if (!playing) { dt = 0f; return false; }
            if (!PassDelay(ref dt)) return false;
            if (TargetGone()) { MarkDead(); return true; }
            if (!started && !Begin()) return true;
            float full = FullDuration;
            float use = Math.Min(dt, full - elapsed);
            elapsed += use;
            dt = Math.Max(0f, dt - use);
            bool done = elapsed >= full - Epsilon;
            if (done) elapsed = full;
            if (!Render() || !Fire(onUpdate)) return true;
            if (done) End();
            return done;
        }

        internal bool PassDelay(ref float dt)
        {
            if (delayElapsed >= delay - Epsilon) return true;
            float use = Math.Min(dt, delay - delayElapsed);
            delayElapsed += use;
            dt = Math.Max(0f, dt - use);
            if (delayElapsed < delay - Epsilon) return false;
            delayElapsed = delay;
            return true;
        }

        internal bool Begin()
        {
            started = true;
            try { Startup(); }
            catch (Exception e) { Debug.LogWarning("DOTween: a tween's getter failed, so the tween is killed: " + e.Message); MarkDead(); return false; }
            return Fire(onStart);
        }

        bool Render()
        {
            try { Apply(Position()); return true; }
            catch (Exception e) { Debug.LogWarning("DOTween: a tween's setter failed, so the tween is killed: " + e.Message); MarkDead(); return false; }
        }

        float Position()
        {
            bool yoyo = loopType == LoopType.Yoyo;
            if (loops >= 0 && elapsed >= FullDuration) return yoyo && loops % 2 == 0 ? 0f : 1f;
            if (duration <= 0f) return 1f;
            int loop = (int)(elapsed / duration);
            float p = Math.Min(1f, (elapsed - loop * duration) / duration);
            return yoyo && loop % 2 == 1 ? Evaluate(ease, 1f - p) : Evaluate(ease, p);
        }

        /// <summary>Calls a callback; false if it threw (logged, tween killed) or killed the tween.</summary>
        internal bool Fire(TweenCallback callback)
        {
            if (callback == null) return active;
            try { callback(); return active; }
            catch (Exception e) { Debug.LogException(e); MarkDead(); return false; }
        }

        /// <summary>Ends the tween: it stops counting as tweening, then OnStepComplete and OnComplete fire.</summary>
        internal void End()
        {
            MarkDead();
            foreach (var callback in new[] { onStepComplete, onComplete })
            {
                if (callback == null) continue;
                try { callback(); }
                catch (Exception e) { Debug.LogException(e); return; }
            }
        }

        internal bool TargetGone() { return (target is Object o && o == null) || ((object)owner != null && owner == null); }

        internal virtual void MarkDead() { active = false; }

        /// <summary>Kill(complete): jumps to the end and fires OnComplete first (not for infinite loops), as DOTween does.</summary>
        internal void Kill(bool complete)
        {
            if (!active || parent != null) return;
            if (complete) Complete(); else MarkDead();
        }

        internal virtual void Complete()
        {
            if (!active) return;
            if (loops < 0 || TargetGone()) { MarkDead(); return; }
            delayElapsed = delay;
            if (!started && !Begin()) return;
            elapsed = FullDuration;
            if (Render() && Fire(onUpdate)) End();
        }

        /// <summary>Back to the start value (and delay), paused.</summary>
        internal virtual void Rewind(bool includeDelay)
        {
            if (!active) return;
            playing = false;
            if (includeDelay) delayElapsed = 0f;
            elapsed = 0f;
            if (started) Render();
        }

        internal static float Evaluate(Ease ease, float p)
        {
            if (p <= 0f) return 0f;
            if (p >= 1f) return 1f;
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.InSine: return 1f - (float)Math.Cos(p * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(p * Math.PI / 2);
                case Ease.InOutSine: return -((float)Math.Cos(Math.PI * p) - 1f) / 2f;
                case Ease.InQuad: return p * p;
                case Ease.InOutQuad: return p < 0.5f ? 2f * p * p : 1f - (-2f * p + 2f) * (-2f * p + 2f) / 2f;
                case Ease.InCubic: return p * p * p;
                case Ease.OutCubic: return 1f - (1f - p) * (1f - p) * (1f - p);
                case Ease.InOutCubic: return p < 0.5f ? 4f * p * p * p : 1f - (float)Math.Pow(-2f * p + 2f, 3) / 2f;
                default: return 1f - (1f - p) * (1f - p);
            }
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener(float duration) : base(duration) { }
    }

    /// <summary>Runs its appended tweens one after another (each with its own delay); OnComplete fires when all have ended. Loops on a Sequence are not supported.</summary>
    public sealed class Sequence : Tween
    {
        internal readonly List<Tween> steps = new List<Tween>();
        int current;

        internal Sequence() : base(0f) { }

        internal override bool Advance(ref float dt)
        {
            if (!active) return true;
            if (!playing) { dt = 0f; return false; }
            if (!PassDelay(ref dt)) return false;
            if (TargetGone()) { MarkDead(); return true; }
            if (!started && !Begin()) return true;
            for (; current < steps.Count; current++)
            {
                if (!steps[current].Advance(ref dt)) return !Fire(onUpdate);
                if (!active) return true;
            }
            if (Fire(onUpdate)) End();
            return true;
        }

        internal override void Complete()
        {
            if (!active) return;
            delayElapsed = delay;
            if (!started && !Begin()) return;
            for (; current < steps.Count; current++)
            {
                steps[current].Complete();
                if (!active) return;
            }
            if (Fire(onUpdate)) End();
        }

        internal override void Rewind(bool includeDelay)
        {
            if (!active) return;
            playing = false;
            if (includeDelay) delayElapsed = 0f;
            for (int i = Math.Min(current, steps.Count - 1); i >= 0; i--)
                if (steps[i].active) { steps[i].Rewind(true); steps[i].playing = true; }
            current = 0;
        }

        internal override void MarkDead()
        {
            base.MarkDead();
            foreach (var step in steps) step.MarkDead();
        }
    }

    /// <summary>Tweens a value through a getter and setter; lerp maps (start, end, eased t) to the value.</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly T endValue;
        readonly Func<T, T, float, T> lerp;
        T startValue;

        internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp) : base(duration)
        {
            this.getter = getter; this.setter = setter; this.endValue = endValue; this.lerp = lerp;
        }

        internal override void Startup() { startValue = getter(); }
        internal override void Apply(float t) { setter(lerp(startValue, endValue, t)); }
    }

    /// <summary>Reveals the end text over the start text (or over scrambled characters), never cutting a rich-text tag.</summary>
    internal sealed class StringTweener : Tweener
    {
        static readonly System.Random random = new System.Random();
        readonly DOGetter<string> getter;
        readonly DOSetter<string> setter;
        readonly string endValue;
        string startValue = "";
        internal bool richText;
        internal ScrambleMode scramble;
        internal string scrambleChars;

        internal StringTweener(DOGetter<string> getter, DOSetter<string> setter, string endValue, float duration) : base(duration)
        {
            this.getter = getter; this.setter = setter; this.endValue = endValue ?? "";
        }

        internal override void Startup() { startValue = getter() ?? ""; }

        internal override void Apply(float t)
        {
            if (t >= 1f) { setter(endValue); return; }
            if (t <= 0f) { setter(startValue); return; }
            int n = Math.Min(endValue.Length, Math.Max(0, (int)Math.Round(endValue.Length * t)));
            if (richText && n > 0)
            {
                int open = endValue.LastIndexOf('<', n - 1), close = endValue.LastIndexOf('>', n - 1);
                if (open > close) { int end = endValue.IndexOf('>', open); n = end < 0 ? endValue.Length : end + 1; }
            }
            string rest = scramble == ScrambleMode.None ? (n < startValue.Length ? startValue.Substring(n) : "") : Scrambled(endValue.Length - n);
            setter(endValue.Substring(0, n) + rest);
        }

        string Scrambled(int length)
        {
            const string upper = "ABCDEFGHIJKLMNOPQRSTUVWXYZ", lower = "abcdefghijklmnopqrstuvwxyz", digits = "0123456789";
            string chars = scramble == ScrambleMode.Uppercase ? upper : scramble == ScrambleMode.Lowercase ? lower
                : scramble == ScrambleMode.Numerals ? digits : scramble == ScrambleMode.Custom && !string.IsNullOrEmpty(scrambleChars) ? scrambleChars
                : upper + lower + digits;
            var result = new char[Math.Max(0, length)];
            for (int i = 0; i < result.Length; i++) result[i] = chars[random.Next(chars.Length)];
            return new string(result);
        }
    }

    /// <summary>What WaitForCompletion returns: a coroutine waiting on it resumes once the tween has ended or been killed.</summary>
    internal sealed class TweenCompletion : AsyncOperation
    {
        readonly Tween tween;
        internal TweenCompletion(Tween tween) { this.tween = tween; }
        public override bool isDone { get { return tween == null || !tween.active; } }
    }

    /// <summary>The running root tweens and the hidden driver that advances them.</summary>
    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent driver;

        /// <summary>The root tweens; all are dropped once the driver has been destroyed (PlayerLoop.Reset).</summary>
        internal static List<Tween> Tweens
        {
            get
            {
                if (driver == null && tweens.Count > 0) Clear();
                return tweens;
            }
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            if (driver == null)
            {
                Clear();
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(tween);
            return tween;
        }

        internal static void Remove(Tween tween) { tweens.Remove(tween); }

        internal static void Update(float deltaTime, float unscaledDeltaTime)
        {
            int frame = Time.frameCount;
            foreach (var tween in Tweens.ToArray())
            {
                if (!tween.active || tween.parent != null || tween.createdFrame == frame) continue;
                float dt = tween.unscaled ? unscaledDeltaTime : deltaTime;
                try { tween.Advance(ref dt); }
                catch (Exception e) { Debug.LogException(e); tween.MarkDead(); }
            }
            tweens.RemoveAll(t => !t.active);
        }

        internal static void DriverDestroyed(DOTweenComponent component)
        {
            if (ReferenceEquals(component, driver)) Clear();
        }

        static void Clear()
        {
            foreach (var tween in tweens) tween.MarkDead();
            tweens.Clear();
        }

        /// <summary>Whether the tween's target is targetOrId: the same object, or an equal string or value id.</summary>
        internal static bool Matches(Tween tween, object targetOrId)
        {
            var t = tween.target;
            return t != null && (ReferenceEquals(t, targetOrId) || (!(t is Object) && t.Equals(targetOrId)));
        }
    }
}
