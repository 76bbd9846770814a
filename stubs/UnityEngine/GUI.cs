// Stand-in for UnityEngine.GUI and ScaleMode (Unity engine, not available here): draws nothing; a button returns true in the OnGUI pass after the host or a test asked to click its caption, a text field returns what was typed.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill, ScaleToFit }

	// The OnGUI passes of one frame (EngineLoop.Step runs OnGUI once per pass, while BeginPass returns true):
	// 1. one pass per event that Event.Queue queued, with that event as Event.current, in queue order;
	// 2. if GUI.Type was called, a KeyDown pass in which the matching text fields return the typed text;
	// 3. if GUI.Click was called, a MouseUp pass (button 0) in which the buttons and toggles with those captions report the click;
	// 4. a Repaint pass, every frame.
	// No Layout pass is run, as no layout is computed. Outside these passes Event.current is null.
	// At the start of each pass GUI.skin, color, matrix and enabled go back to their defaults, as Unity does for each OnGUI call.
	public partial class GUI
	{
		static readonly HashSet<string> clicksAsked = new HashSet<string>();
		static HashSet<string> clicksNow = new HashSet<string>();
		static readonly List<KeyValuePair<string, string>> typedAsked = new List<KeyValuePair<string, string>>();
		static readonly List<KeyValuePair<string, string>> typedNow = new List<KeyValuePair<string, string>>();
		static Queue<Event> passes;
		static Event clickPass, typePass;
		static GUISkin defaultSkin, currentSkin;
		static string nextControlName, focusedControl = "";

		static GUI() { EngineLoop.onReset += ResetState; }

		public static GUISkin skin
		{
			get { return currentSkin ?? (currentSkin = DefaultSkin); }
			set { currentSkin = value ?? DefaultSkin; }
		}
		static GUISkin DefaultSkin { get { return defaultSkin ?? (defaultSkin = new GUISkin { name = "GameSkin" }); } }
		public static Color color { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static int depth { get; set; }
		// A disabled GUI (enabled false) reports no clicks and takes no typed text.
		public static bool enabled { get; set; } = true;

		// Stand-in only: the next frame's MouseUp pass reports a click on the first button (or toggle) drawn with this caption.
		// A Texture's caption is its name; a GUIContent's is its text (its image's name when it has no text).
		public static void Click(string caption) { clicksAsked.Add(caption); }

		// Stand-in only: the next frame's KeyDown pass makes the first text field that matches key return newText. A field matches
		// when the control name that GUI.SetNextControlName gave it, or else its current text, equals key (so Type("", "abc") fills an empty field).
		public static void Type(string key, string newText) { typedAsked.Add(new KeyValuePair<string, string>(key, newText)); }

		// True once per click asked, in the click pass; the click uses the event, as a Unity button does.
		internal static bool Clicked(string caption)
		{
			if (caption == null || !enabled || !clicksNow.Remove(caption)) return false;
			Event.current?.Use();
			return true;
		}

		internal static string Typed(string text)
		{
			string name = TakeControlName();
			if (!enabled) return text;
			int i = typedNow.FindIndex(p => name != null && p.Key == name);
			if (i < 0) i = typedNow.FindIndex(p => p.Key == (text ?? ""));
			if (i < 0) return text;
			string typed = typedNow[i].Value;
			typedNow.RemoveAt(i);
			return typed;
		}

		internal static string TakeControlName()
		{
			string name = nextControlName;
			nextControlName = null;
			return name;
		}

		internal static bool BeginPass()
		{
			if (passes == null)
			{
				passes = new Queue<Event>();
				foreach (Event e in Event.TakeQueued()) passes.Enqueue(e);
				typePass = typedAsked.Count > 0 ? new Event { type = EventType.KeyDown, mousePosition = MouseInGUI() } : null;
				if (typePass != null) passes.Enqueue(typePass);
				clickPass = clicksAsked.Count > 0 ? new Event { type = EventType.MouseUp, button = 0, clickCount = 1, mousePosition = MouseInGUI() } : null;
				if (clickPass != null) passes.Enqueue(clickPass);
				passes.Enqueue(new Event { type = EventType.Repaint, mousePosition = MouseInGUI() });
			}
			if (passes.Count == 0)
			{
				passes = null;
				return false;
			}
			Event current = passes.Dequeue();
			if (current == typePass) { typedNow.AddRange(typedAsked); typedAsked.Clear(); }
			if (current == clickPass) { clicksNow = new HashSet<string>(clicksAsked); clicksAsked.Clear(); }
			Event.current = current;
			currentSkin = null;
			color = Color.white;
			matrix = Matrix4x4.identity;
			enabled = true;
			nextControlName = null;
			return true;
		}

		internal static void EndPass()
		{
			clicksNow.Clear();
			typedNow.Clear();
			Event.current = null;
		}

		static Vector2 MouseInGUI() { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); }

		static void ResetState()
		{
			clicksAsked.Clear(); clicksNow.Clear(); typedAsked.Clear(); typedNow.Clear();
			Event.TakeQueued();
			passes = null; clickPass = typePass = null;
			Event.current = null;
			defaultSkin = currentSkin = null;
			color = Color.white; matrix = Matrix4x4.identity; depth = 0; enabled = true;
			nextControlName = null; focusedControl = "";
		}

		public static bool Button(Rect position, string text) { return Button(position, text, GUIStyle.none); }
		public static bool Button(Rect position, string text, GUIStyle style) { TakeControlName(); return Clicked(text); }

		// Returns value, flipped when its caption was clicked.
		public static bool Toggle(Rect position, bool value, string text) { TakeControlName(); return Clicked(text) ? !value : value; }

		public static string TextField(Rect position, string text) { return Typed(text); }
		public static string TextField(Rect position, string text, GUIStyle style) { return Typed(text); }

		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Label(Rect position, Texture image) { }
		public static void Box(Rect position, string text) { TakeControlName(); }
		public static void Box(Rect position, string text, GUIStyle style) { TakeControlName(); }
		public static void DrawTexture(Rect position, Texture image) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }

		public static void BeginGroup(Rect position, string text, GUIStyle style) { }
		public static void EndGroup() { }
		// Nothing scrolls here: the position given is returned.
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar) { return scrollPosition; }
		public static void EndScrollView() { }

		// The name goes to the next control drawn (button, toggle, text field or box). FocusControl keeps the name that
		// GetNameOfFocusedControl returns ("" before any); no control is checked.
		public static void SetNextControlName(string name) { nextControlName = name; }
		public static void FocusControl(string name) { focusedControl = name ?? ""; }
		public static string GetNameOfFocusedControl() { return focusedControl; }
	}
}
