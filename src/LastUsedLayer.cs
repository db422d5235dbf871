/*
 * Stores a GameObject's layer in an added component, then later writes that layer back and removes
 * the component.
 */
using UnityEngine;

public class LastUsedLayer : MonoBehaviour
{
    [SerializeField]
    public LayerMask lastUsedLayer;
    public static void AddLastUsedLayerComponent(GameObject inputGO){
        LastUsedLayer lastUsedLayerComponent = inputGO.AddComponent<LastUsedLayer>();
        // The mask holds the raw layer index, e.g. 8 rather than 1<<8, so assigning it back to the
        // layer restores 8.
        lastUsedLayerComponent.lastUsedLayer = (LayerMask)inputGO.layer;    
    }
    public static void RemoveLastUsedLayerComponent(GameObject inputGO){
        LastUsedLayer lastUsedLayerComponent = inputGO.GetComponent<LastUsedLayer>();
        inputGO.layer = lastUsedLayerComponent.lastUsedLayer;
        Destroy(lastUsedLayerComponent);
    }

}
