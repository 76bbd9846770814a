using System;
using UnityEngine;

/**
* kCustomWindow: the base of the GUI windows that the window manager keeps (k.windowManager).
* A window is shown while it is enabled; it fades in when shown and, hidden with fading, fades out before it is disabled.
*/
[Serializable]
public class kCustomWindow : kAsset
{
	public string windowId = string.Empty;
	public float fadingSpeed = 10f;

	[HideInInspector] public Rect windowRect;

	protected float alpha;
	protected bool fadingOut;
	protected bool sendCloseEvent;


	// Awake: a window is hidden until it is shown
	public override void Awake()
	{
		// OnEnable resets alpha to 0 whenever Show enables the window, so each showing fades in
		// from transparent.
		enabled = false;
	}


	// Update: the fading in and out
	public override void Update()
	{
		if (fadingOut)
		{
			// Lerp towards 0 never gets there, hence the 0.02 cut-off; at speed 10 and 60 fps each
			// frame keeps about 5/6 of alpha.
			alpha = Mathf.Lerp(alpha, 0, Time.deltaTime * fadingSpeed);
			if (alpha < 0.02f)
				Hide(false, sendCloseEvent);
		}
		else if (alpha < 1)
		{
			alpha = Mathf.Lerp(alpha, 1, Time.deltaTime * fadingSpeed);
			if (alpha > 0.98f)
				alpha = 1;
		}
	}


	// OnEnable: a window that is shown fades in
	public virtual void OnEnable()
	{
		alpha = 0;
		fadingOut = false;
	}


	public virtual void Show()
	{
		// Show during a fade-out cancels it; OnEnable does not run again on an enabled window, so
		// alpha rises from where it was.
		fadingOut = false;
		enabled = true;
	}


	// Hide: the window fades out, then tells the receivers that it was closed
	public virtual void Hide()
	{
		Hide(true, true);
	}

	// Hide: with fading the window is disabled when it has faded out; with the close event the receivers get OnWindowDialogClosed(windowId)
	public virtual void Hide(bool _fade, bool _sendCloseEvent)
	{
		// A hidden window sends no second close event.
		if (!enabled)
			return;

		if (_fade)
		{
			fadingOut = true;
			// The close-event choice is kept until Update ends the fade.
			sendCloseEvent = _sendCloseEvent;
			return;
		}

		fadingOut = false;
		enabled = false;
		if (_sendCloseEvent)
			k.events.DoWindowDialogClosed(windowId);
	}

	// HideImmediate: the window is gone at once, and no close event is sent
	public virtual void HideImmediate()
	{
		Hide(false, false);
	}


	// IsMouseOver / IsTouchOver: the pointer is over the shown window
	public virtual bool IsMouseOver()
	{
		return enabled && windowRect.Contains(kUtils.ReverseY(Input.mousePosition));
	}

	public virtual bool IsTouchOver()
	{
		if (enabled)
			foreach (Touch touch in Input.touches)
				if (windowRect.Contains(kUtils.ReverseY(touch.position)))
					return true;

		return false;
	}
}
