/*
 * Forwards press and drag events on this object to its scroll view. When one object carries
 * several of these components, each press locks onto the axis of its first drag delta, and any
 * scroll view that moves on the other axis is disabled until release.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Drag Scroll View") ]
public class UIDragScrollView : UIDragScrollViewBase
{
    private bool isVerticalDraging;
    private bool isTwisted;
    private bool isFirstDragging = true;
    public override void Start()
    {
        mStarted = true;
        FindScrollView();
        // Axis locking applies only when this game object holds two or more of these components.
        isTwisted = GetComponents<UIDragScrollView>().Length > 1;
    }

    public override void OnPress(bool pressed)
    {
        // Only automatically find the scroll view if allowed to
        if (mAutoFind && mScroll != scrollView)
        {
            mScroll = scrollView;
            mAutoFind = false;
        }

        // If the scroll view is valid and the object is active
        if (scrollView && enabled && NGUITools.GetActive(gameObject))
        {
            scrollView.Press(pressed);

            if (!pressed && mAutoFind)
            {
                scrollView = NGUITools.FindInParents<UIScrollView>(mTrans);
                mScroll = scrollView;
            }
        }

        // On release, reset the axis choice for the next press and re-enable any scroll view that
        // a locked drag switched off.
        if (!pressed)
        {
            isFirstDragging = true;
            if (scrollView) scrollView.enabled = true;
        }
    }

    public override void OnDrag(Vector2 delta)
    {
        if (scrollView && NGUITools.GetActive(this))
        {
            // Unrestricted or custom movement, or a single component, skips the axis lock and just
            // forwards the drag.
            if (scrollView.movement != UIScrollView.Movement.Unrestricted && scrollView.movement != UIScrollView.Movement.Custom && isTwisted)
            {
                if (isFirstDragging)
                {
                    isFirstDragging = false;
                    // Ties go to vertical: a first delta of (3, 3) or (0, 0) locks vertical, while
                    // (5, 2) locks horizontal.
                    if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
                    {
                        isVerticalDraging = false;
                    }
                    else
                    {
                        isVerticalDraging = true;
                    }
                }

                // A scroll view that does not move on the locked axis is disabled for the rest of
                // the press; one that does is enabled.
                if (isVerticalDraging)
                {
                    if (scrollView.movement != UIScrollView.Movement.Vertical)
                    {
                        scrollView.enabled = false;
                    }
                    else
                    {
                        scrollView.enabled = true;
                    }
                }
                else
                {
                    if (scrollView.movement != UIScrollView.Movement.Horizontal)
                    {
                        scrollView.enabled = false;
                    }
                    else
                    {
                        scrollView.enabled = true;
                    }
                }

                scrollView.Drag();
            }
            else
            {
                scrollView.Drag();
            }

        }
    }
}
