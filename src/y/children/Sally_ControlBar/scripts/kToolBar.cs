using UnityEngine;

/**
* kToolBar: the tool bar at the top of the screen (k.toolBar): the exit icon and the bundle history.
*/
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/ToolBar")]
public class kToolBar : kGUIBase
{
	public Rect rect;
	public bool exitIconVisible = true;

	[HideInInspector] public int bundleHistoryLength;
	[HideInInspector] public int bundleHistoryIndex;


	// GetVisibleHeight: the height of the screen strip that the bar covers
	public virtual float GetVisibleHeight()
	{
		return rect.height;
	}

	public override Rect GetRect()
	{
		return rect;
	}


	// SetBundleHistory: how many scenes were opened and which of them is shown
	public virtual void SetBundleHistory(int _length, int _index)
	{
		bundleHistoryLength = _length;
		bundleHistoryIndex = _index;
	}

	public virtual void SetExitIconVisible(bool _visible)
	{
		exitIconVisible = _visible;
	}
}
