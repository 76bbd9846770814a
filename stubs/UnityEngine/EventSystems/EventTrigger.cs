// Stand-in for UnityEngine.EventSystems.EventTrigger, EventTriggerType, BaseEventData and PointerEventData (Unity engine, not available here): the entries of an event are called when the event system raises it (OnBeginDrag, OnEndDrag); no event data is made.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public enum EventTriggerType { BeginDrag, EndDrag }

	public class BaseEventData { }

	public class PointerEventData : BaseEventData { }

	public class EventTrigger : MonoBehaviour
	{
		[Serializable]
		public class TriggerEvent : UnityEvent<BaseEventData> { }

		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers = new List<Entry>();

		public virtual void OnBeginDrag(PointerEventData eventData) { Execute(EventTriggerType.BeginDrag, eventData); }
		public virtual void OnEndDrag(PointerEventData eventData) { Execute(EventTriggerType.EndDrag, eventData); }

		void Execute(EventTriggerType id, BaseEventData eventData)
		{
			foreach (Entry entry in triggers)
				if (entry.eventID == id)
					entry.callback.Invoke(eventData);
		}
	}
}
