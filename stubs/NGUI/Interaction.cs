// Stand-in for NGUI's EventDelegate and interaction components (UIButtonColor, UIButton, UIToggle, UIToggledObjects, UIInput, UIProgressBar, UISlider, UIScrollBar, UICamera): clicks reach OnClick by SendMessage, values keep their state and fire their lists.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

/// <summary>
/// A callback in an NGUI event list. A callback whose target is a MonoBehaviour is kept as the
/// target and method name, as NGUI serializes it, so that a clone made by Instantiate calls the
/// clone's component; any other callback (a closure) is kept as the delegate.
/// </summary>
[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    Callback mCallback;
    [NonSerialized] MethodInfo mMethod;

    public EventDelegate() { }
    public EventDelegate(Callback call) { Set(call); }
    public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

    public void Set(Callback call)
    {
        Clear();
        if (call != null && call.Target is MonoBehaviour mb) { mTarget = mb; mMethodName = call.Method.Name; mMethod = call.Method; }
        else mCallback = call;
    }
    public void Set(MonoBehaviour target, string methodName) { Clear(); mTarget = target; mMethodName = methodName; }
    public void Clear() { mTarget = null; mMethodName = null; mCallback = null; mMethod = null; }

    /// <summary>Calls the callback; false when there is none (or its target was destroyed). Exceptions reach the caller.</summary>
    public bool Execute()
    {
        if (mCallback != null) { mCallback(); return true; }
        if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
        if (mMethod == null || !mMethod.DeclaringType.IsInstanceOfType(mTarget)) mMethod = FindMethod(mTarget.GetType(), mMethodName);
        if (mMethod == null) { Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType()); return false; }
        try { mMethod.Invoke(mTarget, null); }
        catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw(); }
        return true;
    }

    static MethodInfo FindMethod(Type type, string name)
    {
        for (var t = type; t != null; t = t.BaseType)
        {
            var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 0);
            if (m != null) return m;
        }
        return null;
    }

    public override bool Equals(object obj)
    {
        if (obj is Callback call) return call.Target is MonoBehaviour mb ? mTarget == mb && mMethodName == call.Method.Name : mCallback == call;
        if (obj is EventDelegate del) return del.mCallback != null ? del.mCallback == mCallback : mCallback == null && mTarget == del.mTarget && mMethodName == del.mMethodName;
        return false;
    }
    public override int GetHashCode() { return mCallback != null ? mCallback.GetHashCode() : (mMethodName ?? "").GetHashCode(); }

    /// <summary>Runs every delegate of a copy of the list, so callbacks may change the list; an exception is logged and the rest still run.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (var del in list.ToArray())
        {
            if (del == null) continue;
            try { del.Execute(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    /// <summary>Replaces the list's contents with one callback.</summary>
    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        var del = new EventDelegate(callback);
        list.Clear();
        list.Add(del);
        return del;
    }
    /// <summary>Adds the callback unless the list already has it.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        var existing = list.FirstOrDefault(d => d != null && d.Equals(callback));
        if (existing != null) return existing;
        var del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }
    public static void Add(List<EventDelegate> list, EventDelegate ev)
    {
        if (list != null && ev != null && !list.Any(d => d != null && d.Equals(ev))) list.Add(ev);
    }
}

public abstract class UIWidgetContainer : MonoBehaviour { }

/// <summary>A button's state. Colours are not tracked (nothing is drawn).</summary>
public class UIButtonColor : UIWidgetContainer
{
    public enum State { Normal, Hover, Pressed, Disabled }

    /// <summary>The object whose sprite follows the state; this object when null.</summary>
    public GameObject tweenTarget;
    [NonSerialized] protected State mState = State.Normal;

    public State state { get { return mState; } set { SetState(value, false); } }
    public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }
    public virtual void SetState(State state, bool instant) { mState = state; }
    protected GameObject Target { get { return tweenTarget != null ? tweenTarget : gameObject; } }
}

/// <summary>
/// OnClick (a click, or SendMessage("OnClick")) runs onClick while the button is enabled. The
/// sprite on the tween target shows disabledSprite in the Disabled state (when set) and
/// normalSprite in the others; likewise for the 2D sprites.
/// </summary>
public class UIButton : UIButtonColor
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    public string disabledSprite = "";
    public Sprite disabledSprite2D;
    [SerializeField] string mNormalSprite = "";
    [SerializeField] Sprite mNormalSprite2D;

    UISprite TargetSprite { get { return Target.GetComponent<UISprite>(); } }
    UI2DSprite TargetSprite2D { get { return Target.GetComponent<UI2DSprite>(); } }

    /// <summary>The sprite shown in the Normal state; when never set, the target sprite's name.</summary>
    public string normalSprite
    {
        get { TakeNormalSprites(); return mNormalSprite; }
        set { mNormalSprite = value ?? ""; if (mState == State.Normal) ShowSprite(mNormalSprite, null); }
    }
    public Sprite normalSprite2D
    {
        get { TakeNormalSprites(); return mNormalSprite2D; }
        set { mNormalSprite2D = value; if (mState == State.Normal) ShowSprite(null, value); }
    }

    /// <summary>Clickable: the component is enabled and its collider, if it has one, is enabled.</summary>
    public override bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            var col = GetComponent<Collider>();
            return col == null || col.enabled;
        }
        set
        {
            var col = GetComponent<Collider>();
            if (col != null) col.enabled = value;
            else enabled = value;
            foreach (var button in GetComponents<UIButton>()) button.SetState(value ? State.Normal : State.Disabled, false);
        }
    }

    protected virtual void Awake() { TakeNormalSprites(); }
    protected virtual void OnEnable() { if (!isEnabled) SetState(State.Disabled, true); }

    public override void SetState(State state, bool instant)
    {
        TakeNormalSprites();
        base.SetState(state, instant);
        if (state == State.Disabled) ShowSprite(string.IsNullOrEmpty(disabledSprite) ? mNormalSprite : disabledSprite, disabledSprite2D != null ? disabledSprite2D : mNormalSprite2D);
        else ShowSprite(mNormalSprite, mNormalSprite2D);
    }

    protected virtual void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        try { EventDelegate.Execute(onClick); }
        finally { current = null; }
    }

    void TakeNormalSprites()
    {
        if (string.IsNullOrEmpty(mNormalSprite)) { var s = TargetSprite; if (s != null) mNormalSprite = s.spriteName; }
        if (mNormalSprite2D == null) { var s = TargetSprite2D; if (s != null) mNormalSprite2D = s.sprite2D; }
    }

    void ShowSprite(string spriteName, Sprite sprite)
    {
        var s = TargetSprite;
        if (s != null && !string.IsNullOrEmpty(spriteName)) s.spriteName = spriteName;
        var s2 = TargetSprite2D;
        if (s2 != null && sprite != null) s2.sprite2D = sprite;
    }
}

/// <summary>
/// A check box or tab. value fires onChange when it changes; turning a toggle of a group (group
/// other than 0) on turns the other active toggles of the group off first. Start applies
/// startsActive and fires onChange once, as NGUI does. OnClick flips it.
/// </summary>
public class UIToggle : UIWidgetContainer
{
    public static UIToggle current;

    public int group;
    public bool startsActive;
    public bool optionCanBeNone;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [NonSerialized] bool mIsActive = true;
    [NonSerialized] bool mStarted;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted) startsActive = value;
            else if (group == 0 || value || optionCanBeNone) Set(value, true);
        }
    }

    void Start()
    {
        if (mStarted) return;
        mStarted = true;
        mIsActive = !startsActive;
        Set(startsActive, true);
    }

    protected virtual void OnClick()
    {
        var col = GetComponent<Collider>();
        if (enabled && (col == null || col.enabled)) value = !value;
    }

    public void Set(bool state, bool notify)
    {
        if (!mStarted)
        {
            mIsActive = state;
            startsActive = state;
            return;
        }
        if (mIsActive == state) return;
        if (group != 0 && state)
            foreach (var other in FindObjectsOfType<UIToggle>())
                if (other != this && other.group == group) other.Set(false, true);
        mIsActive = state;
        if (notify && current == null)
        {
            current = this;
            try { EventDelegate.Execute(onChange); }
            finally { current = null; }
        }
    }
}

/// <summary>On its UIToggle's change, sets the activate objects active to the toggle's value and the deactivate ones to the opposite.</summary>
public class UIToggledObjects : MonoBehaviour
{
    public List<GameObject> activate = new List<GameObject>();
    public List<GameObject> deactivate = new List<GameObject>();

    void Awake()
    {
        var toggle = GetComponent<UIToggle>();
        if (toggle != null) EventDelegate.Add(toggle.onChange, Toggle);
    }

    public void Toggle()
    {
        var toggle = UIToggle.current != null ? UIToggle.current : GetComponent<UIToggle>();
        if (!enabled || toggle == null) return;
        bool val = toggle.value;
        if (activate != null) foreach (var go in activate) if (go != null) go.SetActive(val);
        if (deactivate != null) foreach (var go in deactivate) if (go != null) go.SetActive(!val);
    }
}

/// <summary>A text input: value is the typed text (never null); setting it shows it on label, or defaultText (the label's text at Awake) when empty.</summary>
public class UIInput : MonoBehaviour
{
    public UILabel label;
    public string defaultText;
    [SerializeField] string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            mValue = value ?? "";
            if (label != null) label.text = mValue.Length > 0 ? mValue : defaultText ?? "";
        }
    }

    void Awake() { if (defaultText == null && label != null) defaultText = label.text; }

    [Obsolete("Use UIInput.value instead")]
    public string text { get { return value; } set { this.value = value; } }
}

/// <summary>A bar: value (0..1) fires onChange when it changes. Nothing is drawn, so ForceUpdate has nothing to do.</summary>
public class UIProgressBar : UIWidgetContainer
{
    public delegate void OnDragFinished();

    public static UIProgressBar current;

    public List<EventDelegate> onChange = new List<EventDelegate>();
    [NonSerialized] public OnDragFinished onDragFinished;
    [SerializeField] protected float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mValue == v) return;
            mValue = v;
            if (current != null) return;
            current = this;
            try { EventDelegate.Execute(onChange); }
            finally { current = null; }
        }
    }

    public virtual void ForceUpdate() { }
}

public class UISlider : UIProgressBar { }

public class UIScrollBar : UISlider { }

/// <summary>The event system: there is no pointer here, so currentTouch is null unless a test sets it.</summary>
public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 delta;
        public Vector2 totalDelta;
    }

    public static MouseOrTouch currentTouch;
}
