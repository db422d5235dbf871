/*
 * Snaps an NGUI scroll view so that the child of this object nearest the panel's center is
 * centered, and highlights the matching page dot. Recenter finds the nearest active child, stores
 * its index in the inherited closestIndex, updates the dots through SelectPageDot and hands that
 * child to CenterOn. Recenter also looks up and wires the parent UIScrollView whenever it runs
 * without one. When a Grid sits on the same object, Recenter searches the grid's child list, and
 * on enable or Referesh the grid is repositioned before the SetDefaultPage coroutine jumps to a
 * configured page one frame later.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace UIExtensions
{
    public class CenterOnChildsNewGrid : UICenterOnChildBase
    {
		/// <summary>
		/// Dots that indicate the current page
		/// </summary>
        public List<UIWidget> PageDots;
        /// <summary>
        /// Index of the child last chosen by Recenter or set by SetDefaultPage; with a Grid it
        /// counts only active children.
        /// </summary>
        public int CurrentSelectedIndex { get { return closestIndex; } }

        /// <summary>
        /// Child index that SetDefaultPage jumps to; any negative value leaves the position alone.
        /// </summary>
        public int defaultPageIndex = -1;
        public bool isHorizontal = true;

        public override void Start ()
        {
            Recenter ();
        }

        /// <summary>
        /// Runs the same steps as OnEnable, so layout and the default page can be reapplied on
        /// demand.
        /// </summary>
        public void Referesh ()
        {
            // If no scroll view is known yet, this step is skipped and the lookup happens in
            // Recenter, which Start calls.
            if (mScrollView)
            {
                mScrollView.centerOnChild = this;
                Recenter ();
            }
            Grid newGrid = GetComponent <Grid> ();
            if (newGrid != null)
            {
                newGrid.Reposition ();
            }
            // The default page is applied a frame later by the coroutine, after the layout pass
            // above.
            StartCoroutine (SetDefaultPage ());
        }

        public override void OnEnable ()
        {
            if (mScrollView)
            {
                mScrollView.centerOnChild = this;
                Recenter ();
            }
            Grid newGrid = GetComponent <Grid> ();
            if (newGrid != null)
            {
                newGrid.Reposition ();
            }
            StartCoroutine (SetDefaultPage ());
        }

        /// <summary>
        /// Waits one frame, then centers on child defaultPageIndex if it is set. With isFast,
        /// springStrength is raised to 10000 only for the CenterOn call and restored straight
        /// after. closestIndex is assigned directly rather than searched, so the dots follow the
        /// requested page. The grid is repositioned whether or not a default page is set, and
        /// nothing happens without a Grid.
        /// </summary>
        public IEnumerator SetDefaultPage (bool isFast = false)
        {
            // Yielding a plain value rather than a Unity yield instruction resumes on the next
            // frame.
            yield return true;
            var grid = GetComponent <Grid> ();
            if (grid != null)
            {
                if (defaultPageIndex > -1)
                {
                    var tmpSpringStrength = springStrength;
                    if (isFast)
                    {
                        springStrength = 10000f;
                    }
                    // GetChild takes a raw child index, so inactive children are counted here.
                    CenterOn (grid.transform.GetChild (defaultPageIndex));
                    springStrength = tmpSpringStrength;
                    closestIndex = defaultPageIndex;
                    SelectPageDot ();
                }
                grid.Reposition ();
            }
        }

        [ContextMenu ("Execute")]
        public override void Recenter ()
        {
            // Sanity checks
            if (mScrollView == null)
            {
                // The lookup only runs while no scroll view is held, so the drag-finished handlers
                // below are added once per lookup, not on every Recenter.
                mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
                if (mScrollView == null)
                {
                    Debug.LogWarning(GetType() +
                                     " requires " + typeof(UIScrollView) +
                                     " on a parent object in order to work", this);
                    // Without a scroll view the component switches itself off and stops here.
                    enabled = false;
                    return;
                }
                if (mScrollView)
                {
                    mScrollView.centerOnChild = this;
                    mScrollView.onDragFinished += OnDragFinished;
                }
                if (mScrollView.horizontalScrollBar != null)
                {
                    mScrollView.horizontalScrollBar.onDragFinished += OnDragFinished;
                }

                if (mScrollView.verticalScrollBar != null)
                {
                    mScrollView.verticalScrollBar.onDragFinished += OnDragFinished;
                }
            }

            if (mScrollView.panel == null) return;

            // Calculate the panel's center in world coordinates
            Transform trans = transform;

            // No children -- nothing to do
            if (trans.childCount == 0) return;

            // Corners 0 and 2 are opposite corners, so their midpoint is the panel center.
            Vector3[] corners = mScrollView.panel.worldCorners;
            Vector3 panelCenter = (corners[2] + corners[0]) * 0.5f;

            // Offset this value by the momentum
            Vector3 pickingPoint = panelCenter;
            // The picking point is shifted by one hundredth of the spring-damped momentum, so a
            // scroll still in motion can pick a different child than a resting one would.
            Vector3 mo = mScrollView.currentMomentum * mScrollView.momentumAmount;
            Vector3 momentum = NGUIMath.SpringDampen(ref mo, 9f, 2f);
            pickingPoint -= momentum * 0.01f;

            // Determine the closest child
            float min = float.MaxValue;
            Transform closest = null;
            // If no child is active, closest stays null and closestIndex stays 0 when
            // SelectPageDot and CenterOn run.
            closestIndex = 0;
            int closestIndexBeforeMove = 0;
            int visibleIndex = 0;
            Grid grid = GetComponent <Grid> ();
            if (grid != null)
            {
                // GetChildList already drops inactive children, so i here is an index among active
                // children only.
                List <Transform> list = grid.GetChildList ();
                int count = list.Count;
                int visibleCount = 0;
                for (int i = 0; i < count; i++)
                {
                    Transform t = list [i];
                    if (!t.gameObject.activeInHierarchy)
                    {
                        continue;
                    }
                    // Calculate the distance between this child and the center 
                    float sqrDist = Vector3.SqrMagnitude(t.position - pickingPoint);

                    // If this child is closer than the previous one, it's now the closest one
                    if (sqrDist < min)
                    {
                        // Strict less-than keeps the earlier child when two children are equally
                        // close.
                        min = sqrDist;
                        closest = t;
                        closestIndex = i;
                        closestIndexBeforeMove = i;
                        visibleIndex = visibleCount;
                    }
                    visibleCount++;
                }
            }
            else
            {
                // Without a Grid, i is the raw child index with inactive children counted, so it
                // can differ from the position among visible children.
                int count = trans.childCount;
                int visibleCount = 0;
                for (int i = 0; i < count; i++)
                {
                    Transform t = trans.GetChild(i);
                    if (!t.gameObject.activeInHierarchy)
                    {
                        continue;
                    }
                    // Calculate the distance between this child and the center 
                    float sqrDist = Vector3.SqrMagnitude(t.position - pickingPoint);

                    // If this child is closer than the previous one, it's now the closest one
                    if (sqrDist < min)
                    {
                        min = sqrDist;
                        closest = t;
                        closestIndex = i;
                        closestIndexBeforeMove = i;
                        visibleIndex = visibleCount;
                    }
                    visibleCount++;
                }
            }
            // Dots are updated from the index just chosen, before centering starts.
            SelectPageDot ();
            // Center the panel on the closest child
            CenterOn (closest, panelCenter);
        }

        /// <summary>
        /// Uses play direction rather than a fixed state, so each dot animates between its two
        /// tween ends. An empty list does nothing.
        /// </summary>
        void SelectPageDot ()
        {
            for (int i = 0; i < PageDots.Count; i++)
            {
                if (i == closestIndex)
                {
                    var tweenerList = PageDots [i].GetComponentsInChildren <UITweener> ();
                    foreach (var tweener in tweenerList)
                    {
                        tweener.PlayForward ();
                    }
                }
                else
                {
                    var tweenerList = PageDots [i].GetComponentsInChildren <UITweener> ();
                    foreach (var tweener in tweenerList)
                    {
                        tweener.PlayReverse ();
                    }
                }
            }
        }
    }
}
