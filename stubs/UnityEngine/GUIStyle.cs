// Stand-in for UnityEngine.GUIStyle, GUIStyleState, GUIContent, RectOffset, TextAnchor and FontStyle (Unity engine, not available here): plain values that the code sets and reads back; text is measured by a simple rule.
using System;
using System.Globalization;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public enum FontStyle { Normal }

	[Serializable]
	public class RectOffset
	{
		public int left { get; set; }
		public int right { get; set; }
		public int top { get; set; }
		public int bottom { get; set; }
		public int horizontal { get { return left + right; } }
		public int vertical { get { return top + bottom; } }

		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }

		internal RectOffset Copy() { return new RectOffset(left, right, top, bottom); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RectOffset (l:{0} r:{1} t:{2} b:{3})", left, right, top, bottom); }
	}

	[Serializable]
	public class GUIStyleState
	{
		public Texture2D background { get; set; }
		public Color textColor { get; set; } = Color.black;

		internal GUIStyleState Copy() { return new GUIStyleState { background = background, textColor = textColor }; }
	}

	[Serializable]
	public class GUIContent
	{
		public string text { get; set; } = "";
		public Texture image { get; set; }

		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
	}

	[Serializable]
	public class GUIStyle
	{
		// A style whose fontSize is 0 uses its font's size in Unity; the stand-in measures such text at this size.
		internal const int DefaultFontSize = 13;
		static GUIStyle noneStyle;

		public static GUIStyle none { get { return noneStyle ?? (noneStyle = new GUIStyle { name = "none" }); } }

		public string name { get; set; } = "";
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public GUIStyleState hover { get; set; } = new GUIStyleState();
		public GUIStyleState active { get; set; } = new GUIStyleState();
		public GUIStyleState focused { get; set; } = new GUIStyleState();
		public GUIStyleState onNormal { get; set; } = new GUIStyleState();
		public GUIStyleState onHover { get; set; } = new GUIStyleState();
		public GUIStyleState onActive { get; set; } = new GUIStyleState();
		public GUIStyleState onFocused { get; set; } = new GUIStyleState();
		public RectOffset border { get; set; } = new RectOffset();
		public RectOffset margin { get; set; } = new RectOffset();
		public RectOffset padding { get; set; } = new RectOffset();
		public RectOffset overflow { get; set; } = new RectOffset();
		public Font font { get; set; }
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
		public TextAnchor alignment { get; set; }
		public bool wordWrap { get; set; }
		public float fixedWidth { get; set; }
		public float fixedHeight { get; set; }
		public bool stretchWidth { get; set; } = true;
		public bool stretchHeight { get; set; }

		public GUIStyle() { }
		// A copy whose states and offsets are new objects, as in Unity. A null style is copied from GUISkin.error, as Unity does.
		public GUIStyle(GUIStyle other)
		{
			if (other == null)
			{
				Debug.LogError("Copied style is null. Using StyleNotFound instead.");
				other = GUISkin.error;
			}
			name = other.name;
			normal = other.normal.Copy(); hover = other.hover.Copy(); active = other.active.Copy(); focused = other.focused.Copy();
			onNormal = other.onNormal.Copy(); onHover = other.onHover.Copy(); onActive = other.onActive.Copy(); onFocused = other.onFocused.Copy();
			border = other.border.Copy(); margin = other.margin.Copy(); padding = other.padding.Copy(); overflow = other.overflow.Copy();
			font = other.font; fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment; wordWrap = other.wordWrap;
			fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight; stretchWidth = other.stretchWidth; stretchHeight = other.stretchHeight;
		}

		// A style named in the current GUI.skin, as Unity converts a string where a GUIStyle is expected.
		public static implicit operator GUIStyle(string str) { return GUI.skin.GetStyle(str); }

		// The stand-in's text measure (no font is rasterized): each character is fontSize * 0.5 wide, each line fontSize * 1.2 high
		// (fontSize 0 counts as DefaultFontSize); an image adds its width and raises the height to its own; padding is added;
		// a fixedWidth/fixedHeight above 0 replaces the measured value, as in Unity. CalcSize does not wrap.
		public Vector2 CalcSize(GUIContent content)
		{
			string[] lines = Lines(content);
			int longest = 0;
			foreach (string line in lines) longest = Math.Max(longest, line.Length);
			float width = longest * CharWidth, height = lines.Length * LineHeight;
			if (content != null && content.image != null)
			{
				width += content.image.width;
				height = Math.Max(height, content.image.height);
			}
			return new Vector2(fixedWidth > 0f ? fixedWidth : width + padding.horizontal, fixedHeight > 0f ? fixedHeight : height + padding.vertical);
		}

		// The height for the given width: with wordWrap the text wraps at spaces (a longer word is cut) to fit width minus the horizontal padding.
		public float CalcHeight(GUIContent content, float width)
		{
			if (fixedHeight > 0f) return fixedHeight;
			string[] lines = Lines(content);
			int count = lines.Length;
			if (wordWrap)
			{
				int perLine = Math.Max(1, (int)((width - padding.horizontal) / CharWidth));
				count = 0;
				foreach (string line in lines) count += WrappedLines(line, perLine);
			}
			float height = count * LineHeight;
			if (content != null && content.image != null) height = Math.Max(height, content.image.height);
			return height + padding.vertical;
		}

		float Size { get { return fontSize > 0 ? fontSize : DefaultFontSize; } }
		float CharWidth { get { return Size * 0.5f; } }
		float LineHeight { get { return Size * 1.2f; } }

		static string[] Lines(GUIContent content) { return (content?.text ?? "").Replace("\r\n", "\n").Split('\n'); }

		static int WrappedLines(string line, int perLine)
		{
			int lines = 1, used = 0;
			foreach (string word in line.Split(' '))
			{
				int length = word.Length;
				if (used > 0 && used + 1 + length <= perLine) { used += 1 + length; continue; }
				if (used > 0) lines++;
				while (length > perLine) { lines++; length -= perLine; }
				used = length;
			}
			return lines;
		}

		public override string ToString() { return "GUIStyle '" + name + "'"; }
	}
}
