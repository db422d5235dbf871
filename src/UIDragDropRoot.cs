/*
 * Keeps the static root set to the last enabled instance's transform and clears it only if this
 * instance still holds it.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Drag and Drop Root") ]
public class UIDragDropRoot : MonoBehaviour { public static Transform root;
    
    void OnEnable(){ root = transform; }

    void OnDisable() { if (root == transform) root = null; }
}
