using System;
using UnityEngine;

/**
* kCameraManager: the scene's cameras (k.cameraManager). One of them is current; Switch goes to another by name.
* A transition fades through the camera fader and/or flies a camera from one view to the other.
* Before it k.events sends OnBeforeCameraChange, at its end OnCameraChanged, both with
* (old camera, new camera, CameraChangeMethod, FlyingStruct, FadingStruct).
*/
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Cameras/Camera Manager")]
public class kCameraManager : kAsset
{
	public kCameraControl[] cameras = new kCameraControl[0];
	public kCameraControl startCamera;
	public bool loaderCameraScreenshotFade = false;

	protected kCameraControl currentCamera;
	protected kCameraControl originalCamera;
	protected TransitionStruct currentTransition;
	protected CameraFader fader;
	protected Camera faderCamera;


	// Awake: the scene's cameras, and the one it starts with
	public override void Awake()
	{
		if (cameras.Length == 0)
			cameras = (kCameraControl[])FindObjectsOfType(typeof(kCameraControl));

		if (startCamera)
			currentCamera = startCamera;
		else
			foreach (kCameraControl cam in cameras)
				if (cam.enabled && cam.camera.enabled)
				{
					currentCamera = cam;
					break;
				}

		originalCamera = currentCamera;
	}


	// Start: only the current camera is on; the cameras receive the events; the fader gets its own render camera and starts transparent
	public override void Start()
	{
		foreach (kCameraControl cam in cameras)
		{
			if (kService.events)
				kService.events.AddToReceivers(cam.gameObject, MessageSendingMethod.SendMessage);
			cam.SetEnabled(cam == currentCamera);
		}

		GameObject faderObject = new GameObject("Camera Fader");
		faderObject.transform.parent = transform;
		faderCamera = (Camera)faderObject.AddComponent(typeof(Camera));
		// Depth-only clear and an empty culling mask: the fader camera draws nothing and leaves
		// the scene below it until a fading sets its mask.
		faderCamera.clearFlags = CameraClearFlags.Depth;
		faderCamera.cullingMask = 0;
		faderCamera.depth = kConstants.MAX_FADER_RENDER_CAMERA_DEPTH;
		faderObject.AddComponent(typeof(GUILayer));
		fader = (CameraFader)faderObject.AddComponent(typeof(CameraFader));
		fader.SetAlpha(0f);
	}


	// OnReady: the scene's services are ready; the texts, lines and objects as text of the first camera show
	public virtual void OnReady()
	{
		ShowTexts(currentCamera);
	}


	// Update: the running flight
	public override void Update()
	{
		// Only flights are driven here; fading progress comes back through OnFadedOut and
		// OnFadedIn.
		if (currentTransition != null && currentTransition.flyingStruct != null && !currentTransition.flyingDone)
			UpdateFlying(currentTransition);
	}


	// Cameras
	public virtual kCameraControl GetCurrentCamera()
	{
		return currentCamera;
	}

	public virtual kCameraControl GetOriginalCamera()
	{
		return originalCamera;
	}

	public virtual kCameraControl GetCamera(string _name)
	{
		// The first camera with the name wins.
		foreach (kCameraControl cam in cameras)
			if (cam && cam.name == _name)
				return cam;

		return null;
	}

	public virtual Type GetCameraClass(kCameraControl _camera)
	{
		return _camera ? _camera.GetType() : null;
	}


	// Switch: to the named camera, leaving the current one with its own fading and flying settings
	public virtual void Switch(string _name)
	{
		Switch(_name, currentCamera ? currentCamera.fadingMethod : FadingMethod.None);
	}

	public virtual void Switch(string _name, FadingMethod _method)
	{
		kCameraControl toCamera = GetCamera(_name);
		if (!toCamera)
			return;

		// The running transition is finished first because that can change currentCamera, which is
		// read next.
		if (currentTransition != null)
			FinishTransition(currentTransition);

		kCameraControl fromCamera = currentCamera;
		if (toCamera == fromCamera)
			return;

		FadingStruct fadingStruct = null;
		FlyingStruct flyingStruct = null;
		// Without a current camera there is no fading or flying, so the new transition ends at
		// once.
		if (fromCamera && _method != FadingMethod.None)
			fadingStruct = CreateFadingStruct(fromCamera, toCamera, _method, fromCamera.fadingSpeed, null);
		if (fromCamera && fromCamera.flyingMethod != FlyingMethod.None)
			flyingStruct = CreateFlyingStruct(fromCamera, toCamera, fromCamera.flyingSpeed, fromCamera.flyingInterpolation, fromCamera.flyingMethod, true);

		// FadingMatch is chosen only when a fading and a flight both run.
		CreateTransitionStruct(fromCamera, toCamera, (fadingStruct != null && flyingStruct != null) ? TransitionType.FadingMatch : TransitionType.Switch, fadingStruct, flyingStruct, null, new TransitionFadeSettings(), null);
	}


	// Transition builders
	public virtual FadingStruct CreateFadingStruct(kCameraControl _fromCamera, kCameraControl _toCamera, FadingMethod _method, float _speed, Texture2D _texture)
	{
		FadingStruct fadingStruct = new FadingStruct();
		fadingStruct.fromCamera = _fromCamera;
		fadingStruct.toCamera = _toCamera;
		fadingStruct.method = _method;
		fadingStruct.speed = _speed;
		fadingStruct.texture = _texture;
		return fadingStruct;
	}

	// CreateFlyingStruct: the flown camera is the new one (from the old view to its own) or the old one (from its view to the new one's)
	public virtual FlyingStruct CreateFlyingStruct(kCameraControl _fromCamera, kCameraControl _toCamera, float _speed, FlyingInterpolation _interpolation, FlyingMethod _method, bool _interpolateToCamera)
	{
		FlyingStruct flyingStruct = new FlyingStruct();
		flyingStruct.fromCamera = _fromCamera;
		flyingStruct.toCamera = _toCamera;
		// Switch passes true, so there the new camera is the one flown.
		flyingStruct.interpolatedCamera = _interpolateToCamera ? _toCamera : _fromCamera;
		flyingStruct.speed = _speed;
		flyingStruct.interpolation = _interpolation;
		flyingStruct.method = _method;
		flyingStruct.fromPosition = _fromCamera.transform.position;
		flyingStruct.fromRotation = _fromCamera.transform.rotation;
		flyingStruct.fromFieldOfView = _fromCamera.camera.fieldOfView;
		flyingStruct.toPosition = _toCamera.transform.position;
		flyingStruct.toRotation = _toCamera.transform.rotation;
		flyingStruct.toFieldOfView = _toCamera.camera.fieldOfView;
		return flyingStruct;
	}

	// CreateTransitionStruct: builds the transition and starts it (a running one is finished first)
	public virtual TransitionStruct CreateTransitionStruct(kCameraControl _fromCamera, kCameraControl _toCamera, TransitionType _type, FadingStruct _fadingStruct, FlyingStruct _flyingStruct, FlyingStruct[] _flyingStructs, TransitionFadeSettings _fadeSettings, AnimationCurve _curve)
	{
		// Direct callers get the same finishing as Switch.
		if (currentTransition != null)
			FinishTransition(currentTransition);

		TransitionStruct transition = new TransitionStruct();
		transition.fromCamera = _fromCamera;
		transition.toCamera = _toCamera;
		transition.transitionType = _type;
		transition.changeMethod = new CameraChangeMethod();
		transition.changeMethod.transitionType = _type;
		transition.fadingStruct = _fadingStruct;
		transition.flyingStruct = _flyingStruct;
		transition.flyingStructs = _flyingStructs != null ? _flyingStructs : new FlyingStruct[0];
		transition.fadeSettings = _fadeSettings;
		transition.curve = _curve;
		// A fading with the method None counts as already done.
		transition.fadingDone = _fadingStruct == null || _fadingStruct.method == FadingMethod.None;
		transition.flyingDone = _flyingStruct == null;

		currentTransition = transition;
		StartTransition(transition);
		return transition;
	}

	public virtual TransitionStruct GetCurrentTransition()
	{
		return currentTransition;
	}


	protected virtual void StartTransition(TransitionStruct _transition)
	{
		if (kService.events)
			kService.events.DoBeforeCameraChange(_transition.fromCamera, _transition.toCamera, _transition.changeMethod, _transition.flyingStruct, _transition.fadingStruct);

		if (!_transition.fadingDone)
		{
			FadingStruct fadingStruct = _transition.fadingStruct;
			_transition.fader = fader;
			fader.index++;
			fader.SetTransition(_transition);
			// Without an old camera the fader uses the new one as its source.
			fader.Setup(fadingStruct.fromCamera ? fadingStruct.fromCamera : fadingStruct.toCamera, fadingStruct.toCamera, fadingStruct.method, fadingStruct.speed);
			if (fadingStruct.texture)
				fader.SetTexture(fadingStruct.texture);
			// The fader camera now renders only the fader's own layer.
			faderCamera.cullingMask = 1 << fader.gameObject.layer;
			fader.DoFading();
			SetFading(_transition, true);
		}

		if (!_transition.flyingDone)
			StartFlying(_transition);

		// The old view stays on screen only while a solid colour or texture covers the change
		if (_transition.fadingDone || _transition.fadingStruct.method == FadingMethod.CameraView)
			SwitchCameras(_transition);

		// A transition without fading or flying ends within this call, with OnCameraChanged right
		// after OnBeforeCameraChange.
		if (_transition.fadingDone && _transition.flyingDone)
			EndTransition(_transition);
	}

	protected virtual void SwitchCameras(TransitionStruct _transition)
	{
		_transition.switched = true;
		// Switching a camera to itself leaves it enabled.
		if (_transition.fromCamera && _transition.fromCamera != _transition.toCamera)
			_transition.fromCamera.SetEnabled(false);
		_transition.toCamera.SetEnabled(true);
		currentCamera = _transition.toCamera;
		ShowTexts(currentCamera);
	}

	// ShowTexts: the texts, lines and objects as text on the camera's layers show; the other texts hide
	protected virtual void ShowTexts(kCameraControl _camera)
	{
		if (!kService.textManager)
			return;

		kService.textManager.DeactivateTexts(true);
		kService.textManager.ActivateTexts(_camera);
		kService.textManager.ActivateLines(_camera);
		kService.textManager.ActivateObjects(_camera);
	}

	protected virtual void SetFading(TransitionStruct _transition, bool _fading)
	{
		if (_transition.fromCamera)
			_transition.fromCamera.SetFading(_fading);
		_transition.toCamera.SetFading(_fading);
	}

	protected virtual void SetFlying(TransitionStruct _transition, bool _flying)
	{
		if (_transition.fromCamera)
			_transition.fromCamera.isFlying = _flying;
		_transition.toCamera.isFlying = _flying;
	}


	// Flying
	protected virtual void StartFlying(TransitionStruct _transition)
	{
		_transition.flyingStruct.smoothTime = 0;
		SetFlying(_transition, true);
	}

	protected virtual void UpdateFlying(TransitionStruct _transition)
	{
		FlyingStruct flyingStruct = _transition.flyingStruct;
		// Speed is progress per second and does not depend on distance: speed 0.5 gives a 2-second
		// flight.
		flyingStruct.smoothTime = Mathf.Clamp01(flyingStruct.smoothTime + Time.deltaTime * flyingStruct.speed);

		float progress = flyingStruct.smoothTime;
		// A transition curve overrides the flight's interpolation setting.
		if (_transition.curve != null)
			progress = _transition.curve.Evaluate(progress);
		else if (flyingStruct.interpolation == FlyingInterpolation.Smooth)
			progress = Mathf.SmoothStep(0, 1, progress);

		kCameraControl flown = flyingStruct.interpolatedCamera;
		flown.transform.position = Vector3.Lerp(flyingStruct.fromPosition, flyingStruct.toPosition, progress);
		flown.transform.rotation = Quaternion.Lerp(flyingStruct.fromRotation, flyingStruct.toRotation, progress);
		flown.camera.fieldOfView = Mathf.Lerp(flyingStruct.fromFieldOfView, flyingStruct.toFieldOfView, progress);

		// Without a fading, the transition's progress is the flight's progress.
		if (_transition.fadingStruct == null)
			_transition.smoothTime = flyingStruct.smoothTime;

		if (flyingStruct.smoothTime >= 1)
			EndFlying(_transition);
	}

	protected virtual void EndFlying(TransitionStruct _transition)
	{
		FlyingStruct flyingStruct = _transition.flyingStruct;
		kCameraControl flown = flyingStruct.interpolatedCamera;

		// The old camera flew to the new view: the new camera takes over there, the old one goes back to where it was
		if (flown == _transition.fromCamera && flown != _transition.toCamera)
		{
			SwitchCameras(_transition);
			flown.transform.position = flyingStruct.fromPosition;
			flown.transform.rotation = flyingStruct.fromRotation;
			flown.camera.fieldOfView = flyingStruct.fromFieldOfView;
		}
		// The flown camera's desired values are taken from where it now stands.
		flown.UpdateDesiredVariables();

		// The flights that follow
		if (_transition.flyingStructs.Length > 0)
		{
			// Each following flight starts from progress 0 with the positions captured when it was
			// built.
			_transition.flyingStruct = _transition.flyingStructs[0];
			_transition.flyingStructs = Array.FindAll(_transition.flyingStructs, f => f != _transition.flyingStruct);
			StartFlying(_transition);
			return;
		}

		SetFlying(_transition, false);
		_transition.flyingDone = true;
		if (_transition.fadingDone)
			EndTransition(_transition);
	}


	// Fading: called by the camera fader
	public virtual void OnFadedOut(CameraFader _fader)
	{
		// Only the current transition's own fader counts, and the cameras switch only once.
		if (currentTransition != null && currentTransition.fader == _fader && !currentTransition.switched)
			SwitchCameras(currentTransition);
	}

	public virtual void OnFadedIn(CameraFader _fader)
	{
		// Late or repeated fade-in callbacks are ignored.
		if (currentTransition == null || currentTransition.fader != _fader || currentTransition.fadingDone)
			return;

		currentTransition.fadingDone = true;
		SetFading(currentTransition, false);
		if (currentTransition.flyingDone)
			EndTransition(currentTransition);
	}


	// EndTransition: the new camera is current; the handlers hear it while the transition is still the current one
	protected virtual void EndTransition(TransitionStruct _transition)
	{
		if (!_transition.switched)
			SwitchCameras(_transition);
		// Listeners of OnCameraChanged see the progress as complete.
		_transition.smoothTime = 1;

		if (kService.events)
			kService.events.DoCameraChanged(_transition.fromCamera, _transition.toCamera, _transition.changeMethod, _transition.flyingStruct, _transition.fadingStruct);

		// A handler may already have started a new transition; that one is kept.
		if (currentTransition == _transition)
			currentTransition = null;
	}

	// FinishTransition: a new transition comes before this one ended
	protected virtual void FinishTransition(TransitionStruct _transition)
	{
		// An interrupted flight stops where it is; the return of the old camera done in EndFlying
		// does not happen here.
		if (!_transition.flyingDone)
		{
			SetFlying(_transition, false);
			_transition.flyingDone = true;
			_transition.flyingStruct.interpolatedCamera.UpdateDesiredVariables();
		}
		if (!_transition.fadingDone)
		{
			SetFading(_transition, false);
			_transition.fadingDone = true;
		}
		EndTransition(_transition);
	}


	public virtual bool IsFading()
	{
		return currentTransition != null && !currentTransition.fadingDone;
	}

	public virtual bool IsFlying()
	{
		return currentTransition != null && !currentTransition.flyingDone;
	}

	// IsFPSTweakNeeded: on a slow device the fader's still camera view is rendered once, not every frame
	public virtual bool IsFPSTweakNeeded()
	{
		return kService.performance && kService.performance.level == PerformanceLevel.Low;
	}

	public virtual bool GetLoaderCameraScreenshotFade()
	{
		return loaderCameraScreenshotFade;
	}


	// Layers
	public virtual bool IsLayerOnLayerMask(int _layer, int _layerMask)
	{
		// Bit test: layer 3 on mask 0b1000 → true.
		return ((_layerMask >> _layer) & 1) == 1;
	}

	// GetFirstUnrenderedLayer: the first layer that none of the cameras renders (-1 = none)
	public virtual int GetFirstUnrenderedLayer()
	{
		// Unity has 32 layers (0–31).
		for (int layer = 0; layer < 32; layer++)
		{
			bool rendered = false;
			foreach (kCameraControl cam in cameras)
				if (cam && IsLayerOnLayerMask(layer, cam.camera.cullingMask))
					rendered = true;

			if (!rendered)
				return layer;
		}

		return -1;
	}


	// DestroyTargetTexture: the render texture that the camera drew into
	public virtual void DestroyTargetTexture(kCameraControl _camera)
	{
		RenderTexture targetTexture = _camera.camera.targetTexture;
		// The camera is unhooked before the texture is destroyed.
		_camera.camera.targetTexture = null;
		if (targetTexture)
			Destroy(targetTexture);
	}
}
