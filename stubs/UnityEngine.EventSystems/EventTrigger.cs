// Part of the stand-in for Unity's UI event system (Unity can't be had here): the EventTrigger
// component, whose entries' callbacks the EventSystem calls as the pointer enters or leaves.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType { PointerEnter, PointerExit }

    public partial class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers { get; set; } = new List<Entry>();

        internal void Execute(EventTriggerType id, BaseEventData data)
        {
            foreach (var entry in triggers.ToArray())
                if (entry.eventID == id) entry.callback?.Invoke(data);
        }
    }
}
