using UnityEngine;

/**
* kControlBar: the control bar at the bottom of the screen (k.controlBar) with the icons of the control buttons.
*/
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/ControlBar")]
public class kControlBar : kGUIBase
{
	public Rect rect;
	public Rect iconsRect;


	// GetVisibleHeight: the height of the screen strip that the bar covers
	public virtual float GetVisibleHeight()
	{
		return rect.height;
	}

	public override Rect GetRect()
	{
		return rect;
	}


	// GetIconsRect: the part of the bar that holds the control button icons
	public virtual Rect GetIconsRect()
	{
		return iconsRect;
	}

	// IsScrollable: the icons do not fit on the bar
	public virtual bool IsScrollable()
	{
		return iconsRect.width > rect.width;
	}

	// GetControlButtonIconStyle: a copy of the skin's style of the control button icons
	public virtual GUIStyle GetControlButtonIconStyle()
	{
		if (!k.skinManager.GetCurrentGUISkin())
			return null;

		return new GUIStyle(k.skinManager.GetCurrentGUISkin().GetStyle("Control Button Icon"));
	}
}
