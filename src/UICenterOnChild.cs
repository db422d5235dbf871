/*
 * Centres a scroll view on the child nearest the middle of its panel and adds paging. A drag is
 * measured along the scroll axis from the touch's total delta. If it passes nextPageThreshold
 * while the child that is already centred is still the nearest one, the view steps one child back
 * or forward. Children come from an attached UIGrid's child list, or straight from the transform
 * when there is no grid. Recenter, Start, OnEnable, Referesh and SetDefaultPage all write
 * closestIndex. CurrentSelectedIndex exposes that value, and SelectPageDot uses it to play tweens
 * forward on the matching dot and in reverse on the others.
 */
using UnityEngine;

public class UICenterOnChild : UICenterOnChildBase
{
	/// <summary>
	/// Dots are matched to pages by list position, so dot i lights up when closestIndex equals i.
	/// </summary>
	public System.Collections.Generic.List<UIWidget> PageDots;
	/// <summary>
	/// A value of -1 disables the default page. SetDefaultPage acts only on values from 0 up to,
	/// but not including, the grid's child count, and logs an error above that range.
	/// </summary>
	public int defaultPageIndex = -1;
	public bool isHorizontal = true;

	public int CurrentSelectedIndex
	{
		get
		{
			return closestIndex;
		}
	}

	/// <summary>
	/// The threshold is in screen pixels. Horizontally it is an eighth of the width, so 1920 gives
	/// 240. Vertically it is half the height, so 1080 gives 540.
	/// </summary>
	public override void Start()
	{
		if (isHorizontal)
		{
			nextPageThreshold = (float)Screen.width / 8f;
		}
		else
		{
			nextPageThreshold = (float)Screen.height / 2f;
		}
		Recenter();
	}

	/// <summary>
	/// Does the same work as OnEnable, so calling code can redo the layout and return to the
	/// default page on demand.
	/// </summary>
	public void Referesh()
	{
		if (mScrollView)
		{
			mScrollView.centerOnChild = this;
			Recenter();
		}
		UIGrid component = GetComponent<UIGrid>();
		if (component != null)
		{
			component.Reposition();
		}
		StartCoroutine(SetDefaultPage());
	}

	public override void OnEnable()
	{
		if (mScrollView)
		{
			mScrollView.centerOnChild = this;
			Recenter();
		}
		UIGrid component = GetComponent<UIGrid>();
		if (component != null)
		{
			component.Reposition();
		}
		StartCoroutine(SetDefaultPage());
	}

	/// <summary>
	/// The first yield waits one frame, so the grid's child list is read after layout has settled.
	/// When isFast is set, springStrength is raised to 10000 only around the CenterOn call and is
	/// restored afterwards.
	/// </summary>
	public System.Collections.IEnumerator SetDefaultPage(bool isFast = false)
	{
		yield return true;
		UIGrid grid = GetComponent<UIGrid>();
		if (grid != null && defaultPageIndex > -1)
		{
			System.Collections.Generic.List<Transform> childList = grid.GetChildList();
			if (defaultPageIndex < childList.Count)
			{
				float backupspring = springStrength;
				if (isFast)
				{
					springStrength = 10000f;
				}
				CenterOn(childList[defaultPageIndex]);
				springStrength = backupspring;
				// closestIndex is set directly, so CurrentSelectedIndex and the dots show the
				// default page without waiting for a Recenter.
				closestIndex = defaultPageIndex;
				SelectPageDot();
			}
			else
			{
				Debug.LogError("Index is out of range for Default Page");
			}
		}
		if (grid != null)
		{
			grid.Reposition();
		}
	}

	[ContextMenu("Execute")]
	public override void Recenter()
	{
		// The scroll view is looked up and the OnDragFinished handlers are subscribed only while
		// mScrollView is null, so later calls do not add the handlers again. Without a parent
		// scroll view the component disables itself.
		if (mScrollView == null)
		{
			mScrollView = NGUITools.FindInParents<UIScrollView>(base.gameObject);
			if (mScrollView == null)
			{
				Debug.LogWarning(GetType().ToString() + " requires " + typeof(UIScrollView)?.ToString() + " on a parent object in order to work", this);
				base.enabled = false;
				return;
			}
			if (mScrollView)
			{
				mScrollView.centerOnChild = this;
				mScrollView.onDragFinished += OnDragFinished;
			}
			if (!(mScrollView.horizontalScrollBar == null))
			{
				mScrollView.horizontalScrollBar.onDragFinished += OnDragFinished;
			}
			if (!(mScrollView.verticalScrollBar == null))
			{
				mScrollView.verticalScrollBar.onDragFinished += OnDragFinished;
			}
		}
		if (!(mScrollView.panel == null))
		{
			Transform transform = base.transform;
			if (transform.childCount != 0)
			{
				Vector3[] worldCorners = mScrollView.panel.worldCorners;
				// Corners 0 and 2 are opposite corners of the panel, so their midpoint is the
				// panel's centre.
				Vector3 center = (worldCorners[2] + worldCorners[0]) * 0.5f;
				Vector3 momentum = mScrollView.currentMomentum * mScrollView.momentumAmount;
				// SpringDampen estimates how far the remaining momentum will carry. Subtracting a
				// hundredth of that distance moves the picking point, so motion that is still
				// pending affects which child is chosen.
				Vector3 offset = NGUIMath.SpringDampen(ref momentum, 9f, 2f);
				Vector3 pickingPoint = center - offset * 0.01f;
				// Squared distances are enough to rank the children. Because the comparison is
				// strict, a tie keeps the earlier child. Inactive children are skipped but still
				// take up a list position.
				float closestDistance = float.MaxValue;
				Transform closestTransform = null;
				closestIndex = 0;
				int closestChildIndex = 0;
				// closestIndex and closestChildIndex count every child. closestActiveIndex counts
				// active children only, and the paging below steps from it.
				int closestActiveIndex = 0;
				UIGrid component = GetComponent<UIGrid>();
				System.Collections.Generic.List<Transform> list = null;
				if (component != null)
				{
					list = component.GetChildList();
					int i = 0;
					int count = list.Count;
					int activeIndex = 0;
					for (; i < count; i++)
					{
						Transform child = list[i];
						if (!child.gameObject.activeInHierarchy)
						{
							continue;
						}
						float sqrMagnitude = (child.position - pickingPoint).sqrMagnitude;
						if (sqrMagnitude < closestDistance)
						{
							closestDistance = sqrMagnitude;
							closestTransform = child;
							closestIndex = i;
							closestChildIndex = i;
							closestActiveIndex = activeIndex;
						}
						activeIndex++;
					}
				}
				else
				{
					int j = 0;
					int childCount = transform.childCount;
					int activeIndex = 0;
					for (; j < childCount; j++)
					{
						Transform child = transform.GetChild(j);
						if (!child.gameObject.activeInHierarchy)
						{
							continue;
						}
						float sqrMagnitude = (child.position - pickingPoint).sqrMagnitude;
						if (sqrMagnitude < closestDistance)
						{
							closestDistance = sqrMagnitude;
							closestTransform = child;
							closestIndex = j;
							closestChildIndex = j;
							closestActiveIndex = activeIndex;
						}
						activeIndex++;
					}
				}
				// Paging applies only while a touch is active and the already centred child is
				// still the nearest. That is the case where the drag alone did not bring a new
				// child closer.
				if (nextPageThreshold > 0f && UICamera.currentTouch != null && mCenteredObject != null && mCenteredObject.transform == ((list != null) ? list[closestChildIndex] : transform.GetChild(closestChildIndex)))
				{
					Vector3 totalDelta = UICamera.currentTouch.totalDelta;
					// The delta is rotated by this transform, so the x or y component follows the
					// content's own axes. For free movement the magnitude is used, which is never
					// negative, so only the step back can trigger.
					totalDelta = base.transform.rotation * totalDelta;
					float delta = 0f;
					switch (mScrollView.movement)
					{
					case UIScrollView.Movement.Horizontal:
						delta = totalDelta.x;
						break;
					case UIScrollView.Movement.Vertical:
						delta = totalDelta.y;
						break;
					default:
						delta = totalDelta.magnitude;
						break;
					}
					if (Mathf.Abs(delta) > nextPageThreshold)
					{
						// Take a threshold of 240. A delta of 300 steps to the previous child and
						// a delta of -300 steps to the next one. At either end the choice stays on
						// the first or last child, or wraps to the opposite end when a
						// UIWrapContent is present.
						if (delta > nextPageThreshold)
						{
							if (list != null)
							{
								if (closestActiveIndex > 0)
								{
									closestTransform = list[closestActiveIndex - 1];
									closestIndex = closestActiveIndex - 1;
								}
								else if (GetComponent<UIWrapContent>() == null)
								{
									closestTransform = list[0];
								}
								else
								{
									closestTransform = list[list.Count - 1];
									closestIndex = list.Count - 1;
								}
							}
							else if (closestActiveIndex > 0)
							{
								closestTransform = transform.GetChild(closestActiveIndex - 1);
								closestIndex = closestActiveIndex - 1;
							}
							else if (GetComponent<UIWrapContent>() == null)
							{
								closestTransform = transform.GetChild(0);
								closestIndex = 0;
							}
							else
							{
								closestTransform = transform.GetChild(transform.childCount - 1);
								closestIndex = transform.childCount - 1;
							}
						}
						else if (delta < 0f - nextPageThreshold)
						{
							if (list != null)
							{
								if (closestActiveIndex < list.Count - 1)
								{
									closestTransform = list[closestActiveIndex + 1];
									closestIndex = closestActiveIndex + 1;
								}
								else if (GetComponent<UIWrapContent>() == null)
								{
									closestTransform = list[list.Count - 1];
									closestIndex = list.Count - 1;
								}
								else
								{
									closestTransform = list[0];
									closestIndex = 0;
								}
							}
							else if (closestActiveIndex < transform.childCount - 1)
							{
								closestTransform = transform.GetChild(closestActiveIndex + 1);
								closestIndex = closestActiveIndex + 1;
							}
							else if (GetComponent<UIWrapContent>() == null)
							{
								closestTransform = transform.GetChild(transform.childCount - 1);
								closestIndex = transform.childCount - 1;
							}
							else
							{
								closestTransform = transform.GetChild(0);
								closestIndex = 0;
							}
						}
					}
				}
				// The dots are updated from the final closestIndex before centring starts.
				SelectPageDot();
				CenterOn(closestTransform, center);
			}
		}
	}

	/// <summary>
	/// Plays the tweeners under the selected dot forward and all other dots in reverse, so only the
	/// selected dot ends in its forward state.
	/// </summary>
	private void SelectPageDot()
	{
		for (int i = 0; i < PageDots.Count; i++)
		{
			if (i == closestIndex)
			{
				UITweener[] componentsInChildren = PageDots[i].GetComponentsInChildren<UITweener>();
				foreach (UITweener uITweener in componentsInChildren)
				{
					uITweener.PlayForward();
				}
			}
			else
			{
				UITweener[] componentsInChildren2 = PageDots[i].GetComponentsInChildren<UITweener>();
				foreach (UITweener uITweener2 in componentsInChildren2)
				{
					uITweener2.PlayReverse();
				}
			}
		}
	}
}
