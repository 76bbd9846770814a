using System;
using UnityEngine;

/**
* kMenuButtonBar: the two menu buttons drawn in the bottom corners of the virtual screen (k.menuButtonBar).
* kMenuButton opens the popup menu when one of them is touched.
*/
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/MenuButtonBar")]
public class kMenuButtonBar : kGUIBase
{
	public override void Initialize()
	{
		guiAlpha = 1;
		EndInitialization();
	}


	public override void OnGUI()
	{
		if (initialized && kGlobals.menuButtonVisible && k.popupMenu.popupMenuEnabled && k.skinManager.GetCurrentGUISkin())
		{
			GUI.skin = k.skinManager.GetCurrentGUISkin();
			Color color = GUI.color;
			color.a = guiAlpha;
			GUI.color = color;
			GUIStyle style = GUI.skin.GetStyle("Menu Button");
			GUI.Box(GetTextureRect(style, false), string.Empty, style);
			GUI.Box(GetTextureRect(style, true), string.Empty, style);
			color.a = 1;
			GUI.color = color;
		}
	}


	// GetRightTextureRect: the right button's rect (GUI coordinates)
	public virtual Rect GetRightTextureRect()
	{
		return GetTextureRect(k.skinManager.GetCurrentGUISkin().GetStyle("Menu Button"), true);
	}

	protected virtual Rect GetTextureRect(GUIStyle _style, bool _right)
	{
		float x = _right ? kScreen.rect.right - _style.fixedWidth - _style.margin.right : kScreen.rect.left + _style.margin.left;
		return new Rect(x, kScreen.rect.bottom - _style.fixedHeight - _style.margin.bottom, _style.fixedWidth, _style.fixedHeight);
	}
}
