using UnityEngine;

/**
* kControlBar: the control bar at the bottom of the screen (k.controlBar).
*/
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/ControlBar")]
public class kControlBar : kAsset
{
	public Rect rect;


	// GetVisibleHeight: the height of the screen strip that the bar covers
	public virtual float GetVisibleHeight()
	{
		return rect.height;
	}
}
