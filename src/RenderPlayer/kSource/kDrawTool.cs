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


	public virtual bool GetDrawMode()
	{
		return drawMode;
	}
}
