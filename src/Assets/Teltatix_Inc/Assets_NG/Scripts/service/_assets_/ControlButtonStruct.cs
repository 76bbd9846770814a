/*
 * Plain data of one control-bar button: id, text, toggle flag and its state, visibility, expanded
 * flag and screen rect.
 */
using UnityEngine;

/**
* A button of the control bar.
*/
[System.Serializable]
public class ControlButtonStruct
{
	public string id = string.Empty;
	public string text = string.Empty;
	public bool toggle = false;
	public bool state = false;
	public bool visible = true;
	public bool expanded = false;
	public Rect rect;


	public virtual void SetVisible(bool _visible)
	{
		visible = _visible;
	}
}
