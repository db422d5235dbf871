/*
 * Marks a drop container. Start sets reparentTarget to this object's own transform when it is left
 * empty.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Drag and Drop Container")]
public class UIDragDropContainer : MonoBehaviour
{
	public Transform reparentTarget;

	protected virtual void Start()
	{
		if (reparentTarget == null)
		{
			reparentTarget = base.transform;
		}
	}
}
