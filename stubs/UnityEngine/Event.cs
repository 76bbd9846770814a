// Stand-in for UnityEngine.Event and EventType (Unity engine, not available here): the event of the current OnGUI pass; a host or a test queues input events.
using System.Collections.Generic;

namespace UnityEngine
{
	// Unity's numbers for the values that the code uses.
	public enum EventType { MouseDown = 0, MouseUp = 1, KeyDown = 4, Repaint = 7, Layout = 8, Used = 12 }

	public class Event
	{
		static readonly List<Event> queued = new List<Event>();

		// Set by the frame loop during each OnGUI pass (see GUI.BeginPass); null outside OnGUI, as in Unity.
		public static Event current { get; internal set; }

		public EventType type { get; set; }
		// GUI coordinates: origin at the top left of the screen, y down.
		public Vector2 mousePosition { get; set; }
		public int button { get; set; }
		public int clickCount { get; set; }
		public KeyCode keyCode { get; set; }
		public bool control { get; set; }

		public void Use() { type = EventType.Used; }

		// Stand-in only: the next frame runs one OnGUI pass with this event as Event.current (before its Repaint pass), in queue order.
		public static void Queue(Event e) { queued.Add(e); }

		internal static Event[] TakeQueued()
		{
			Event[] list = queued.ToArray();
			queued.Clear();
			return list;
		}
	}
}
