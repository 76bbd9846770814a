/*
 * Turns a single-touch vertical drag on the left or right screen edge into camera zoom by sending
 * OnSetCameraZoomByAxes, with frame-rate-weighted deltas, to the current camera's object. It acts
 * only when zoom is visible, the zoom bar is initialized, the scene has started, and the camera
 * has a zoomable flag and is not flying. The edge rectangles sit above the menu button zones, and
 * each side can be switched off. A drag must begin inside a rectangle to set isTouched, and moves
 * are ignored while the contrast control is touched.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;
using Object = UnityEngine.Object;
using Touch = UnityEngine.Touch;
using TouchPhase = UnityEngine.TouchPhase;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Camera/Zoom")]
public class kZoom : kModifiedInput
{
	[HideInInspector] public bool isTouched;

	public float rectWidth;
	public float rectRelativeHeight;

	private Rect rectLeft;
	private Rect rectRight;

	private bool leftBarActive;
	private bool rightBarActive;

	public kZoom()
	{
		rectWidth = 45.0f;
		rectRelativeHeight = 0.75f;
		rectLeft = kConstants.NULLRECT;
		rectRight = kConstants.NULLRECT;

		leftBarActive = true;
		rightBarActive = true;
	}

	public override void LateUpdate()
	{
		StoreOldAxes();

		kCameraControl currentCamera = k.cameraManager.GetCurrentCamera();
		if (kGlobals.zoomVisible && k.zoomBar.initialized && kGlobals.sceneStarted && currentCamera && (currentCamera.HasFlag(CameraFlag.PositionZoomable) || currentCamera.HasFlag(CameraFlag.FieldOfViewZoomable) || currentCamera.HasFlag(CameraFlag.OrthographicZoomable)) && !currentCamera.IsFlying())
		{
			float heightRect = k.menuButton.GetLeftRect().height;
			// Example: on a 1000 px tall screen with relative height 0.75 and a 60 px menu button
			// zone, the touch area is 690 px tall.
			float heightTouchArea = kScreen.rect.height * rectRelativeHeight - heightRect;
			float axisX = 0;
			float axisY = 0;
			bool isOverRect = false;

			float yLocation = kUtils.ReverseY(kScreen.rect.bottom - heightRect);
			rectLeft = new Rect(kScreen.rect.left, yLocation, rectWidth * kGlobals.skinSize, heightTouchArea);
			rectRight = new Rect(kScreen.rect.right - rectWidth * kGlobals.skinSize, yLocation, rectWidth * kGlobals.skinSize, heightTouchArea);

			if (Input.touchCount == 1)
			{
				Touch touch = Input.GetTouch(0);
				// A side switched off by SetLeftBarActive or SetRightBarActive never counts as
				// touched.
				isOverRect = (rectLeft.Contains(touch.position) && leftBarActive) || (rectRight.Contains(touch.position) && rightBarActive);
				if (touch.phase == TouchPhase.Began && isOverRect && kService.input.IsTouchFree(FreeExclude.GUIElement, FreeExclude.ContrastBar, FreeExclude.ZoomBar, FreeExclude.MenuButton, FreeExclude.Text2D, FreeExclude.Text3D))
					isTouched = isOverRect;
				else if (isTouched && kService.input.IsTouchFree(FreeExclude.GUIElement, FreeExclude.ContrastBar, FreeExclude.ZoomBar, FreeExclude.MenuButton, FreeExclude.Text2D, FreeExclude.Text3D))
				{
					kService.menuButtonBar.Show();
					if (touch.phase == TouchPhase.Moved)
					{
						if (isOverRect && !kService.contrast.isTouched)
						{
							Vector2 delta = GetTouchDeltaPosition(touch, true);
							axisX = delta.x;
							axisY = delta.y;
							// Only vertical movement sends a zoom message, although both axes are
							// passed along.
							if (axisY != 0)
								kService.events.SendMsg(currentCamera.gameObject, "OnSetCameraZoomByAxes", axisX, axisY, null);
							isTouched = true;
						}
					}
				}
				else if (isTouched)
					isTouched = false;
			}
			else
				isTouched = false;
		}

		StoreNewAxes();
	}

	public virtual void SetLeftBarActive(bool _leftBarActive)
	{
		leftBarActive = _leftBarActive;
	}

	public virtual void SetRightBarActive(bool _rightBarActive)
	{
		rightBarActive = _rightBarActive;
	}

	public override Vector2 GetTouchDeltaPosition(Touch touch, bool weightPosition)
	{
		//WeightPosition ensures that movement speed equals each time, even if the game runs faster or slower
		float positionWeight = 1.0f;
		if (weightPosition)
		{
			// The weight is frame time divided by touch time. Example: a 0.016 s frame with a
			// touch delta reported over 0.032 s gives 0.5, halving the movement.
			positionWeight = Time.deltaTime / touch.deltaTime;
			// A zero touch deltaTime yields infinity or NaN, and these fall back to an unweighted
			// delta.
			if (positionWeight == 0 || float.IsNaN(positionWeight) || float.IsInfinity(positionWeight)) positionWeight = 1.0f;
		}

		return touch.deltaPosition * positionWeight;
	}

	public override bool IsMouseOverBar()
	{
		return enabled && kGlobals.zoomVisible && isTouched && (rectLeft.Contains(Input.mousePosition) || rectRight.Contains(Input.mousePosition));
	}

	public override bool IsTouchOverBar()
	{
		// Only the first touch is tested.
		bool isOverRect = Input.touchCount > 0 && (rectLeft.Contains(Input.GetTouch(0).position) || rectRight.Contains(Input.GetTouch(0).position));
		return enabled && kGlobals.zoomVisible && isTouched && isOverRect;
	}

	public override Rect GetLeftRect()
	{
		// While zoom is hidden, NULLRECT is returned in place of the stored rectangle.
		return (!kGlobals.zoomVisible) ? kConstants.NULLRECT : rectLeft;
	}

	public override Rect GetRightRect()
	{
		return (!kGlobals.zoomVisible) ? kConstants.NULLRECT : rectRight;
	}
	public override void Main(){ /* Do nothing */ }
}
