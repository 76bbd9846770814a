using System;
using UnityEngine;

/**
* kZoomBar: shows the camera's zoom on the screen-edge strips of kZoom (k.zoomBar) for a while after it changed:
* a thumb (thumbRelativeHeight of the strip) at the current value and a mark at the desired value.
*/
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/ZoomBar")]
public class kZoomBar : kGUIBase
{
	public float thumbRelativeHeight = 0.2f;

	// value / desiredValue: 0 = top of the strip, 1 = bottom
	[HideInInspector] public float value;
	[HideInInspector] public float desiredValue;


	public kZoomBar()
	{
		uptime = 1.5f;
	}


	public override void Initialize()
	{
		EndInitialization();
	}


	public virtual void SetValue(float _value)
	{
		value = Mathf.Clamp01(_value);
	}

	public virtual void SetDesiredValue(float _desiredValue)
	{
		desiredValue = Mathf.Clamp01(_desiredValue);
	}


	public override void OnGUI()
	{
		if (initialized && kGlobals.zoomVisible && guiAlpha > 0.02f && k.skinManager.GetCurrentGUISkin())
		{
			GUI.skin = k.skinManager.GetCurrentGUISkin();
			Color color = GUI.color;
			color.a = guiAlpha;
			GUI.color = color;
			GUIStyle style = GUI.skin.GetStyle("Zoom Bar");
			DrawBar(kUtils.ReverseY(k.zoom.GetLeftRect()), style);
			DrawBar(kUtils.ReverseY(k.zoom.GetRightRect()), style);
			color.a = 1;
			GUI.color = color;
		}
	}

	protected virtual void DrawBar(Rect _strip, GUIStyle _style)
	{
		float thumbHeight = _strip.height * thumbRelativeHeight;
		float trackSize = _strip.height - thumbHeight;
		GUI.Box(new Rect(_strip.x, _strip.y + trackSize * desiredValue, _strip.width, thumbHeight), string.Empty, _style);
		GUI.Box(new Rect(_strip.x, _strip.y + trackSize * value, _strip.width, thumbHeight), string.Empty, _style);
	}
}
