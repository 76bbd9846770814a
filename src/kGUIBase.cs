using System;
using UnityEngine;

/**
* kGUIBase: the base of the small IMGUI widgets (bars, popup menus, thumbnail). A widget is drawn while it is enabled:
* Show() enables it and fades it in; after its uptime (if it has one) it fades out but stays enabled;
* Hide() fades it out and disables it, HideImmediate() disables it at once.
*/
[Serializable]
public class kGUIBase : kAsset
{
	public float fadingSpeed = 10f;
	public float uptime = 0;

	protected float guiAlpha;
	protected bool guiHiding;
	protected float guiShowTime;


	// Update: the fading
	public override void Update()
	{
		bool faded = guiHiding || (uptime > 0 && Time.time - guiShowTime > uptime);
		guiAlpha = Mathf.Lerp(guiAlpha, faded ? 0 : 1, Time.deltaTime * fadingSpeed);
		if (guiHiding && guiAlpha < 0.02f)
			HideImmediate();
	}


	public virtual void Show()
	{
		guiHiding = false;
		guiShowTime = Time.time;
		SetEnabled(true);
	}

	public virtual void Hide()
	{
		if (enabled)
			guiHiding = true;
	}

	public virtual void HideImmediate()
	{
		guiHiding = false;
		guiAlpha = 0;
		SetEnabled(false);
	}

	public virtual bool IsVisible()
	{
		return enabled;
	}


	// IsMouseOver / IsTouchOver: the pointer is over the widget's screen rect (GUI coordinates)
	public virtual Rect GetRect()
	{
		return kConstants.NULLRECT;
	}

	public virtual bool IsMouseOver()
	{
		return enabled && GetRect().Contains(kUtils.ReverseY(Input.mousePosition));
	}

	public virtual bool IsTouchOver()
	{
		if (enabled)
			foreach (Touch touch in Input.touches)
				if (GetRect().Contains(kUtils.ReverseY(touch.position)))
					return true;

		return false;
	}
}
