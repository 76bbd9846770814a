// Stand-in for UnityEngine.UI.ScrollRect (Unity engine, not available here): keeps its content, velocity and normalized positions; nothing scrolls by itself.
namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : MonoBehaviour
	{
		public RectTransform content { get; set; }
		public Vector2 velocity { get; set; }
		public float horizontalNormalizedPosition { get; set; }
		public float verticalNormalizedPosition { get; set; }
	}
}
