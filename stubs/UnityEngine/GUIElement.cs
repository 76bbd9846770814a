// Stand-in for UnityEngine.GUIElement, GUIText, GUITexture, GUILayer and TextAlignment (Unity engine, not available here): legacy screen-space elements that draw nothing; their screen rects and GUILayer.HitTest are computed.
using System.Linq;

namespace UnityEngine
{
	public enum TextAlignment { Center }

	// Screen rects are in pixels with the origin at the bottom left, as Input.mousePosition.
	public class GUIElement : Behaviour
	{
		public Rect GetScreenRect() { return ScreenRect(); }
		public bool HitTest(Vector3 screenPosition) { return ScreenRect().Contains(screenPosition); }

		internal virtual Rect ScreenRect() { return new Rect(0f, 0f, 0f, 0f); }

		// transform.position x and y are fractions of the screen.
		internal Vector2 ScreenAnchor() { Vector3 p = transform.position; return new Vector2(p.x * Screen.width, p.y * Screen.height); }
	}

	public class GUITexture : GUIElement
	{
		public Texture texture { get; set; }
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset { get; set; }
		public RectOffset border { get; set; } = new RectOffset();

		// The pixel inset moved to the screen point of transform.position (transform.localScale is not added here, unlike Unity).
		internal override Rect ScreenRect()
		{
			Vector2 at = ScreenAnchor();
			Rect inset = pixelInset;
			return new Rect(at.x + inset.x, at.y + inset.y, inset.width, inset.height);
		}
	}

	public class GUIText : GUIElement
	{
		Material materialField;

		public string text { get; set; } = "";
		public Font font { get; set; }
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
		public TextAlignment alignment { get; set; }
		public TextAnchor anchor { get; set; }
		public float lineSpacing { get; set; } = 1f;
		public Vector2 pixelOffset { get; set; }

		// The material set, else the font's, else (as Unity's default font) a white "Font Material" made once.
		public Material material
		{
			get
			{
				if (materialField != null) return materialField;
				if (font != null && font.material != null) return font.material;
				materialField = new Material(Shader.Find("GUI/Text Shader")) { name = "Font Material" };
				materialField.color = Color.white;
				return materialField;
			}
			set { materialField = value; }
		}

		// The text measured as GUIStyle measures it (characters fontSize * 0.5 wide, the first line fontSize * 1.2 high and each
		// further line fontSize * 1.2 * lineSpacing; fontSize 0 counts as GUIStyle's default), placed by anchor at the screen point
		// of transform.position plus pixelOffset.
		internal override Rect ScreenRect()
		{
			float size = fontSize > 0 ? fontSize : GUIStyle.DefaultFontSize;
			string[] lines = (text ?? "").Replace("\r\n", "\n").Split('\n');
			float width = lines.Max(l => l.Length) * size * 0.5f;
			float height = size * 1.2f + (lines.Length - 1) * size * 1.2f * lineSpacing;
			Vector2 at = ScreenAnchor();
			at = new Vector2(at.x + pixelOffset.x, at.y + pixelOffset.y);
			int column = (int)anchor % 3, row = (int)anchor / 3;
			float x = at.x - width * 0.5f * column;
			float y = at.y - height * (1f - 0.5f * row);
			return new Rect(x, y, width, height);
		}
	}

	// On a camera: finds the GUIElement under a screen point.
	public class GUILayer : Behaviour
	{
		// The enabled GUIElement in the scene, on a layer that this camera renders, whose screen rect holds the point;
		// of several, the one nearest the front (highest transform.position.z), as Unity draws them. Null when none.
		public GUIElement HitTest(Vector3 screenPosition)
		{
			Camera cam = GetComponent<Camera>();
			GUIElement best = null;
			foreach (GameObject go in GameObject.sceneObjects.ToArray())
			{
				if (!go.activeInHierarchy || cam != null && (cam.cullingMask & (1 << go.layer)) == 0) continue;
				foreach (GUIElement e in go.GetComponents<GUIElement>())
					if (e.enabled && e.HitTest(screenPosition) && (best == null || e.transform.position.z > best.transform.position.z)) best = e;
			}
			return best;
		}
	}

	public partial class Component
	{
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
	}

	public sealed partial class GameObject
	{
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
	}
}
