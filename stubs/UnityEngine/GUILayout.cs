// Stand-in for UnityEngine.GUILayout, GUILayoutOption, GUILayoutUtility and GUIUtility (Unity engine, not available here): a plain layout stacks the controls
// in their groups by their measured size (no stretching); buttons and text fields work as in GUI.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GUILayoutOption
	{
		internal readonly string kind;
		internal readonly float value;
		internal GUILayoutOption(string kind, float value) { this.kind = kind; this.value = value; }
	}

	public static class GUILayout
	{
		public static GUILayoutOption Height(float height) { return new GUILayoutOption("Height", height); }
		public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption("MinWidth", minWidth); }

		sealed class Group { public float x, y, cursor, extent; public bool horizontal, area; public GUILayoutOption[] options; }
		static readonly Stack<Group> groups = new Stack<Group>();
		internal static Rect lastRect;

		internal static void ResetLayout() { groups.Clear(); lastRect = new Rect(0f, 0f, 0f, 0f); }

		static Group Current { get { if (groups.Count == 0) groups.Push(new Group { area = true }); return groups.Peek(); } }

		/// <summary>
		/// Controls sit edge to edge at their measured size; Unity also adds the styles' margins
		/// between them.
		/// </summary>
		static Rect Place(float width, float height, GUILayoutOption[] options)
		{
			foreach (GUILayoutOption o in options ?? new GUILayoutOption[0])
				if (o.kind == "Width") width = o.value;
				else if (o.kind == "Height") height = o.value;
				else if (o.kind == "MinWidth") width = Mathf.Max(width, o.value);
			Group g = Current;
			Rect r = g.horizontal ? new Rect(g.x + g.cursor, g.y, width, height) : new Rect(g.x, g.y + g.cursor, width, height);
			g.cursor += g.horizontal ? width : height;
			g.extent = Mathf.Max(g.extent, g.horizontal ? height : width);
			return lastRect = r;
		}
		static Rect Control(GUIContent content, GUIStyle style, GUILayoutOption[] options)
		{
			Vector2 size = style != null ? style.CalcSize(content) : new Vector2(0f, 0f);
			return Place(size.x, size.y, options);
		}
		static void Begin(bool horizontal, Vector2 offset, GUILayoutOption[] options)
		{
			Group parent = Current;
			float x = parent.x + (parent.horizontal ? parent.cursor : 0f), y = parent.y + (parent.horizontal ? 0f : parent.cursor);
			groups.Push(new Group { x = x - offset.x, y = y - offset.y, horizontal = horizontal, options = options });
		}
		static void End()
		{
			Group g = groups.Pop();
			if (!g.area) Place(g.horizontal ? g.cursor : g.extent, g.horizontal ? g.extent : g.cursor, g.options);
		}

		/// <summary>
		/// Only the rect's position is used; Unity also confines the area's layout to its width and
		/// height.
		/// </summary>
		public static void BeginArea(Rect screenRect) { groups.Push(new Group { x = screenRect.x, y = screenRect.y, area = true }); }
		public static void EndArea() { if (groups.Count > 0) groups.Pop(); }
		public static void BeginHorizontal(params GUILayoutOption[] options) { Begin(true, new Vector2(0f, 0f), options); }
		/// <summary>
		/// The style and text are ignored here; Unity's group draws them as its background and
		/// applies the style's padding.
		/// </summary>
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { Begin(true, new Vector2(0f, 0f), options); }
		public static void BeginHorizontal(string text, GUIStyle style, params GUILayoutOption[] options) { Begin(true, new Vector2(0f, 0f), options); }
		public static void EndHorizontal() { End(); }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { Begin(false, new Vector2(0f, 0f), options); }
		public static void BeginVertical(string text, GUIStyle style, params GUILayoutOption[] options) { Begin(false, new Vector2(0f, 0f), options); }
		public static void EndVertical() { End(); }
		// The content is laid out shifted by the scroll position; the position given is returned.
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { Begin(false, scrollPosition, options); return scrollPosition; }
		public static void EndScrollView() { End(); }
		/// <summary>
		/// Does nothing here; Unity inserts a space that takes up the room left in the group.
		/// </summary>
		public static void FlexibleSpace() { }
		public static void Space(float pixels) { Current.cursor += pixels; }

		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { Control(new GUIContent(text), style, options); GUI.TakeControlName(); return GUI.Clicked(text); }
		public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) { Control(new GUIContent(text), style, options); return GUI.Typed(text); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { Control(new GUIContent(text), style, options); }
		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { Control(new GUIContent(text), style, options); GUI.TakeControlName(); }
		public static void Box(Texture image, GUIStyle style, params GUILayoutOption[] options) { Control(new GUIContent(image), style, options); GUI.TakeControlName(); }
	}

	public static class GUILayoutUtility
	{
		// The rect of the last layout control.
		public static Rect GetLastRect() { return GUILayout.lastRect; }
	}

	/// <summary>
	/// systemCopyBuffer here only keeps the text within this process; Unity's reads and writes the
	/// operating system's clipboard.
	/// </summary>
	public static class GUIUtility
	{
		// The system clipboard: keeps the text last copied.
		public static string systemCopyBuffer { get; set; }

		// As Unity: GUI.matrix = T(pivot) * R(z by angle) * T(-pivot) * GUI.matrix. Groups do not move the pivot here (nothing is clipped).
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Vector3 pivot = pivotPoint;
			GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.Euler(0f, 0f, angle), Vector3.one) * Matrix4x4.TRS(-pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
		}

		// As Unity: GUI.matrix = T(pivot) * S(scale.x, scale.y, 1) * T(-pivot) * GUI.matrix.
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
		{
			Vector3 pivot = pivotPoint;
			GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.identity, new Vector3(scale.x, scale.y, 1f)) * Matrix4x4.TRS(-pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}
}
