/*
 * Sets the texts of a fixed and a changing remaining-time label.
 */
using UnityEngine;

public class ReamainingTimeTextRow : MonoBehaviour {

	public UILabel ReamainingTimeFix;
	public UILabel ReamainingTimeFloat;
	
	public void SetFixedTittles (string _ReamainingTimeFix) {
		ReamainingTimeFix.text = _ReamainingTimeFix;
	}

	public void SetFloatTittles(string _ReamainingTimeFloat)
	{
		ReamainingTimeFloat.text = _ReamainingTimeFloat;
	}


}
