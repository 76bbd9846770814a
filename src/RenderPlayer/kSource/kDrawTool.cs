using System;
using UnityEngine;

/**
* kDrawTool: the drawing overlay (k.drawTool). The player shows it with each load; its draw mode comes on when the user
* draws. While the draw mode is on, a drag draws instead of changing the scene (the contrast strips keep their value).
*/
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/DrawTool")]
public class kDrawTool : kAsset
{
	public bool visible = false;
	public bool drawMode = false;
	public int brushColorIndex = 0;
	public int lineWidthIndex = 0;


	public virtual bool GetDrawMode()
	{
		return drawMode;
	}


	// DoSettingDrawMode: the tool is shown or hidden, and its draw mode is switched (_drawMode: the user draws)
	public virtual void DoSettingDrawMode(bool _visible, bool _drawMode)
	{
		visible = _visible;
		drawMode = _drawMode;
	}


	// Close: the tool is hidden and its draw mode ends
	public virtual void Close()
	{
		DoSettingDrawMode(false, false);
	}


	// SetBrushColorByColorIndex: the brush takes the colour of that index of the tool's palette
	public virtual void SetBrushColorByColorIndex(int _index)
	{
		brushColorIndex = _index;
	}


	// SetBrushSizeByLineWidthIndex: the brush takes the line width of that index
	public virtual void SetBrushSizeByLineWidthIndex(int _index)
	{
		lineWidthIndex = _index;
	}
}
