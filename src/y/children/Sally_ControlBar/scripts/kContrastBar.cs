using System;
using UnityEngine;

/**
* kContrastBar: shows the contrast on the screen-edge strips of kContrast (k.contrastBar) for a while after it changed.
*/
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/ContrastBar")]
public class kContrastBar : kGUIBase
{
	// value: the thumb's place on the strip, 0 = top, 1 = bottom
	[HideInInspector] public float value;


	public kContrastBar()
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


	public override void OnGUI()
	{
		if (initialized && kGlobals.contrastVisible && guiAlpha > 0.02f && k.skinManager.GetCurrentGUISkin())
		{
			GUI.skin = k.skinManager.GetCurrentGUISkin();
			Color color = GUI.color;
			color.a = guiAlpha;
			GUI.color = color;
			GUIStyle style = GUI.skin.GetStyle("Contrast Bar");
			DrawThumb(kUtils.ReverseY(k.contrast.GetLeftRect()), style);
			DrawThumb(kUtils.ReverseY(k.contrast.GetRightRect()), style);
			color.a = 1;
			GUI.color = color;
		}
	}

	protected virtual void DrawThumb(Rect _strip, GUIStyle _style)
	{
		GUI.Box(new Rect(_strip.x, _strip.y + (_strip.height - _style.fixedHeight) * value, _strip.width, _style.fixedHeight), string.Empty, _style);
	}
}
