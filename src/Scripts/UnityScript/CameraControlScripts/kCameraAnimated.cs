using System;
using UnityEngine;

/**
* kCameraAnimated: a camera that its animation moves; it may keep looking at its target.
*/
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Cameras/CameraAnimated")]
public class kCameraAnimated : kCameraControl
{
	public bool looksAtTargetInPlayMode = false;


	public override void Awake()
	{
		base.Awake();
		AddFlag(CameraFlag.Animated);
		AddFlag(CameraFlag.ContinuousUpdate);
	}

	public override void LateUpdate()
	{
		if (looksAtTargetInPlayMode && target && !freezed && !isFlying)
			transform.LookAt(target);
	}
}
