// Stand-in for UnityEngine.Input (Unity engine, not available here): state that the host or a test sets; *Down is true for one frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { Escape = 27, C = 99 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public TouchPhase phase { get; set; }
	}

	// The device's gyroscope: the host or a test sets its attitude.
	public class Gyroscope
	{
		public bool enabled { get; set; }
		public Quaternion attitude { get; set; } = Quaternion.identity;
	}

	public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }

	public struct LocationInfo
	{
		public float latitude { get; set; }
		public float longitude { get; set; }
	}

	// The device's location service: off unless the host or a test enables it and sets the last location.
	public class LocationService
	{
		public bool isEnabledByUser { get; set; }
		public LocationServiceStatus status { get; private set; }
		public LocationInfo lastData { get; set; }
		/// <summary>
		/// Unity's Start first reports Initializing and reaches Running later, while this stub goes
		/// straight to Running, or to Failed when isEnabledByUser is false.
		/// </summary>
		public void Start() { status = isEnabledByUser ? LocationServiceStatus.Running : LocationServiceStatus.Failed; }
		public void Stop() { status = LocationServiceStatus.Stopped; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		static readonly bool[] mouse = new bool[3];
		static readonly bool[] mouseDown = new bool[3];
		static readonly bool[] mouseUp = new bool[3];
		static readonly HashSet<string> buttons = new HashSet<string>();
		static Touch[] touchList = new Touch[0];

		public static Vector3 mousePosition { get; set; }
		public static Gyroscope gyro { get; private set; } = new Gyroscope();
		public static LocationService location { get; private set; } = new LocationService();
		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static int touchCount { get { return touchList.Length; } }
		public static Touch GetTouch(int index) { return touchList[index]; }

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetMouseButton(int button) { return mouse[button]; }
		public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return mouseUp[button]; }
		public static bool GetButton(string name) { return buttons.Contains(name); }
		public static void ResetInputAxes()
		{
			keys.Clear(); keysDown.Clear(); keysUp.Clear(); buttons.Clear();
			for (int i = 0; i < mouse.Length; i++) mouse[i] = mouseDown[i] = mouseUp[i] = false;
		}

		// Stand-in only: the host or a test sets the input state.
		public static void SetKey(KeyCode key, bool down)
		{
			if (down && keys.Add(key)) keysDown.Add(key);
			if (!down && keys.Remove(key)) keysUp.Add(key);
		}
		public static void SetMouseButton(int button, bool down)
		{
			if (down && !mouse[button]) mouseDown[button] = true;
			if (!down && mouse[button]) mouseUp[button] = true;
			mouse[button] = down;
		}
		public static void SetButton(string name, bool down) { if (down) buttons.Add(name); else buttons.Remove(name); }
		public static void SetTouches(params Touch[] list) { touchList = list ?? new Touch[0]; }

		/// <summary>
		/// Unity clears the one-frame Down and Up flags on its own each frame, but this stub keeps
		/// them set until EndFrame is called.
		/// </summary>
		internal static void EndFrame()
		{
			keysDown.Clear(); keysUp.Clear();
			for (int i = 0; i < mouse.Length; i++) mouseDown[i] = mouseUp[i] = false;
		}

		internal static void ResetState()
		{
			ResetInputAxes();
			touchList = new Touch[0];
			mousePosition = Vector3.zero;
			gyro = new Gyroscope();
		}
	}
}
