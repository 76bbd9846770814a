using System;
using UnityEngine;

/**
* kGUIManager: tells whether the pointer is over one of the GUI widgets (bars, menus) that are shown (k.guiManager).
*/
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/GUIManager")]
public class kGUIManager : kAsset
{
	public virtual bool IsMouseOverAnyGUI()
	{
		foreach (kGUIBase widget in FindObjectsOfType(typeof(kGUIBase)))
			if (widget.IsMouseOver())
				return true;

		return false;
	}

	public virtual bool IsTouchOverAnyGUI()
	{
		foreach (kGUIBase widget in FindObjectsOfType(typeof(kGUIBase)))
			if (widget.IsTouchOver())
				return true;

		return false;
	}
}
