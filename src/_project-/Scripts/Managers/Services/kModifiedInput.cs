using System;
using UnityEngine;
using Touch = UnityEngine.Touch;

/**
* kModifiedInput: the base of the components that handle the pointer themselves (strips, corner buttons, hints, cameras).
* It keeps the input as it was before (old) and after (new) its own handling of the frame.
*/
[Serializable]
public class kModifiedInput : kAsset
{
	[HideInInspector] public Vector3 oldMousePosition;
	[HideInInspector] public Touch[] oldTouches = new Touch[0];
	[HideInInspector] public Vector3 newMousePosition;
	[HideInInspector] public Touch[] newTouches = new Touch[0];


	// StoreOldAxes: the input before this component handles it
	public virtual void StoreOldAxes()
	{
		oldMousePosition = Input.mousePosition;
		oldTouches = Input.touches;
	}


	// StoreNewAxes: the input after this component handled it
	public virtual void StoreNewAxes()
	{
		newMousePosition = Input.mousePosition;
		newTouches = Input.touches;
	}


	// GetTouchDeltaPosition: the touch's move; weighted, it is the same at any frame rate
	public virtual Vector2 GetTouchDeltaPosition(Touch touch, bool weightPosition)
	{
		float positionWeight = 1.0f;
		if (weightPosition)
		{
			positionWeight = Time.deltaTime / touch.deltaTime;
			if (positionWeight == 0 || float.IsNaN(positionWeight) || float.IsInfinity(positionWeight)) positionWeight = 1.0f;
		}

		return touch.deltaPosition * positionWeight;
	}


	// The screen rects that the component reacts in
	public virtual Rect GetLeftRect()
	{
		return kConstants.NULLRECT;
	}

	public virtual Rect GetRightRect()
	{
		return kConstants.NULLRECT;
	}


	// IsMouseOverBar / IsTouchOverBar: the pointer is held on the component's strips
	public virtual bool IsMouseOverBar()
	{
		return false;
	}

	public virtual bool IsTouchOverBar()
	{
		return false;
	}
}
