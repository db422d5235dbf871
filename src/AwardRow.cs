using UnityEngine;

public class AwardRow : MonoBehaviour {


	public UILabel AwardLable;
    
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}


    /// <summary>
    /// Shows the given text on the award label unchanged.
    /// </summary>
    public void SetData(string  data)
    {
        AwardLable.text = data;
    }
}
