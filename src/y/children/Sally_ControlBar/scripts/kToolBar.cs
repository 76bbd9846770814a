using UnityEngine;

/**
* kToolBar: the tool bar at the top of the screen (k.toolBar).
*/
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/ToolBar")]
public class kToolBar : kAsset
{
	public Rect rect;


	// GetVisibleHeight: the height of the screen strip that the bar covers
	public virtual float GetVisibleHeight()
	{
		return rect.height;
	}
}
