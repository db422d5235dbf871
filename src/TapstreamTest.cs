using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start has an empty body, so attaching this component adds no per-frame or startup work.
/// </summary>
public class TapstreamTest:MonoBehaviour {

    // Start is called before the first frame update
    void Start() {
    }
}
