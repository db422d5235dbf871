/*
 * Centres the clicked object when it is clicked. If a parent UICenterOnChild exists and is
 * enabled, it does the centring. Otherwise a clipped parent panel is moved by a spring. A
 * coroutine then waits seven frames and calls Recenter on the parent UICenterOnChild, so its
 * selection and dots match the result.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Center Scroll View on Click")]
public class UICenterOnClick : MonoBehaviour
{
	private UICenterOnChild Grid;

	private void OnClick()
	{
		UICenterOnChild center = NGUITools.FindInParents<UICenterOnChild>(base.gameObject);
		UIPanel panel = NGUITools.FindInParents<UIPanel>(base.gameObject);
		if (center != null)
		{
			if (center.enabled)
			{
				center.CenterOn(base.transform);
			}
		}
		else if (panel != null && panel.clipping != UIDrawCall.Clipping.None)
		{
			UIScrollView scrollView = panel.GetComponent<UIScrollView>();
			// Negating the object's position in panel space gives the panel position that puts the
			// object at the panel's origin. An axis the scroll view cannot move on keeps its
			// current value.
			Vector3 offset = -panel.cachedTransform.InverseTransformPoint(base.transform.position);
			if (!scrollView.canMoveHorizontally)
			{
				offset.x = panel.cachedTransform.localPosition.x;
			}
			if (!scrollView.canMoveVertically)
			{
				offset.y = panel.cachedTransform.localPosition.y;
			}
			SpringPanel.Begin(panel.cachedGameObject, offset, 0.5f, false, false);
		}
		StartCoroutine(Recenter());
	}

	private IEnumerator Recenter()
	{
		Grid = GetComponentInParent<UICenterOnChild>();
		if (Grid == null)
		{
			yield break;
		}
		yield return false;
		yield return false;
		yield return false;
		yield return false;
		yield return false;
		yield return false;
		yield return false;
		Grid.Recenter();
	}
}
