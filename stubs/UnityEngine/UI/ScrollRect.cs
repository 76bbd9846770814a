// Stand-in for UnityEngine.UI.ScrollRect (Unity engine, not available here): keeps its content, velocity and normalized positions; nothing scrolls by itself (a drag's moves are onValueChanged.Invoke(normalizedPosition)).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : MonoBehaviour
	{
		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2> { }

		public RectTransform content { get; set; }
		public Vector2 velocity { get; set; }
		/// <summary>
		/// A set normalized position is only stored, unlike Unity, which moves the content to
		/// match.
		/// </summary>
		public float horizontalNormalizedPosition { get; set; }
		public float verticalNormalizedPosition { get; set; }
		public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
	}
}
