using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

/**
* kCameraControl: the base of the scene's camera controls (orbit, first person, fixed, animated).
* It keeps the camera's original view, the settings that the camera manager uses when it leaves this camera
* (fading, flying), the device input transform (VR head tracking) and the states set by the manager (flying, fading, freezed).
*/
[Serializable]
public class kCameraControl : kModifiedInput
{
	public Transform target;
	public bool freezed = false;

	// Leaving this camera
	public FadingMethod fadingMethod = FadingMethod.SolidColor;
	public float fadingSpeed = 1;
	public Color fadingColor = Color.black;
	public Texture fadingTexture;
	public Texture backgroundTexture;
	public FlyingMethod flyingMethod = FlyingMethod.None;
	public float flyingSpeed = 1;
	public FlyingInterpolation flyingInterpolation = FlyingInterpolation.Smooth;

	public float shadowDistance = 50;
	public bool looksAtTargetInEditorMode = false;
	public CameraAnaglyphSettings anaglyphSettings = new CameraAnaglyphSettings();
	public Vector3 angleOffset = Vector3.zero;

	[HideInInspector] public float vrFieldOfView = 60;
	[HideInInspector] public bool isFlying = false;
	[HideInInspector] public bool isFading = false;

	protected int lastCullingMask;
	protected Transform cameraInputTransform;
	protected bool usingCameraInputTransform;
	protected Transform unconstrainedTransform;
	protected CameraOriginalsStruct originals = new CameraOriginalsStruct();
	protected CameraOriginalsStruct permanentOriginals = new CameraOriginalsStruct();
	protected Vector3 currentPosition;
	protected Quaternion currentRotation = Quaternion.identity;
	protected List<CameraFlag> flags = new List<CameraFlag>();

	private bool angleOffsetApplied = false;
	private Quaternion angleOffsetBaseRotation = Quaternion.identity;
	private Quaternion angleOffsetAppliedRotation = Quaternion.identity;


	// Awake: stores the original view and creates the input and unconstrained transforms
	public override void Awake()
	{
		UpdateCameraOriginals();
		permanentOriginals = CreateOriginals();

		currentPosition = transform.position;
		currentRotation = transform.rotation;
		lastCullingMask = camera.cullingMask;

		cameraInputTransform = new GameObject(gameObject.name + " Input").transform;
		unconstrainedTransform = new GameObject(gameObject.name + " Unconstrained").transform;
		unconstrainedTransform.position = transform.position;
		unconstrainedTransform.rotation = transform.rotation;
		if (kService.temporary)
		{
			kService.temporary.Attach(cameraInputTransform.gameObject, gameObject.name);
			kService.temporary.Attach(unconstrainedTransform.gameObject, gameObject.name);
		}
	}


	// Update: the layers that the camera rendered this frame
	public override void Update()
	{
		lastCullingMask = camera.cullingMask;
	}


	// SetEnabled: the control and its camera together
	public override void SetEnabled(bool _enabled)
	{
		base.SetEnabled(_enabled);
		camera.enabled = _enabled;
	}


	// Flags
	public void AddFlag(CameraFlag _flag)
	{
		if (!flags.Contains(_flag))
			flags.Add(_flag);
	}

	public bool HasFlag(CameraFlag _flag)
	{
		return flags.Contains(_flag);
	}


	// GetFirstCullingLayer: the first layer that the camera renders (-1 = none)
	public int GetFirstCullingLayer()
	{
		int mask = camera.cullingMask;
		for (int layer = 0; layer < 32; layer++)
			if (((mask >> layer) & 1) == 1)
				return layer;

		return -1;
	}


	public bool IsFlying()
	{
		return isFlying;
	}

	public void SetFading(bool _fading)
	{
		isFading = _fading;
	}

	// SetClearAlpha: the camera clears to a transparent background (the fader draws its view over another camera)
	public void SetClearAlpha(bool _clearAlpha)
	{
		Color background = camera.backgroundColor;
		background.a = _clearAlpha ? 0 : 1;
		camera.backgroundColor = background;
	}

	public void SetPosition(Vector3 _position)
	{
		transform.position = _position;
	}


	// Originals
	public CameraOriginalsStruct GetOriginals()
	{
		return originals;
	}

	protected CameraOriginalsStruct CreateOriginals()
	{
		CameraOriginalsStruct stored = new CameraOriginalsStruct();
		stored.SetCameraTransform(transform);
		if (target)
			stored.SetTargetTransform(target);
		stored.fieldOfView = camera.fieldOfView;
		stored.orthographicSize = camera.orthographicSize;
		stored.cullingMask = camera.cullingMask;
		stored.shadowDistance = shadowDistance;
		stored.eyeDistance = anaglyphSettings.eyeDistance;
		stored.focalPointDistance = anaglyphSettings.focalPointDistance;
		return stored;
	}

	public virtual void UpdateCameraOriginals()
	{
		originals = CreateOriginals();
	}

	public void UpdateTargetOriginals()
	{
		if (target)
			originals.SetTargetTransform(target);
	}


	// ResetCamera: back to the original view
	public virtual void ResetCamera()
	{
		transform.position = originals.cameraTransform.position;
		transform.rotation = originals.cameraTransform.rotation;
		camera.fieldOfView = originals.fieldOfView;
		camera.orthographicSize = originals.orthographicSize;
		currentPosition = transform.position;
		currentRotation = transform.rotation;
	}

	public virtual void ResetZoomOverflow()
	{
	}

	// UpdateZoomOverflow: the overflow follows the desired value while it is inside the limits, and keeps what was pushed beyond them
	protected float UpdateZoomOverflow(float _overflow, float _desired, float _maximum, float _minimum, float _originalMaximum, float _originalMinimum)
	{
		if (_desired > _minimum && _desired < _maximum)
			return _desired;

		return _overflow;
	}


	// UpdateDesiredVariables: the camera goes on from where it is now (after a flight or a reset from outside)
	public virtual void UpdateDesiredVariables()
	{
		currentPosition = transform.position;
		currentRotation = transform.rotation;
	}

	public virtual Quaternion GetUpdatedRotation()
	{
		return currentRotation;
	}


	// UpdateCameraInputTransform: in VR the device's attitude turns the input transform
	public void UpdateCameraInputTransform()
	{
		usingCameraInputTransform = kGlobals.vr;

		if (kGlobals.vr)
		{
			Input.gyro.enabled = true;
			Quaternion attitude = Input.gyro.attitude;
			cameraInputTransform.rotation = Quaternion.Euler(90, 0, 0) * new Quaternion(attitude.x, attitude.y, -attitude.z, -attitude.w);
		}
	}


	// The angle offset turns the view after the control has set it; reset gives the control's own rotation back
	public void ApplyCameraAngleOffset()
	{
		if (angleOffset == Vector3.zero)
			return;

		if (!angleOffsetApplied || transform.rotation != angleOffsetAppliedRotation)
			angleOffsetBaseRotation = transform.rotation;

		transform.rotation = angleOffsetBaseRotation * Quaternion.Euler(angleOffset);
		angleOffsetAppliedRotation = transform.rotation;
		angleOffsetApplied = true;
	}

	public void ResetCameraAngleOffset()
	{
		if (angleOffsetApplied && transform.rotation == angleOffsetAppliedRotation)
			transform.rotation = angleOffsetBaseRotation;

		angleOffsetApplied = false;
	}


	// Events
	public virtual void OnBeforeCameraChange(object[] _params)
	{
	}

	// OnSetAnaglyph: in VR the camera views with its VR field of view
	public virtual void OnSetAnaglyph(object[] _params)
	{
		bool state = RuntimeServices.ToBool(_params[0]);

		originals.fieldOfView = (state && kGlobals.vr) ? vrFieldOfView : permanentOriginals.fieldOfView;
		if (enabled)
			camera.fieldOfView = originals.fieldOfView;
	}
}
