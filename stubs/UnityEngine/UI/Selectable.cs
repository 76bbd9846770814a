// Stand-in for UnityEngine.UI.Selectable, Button, Toggle and Scrollbar (Unity engine, not available here): plain components; a click is onClick.Invoke().
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Selectable : MonoBehaviour
	{
		// The selected object (Unity keeps it in the EventSystem); selecting another deselects this one.
		internal static Selectable selected;

		static Selectable() { EngineLoop.onReset += () => selected = null; }

		public bool interactable { get; set; } = true;

		public virtual void Select() { selected = this; }
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		ButtonClickedEvent onClickField = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return onClickField; } set { onClickField = value; } }
	}

	public class Toggle : Selectable
	{
		public bool isOn { get; set; }
	}

	public class Scrollbar : Selectable
	{
		float valueField;

		public float value { get { return valueField; } set { valueField = Mathf.Clamp01(value); } }
	}
}
