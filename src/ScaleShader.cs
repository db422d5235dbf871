using UnityEngine;

[ExecuteInEditMode]
public class ScaleShader : MonoBehaviour {

    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Also runs in edit mode. It writes to the shared material, so every renderer using it
        // gets this scale, with w set to 0.
        GetComponent<Renderer>().sharedMaterials[0].SetVector("_Scale", new Vector4(transform.localScale.x, transform.localScale.y, transform.localScale.z, 0));
    }
}
