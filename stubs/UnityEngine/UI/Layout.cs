// Stand-in for UnityEngine.UI.LayoutElement and the horizontal/vertical layout groups (Unity engine, not available here): they keep their settings; no layout is computed.
namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class LayoutElement : MonoBehaviour
	{
		public virtual float minWidth { get; set; } = -1f;
		public virtual float preferredWidth { get; set; } = -1f;
	}

	[RequireComponent(typeof(RectTransform))]
	public abstract class HorizontalOrVerticalLayoutGroup : MonoBehaviour
	{
		public float spacing { get; set; }
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
}
