using System;
using UnityEngine;

/**
* kCameraFixed: a camera that stays where it was placed; it may keep looking at its target.
*/
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Cameras/CameraFixed")]
public class kCameraFixed : kCameraControl
{
	public bool looksAtTargetInPlayMode = false;


	public override void LateUpdate()
	{
		if (looksAtTargetInPlayMode && target && !freezed && !isFlying)
			transform.LookAt(target);
	}
}
