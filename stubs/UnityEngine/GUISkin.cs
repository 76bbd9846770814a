// Stand-in for UnityEngine.GUISkin (Unity engine, not available here): a set of named styles that the host fills; GetStyle finds a built-in or custom style by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public class GUISkin : ScriptableObject
	{
		static GUIStyle errorStyle;
		// Unity returns this style for a name that the skin lacks.
		internal static GUIStyle error { get { return errorStyle ?? (errorStyle = new GUIStyle { name = "StyleNotFound" }); } }

		[NonSerialized] readonly HashSet<string> warned = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		public Font font { get; set; }
		public GUIStyle box { get; set; } = new GUIStyle { name = "box" };
		public GUIStyle button { get; set; } = new GUIStyle { name = "button" };
		public GUIStyle toggle { get; set; } = new GUIStyle { name = "toggle" };
		public GUIStyle label { get; set; } = new GUIStyle { name = "label" };
		public GUIStyle textField { get; set; } = new GUIStyle { name = "textfield" };
		public GUIStyle window { get; set; } = new GUIStyle { name = "window" };
		public GUIStyle scrollView { get; set; } = new GUIStyle { name = "scrollview" };
		public GUIStyle verticalScrollbar { get; set; } = new GUIStyle { name = "verticalscrollbar" };
		public GUIStyle verticalScrollbarThumb { get; set; } = new GUIStyle { name = "verticalscrollbarthumb" };
		public GUIStyle[] customStyles { get; set; } = new GUIStyle[0];

		// The built-in style or custom style with this name, ignoring case as Unity does; null when there is none.
		public GUIStyle FindStyle(string styleName)
		{
			foreach (GUIStyle s in new[] { box, button, toggle, label, textField, window, scrollView, verticalScrollbar, verticalScrollbarThumb })
				if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
			if (customStyles != null)
				foreach (GUIStyle s in customStyles)
					if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
			return null;
		}

		// As FindStyle; a missing name gives Unity's shared error style and a warning (once per name and skin).
		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle found = FindStyle(styleName);
			if (found != null) return found;
			if (warned.Add(styleName ?? "")) Debug.LogWarning("Unable to find style '" + styleName + "' in skin '" + name + "'");
			return error;
		}
	}
}
