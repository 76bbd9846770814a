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


	// OnGUI: the icons of the visible control buttons side by side at the bottom of the screen; a click on the button of the
	// scene's event popup menu opens or closes that menu, a click on another button selects it
	public override void OnGUI()
	{
		GUIStyle style = kControlButtons.buttons.Length > 0 ? GetControlButtonIconStyle() : null;
		if (style == null)
			return;

		GUI.skin = k.skinManager.GetCurrentGUISkin();
		iconsRect = new Rect(0, Screen.height - style.fixedHeight, 0, style.fixedHeight);
		foreach (ControlButtonStruct button in kControlButtons.buttons)
			if (button.visible)
			{
				button.rect = new Rect(iconsRect.x + iconsRect.width, iconsRect.y, style.fixedWidth, style.fixedHeight);
				iconsRect.width += style.fixedWidth;
				if (GUI.Button(button.rect, button.text, style))
				{
					EventPopupMenu popupMenu = (EventPopupMenu)FindObjectOfType(typeof(EventPopupMenu));
					if (popupMenu && popupMenu.activeButton == button)
						popupMenu.ToggleVisible();
					else
						k.controlButtons.SetCurrentButton(button);
				}
			}
		rect = new Rect(0, iconsRect.y, Screen.width, iconsRect.height);
	}
}
