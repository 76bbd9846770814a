// Stand-in for UnityEngine.UI.CanvasScaler (Unity engine, not available here): keeps its scale factor; nothing is scaled.
namespace UnityEngine.UI
{
	public class CanvasScaler : MonoBehaviour
	{
		public float scaleFactor { get; set; } = 1f;
	}
}
