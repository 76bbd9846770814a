using System;
using UnityEngine;

/**
* CameraControl: the old orbit camera of the puzzle scenes. In Controllable mode one finger orbits it around its target
* within the control limits, two fingers pinch the distance (zoom limits) and pan the target around where it was
* (panRadius). In Animated mode, or while freezed, it does not move by itself. Awake reads the view from the transform again.
*/
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Cameras/CameraControl")]
public class CameraControl : kCameraControl
{
	public bool freeze = false;
	public CameraModes cameraMode = CameraModes.Controllable;
	public CameraControlControls controls = new CameraControlControls();
	public CameraControlZoom zoom = new CameraControlZoom();
	public float damping = 5;

	protected float x;
	protected float y;
	protected float distance;
	protected float desiredX;
	protected float desiredY;
	protected float desiredDistance;
	protected Vector3 targetOrigin;
	protected Vector3 desiredTargetPosition;


	// Awake: the view as it is now (callers place the camera and call it again)
	public override void Awake()
	{
		if (!unconstrainedTransform)
			base.Awake();
		else
			UpdateCameraOriginals();

		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x > 180 ? angles.x - 360 : angles.x;
		desiredX = x;
		desiredY = y;

		if (target)
		{
			distance = Vector3.Distance(transform.position, target.position);
			targetOrigin = target.position;
			desiredTargetPosition = target.position;
		}
		desiredDistance = distance;
	}


	public override void LateUpdate()
	{
		if (freeze || freezed || isFlying || cameraMode != CameraModes.Controllable || !target)
			return;

		if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Moved)
		{
			Vector2 delta = GetTouchDeltaPosition(Input.GetTouch(0), true);
			desiredX += delta.x / Screen.width * controls.xSpeed;
			desiredY -= delta.y / Screen.height * controls.ySpeed;
		}
		else if (Input.touchCount == 2)
		{
			Touch first = Input.GetTouch(0);
			Touch second = Input.GetTouch(1);
			Vector2 firstDelta = GetTouchDeltaPosition(first, true);
			Vector2 secondDelta = GetTouchDeltaPosition(second, true);

			float span = (first.position - second.position).magnitude;
			float previousSpan = (first.position - firstDelta - (second.position - secondDelta)).magnitude;
			desiredDistance -= (span - previousSpan) / Screen.height * (zoom.maxDistance - zoom.minDistance) * zoom.speed;

			Vector2 pan = (firstDelta + secondDelta) * 0.5f;
			desiredTargetPosition -= (transform.right * pan.x + transform.up * pan.y) / Screen.height * controls.panSpeed * distance;
			Vector3 panned = desiredTargetPosition - targetOrigin;
			if (panned.magnitude > controls.panRadius)
				desiredTargetPosition = targetOrigin + panned.normalized * controls.panRadius;
		}

		if (controls.xMinLimit != controls.xMaxLimit)
			desiredX = Mathf.Clamp(desiredX, controls.xMinLimit, controls.xMaxLimit);
		if (controls.yMinLimit != controls.yMaxLimit)
			desiredY = Mathf.Clamp(desiredY, controls.yMinLimit, controls.yMaxLimit);
		if (zoom.maxDistance > zoom.minDistance)
			desiredDistance = Mathf.Clamp(desiredDistance, zoom.minDistance, zoom.maxDistance);

		float step = damping > 0 ? Time.deltaTime * damping : 1;
		x = Mathf.LerpAngle(x, desiredX, step);
		y = Mathf.LerpAngle(y, desiredY, step);
		distance = Mathf.Lerp(distance, desiredDistance, step);
		target.position = Vector3.Lerp(target.position, desiredTargetPosition, step);

		transform.rotation = Quaternion.Euler(y, x, 0);
		transform.position = target.position - transform.rotation * Vector3.forward * distance;
	}
}
