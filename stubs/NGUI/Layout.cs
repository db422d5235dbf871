// Stand-in for NGUI's layout and scrolling (UIGrid, UITable, UIScrollView, SpringPanel, UIWrapContent), the project's bases UICenterOnChildBase and UIDragScrollViewBase, and UIExtensions.UIHelpers: children are ordered and placed, scrolling keeps its values.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Lays its children out on cells of cellWidth x cellHeight, maxPerLine to a line (0: one line),
/// first cell at the origin, lines going right (Horizontal) or down (Vertical). Reposition runs at
/// Start, on demand, and in the Update after repositionNow is set.
/// </summary>
public class UIGrid : UIWidgetContainer
{
    public enum Arrangement { Horizontal, Vertical }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = true;
    [NonSerialized] bool mReposition;

    public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

    protected virtual void Start() { Reposition(); }
    protected virtual void Update() { if (mReposition) Reposition(); }

    /// <summary>The children (only those active themselves when hideInactive), in sibling order or sorted as sorting says (Custom: sibling order).</summary>
    public List<Transform> GetChildList()
    {
        var list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            var t = transform.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
        }
        return NGUIMath.SortChildren(list, (int)sorting);
    }

    public void AddChild(Transform trans) { AddChild(trans, true); }
    public void AddChild(Transform trans, bool sort)
    {
        if (trans == null) return;
        trans.parent = transform;
        ResetPosition(GetChildList());
    }

    /// <summary>Lays the other children out again without this one (it stays a child, as in NGUI).</summary>
    public bool RemoveChild(Transform t)
    {
        var list = GetChildList();
        if (!list.Remove(t)) return false;
        ResetPosition(list);
        return true;
    }

    public virtual void Reposition()
    {
        mReposition = false;
        ResetPosition(GetChildList());
    }

    protected void ResetPosition(List<Transform> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            int along = maxPerLine > 0 ? i % maxPerLine : i;
            int line = maxPerLine > 0 ? i / maxPerLine : 0;
            var t = list[i];
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * along, -cellHeight * line, z)
                : new Vector3(cellWidth * line, -cellHeight * along, z);
        }
    }
}

/// <summary>
/// Lays its children out in a table of columns (0: one row) sized by each child's widget bounds,
/// with padding around every cell, rows going down (or up). Reposition runs at Start, on demand,
/// and in the Update after repositionNow is set.
/// </summary>
public class UITable : UIWidgetContainer
{
    public enum Direction { Down, Up }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

    public int columns;
    public Direction direction = Direction.Down;
    public Sorting sorting = Sorting.None;
    public bool hideInactive = true;
    public Vector2 padding = Vector2.zero;
    [NonSerialized] bool mReposition;

    public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

    protected virtual void Start() { Reposition(); }
    protected virtual void Update() { if (mReposition) Reposition(); }

    public List<Transform> GetChildList()
    {
        var list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            var t = transform.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
        }
        return NGUIMath.SortChildren(list, (int)sorting);
    }

    public virtual void Reposition()
    {
        mReposition = false;
        var list = GetChildList();
        int perRow = columns > 0 ? columns : Math.Max(1, list.Count);
        var bounds = list.Select(t => NGUIMath.CalculateRelativeWidgetBounds(t, t)).ToList();
        var colWidth = new float[perRow];
        var rowHeight = new float[(list.Count + perRow - 1) / perRow];
        for (int i = 0; i < list.Count; i++)
        {
            colWidth[i % perRow] = Math.Max(colWidth[i % perRow], bounds[i].size.x);
            rowHeight[i / perRow] = Math.Max(rowHeight[i / perRow], bounds[i].size.y);
        }
        float x = 0f, y = 0f;
        for (int i = 0; i < list.Count; i++)
        {
            int col = i % perRow, row = i / perRow;
            if (col == 0 && row > 0) { x = 0f; y += rowHeight[row - 1] + padding.y * 2f; }
            var b = bounds[i];
            float top = y + padding.y;
            float py = direction == Direction.Down ? -top - b.max.y : top - b.min.y;
            var t = list[i];
            t.localPosition = new Vector3(x + padding.x - b.min.x, py, t.localPosition.z);
            x += colWidth[col] + padding.x * 2f;
        }
    }
}

/// <summary>A scroll area: its values are kept; dragging moves the content only by UICamera.currentTouch's delta (no momentum).</summary>
[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

    public Movement movement = Movement.Horizontal;
    public Vector2 customMovement = new Vector2(1f, 0f);
    public float momentumAmount = 35f;
    public UIProgressBar horizontalScrollBar;
    public UIProgressBar verticalScrollBar;
    [NonSerialized] public UICenterOnChildBase centerOnChild;
    [NonSerialized] public OnDragNotification onDragFinished;
    [NonSerialized] UIPanel mPanel;
    [NonSerialized] Vector3 mMomentum;
    [NonSerialized] bool mPressed;
    [NonSerialized] bool mDragStarted;
    [NonSerialized] bool mStartSaved;
    [NonSerialized] Vector3 mStartPosition;
    [NonSerialized] Vector2 mStartClipOffset;

    /// <summary>The UIPanel of this object or above; one is added here when there is none.</summary>
    public UIPanel panel
    {
        get
        {
            if (mPanel == null) mPanel = NGUITools.FindInParents<UIPanel>(gameObject) ?? gameObject.AddComponent<UIPanel>();
            return mPanel;
        }
    }
    public Vector3 currentMomentum { get { return mMomentum; } set { mMomentum = value; } }
    public bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.x != 0f); } }
    public bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.y != 0f); } }

    void Awake() { SaveStart(); }

    void SaveStart()
    {
        if (mStartSaved) return;
        mStartSaved = true;
        mStartPosition = transform.localPosition;
        mStartClipOffset = panel.clipOffset;
    }

    /// <summary>Moves the content back to where it was when the scroll view woke, and stops any spring.</summary>
    public void ResetPosition()
    {
        SaveStart();
        var spring = GetComponent<SpringPanel>();
        if (spring != null) spring.enabled = false;
        mMomentum = Vector3.zero;
        transform.localPosition = mStartPosition;
        panel.clipOffset = mStartClipOffset;
    }

    /// <summary>Moves the content by relative and the clip region back by the same amount, so the region stays put.</summary>
    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        var co = panel.clipOffset;
        panel.clipOffset = new Vector2(co.x - relative.x, co.y - relative.y);
    }

    public void Press(bool pressed)
    {
        if (!enabled) return;
        if (pressed)
        {
            mPressed = true;
            mDragStarted = false;
            mMomentum = Vector3.zero;
            var spring = GetComponent<SpringPanel>();
            if (spring != null) spring.enabled = false;
            return;
        }
        mPressed = false;
        if (!mDragStarted) return;
        mDragStarted = false;
        if (onDragFinished != null) onDragFinished();
    }

    public void Drag()
    {
        if (!enabled || !mPressed) return;
        mDragStarted = true;
        var touch = UICamera.currentTouch;
        if (touch == null) return;
        var d = transform.InverseTransformDirection(new Vector3(touch.delta.x, touch.delta.y, 0f));
        if (movement == Movement.Custom) d = new Vector3(d.x * customMovement.x, d.y * customMovement.y, 0f);
        else d = new Vector3(canMoveHorizontally ? d.x : 0f, canMoveVertically ? d.y : 0f, 0f);
        MoveRelative(d);
    }
}

/// <summary>Springs a panel's transform to target over frames (unscaled time), shifting its clip region back so it stays put, then runs onFinished.</summary>
public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    [NonSerialized] public OnFinished onFinished;

    void Update()
    {
        var before = transform.localPosition;
        float t = 1f - Mathf.Exp(-strength * Mathf.Min(RealTime.deltaTime, 1f));
        var after = Vector3.Lerp(before, target, t);
        bool done = (after - target).sqrMagnitude < 0.01f;
        if (done) after = target;
        var scroll = GetComponent<UIScrollView>();
        if (scroll != null) scroll.MoveRelative(after - before);
        else
        {
            transform.localPosition = after;
            var panel = GetComponent<UIPanel>();
            if (panel != null) panel.clipOffset -= new Vector2(after.x - before.x, after.y - before.y);
        }
        if (!done) return;
        enabled = false;
        if (onFinished != null) onFinished();
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        var sp = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }

    /// <summary>The project's five-argument form; src passes false for both flags, whose meaning it does not show. They are ignored.</summary>
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength, bool flag1, bool flag2) { return Begin(go, pos, strength); }
}

/// <summary>Present so that it can be looked up; wrapping content is not simulated.</summary>
public class UIWrapContent : MonoBehaviour { }

/// <summary>
/// The part of NGUI's UICenterOnChild that the project's centring classes build on: it finds the
/// scroll view above, recenters when a drag ends, and springs the panel so a child sits at the
/// panel's centre.
/// </summary>
public class UICenterOnChildBase : MonoBehaviour
{
    public float springStrength = 8f;
    public float nextPageThreshold;
    [NonSerialized] protected UIScrollView mScrollView;
    [NonSerialized] protected GameObject mCenteredObject;
    [NonSerialized] protected int closestIndex;

    public GameObject centeredObject { get { return mCenteredObject; } }

    public virtual void Start() { Recenter(); }
    public virtual void OnEnable()
    {
        if (mScrollView == null) return;
        mScrollView.centerOnChild = this;
        Recenter();
    }

    protected virtual void OnDragFinished() { if (enabled) Recenter(); }

    /// <summary>Centres on the active child nearest the panel's centre.</summary>
    public virtual void Recenter()
    {
        if (mScrollView == null)
        {
            mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
            if (mScrollView == null) { enabled = false; return; }
            mScrollView.centerOnChild = this;
            mScrollView.onDragFinished += OnDragFinished;
        }
        var corners = mScrollView.panel.worldCorners;
        var center = (corners[2] + corners[0]) * 0.5f;
        Transform closest = null;
        float best = float.MaxValue;
        for (int i = 0; i < transform.childCount; i++)
        {
            var t = transform.GetChild(i);
            if (!t.gameObject.activeInHierarchy) continue;
            float d = (t.position - center).sqrMagnitude;
            if (d < best) { best = d; closest = t; closestIndex = i; }
        }
        CenterOn(closest, center);
    }

    public void CenterOn(Transform target)
    {
        if (mScrollView == null || mScrollView.panel == null) return;
        var corners = mScrollView.panel.worldCorners;
        CenterOn(target, (corners[2] + corners[0]) * 0.5f);
    }

    /// <summary>Springs the panel so that target's position comes to panelCenter (a world point), along the axes the scroll view moves on.</summary>
    protected void CenterOn(Transform target, Vector3 panelCenter)
    {
        if (target == null || mScrollView == null || mScrollView.panel == null) { mCenteredObject = null; return; }
        var panelTrans = mScrollView.panel.cachedTransform;
        mCenteredObject = target.gameObject;
        var offset = panelTrans.InverseTransformPoint(target.position) - panelTrans.InverseTransformPoint(panelCenter);
        if (!mScrollView.canMoveHorizontally) offset.x = 0f;
        if (!mScrollView.canMoveVertically) offset.y = 0f;
        offset.z = 0f;
        SpringPanel.Begin(mScrollView.panel.cachedGameObject, panelTrans.localPosition - offset, springStrength);
    }
}

/// <summary>The part of NGUI's UIDragScrollView that the project's UIDragScrollView builds on: it finds the scroll view above and passes presses and drags to it.</summary>
public class UIDragScrollViewBase : MonoBehaviour
{
    public UIScrollView scrollView;
    [NonSerialized] protected Transform mTrans;
    [NonSerialized] protected UIScrollView mScroll;
    [NonSerialized] protected bool mAutoFind;
    [NonSerialized] protected bool mStarted;

    protected virtual void OnEnable()
    {
        mTrans = transform;
        if (mStarted && (mAutoFind || mScroll == null)) FindScrollView();
    }

    public virtual void Start()
    {
        mStarted = true;
        FindScrollView();
    }

    /// <summary>Takes the scroll view above unless one was set by hand.</summary>
    protected void FindScrollView()
    {
        if (mTrans == null) mTrans = transform;
        var found = NGUITools.FindInParents<UIScrollView>(mTrans);
        if (scrollView == null || (mAutoFind && found != scrollView)) { scrollView = found; mAutoFind = true; }
        else if (scrollView == found) mAutoFind = true;
        mScroll = scrollView;
    }

    public virtual void OnPress(bool pressed)
    {
        if (scrollView != null && enabled && NGUITools.GetActive(gameObject)) scrollView.Press(pressed);
    }

    public virtual void OnDrag(Vector2 delta)
    {
        if (scrollView != null && NGUITools.GetActive(this)) scrollView.Drag();
    }
}

namespace UIExtensions
{
    public static class UIHelpers
    {
        /// <summary>The widget's rectangle in relativeTo's space, grown to hold the widgets below it unless ignoreChildren (skipping inactive ones when ignoreDeactive).</summary>
        public static Bounds GetWholeBounds(UIWidget widget, Transform relativeTo, bool ignoreChildren, bool ignoreDeactive)
        {
            var b = widget.CalculateBounds(relativeTo);
            if (ignoreChildren) return b;
            foreach (var w in widget.GetComponentsInChildren<UIWidget>(true))
            {
                if (w == widget || (ignoreDeactive && !ActiveUpTo(w.transform, widget.transform))) continue;
                var wb = w.CalculateBounds(relativeTo);
                b.Encapsulate(wb);
            }
            return b;
        }

        static bool ActiveUpTo(Transform t, Transform top)
        {
            for (; t != null && t != top; t = t.parent) if (!t.gameObject.activeSelf) return false;
            return true;
        }
    }
}
