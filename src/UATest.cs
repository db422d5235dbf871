/*
 * At Start, wraps the action method in a UnityAction and invokes the serialized CustomEvent with
 * it. Listeners set on the event receive that callback, which logs a message.
 */
using UnityEngine;
using UnityEngine.Events;
 using UnityEngine.Serialization;

[System.Serializable]
public class CustomEvent : UnityEvent<UnityAction>
{
}

internal class componentType
{
}

public class UATest : MonoBehaviour
{
    [SerializeField] private CustomEvent _customEvent;

    void Start()
    {
        var action = new UnityAction(this.action);

        _customEvent.Invoke(action);
    }

    public void action()
    {
        Debug.Log("Ya Gharib");
    }
}
