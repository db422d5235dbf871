/*
 * Holds UI event callbacks that write to the Unity console, one of them naming the selected object
 * of a base event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Listener : MonoBehaviour
{
    /// <summary>
    /// DropEventMethod matches this delegate's signature.
    /// </summary>
    public delegate void EventDelegate(BaseEventData baseEvent);

    public void DropEventMethod(BaseEventData baseEvent)
    {
        // selectedObject may be null when nothing is selected.
        if (baseEvent.selectedObject != null)
            Debug.Log(baseEvent.selectedObject.name + " triggered an event!");
    }


    public void method1(UnityEngine.Events.UnityAction myType)
    {
        Debug.Log("Hello !");
    }
}
