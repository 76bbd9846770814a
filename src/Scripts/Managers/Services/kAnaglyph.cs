using System;
using Boo.Lang.Runtime;
using UnityEngine;

/**
* kAnaglyph: stereo view (k.anaglyph). When activated, two eye cameras under the current camera render the left and
* right views into textures, eyeDistance apart and turned towards the camera's focal point (its anaglyph settings).
* It follows the camera changes; a temporary attachment (the camera fader's copy) stays where it was made.
*/
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Cameras/Anaglyph")]
public class kAnaglyph : kAsset
{
	public bool activated = false;

	protected kCameraControl attachedCamera;
	protected bool temporary = false;
	protected Camera leftEye;
	protected Camera rightEye;


	public virtual void AttachToCamera(kCameraControl _camera, bool _temporary)
	{
		// Any earlier pair of eyes and their textures are destroyed first, so attaching again
		// never leaves extra eyes.
		DetachFromCamera();

		attachedCamera = _camera;
		temporary = _temporary;
		// The eyes sit half of eyeDistance to each side; eyeDistance 0.06 puts them at x = -0.03
		// and +0.03.
		leftEye = CreateEye(_camera, "Left Eye", -0.5f);
		rightEye = CreateEye(_camera, "Right Eye", 0.5f);
		ResizeTextures(Screen.width, Screen.height);
	}

	public virtual void DetachFromCamera()
	{
		if (leftEye)
		{
			if (leftEye.targetTexture)
				Destroy(leftEye.targetTexture);
			Destroy(leftEye.gameObject);
		}
		if (rightEye)
		{
			if (rightEye.targetTexture)
				Destroy(rightEye.targetTexture);
			Destroy(rightEye.gameObject);
		}
		attachedCamera = null;
	}

	protected virtual Camera CreateEye(kCameraControl _camera, string _name, float _side)
	{
		Camera source = _camera.camera;
		Camera eye = (Camera)new GameObject(_name).AddComponent(typeof(Camera));
		eye.transform.parent = _camera.transform;
		eye.transform.localPosition = Vector3.right * _side * _camera.anaglyphSettings.eyeDistance;
		eye.transform.localRotation = Quaternion.LookRotation(Vector3.forward * _camera.anaglyphSettings.focalPointDistance - eye.transform.localPosition);
		eye.fieldOfView = source.fieldOfView;
		eye.nearClipPlane = source.nearClipPlane;
		eye.farClipPlane = source.farClipPlane;
		eye.cullingMask = source.cullingMask;
		// One below the source camera's depth, so the eyes render before it.
		eye.depth = source.depth - 1;
		return eye;
	}

	// ResizeTextures: the eyes render into textures of the screen's size
	public virtual void ResizeTextures(int _width, int _height)
	{
		foreach (Camera eye in new Camera[] { leftEye, rightEye })
			if (eye)
			{
				if (eye.targetTexture)
					Destroy(eye.targetTexture);
				// Each texture has a 24-bit depth buffer; an earlier texture is destroyed before
				// it is replaced.
				eye.targetTexture = new RenderTexture(_width, _height, 24, RenderTextureFormat.Default);
			}
	}


	// Events
	public virtual void OnSetAnaglyph(object[] _params)
	{
		activated = RuntimeServices.ToBool(_params[0]);

		// Without a current camera nothing is attached until the next OnCameraChanged.
		if (activated && kService.cameraManager && kService.cameraManager.GetCurrentCamera())
			AttachToCamera(kService.cameraManager.GetCurrentCamera(), false);
		else if (!activated)
			DetachFromCamera();
	}

	public virtual void OnCameraChanged(object[] _params)
	{
		// The second event parameter is the new camera: (old, new, method, flying, fading).
		kCameraControl newCamera = _params[1] as kCameraControl;

		// A temporary attachment is left on its camera when the camera changes.
		if (activated && !temporary && newCamera)
			AttachToCamera(newCamera, false);
	}
}
