// Stand-in for NGUI's tweens (UITweener, TweenAlpha, TweenPosition, TweenScale, TweenColor), UIPlayTween and UISpriteAnimation: they run on the player loop's time and fire onFinished at their end.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves a value from "from" to "to" over duration seconds (after delay), linearly, forward or in
/// reverse. A component that is enabled plays: one enabled in the scene plays forward from its
/// start (as NGUI's Start does); Play enables it. A Once tween ends by setting its end value,
/// disabling itself and running onFinished (with current set to it); Loop and PingPong never end.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public static UITweener current;

    public Style style = Style.Once;
    public bool ignoreTimeScale = true;
    public float delay;
    public float duration = 1f;
    public int tweenGroup;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    [NonSerialized] bool mStarted;
    [NonSerialized] float mStartTime;
    [NonSerialized] float mFactor;
    [NonSerialized] float mDirection = 1f;
    /// <summary>Run once at the next end, after onFinished (UIPlayTween's hook; kept apart from onFinished, which the game replaces).</summary>
    [NonSerialized] internal Dictionary<object, Action<UITweener>> finishHooks = new Dictionary<object, Action<UITweener>>();

    float amountPerDelta { get { return (duration > 0f ? 1f / duration : 1000f) * mDirection; } }
    /// <summary>True while it plays (or last played) forward.</summary>
    internal bool playsForward { get { return mDirection > 0f; } }

    protected virtual void Start() { if (!mStarted) Step(); }
    protected virtual void Update() { Step(); }

    void Step()
    {
        float time = ignoreTimeScale ? RealTime.time : Time.time;
        float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = time + delay;
            delta = 0f;
        }
        if (time < mStartTime) return;
        mFactor += duration <= 0f ? mDirection : amountPerDelta * delta;
        if (style == Style.Loop && (mFactor > 1f || mFactor < 0f)) mFactor -= Mathf.Floor(mFactor);
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f) { mFactor = 2f - mFactor; mDirection = -mDirection; }
            else if (mFactor < 0f) { mFactor = -mFactor; mDirection = -mDirection; }
            mFactor = Mathf.Clamp01(mFactor);
        }
        if (style == Style.Once && (duration <= 0f || mFactor > 1f || mFactor < 0f)) Finish();
        else Sample(mFactor, false);
    }

    void Finish()
    {
        mFactor = Mathf.Clamp01(mFactor);
        Sample(mFactor, true);
        enabled = false;
        var before = current;
        current = this;
        try { EventDelegate.Execute(onFinished); }
        finally
        {
            current = before;
            var hooks = new List<Action<UITweener>>(finishHooks.Values);
            finishHooks.Clear();
            foreach (var hook in hooks) hook(this);
        }
    }

    public void Sample(float factor, bool isFinished) { OnUpdate(Mathf.Clamp01(factor), isFinished); }
    protected abstract void OnUpdate(float factor, bool isFinished);

    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    /// <summary>Plays on from where it is, in the given direction; a stopped tween starts again (after its delay).</summary>
    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        if (!enabled)
        {
            enabled = true;
            mStarted = false;
        }
        if (!mStarted) Step();
    }

    public void Toggle() { Play(mFactor <= 0f || (mFactor < 1f && mDirection < 0f)); }

    /// <summary>Back to the start of the current direction ("from" forward, "to" in reverse).</summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }
}

/// <summary>Tweens the alpha of the UIRect on its object (else of the first one below it, else of a SpriteRenderer).</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        float a = Mathf.Lerp(from, to, factor);
        var rect = GetComponent<UIRect>() ?? GetComponentInChildren<UIRect>(true);
        if (rect != null) { rect.alpha = a; return; }
        var sr = GetComponent<SpriteRenderer>();
        if (sr != null) { var c = sr.color; c.a = a; sr.color = c; }
    }
}

/// <summary>Tweens transform.localPosition (position when worldSpace).</summary>
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    public bool worldSpace;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        var v = Vector3.Lerp(from, to, factor);
        if (worldSpace) transform.position = v; else transform.localPosition = v;
    }
}

/// <summary>Tweens transform.localScale.</summary>
public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor, bool isFinished) { transform.localScale = Vector3.Lerp(from, to, factor); }
}

/// <summary>Tweens the colour of the UIWidget on its object (else of a SpriteRenderer).</summary>
public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        var c = Color.Lerp(from, to, factor);
        var widget = GetComponent<UIWidget>();
        if (widget != null) { widget.color = c; return; }
        var sr = GetComponent<SpriteRenderer>();
        if (sr != null) sr.color = c;
    }
}

/// <summary>
/// Plays the UITweeners of tweenTarget (this object when null; with its children when
/// includeChildren) whose tweenGroup matches. AnimationOrTween's enums are declared by the game,
/// so the three settings take them as System.Enum (their values: Direction Reverse -1, Toggle 0,
/// Forward 1; EnableCondition DoNothing 0, EnableThenPlay 1, IgnoreDisabledState 2;
/// DisableCondition DisableAfterReverse -1, DoNotDisable 0, DisableAfterForward 1):
/// playDirection (unset: Forward), ifDisabledOnPlay (unset: EnableThenPlay, so an inactive target
/// is activated before playing) and disableWhenFinished (unset: DoNotDisable). When every tween
/// played has ended, a target whose play direction matches disableWhenFinished is deactivated
/// (at once when it has no tweens) and onFinished runs. OnClick plays forward.
/// </summary>
public class UIPlayTween : MonoBehaviour
{
    public static UIPlayTween current;

    public GameObject tweenTarget;
    public int tweenGroup;
    public Enum playDirection;
    public bool resetOnPlay;
    public bool resetIfDisabled;
    public Enum ifDisabledOnPlay;
    public Enum disableWhenFinished;
    public bool includeChildren;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    [NonSerialized] int mPlayId;
    [NonSerialized] int mActive;

    static int Value(Enum e, int unset) { return e == null ? unset : Convert.ToInt32(e); }

    void OnClick() { if (enabled) Play(true); }

    public void Play(bool forward)
    {
        var go = tweenTarget != null ? tweenTarget : gameObject;
        int playId = ++mPlayId;
        mActive = 0;
        if (!go.activeInHierarchy)
        {
            int enable = Value(ifDisabledOnPlay, 1);
            if (enable == 0) return;
            if (enable == 1) go.SetActive(true);
        }
        int dir = Value(playDirection, 1) * (forward ? 1 : -1);
        var tweens = new List<UITweener>(includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>());
        tweens.RemoveAll(tw => tw.tweenGroup != tweenGroup);
        mActive = tweens.Count;
        foreach (var tw in tweens) tw.finishHooks[this] = ended => OnTweenFinished(playId, go, ended);
        foreach (var tw in tweens)
        {
            if (dir == 0) { tw.Toggle(); continue; }
            if (resetOnPlay || (resetIfDisabled && !tw.enabled))
            {
                tw.Play(dir > 0);
                tw.ResetToBeginning();
            }
            tw.Play(dir > 0);
        }
        if (tweens.Count == 0) Finished(go, dir > 0 ? 1 : dir < 0 ? -1 : 0, false);
    }

    void OnTweenFinished(int playId, GameObject go, UITweener ended)
    {
        if (playId != mPlayId || --mActive > 0) return;
        Finished(go, ended.playsForward ? 1 : -1, true);
    }

    void Finished(GameObject go, int direction, bool notify)
    {
        int disable = Value(disableWhenFinished, 0);
        if (disable != 0 && disable == direction && go != null) go.SetActive(false);
        if (!notify || current != null) return;
        current = this;
        try { EventDelegate.Execute(onFinished); }
        finally { current = null; }
    }
}

/// <summary>
/// Flips the UISprite on its object through the atlas sprites whose names start with namePrefix
/// (in name order) at framesPerSecond. With no such sprites it counts as one frame lasting
/// 1/framesPerSecond. A non-looping animation stops after its last frame and runs onFinished.
/// </summary>
[RequireComponent(typeof(UISprite))]
public class UISpriteAnimation : MonoBehaviour
{
    [SerializeField] protected int mFPS = 30;
    [SerializeField] protected string mPrefix = "";
    [SerializeField] protected bool mLoop = true;
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    [NonSerialized] protected List<string> mSpriteNames = new List<string>();
    [NonSerialized] protected int mIndex;
    [NonSerialized] protected float mDelta;
    [NonSerialized] protected bool mActive = true;

    public int frames { get { return mSpriteNames.Count; } }
    public int framesPerSecond { get { return mFPS; } set { mFPS = value; } }
    public string namePrefix { get { return mPrefix; } set { if (mPrefix != value) { mPrefix = value ?? ""; RebuildSpriteList(); } } }
    public bool loop { get { return mLoop; } set { mLoop = value; } }
    public bool isPlaying { get { return mActive; } }

    protected virtual void Start() { RebuildSpriteList(); }

    protected virtual void Update()
    {
        if (!mActive || mFPS <= 0) return;
        mDelta += Mathf.Min(1f, ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime);
        float rate = 1f / mFPS;
        int count = Math.Max(1, mSpriteNames.Count);
        while (mActive && mDelta >= rate)
        {
            mDelta -= rate;
            if (++mIndex >= count)
            {
                mIndex = 0;
                mActive = mLoop;
                if (!mActive) { EventDelegate.Execute(onFinished); return; }
            }
            ShowFrame();
        }
    }

    public void RebuildSpriteList()
    {
        mSpriteNames.Clear();
        var sprite = GetComponent<UISprite>();
        if (sprite == null || sprite.atlas == null) return;
        foreach (var data in sprite.atlas.spriteList)
            if (data != null && (string.IsNullOrEmpty(mPrefix) || data.name.StartsWith(mPrefix, StringComparison.Ordinal))) mSpriteNames.Add(data.name);
        mSpriteNames.Sort(StringComparer.Ordinal);
    }

    public void Play() { mActive = true; }
    public void Pause() { mActive = false; }

    /// <summary>Plays again from the first frame.</summary>
    public void ResetToBeginning()
    {
        mActive = true;
        mIndex = 0;
        mDelta = 0f;
        ShowFrame();
    }

    void ShowFrame()
    {
        var sprite = GetComponent<UISprite>();
        if (sprite != null && mIndex < mSpriteNames.Count) sprite.spriteName = mSpriteNames[mIndex];
    }
}
