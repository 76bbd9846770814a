/*
 * Serializable data holders, so Unity can store and edit their public fields: a camera paired with
 * animation clips and times, a named group of cameras, and a colored line segment between two
 * points.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[System.Serializable]
public class CameraMovementManagerParallelAnimationStruct {
	[HideInInspector] public string name;
	public kCameraControl camera;
	/// <summary>
	/// Starting with an empty array keeps the field non-null for instances created in code.
	/// </summary>
	public CameraMovementManagerParallelAnimationDataStruct[] animationData = new CameraMovementManagerParallelAnimationDataStruct[0];
}

[System.Serializable]
public class CameraMovementManagerParallelAnimationDataStruct {
	[HideInInspector] public string name;
	public Animation anim;
	public AnimationClip clip;
	public float time;
}

[System.Serializable]
public class CameraMovementManagerFieldCameraGroupStruct {
	public string name;
	public kCameraControl[] cameras = new kCameraControl[0];
}

[System.Serializable]
public class CameraMovementManagerDebugLine {
	public Vector3 from;
	public Vector3 to;
	public Color color;

	/// <summary>
	/// Copies the endpoints and color as given.
	/// </summary>
	public CameraMovementManagerDebugLine(Vector3 from, Vector3 to, Color color) {
		this.from = from;
		this.to = to;
		this.color = color;
	}
}
