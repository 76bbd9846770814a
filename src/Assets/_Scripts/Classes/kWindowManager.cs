using System;
using Boo.Lang.Runtime;
using UnityEngine;

/**
* kWindowManager: the window manager behind k.windowManager. It keeps the GUI windows of the scene and tells
* whether the pointer is over one that is shown.
*/
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/WindowManager")]
public class kWindowManager : kAsset
{
	private kCustomWindow[] windows = new kCustomWindow[0];


	public virtual void AddWindow(kCustomWindow _window)
	{
		windows = (kCustomWindow[])RuntimeServices.AddArrays(typeof(kCustomWindow), windows, new kCustomWindow[] { _window });
	}


	// GetActiveWindows: the windows that are shown
	public virtual kCustomWindow[] GetActiveWindows()
	{
		kCustomWindow[] active = new kCustomWindow[0];
		foreach (kCustomWindow window in windows)
			if (window && window.enabled)
				active = (kCustomWindow[])RuntimeServices.AddArrays(typeof(kCustomWindow), active, new kCustomWindow[] { window });

		return active;
	}


	public virtual bool IsMouseOverAnyWindow()
	{
		foreach (kCustomWindow window in GetActiveWindows())
			if (window.IsMouseOver())
				return true;

		return false;
	}

	public virtual bool IsTouchOverAnyWindow()
	{
		foreach (kCustomWindow window in GetActiveWindows())
			if (window.IsTouchOver())
				return true;

		return false;
	}
}
