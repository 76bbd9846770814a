// Stand-in for UnityEngine.TextMesh and Font (Unity engine, not available here): they keep what is set; no text is laid out.
namespace UnityEngine
{
	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Font font { get; set; }
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
		public TextAnchor anchor { get; set; }
		public TextAlignment alignment { get; set; }
		public float characterSize { get; set; } = 1f;
		public float lineSpacing { get; set; } = 1f;
		public Color color { get; set; } = Color.white;
	}

	public class Font : Object
	{
		public Material material { get; set; }
	}
}
