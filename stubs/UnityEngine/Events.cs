// Stands in for UnityEngine.Events (UnityEvent, UnityAction) and the part of UnityEngine.EventSystems that src names or the Demos scene wires (EventTrigger's drop).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>
    /// Base of the events: the listeners added at run time, in the order they were added (the
    /// listeners that the Inspector persists are not rebuilt). An invoke runs on a copy of the list,
    /// so a listener may add or remove listeners; a listener whose target object was destroyed is
    /// skipped.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        private readonly List<Delegate> calls = new List<Delegate>();

        public void RemoveAllListeners() { calls.Clear(); }

        private protected void AddCall(Delegate call) { calls.Add(call); }

        private protected void RemoveCall(Delegate call) { calls.RemoveAll(c => c.Equals(call)); }

        /// <summary>The listeners to call now, in order.</summary>
        private protected List<T> Live<T>() where T : Delegate
        {
            var live = new List<T>();
            foreach (Delegate call in calls.ToArray())
            {
                if (call.Target is Object target && target == null)
                {
                    continue;
                }
                live.Add((T)call);
            }
            return live;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }
        public void RemoveListener(UnityAction call) { RemoveCall(call); }

        public void Invoke()
        {
            foreach (UnityAction call in Live<UnityAction>())
            {
                call();
            }
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in Live<UnityAction<T0>>())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>Data of an event from uGUI's event system; the start's typed command makes one (Commands).</summary>
    public class BaseEventData
    {
        public GameObject selectedObject { get; set; }
    }

    /// <summary>Calls its entries with an event's data, as the event system's drop reaches it.</summary>
    public class EventTrigger : MonoBehaviour
    {
        [Serializable]
        public class TriggerEvent : Events.UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers { get; set; } = new List<Entry>();

        public virtual void OnDrop(BaseEventData eventData)
        {
            foreach (var entry in triggers) entry.callback.Invoke(eventData);
        }
    }
}
