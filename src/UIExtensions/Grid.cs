/*
 * Lays out the active UIWidget children of this object in a single row or column, spacing them by
 * their measured bounds plus Spacing. Reposition refreshes the widget list through UpdateWidgets,
 * then places the widgets through RepositionWithoutUpdate. GetWidth and GetHeight sum the same
 * bounds to find the starting edge for the chosen anchor. Layout runs on Start, on enable and
 * again two frames later, every frame while RepoToggle has it switched on, or as an animated move
 * through RepositionSmooth. RepositionSmooth runs its per-widget tweens on a shared CoroutineAgent
 * object created on first use.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;


namespace UIExtensions
{

    public class Grid : MonoBehaviour
    {
        /// <summary>
        /// Both flags are passed straight to UIHelpers.GetWholeBounds, so they only shape how each
        /// child's size is measured.
        /// </summary>
        public bool ignoreChildren;
        public bool ignoreDeactive;
        #region Public variables

        /// <summary>
        /// Horizontal lays widgets out along x; any other value takes the vertical path.
        /// </summary>
        public Type type;

        /// <summary>
        /// Sets where the row or column starts relative to this object's origin. It is ignored when
        /// pivotIsTop is set for a column.
        /// </summary>
        public Anchor anchor;

        /// <summary>
        /// For a column, places the first child at y 0 and stacks the rest downward, keeping each
        /// child's x. It also decides the order in which UpdateWidgets collects children.
        /// </summary>
        public bool pivotIsTop;

        #endregion

        #region Private variables
        /// <summary>
        /// While true, Update lays the widgets out every frame; Start clears it.
        /// </summary>
        private bool repoToggle;
        #endregion

        public bool RepositionOnStart = true;
        public float Spacing = 10f;
        public bool IgnoreTimeScale = true;
        /// <summary>
        /// Rebuilt on every Reposition; RepositionWithoutUpdate relies on it being current.
        /// </summary>
        private List<UIWidget> widgets = new List<UIWidget>();

        #region Override methods
        void Start()
        {
            this.repoToggle = false;
            if (RepositionOnStart)
            {
                this.Reposition();
            }
        }

        void OnEnable()
        {
            Reposition();
            // Besides the immediate pass, repoNextFrame lays the widgets out again two frames
            // later.
            StartCoroutine(repoNextFrame());
        }
        #endregion



        #region Public Methods
        public void Reposition()
        {
            UpdateWidgets();
            RepositionWithoutUpdate();
        }

        /// <summary>
        /// Yielding a float does not wait that many seconds in Unity; it resumes on the next frame
        /// like any other plain value.
        /// </summary>
        public IEnumerator repoWithDelay()
        {
            yield return 2f;
            Reposition();
        }

        public IEnumerator repoNextFrame()
        {
            // The two plain yields delay the layout by two frames.
            yield return false;
            yield return false;
            Reposition();
        }

        /// <summary>
        /// Computes the final positions, puts every widget back where it was, then tweens each one
        /// from its old to its new position over LerpTime seconds. StopAllCoroutines halts only
        /// coroutines started on this Grid, such as repoNextFrame. The tweens run on the shared
        /// CoroutineAgent, so StopAllCoroutines does not stop them.
        /// </summary>
        public void RepositionSmooth(float LerpTime = 0.3f)
        {
            StopAllCoroutines();
            UpdateWidgets();
            Vector3[] preRepoPositions = new Vector3[widgets.Count];
            for (int i = 0; i < widgets.Count; i++)
            {
                preRepoPositions[i] = widgets[i].transform.localPosition;
            }
            RepositionWithoutUpdate();
            for (int i = 0; i < widgets.Count; i++)
            {
                // The target is read here, before the next line resets the position; starting the
                // coroutine runs its first step immediately.
                CoroutineAgent.StartCoroutine(AnimatePos(LerpTime, preRepoPositions[i], widgets[i].transform.localPosition, widgets[i].transform));
                widgets[i].transform.localPosition = preRepoPositions[i];
            }
        }

        private void RepositionWithoutUpdate()
        {

            if (type == Type.Horizontal)
            {
                // Example for Center with two widgets 100 and 50 wide and Spacing 10: width is 160
                // and left starts at -80. The first centre lands at -30 and left moves to 30. The
                // second centre lands at 55, so the row ends flush at 80.
                float width = GetWidth();
                float left = -(width / 2f);
                if (anchor == Anchor.Min)
                {
                    left = 0f;
                }
                else
                    if (anchor == Anchor.Max)
                    {
                        left = -width;
                    }

                for (int i = 0; i < widgets.Count; i++)
                {
                    UIWidget widget = widgets[i];
                    Transform widgetTransform = widget.transform;
                    Bounds widgetBounds = UIHelpers.GetWholeBounds(widget, transform, ignoreChildren, ignoreDeactive);
                    // Adding the half-width puts the widget's centre, not its edge, at the running
                    // position; y and z are reset to 0.
                    widgetTransform.localPosition = new Vector3(left + widgetBounds.extents.x, 0f, 0f);

                    left += widgetBounds.size.x + Spacing;
                }
            }
            else
                if (!pivotIsTop)
                {
                    // The list was filled from the last child to the first and y grows from the
                    // bottom, so the first child ends up highest.
                    float height = GetHeight();
                    float top = -(height / 2f);
                    if (anchor == Anchor.Min)
                    {
                        top = 0f;
                    }
                    else
                        if (anchor == Anchor.Max)
                        {
                            top = -height;
                        }

                    for (int i = 0; i < widgets.Count; i++)
                    {
                        UIWidget widget = widgets[i];
                        Transform widgetTransform = widget.transform;
                        Bounds widgetBounds = UIHelpers.GetWholeBounds(widget, transform, ignoreChildren, ignoreDeactive);
                        widgetTransform.localPosition = new Vector3(0f, top + widgetBounds.extents.y, 0f);

                        top += widgetBounds.size.y + Spacing;
                    }
                }
                else
                {
                    float top = 0;

                    for (int i = 0; i < widgets.Count; i++)
                    {
                        UIWidget widget = widgets[i];
                        Transform widgetTransform = widget.transform;
                        Bounds widgetBounds = UIHelpers.GetWholeBounds(widget, transform, ignoreChildren, ignoreDeactive);
                        // x is kept as it is; anchor and GetHeight are not used on this path.
                        widgetTransform.localPosition = new Vector3(widgetTransform.localPosition.x, top, 0f);

                        top -= widgetBounds.size.y + Spacing;
                    }
                }
        }

        private float GetWidth()
        {
            float width = 0f;
            for (int i = 0; i < widgets.Count; i++)
            {
                Bounds widgetBounds = UIHelpers.GetWholeBounds(widgets[i], transform, ignoreChildren, ignoreDeactive);
                width += widgetBounds.size.x;
            }

            // With no widgets this gives -Spacing, but no layout loop runs in that case.
            width += (widgets.Count - 1) * Spacing;

            return width;
        }

        private float GetHeight()
        {
            float height = 0f;
            for (int i = 0; i < widgets.Count; i++)
            {
                Bounds widgetBounds = UIHelpers.GetWholeBounds(widgets[i], transform, ignoreChildren, ignoreDeactive);
                height += widgetBounds.size.y;
            }

            height += (widgets.Count - 1) * Spacing;

            return height;
        }

        private void UpdateWidgets()
        {
            widgets.Clear();

            int numChildren = this.transform.childCount;

            // Unless pivotIsTop is set, children are collected from last to first. A horizontal
            // row therefore starts with the last child, and a bottom-up column ends with the first
            // child on top.
            if (!pivotIsTop)
            {
                for (int i = numChildren - 1; i >= 0; i--)
                {
                    UIWidget item = this.transform.GetChild(i).GetComponent<UIWidget>();

                    if (item != null)
                    {
                        // A child takes part only if it has an enabled UIWidget on an active
                        // object; other children are neither moved nor counted in the size.
                        if (item.isActiveAndEnabled)
                        {
                            if (item.gameObject.activeInHierarchy)
                            {
                                widgets.Add(item);
                            }
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < numChildren; i++)
                {
                    UIWidget item = this.transform.GetChild(i).GetComponent<UIWidget>();

                    if (item != null)
                    {
                        if (item.isActiveAndEnabled)
                        {
                            if (item.gameObject.activeInHierarchy)
                            {
                                widgets.Add(item);
                            }
                        }
                    }
                }
            }

            // Runs on every UILabel below this object, nested ones included, before the layout
            // step measures bounds.
            UILabel[] DynamicLabels = GetComponentsInChildren<UILabel>();
            foreach (var item in DynamicLabels)
            {
                item.ResizeCollider();
            }
        }
        #endregion

        #region Enums

        public enum Type
        {
            Horizontal,
            Vertical
        }
        public enum Anchor
        {
            Min,
            Center,
            Max
        }
        #endregion
        [ContextMenu("Repo")]
        public void Repo()
        {
            Reposition();
        }

        /// <summary>
        /// Moves targetTransform from a to b by linear interpolation. t advances by frame time
        /// divided by LerpTime, so with LerpTime 0.3 at 60 frames a second the move takes about 18
        /// frames. The loop quits if the transform is destroyed, and the final assignment snaps it
        /// exactly to b.
        /// </summary>
        IEnumerator AnimatePos(float LerpTime, Vector3 a, Vector3 b, Transform targetTransform)
        {
            float t = 0;
            while (t < 1)
            {
                if (targetTransform == null)
                {
                    break;
                }
                targetTransform.localPosition = Vector3.Lerp(a, b, t);
                // Unscaled time keeps the tween moving while Time.timeScale is 0.
                if (IgnoreTimeScale)
                {
                    t += (Time.unscaledDeltaTime / LerpTime);
                }
                else
                {
                    t += (Time.deltaTime / LerpTime);
                }
                yield return null;
            }
            if (targetTransform != null)
            {
                targetTransform.localPosition = b;
            }
        }

        void Update()
        {
            if (repoToggle)
            {
                Repo();
            }
        }

        /// <summary>
        /// Turns on per-frame layout until RetpoToggleOff is called. Calling it before Start has no
        /// lasting effect, because Start clears the flag.
        /// </summary>
        public void RepoToggle()
        {
            repoToggle = true;
        }

        public void RetpoToggleOff()
        {
            repoToggle = false;
        }

        /// <summary>
        /// Returns the children that NGUITools.GetActive reports as active, in hierarchy order;
        /// CenterOnChildsNewGrid indexes into this list.
        /// </summary>
        public List <Transform> GetChildList ()
        {
            var t = transform;
            List <Transform> list = new List<Transform>();
            for (int i = 0; i < t.childCount; i++)
            {
                var child = t.GetChild(i);
                if (child && NGUITools.GetActive(child.gameObject))
                {
                    list.Add(child);
                }
            }
            return list;
        }
        static CoroutineAgent coroutineAgent = null;
        /// <summary>
        /// Unity's overloaded null check treats a destroyed agent as null, so a new CoroutineAgent
        /// object is created after the old one is gone, such as when its scene unloads.
        /// </summary>
        protected static CoroutineAgent CoroutineAgent
        {
            get
            {
                if (coroutineAgent == null)
                {
                    var go = new GameObject("CoroutineAgent");
                    coroutineAgent = go.AddComponent<CoroutineAgent>();
                }
                return coroutineAgent;
            }
        }
    }

}
