// Stand-in for UnityEngine.UI.Graphic, Text, Image and RawImage (Unity engine, not available here): plain components that keep what is set; nothing is drawn.
using System;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : MonoBehaviour
	{
		Color colorField = Color.white;

		public virtual Color color { get { return colorField; } set { colorField = value; } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	// preferredWidth is the longest line's characters * fontSize * 0.5; preferredHeight is lines * fontSize * 1.2 (lines split at '\n'; no wrapping).
	public class Text : Graphic
	{
		string textField = string.Empty;

		public virtual string text { get { return textField; } set { textField = value ?? string.Empty; } }
		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public FontStyle fontStyle { get; set; } = FontStyle.Normal;
		public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;

		public virtual float preferredWidth
		{
			get
			{
				int longest = 0;
				foreach (string line in Lines()) longest = Math.Max(longest, line.Length);
				return longest * fontSize * 0.5f;
			}
		}
		public virtual float preferredHeight { get { return Lines().Length * fontSize * 1.2f; } }

		string[] Lines() { return textField.Length == 0 ? new string[0] : textField.Split('\n'); }
	}

	public class Image : Graphic
	{
		float fillAmountField = 1f;

		public Sprite sprite { get; set; }
		public float fillAmount { get { return fillAmountField; } set { fillAmountField = Mathf.Clamp01(value); } }
	}

	public class RawImage : Graphic
	{
		public Texture texture { get; set; }
	}
}
