// Stand-in for UnityEngine.Sprite (Unity engine, not available here): a texture to show; nothing is drawn.
namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		Sprite() { }

		public Texture2D texture { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, name = "" }; }
	}
}
