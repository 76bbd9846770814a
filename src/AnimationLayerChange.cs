using System;
using UnityEngine;

/**
* AnimationLayerChange: an animated camera whose culling mask changes by phases: the animation sets phase, and the camera
* renders that phase's layers.
*/
[Serializable]
public class AnimationLayerChange : MonoBehaviour
{
	public kCameraControl animatedCamera;
	public AnimationLayerChangePhase[] phases = new AnimationLayerChangePhase[0];
	public int phase = 0;


	public virtual void Update()
	{
		if (animatedCamera && phase >= 0 && phase < phases.Length)
			animatedCamera.camera.cullingMask = phases[phase].layerMask.value;
	}
}
