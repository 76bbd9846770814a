using System;
using UnityEngine;

/**
* kVirtualJoystick: the on-screen stick of the first-person camera (k.virtualJoystick). While it is attached to a camera,
* a touch that starts on it moves the stick; the camera gets OnJoystickMoveTurn(move, turn): the stick's up/down walks,
* its left/right turns (-1..1). It sits in a bottom corner of the free screen (kGlobals.joystickAlign).
*/
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Cameras/Virtual Joystick")]
public class kVirtualJoystick : kAsset
{
	public float size = 120;
	public float margin = 20;

	protected kCameraControl attachedCamera;
	protected bool active = true;
	protected bool visible = true;
	protected int fingerId = -1;
	protected Vector2 stick = Vector2.zero;


	public virtual void AttachToCamera(kCameraControl _camera)
	{
		ReleaseStick();
		attachedCamera = _camera;
	}

	public virtual void DetachFromCamera()
	{
		ReleaseStick();
		attachedCamera = null;
	}

	public virtual bool IsAttached()
	{
		return attachedCamera != null;
	}

	public override void SetActive(bool _active)
	{
		active = _active;
		if (!active)
			ReleaseStick();
	}

	public override void SetVisible(bool _visible)
	{
		visible = _visible;
	}

	protected virtual bool IsUsable()
	{
		return attachedCamera != null && active && visible && enabled;
	}


	// GetRect: the stick's area in screen pixels (bottom-left origin, as the input)
	public virtual Rect GetRect()
	{
		float stickSize = size * kGlobals.skinSize;
		float stickMargin = margin * kGlobals.skinSize;
		float x = (kScreen.rect.left + kScreen.rect.right - stickSize) * 0.5f;
		if (kGlobals.joystickAlign == JoystickHorizontalAlign.Left)
			x = kScreen.rect.left + stickMargin;
		else if (kGlobals.joystickAlign == JoystickHorizontalAlign.Right)
			x = kScreen.rect.right - stickMargin - stickSize;

		return new Rect(x, kUtils.ReverseY(kScreen.rect.bottom) + stickMargin, stickSize, stickSize);
	}

	public virtual bool IsMouseOverJoystick()
	{
		return IsUsable() && GetRect().Contains(Input.mousePosition);
	}

	public virtual bool IsTouchOverJoystick()
	{
		if (!IsUsable())
			return false;
		if (fingerId > -1)
			return true;

		foreach (Touch touch in Input.touches)
			if (GetRect().Contains(touch.position))
				return true;

		return false;
	}


	// Update: the stick follows its touch (before the camera reads it in LateUpdate)
	public override void Update()
	{
		if (!IsUsable())
			return;

		Rect rect = GetRect();
		bool held = false;

		foreach (Touch touch in Input.touches)
		{
			if (fingerId == -1 && touch.phase == TouchPhase.Began && rect.Contains(touch.position))
				fingerId = touch.fingerId;

			if (touch.fingerId != fingerId)
				continue;

			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
				break;

			held = true;
			stick = (touch.position - new Vector2(rect.x + rect.width * 0.5f, rect.y + rect.height * 0.5f)) / (rect.width * 0.5f);
			if (stick.magnitude > 1)
				stick = stick / stick.magnitude;
			SendStick();
		}

		if (!held)
			ReleaseStick();
	}

	protected virtual void ReleaseStick()
	{
		if (fingerId == -1)
			return;

		fingerId = -1;
		stick = Vector2.zero;
		SendStick();
	}

	protected virtual void SendStick()
	{
		if (attachedCamera)
			kService.events.SendMsg(attachedCamera.gameObject, "OnJoystickMoveTurn", stick.y, stick.x);
	}


	public override void OnGUI()
	{
		if (!IsUsable())
			return;

		Rect rect = GetRect();
		GUI.Box(new Rect(rect.x, kUtils.ReverseY(rect.y + rect.height), rect.width, rect.height), string.Empty);

		float thumbSize = rect.width * 0.4f;
		Vector2 thumb = new Vector2(rect.x + rect.width * 0.5f, rect.y + rect.height * 0.5f) + stick * (rect.width - thumbSize) * 0.5f;
		GUI.Box(new Rect(thumb.x - thumbSize * 0.5f, kUtils.ReverseY(thumb.y + thumbSize * 0.5f), thumbSize, thumbSize), string.Empty);
	}
}
