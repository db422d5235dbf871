// Stands in for DOTween's static API (DG.Tweening.DOTween, DOVirtual) and its chained settings and control extensions.
using System;
using System.Linq;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Creates tweens (they start on the next frame, reading their start value after the delay) and kills them by target or id.</summary>
    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) { return New(getter, setter, endValue, duration, Lerp); }
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) { return New(getter, setter, endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * (double)t)); }
        public static Tweener To(DOGetter<long> getter, DOSetter<long> setter, long endValue, float duration) { return New(getter, setter, endValue, duration, (a, b, t) => (long)Math.Round(a + (b - a) * (double)t)); }
        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration) { return New(getter, setter, endValue, duration, (a, b, t) => new Vector2(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t))); }
        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) { return New(getter, setter, endValue, duration, (a, b, t) => new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t))); }
        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) { return New(getter, setter, endValue, duration, (a, b, t) => new Color(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t))); }
        public static Tweener To(DOGetter<string> getter, DOSetter<string> setter, string endValue, float duration) { return TweenManager.Add(new StringTweener(getter, setter, endValue, duration)); }

        /// <summary>Tweens only the alpha; the other channels are read from the getter on each step.</summary>
        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return New(getter, setter, new Color(0f, 0f, 0f, endValue), duration, (a, b, t) => { var c = getter(); c.a = Lerp(a.a, b.a, t); return c; });
        }

        public static Sequence Sequence() { return TweenManager.Add(new Sequence()); }

        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
        {
            return TweenManager.Tweens.Any(t => t.active && TweenManager.Matches(t, targetOrId) && (!alsoCheckIfIsPlaying || t.playing));
        }

        /// <summary>Kills the tweens with this target or id (complete: each first jumps to its end and fires OnComplete); returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            if (targetOrId == null) return 0;
            var matching = TweenManager.Tweens.Where(t => t.active && TweenManager.Matches(t, targetOrId)).ToList();
            foreach (var tween in matching) tween.Kill(complete);
            return matching.Count;
        }

        public static int KillAll(bool complete = false)
        {
            var all = TweenManager.Tweens.Where(t => t.active).ToList();
            foreach (var tween in all) tween.Kill(complete);
            return all.Count;
        }

        static Tweener New<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            return TweenManager.Add(new ValueTweener<T>(getter, setter, endValue, duration, lerp));
        }

        /// <summary>Unclamped lerp that gives the exact ends at t = 0 and t = 1.</summary>
        internal static float Lerp(float a, float b, float t) { return t == 1f ? b : t == 0f ? a : a + (b - a) * t; }
    }

    public static class DOVirtual
    {
        /// <summary>Calls back after delay seconds (real time by default, as in DOTween: Time.timeScale does not slow it).</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var tween = TweenManager.Add(new Sequence());
            tween.delay = Math.Max(0f, delay);
            tween.unscaled = ignoreTimeScale;
            tween.onStepComplete = callback;
            return tween;
        }
    }

    /// <summary>The chained settings; each returns the tween it was called on.</summary>
    public static class TweenSettingsExtensions
    {
        /// <summary>The object or id that DOTween.IsTweening/Kill find the tween by.</summary>
        public static T SetTarget<T>(this T t, object target) where T : Tween { if (t != null && t.active) t.target = target; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (t != null && t.active && !t.started) t.delay = Math.Max(0f, delay); return t; }
        /// <summary>Loops (-1 = infinite); Yoyo plays every other loop backwards.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (t != null && t.active && !t.started) { t.loops = loops < 0 ? -1 : Math.Max(1, loops); t.loopType = loopType; }
            return t;
        }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null && t.active) t.ease = ease == Ease.Unset ? Ease.OutQuad : ease; return t; }
        /// <summary>Fires once, when the tween starts running after its delay.</summary>
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (t != null && t.active) t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (t != null && t.active) t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null && t.active) t.onComplete = action; return t; }

        /// <summary>Options of a string tween: rich-text tags appear whole; a scramble mode fills the unrevealed part with random characters.</summary>
        public static Tweener SetOptions(this Tweener t, bool richTextEnabled, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            if (t is StringTweener s) { s.richText = richTextEnabled; s.scramble = scrambleMode; s.scrambleChars = scrambleChars; }
            return t;
        }

        /// <summary>Adds the tween at the sequence's end; it is then run by the sequence only.</summary>
        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s == null || t == null || !s.active || !t.active || t.parent != null || t.started || ReferenceEquals(s, t)) return s;
            TweenManager.Remove(t);
            t.parent = s;
            if (t.loops < 0) t.loops = 1;
            s.steps.Add(t);
            return s;
        }
    }

    /// <summary>Control of a single tween.</summary>
    public static class TweenExtensions
    {
        /// <summary>Kills the tween (complete: it first jumps to its end and fires OnComplete); a nested tween is left to its sequence.</summary>
        public static void Kill(this Tween t, bool complete = false) { if (t != null) t.Kill(complete); }
        /// <summary>False once the tween has ended or been killed.</summary>
        public static bool IsActive(this Tween t) { return t != null && t.active; }
        /// <summary>Back to the start (and delay), paused; does nothing to a killed or nested tween.</summary>
        public static void Rewind(this Tween t, bool includeDelay = true) { if (t != null && t.parent == null) t.Rewind(includeDelay); }
        /// <summary>A yield instruction that resumes a coroutine once the tween has ended or been killed.</summary>
        public static YieldInstruction WaitForCompletion(this Tween t) { return new TweenCompletion(t); }
    }
}
