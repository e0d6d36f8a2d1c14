// Plain stand-in for the Unity engine (not rebuilt here): calls its entries' callbacks when the
// pointer enters the object.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType
    {
        PointerEnter
    }

    public class EventTrigger : MonoBehaviour, IPointerEnterHandler
    {
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerEnter;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        public void OnPointerEnter(PointerEventData eventData)
        {
            foreach (Entry entry in triggers)
            {
                if (entry.eventID == EventTriggerType.PointerEnter)
                {
                    entry.callback.Invoke(eventData);
                }
            }
        }
    }
}
