// Stand-in for UnityEngine.GUISkin (Unity engine, not available here): a set of named styles that the host fills; GetStyle finds a built-in or custom style by name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	[Serializable]
	public class GUISkin : ScriptableObject
	{
		static GUIStyle errorStyle;
		// Unity returns this style for a name that the skin lacks.
		internal static GUIStyle error { get { return errorStyle ?? (errorStyle = new GUIStyle { name = "StyleNotFound" }); } }

		[NonSerialized] readonly HashSet<string> warned = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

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

		// Stand-in only: a skin asset as Resources reads it (a .guiskin file in JSON): "name", the built-in styles by their
		// property name ("window", "button", …) and "customStyles", each style with GUIStyle's property names
		// (numbers, strings, booleans; a RectOffset as [left, right, top, bottom]).
		internal static GUISkin FromJson(string text)
		{
			var skin = new GUISkin();
			using (JsonDocument document = JsonDocument.Parse(text))
				foreach (JsonProperty p in document.RootElement.EnumerateObject())
				{
					if (p.Name == "name") skin.name = p.Value.GetString();
					else if (p.Name == "customStyles") skin.customStyles = p.Value.EnumerateArray().Select(e => StyleFromJson(e, new GUIStyle())).ToArray();
					else
					{
						var property = typeof(GUISkin).GetProperty(p.Name);
						property.SetValue(skin, StyleFromJson(p.Value, new GUIStyle { name = ((GUIStyle)property.GetValue(skin)).name }));
					}
				}
			return skin;
		}

		static GUIStyle StyleFromJson(JsonElement element, GUIStyle style)
		{
			foreach (JsonProperty p in element.EnumerateObject())
			{
				var property = typeof(GUIStyle).GetProperty(p.Name);
				if (property.PropertyType == typeof(RectOffset))
				{
					int[] v = p.Value.EnumerateArray().Select(x => x.GetInt32()).ToArray();
					property.SetValue(style, new RectOffset(v[0], v[1], v[2], v[3]));
				}
				else if (property.PropertyType == typeof(string)) property.SetValue(style, p.Value.GetString());
				else if (property.PropertyType == typeof(bool)) property.SetValue(style, p.Value.GetBoolean());
				else property.SetValue(style, Convert.ChangeType(p.Value.GetDouble(), property.PropertyType));
			}
			return style;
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
