// Stand-in for UnityEngine.EventSystems.EventSystem (Unity engine, not available here): keeps its settings; no events are raised.
namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public int pixelDragThreshold { get; set; } = 10;
	}
}
