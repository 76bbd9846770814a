using System;
using UnityEngine;

/**
* kDrawTool: the drawing overlay (k.drawTool). While its draw mode is on, a drag draws instead of changing the scene
* (the contrast strips keep their value).
*/
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/DrawTool")]
public class kDrawTool : kAsset
{
	public bool drawMode = false;
	public bool settingsVisible = false;
	public int brushColorIndex = 0;
	public int lineWidthIndex = 0;


	public virtual bool GetDrawMode()
	{
		return drawMode;
	}


	// DoSettingDrawMode: the draw mode is switched (_settingsVisible: with the tool's settings shown)
	public virtual void DoSettingDrawMode(bool _drawMode, bool _settingsVisible)
	{
		drawMode = _drawMode;
		settingsVisible = _settingsVisible;
	}


	// Close: the draw mode and the settings end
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
