using UnityEngine;

/**
* kPage: a side page of the GUI. It covers a strip of the screen as wide as its rect.
*/
[System.Serializable]
public class kPage : kAsset
{
	public Rect pageRect;


	// GetVisibleWidth: the width of the screen strip that the page covers
	public virtual float GetVisibleWidth()
	{
		return pageRect.width;
	}
}
