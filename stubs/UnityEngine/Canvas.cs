// Stand-in for UnityEngine.Canvas and CanvasGroup (Unity engine, not available here): plain components that keep what is set; nothing is drawn.
namespace UnityEngine
{
	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		public int sortingOrder { get; set; }
		public Camera worldCamera { get; set; }

		// No layout is computed, so there is nothing to bring up to date.
		public static void ForceUpdateCanvases() { }
	}

	public sealed class CanvasGroup : Behaviour
	{
		float alphaField = 1f;

		public float alpha { get { return alphaField; } set { alphaField = Mathf.Clamp01(value); } }
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}
}
