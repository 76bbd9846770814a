/*
 * Drives an orbit camera around a target transform in LateUpdate. One-finger drags, two-finger
 * pinches and pans, automatic rotation and VR head input all write into desired yaw (desiredX),
 * pitch (desiredY), distance, field of view or orthographic size. The update then eases the
 * current values toward those desired values and places the camera currentDistance behind the
 * target along its view direction. Panning and zoom targets move a separate temporary GameObject
 * created in Awake, and the real target is lerped after it and clamped to a field of panRadius.
 * Orbit limits are offsets from the original camera angles, and SetupOrbitMinMaxVariables turns
 * them into absolute angles: Awake calls it first, and LateUpdate calls it again whenever an
 * inspector limit changes.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using System;
[Serializable]
[UnityEngine.AddComponentMenu("Teltatix Assets NG/Cameras/CameraOrbit")]
public class kCameraOrbit : kCameraControl
{
	/// <summary>
	/// When set, each frame's rotation is composed with the target's rotation, and Awake adds the
	/// Animated and ContinuousUpdate flags. It also stops the target from following the temporary
	/// pan target and stops the position zoom limits from shifting.
	/// </summary>
	public bool animatedTarget;
	/// <summary>
	/// Axes whose Euler angle is overwritten with animatedAxes.value after composing with the
	/// target rotation; only read while animatedTarget is set.
	/// </summary>
	public AnimatedAxesStruct animatedAxes;
	/// <summary>
	/// Rate at which currentX/currentY ease toward desiredX/desiredY; zero or less makes them snap
	/// in the same frame.
	/// </summary>
	public float orbitDamping;
	/// <summary>
	/// Yaw limit as an offset in degrees from the original camera yaw. Awake clamps the minimum
	/// into -360..0 and the maximum into 0..360. When both X offsets are zero, yaw is free and
	/// never clamped.
	/// </summary>
	public float orbitMinimumX;
	public float orbitMaximumX;
	/// <summary>
	/// Pitch limit as an offset from the original camera pitch, with the same clamping and the same
	/// free-orbit rule as the X pair.
	/// </summary>
	public float orbitMinimumY;
	public float orbitMaximumY;
	/// <summary>
	/// Used by the default orbit formula only when autoSpeedSetup is off, where it is divided by
	/// 250, so the default 250 gives a multiplier of 1.
	/// </summary>
	public float orbitSpeedX;
	public float orbitSpeedY;
	/// <summary>
	/// Derives the swipe multipliers from the width of the orbit limits instead of from
	/// orbitSpeedX/orbitSpeedY.
	/// </summary>
	public bool autoSpeedSetup;
	/// <summary>
	/// Per-axis switches that, in Position zoom mode, pull yaw or pitch toward an angle
	/// proportional to the zoom progress.
	/// </summary>
	public OrbitZoomStruct orbitZoom;
	public bool panning;
	/// <summary>
	/// When set, pan clamping happens in this transform's local space, and Awake may rescale it, as
	/// described there.
	/// </summary>
	public Transform panTarget;
	/// <summary>
	/// Without a panTarget, any axis not flagged here keeps its previous world coordinate during a
	/// pan.
	/// </summary>
	public PanAxesStruct panAxes;
	public float panDamping;
	/// <summary>
	/// Half-size of the pan clamp box; panning by touch only runs while it and panSpeed are above
	/// zero.
	/// </summary>
	public float panRadius;
	public float panSpeed;
	public bool rotating;
	public float rotationSpeed;
	/// <summary>
	/// Vertical auto-rotation speed, only changed through SetRotationY.
	/// </summary>
	protected float rotationYSpeed;
	public RotationDirection rotationDirection;
	/// <summary>
	/// None disables vertical auto rotation; otherwise AddDesiredDeltaY flips it between Up and
	/// Down at rotationYMaxNorm and rotationYMinNorm.
	/// </summary>
	protected RotationDirectionVertical rotationDirectionVertical;
	public bool rotationGesture;
	/// <summary>
	/// Gap in degrees between desiredX and the damped currentX that a drag must open to start auto
	/// rotation in the drag direction.
	/// </summary>
	public float rotationGestureStartSpeed;
	/// <summary>
	/// Gap a drag against the current auto rotation must open to stop it.
	/// </summary>
	public float rotationGestureStopSpeed;
	public bool zoom;
	public Transform zoomTarget;
	/// <summary>
	/// Chooses which of distance, field of view or orthographic size is zoomed, clamped and applied
	/// to the camera; the other values are kept but not applied.
	/// </summary>
	public ZoomMethod zoomMethod;
	/// <summary>
	/// Overwritten with the eased current distance every frame in Position mode.
	/// </summary>
	public float zoomDistance;
	public float zoomDamping;
	/// <summary>
	/// Working distance limits; LateUpdate may shift both by the target's drift from the original,
	/// so originalZoomPositionMinimum/Maximum hold the configured values.
	/// </summary>
	public float zoomPositionMinimum;
	public float zoomPositionMaximum;
	public float zoomFieldOfViewMinimum;
	public float zoomFieldOfViewMaximum;
	public float zoomOrthographicMinimum;
	public float zoomOrthographicMaximum;
	public float zoomSpeed;
	/// <summary>
	/// Absolute angle limits: the original camera Euler angle plus the offset; the Y values have
	/// 360 subtracted once when above 180 so pitch is signed.
	/// </summary>
	protected float absOrbitMinimumX;
	protected float absOrbitMaximumX;
	protected float absOrbitMinimumY;
	protected float absOrbitMaximumY;
	/// <summary>
	/// Yaw and pitch actually used for this frame's pose; the desired pair is what input writes and
	/// what these ease toward.
	/// </summary>
	protected float currentX;
	protected float currentY;
	protected float desiredX;
	protected float desiredY;
	/// <summary>
	/// Eased distance used for placement; desiredDistance is the input-driven goal.
	/// </summary>
	protected float currentDistance;
	protected float desiredDistance;
	protected float currentFieldOfView;
	protected float desiredFieldOfView;
	protected float currentOrthographicSize;
	protected float desiredOrthographicSize;
	/// <summary>
	/// True when both offsets of that axis are zero; disables clamping and orbit zoom on the axis.
	/// </summary>
	protected bool freeOrbitOnX;
	protected bool freeOrbitOnY;
	/// <summary>
	/// Object that pans and zoom-target moves write to directly; the real target is lerped toward
	/// it in LateUpdate.
	/// </summary>
	protected GameObject temporaryTarget;
	protected bool rotationGestureStarted;
	/// <summary>
	/// Raised by pinch or axis zoom; the next LateUpdate that reaches the end sends one zoom event,
	/// shows the zoom bar and clears it.
	/// </summary>
	protected bool zoomEvent;
	/// <summary>
	/// Snapshots compared each LateUpdate, so a changed panning or rotating value is forwarded once
	/// through SetPanning or SetRotating.
	/// </summary>
	protected bool lastPanning;
	protected bool lastRotating;
	/// <summary>
	/// Snapshots of the orbit offsets; any difference makes LateUpdate rebuild the absolute limits.
	/// </summary>
	protected float lastOrbitMinimumX;
	protected float lastOrbitMaximumX;
	protected float lastOrbitMinimumY;
	protected float lastOrbitMaximumY;
	/// <summary>
	/// Share of the way from the original zoom to the minimum: 0 at the original value and 1 at the
	/// minimum. For example, an original distance of 10, a minimum of 2 and a desired distance of 6
	/// give (10-6)/(10-2) = 0.5.
	/// </summary>
	protected float zoomRate;
	protected float lastZoomRate;
	/// <summary>
	/// Divisor for zoomRate when placing the temporary target toward zoomTarget; starts at 1 and
	/// takes the current zoomRate whenever DoPan moves the zoom target.
	/// </summary>
	protected float currentZoomRate;
	protected Vector3 originalZoomTargetPosition;
	protected float originalZoomDistance;
	/// <summary>
	/// Auto-rotation speed actually applied; eased toward rotationSpeed and zeroed on every
	/// direction change or toggle, so rotation ramps in again.
	/// </summary>
	protected float appliedRotationSpeed;
	protected float appliedRotationYSpeed;
	protected float originalZoomPositionMinimum;
	protected float originalZoomPositionMaximum;
	/// <summary>
	/// True while a touch is down and the touch-free checks pass this frame.
	/// </summary>
	protected bool clickFreeInput;
	/// <summary>
	/// Latched true only when a touch begins free, held while the touch lasts, and cleared the
	/// frame after release. A drag that starts over GUI therefore never orbits, even after it moves
	/// off the GUI.
	/// </summary>
	protected bool dragFreeInput;
	protected bool buttonDown;
	/// <summary>
	/// Pinch span change in pixels that sweeps the whole zoom range; OnGUI recomputes it from the
	/// zoom bar size.
	/// </summary>
	protected float zoomBarTrackSize;
	/// <summary>
	/// Degrees of rotation for a swipe across the full screen at multiplier 1.
	/// </summary>
	protected float fullSwipeRotation;
	/// <summary>
	/// Selects the per-pixel formula using orbitSpeedX/Y and the caller's multiplier instead of the
	/// screen-relative one.
	/// </summary>
	protected bool oldOrbitMethod;
	/// <summary>
	/// VR camera yaw and pitch this frame; the last pair holds the previous frame's values, so the
	/// difference becomes a yaw delta.
	/// </summary>
	protected float gyroX;
	protected float gyroY;
	protected float lastGyroX;
	protected float lastGyroY;
	protected string debugText;
	protected float fullDistance;
	/// <summary>
	/// Overflow copies of the desired zoom values, changed by the same deltas without clamping,
	/// passed to the six-argument UpdateZoomOverflow each frame, and reset to the desired values by
	/// ResetZoomOverflow.
	/// </summary>
	protected float desiredDistanceOverflow;
	protected float desiredFieldOfViewOverflow;
	protected float desiredOrthographicSizeOverflow;
	/// <summary>
	/// Receive the same deltas as desiredX/desiredY but are never clamped; they place
	/// unconstrainedTransform.
	/// </summary>
	protected float unconstrainedDesiredX;
	protected float unconstrainedDesiredY;
	/// <summary>
	/// Pitch margin subtracted from both ends of the Y limits in VR; zero outside VR.
	/// </summary>
	protected float eyeDistanceOffset;
	/// <summary>
	/// Scale applied to screen-relative swipe rotation; 1 means a full swipe gives
	/// fullSwipeRotation.
	/// </summary>
	protected float multiplierX;
	protected float multiplierY;
	/// <summary>
	/// Reference angles for autoSpeedSetup: the multiplier is the limited range divided by these.
	/// </summary>
	protected float maxAngleX;
	protected float freeAngleX;
	protected float maxAngleY;
	protected float freeAngleY;
	/// <summary>
	/// Screen width over height in portrait, 1 otherwise; shrinks horizontal swipe rotation on
	/// narrow screens.
	/// </summary>
	protected float viewAngleScale;
	protected Vector3 cameraInputTransformEulers;
	protected Quaternion unconstrainedRotation;
	/// <summary>
	/// Desired distance as a 0..1 fraction of the zoom range, restored by
	/// MaintainDesiredDistancePercentage while auto rotating.
	/// </summary>
	protected float desiredDistancePercentage;
	/// <summary>
	/// Desired pitch as a 0..1 fraction of the absolute Y range, restored during auto rotation and
	/// used for vertical ping-pong.
	/// </summary>
	protected float desiredYPercentage;
	/// <summary>
	/// Transform that CreateRotationTargetAxis reparents under two generated axis objects, which
	/// turn with the orbit.
	/// </summary>
	protected Transform rotationTarget;
	protected Transform rotationTargetAxisReference;
	/// <summary>
	/// When false, the camera keeps its original yaw (Y for pitch), and the generated axes carry
	/// that rotation instead.
	/// </summary>
	protected bool useCameraRotaionX;
	protected bool useCameraRotaionY;
	protected Transform rotationTargetPivot;
	protected Transform rotationTargetAxisY;
	protected Transform rotationTargetAxisX;
	/// <summary>
	/// Local Euler angles applied to rotationTargetAxisX each frame; y is the negated yaw of
	/// rotationTargetRotaion.
	/// </summary>
	protected Vector3 rotationTargetAxisXEuler;
	protected Transform rotationTargetTransform;
	protected Quaternion rotationTargetRotaion;
	/// <summary>
	/// Zoom target position at the last temporary-target update; a change re-runs that update even
	/// when zoomRate is steady.
	/// </summary>
	protected Vector3 lastZoomTargetPosition;
	protected CameraOrbitControlStateData cameraOrbitControlStateData;
	/// <summary>
	/// Bounds of vertical auto rotation as fractions of the Y range; both start at 0.5.
	/// </summary>
	protected float rotationYMinNorm;
	protected float rotationYMaxNorm;
	/// <summary>
	/// Distances from the camera to the original target position and to the current target; their
	/// difference shifts the zoom limits.
	/// </summary>
	protected float originalTargetDistance;
	protected float currentTargetDistance;
	/// <summary>
	/// Original camera distance as a fraction of the position zoom range, used as the middle key
	/// time of softZoomCurve.
	/// </summary>
	private float originalZoomProgress;
	private float positionZoomProgress;
	/// <summary>
	/// Visible height at a soft distance limit, computed with the permanent original field of view.
	/// </summary>
	private float softZoomPositionMinimumViewHeight;
	private float softZoomPositionMaximumViewHeight;
	private float softZoomPositionMinimum;
	private float softZoomPositionMaximum;
	private float softZoomFOVMinimum;
	private float softZoomFOVMaximum;
	/// <summary>
	/// Lerp rate toward the soft-zoom field of view; zero or less applies it at once.
	/// </summary>
	private float softZoomDamping;
	/// <summary>
	/// Cleared by every soft-zoom setter so UpdateSoftZoomLimits rebuilds the curve before its next
	/// use.
	/// </summary>
	private bool softZoomOriginalsSet;
	/// <summary>
	/// Maps position zoom progress to a field of view: soft minimum at 0, original field of view at
	/// originalZoomProgress, soft maximum at 1.
	/// </summary>
	private AnimationCurve softZoomCurve;
	/// <summary>
	/// Factor on pinch and axis zoom steps; 1 keeps the zoom-bar track mapping.
	/// </summary>
	private float normalizedZoomSpeed;
	private GUIStyle zoomBarStyle;
	private GUIStyle menuButtonStyle;
	private float menuButtonHeight;
	private float zoomBarHeight;
	private float thumbHeight;
	/// <summary>
	/// Inspector defaults; originalZoomPositionMinimum/Maximum mirror the position limits until
	/// Awake copies the configured ones.
	/// </summary>
	public kCameraOrbit()
	{
		animatedAxes = new AnimatedAxesStruct();
		orbitDamping = 5f;
		orbitSpeedX = 250f;
		orbitSpeedY = 200f;
		orbitZoom = new OrbitZoomStruct();
		panAxes = new PanAxesStruct();
		panDamping = 5f;
		panRadius = 25f;
		rotationSpeed = 5f;
		rotationYSpeed = 1f;
		rotationDirection = RotationDirection.AntiClockwise;
		rotationDirectionVertical = RotationDirectionVertical.None;
		rotationGesture = true;
		rotationGestureStartSpeed = 65;
		rotationGestureStopSpeed = 30;
		zoom = true;
		zoomMethod = ZoomMethod.Position;
		zoomDamping = 5f;
		zoomPositionMinimum = 1f;
		zoomPositionMaximum = 100f;
		zoomFieldOfViewMinimum = 1f;
		zoomFieldOfViewMaximum = 179f;
		zoomOrthographicMaximum = 100f;
		zoomSpeed = 40;
		originalZoomPositionMinimum = 1f;
		originalZoomPositionMaximum = 100f;
		zoomBarTrackSize = 500;
		fullSwipeRotation = 220;
		debugText = string.Empty;
		multiplierX = 1f;
		multiplierY = 1f;
		maxAngleX = 360f;
		maxAngleY = 180f;
		viewAngleScale = 1f;
		useCameraRotaionX = true;
		useCameraRotaionY = true;
		rotationTargetAxisXEuler = Vector3.zero;
		rotationYMinNorm = 0.5f;
		rotationYMaxNorm = 0.5f;
		normalizedZoomSpeed = 1f;
	}
	/// <summary>
	/// Needs a target: without one it logs an error and returns before base.Awake, so no temporary
	/// target, orbit limits or flags are set up.
	/// </summary>
	public override void Awake()
	{
		// Snapshots are taken before the early return so LateUpdate does not treat the initial
		// toggles as changes.
		lastPanning = panning;
		lastRotating = rotating;
		if (!(bool)target)
		{
			Debug.LogError(kLogMessages.ERR_CAM_NOTARGET, this);
			return;
		}
		// The camera is aimed at the target before base.Awake and before yaw and pitch are read
		// back from it.
		LookAtTarget();
		base.Awake();
		CreateTemporaryTarget();
		// Pitch above 180 is made negative, so 350 is stored as -10, matching the signed absolute
		// Y limits.
		currentX = transform.eulerAngles.y;
		currentY = transform.eulerAngles.x;
		if (!(currentY <= 180))
		{
			currentY -= 360;
		}
		desiredX = currentX;
		desiredY = currentY;
		// The absolute limits are still 0 here, so this is skipped; SetupOrbitMinMaxVariables
		// computes the percentage later.
		UpdateDesiredYPercentage();
		unconstrainedDesiredX = currentX;
		unconstrainedDesiredY = currentY;
		gyroX = desiredX;
		gyroY = desiredY;
		lastGyroX = desiredX;
		lastGyroY = desiredY;
		// The starting distance becomes current, desired and zoomDistance, so the first frame does
		// not move the camera.
		zoomDistance = Vector3.Distance(transform.position, target.position);
		currentDistance = zoomDistance;
		desiredDistance = zoomDistance;
		UpdateDesiredDistancePercentage();
		currentFieldOfView = GetComponent<Camera>().fieldOfView;
		desiredFieldOfView = GetComponent<Camera>().fieldOfView;
		currentOrthographicSize = GetComponent<Camera>().orthographicSize;
		desiredOrthographicSize = GetComponent<Camera>().orthographicSize;
		originalZoomDistance = Vector3.Distance(originals.cameraTransform.position, originals.targetTransform.position);
		// Computes the starting zoomRate; copying it to lastZoomRate keeps the zoom-target block
		// idle until the zoom or zoom target changes.
		GetCurrentZoomValues();
		lastZoomRate = zoomRate;
		currentZoomRate = 1f;
		if ((bool)zoomTarget)
		{
			originalZoomTargetPosition = zoomTarget.position;
		}
		// If the pan target's largest scale exceeds 0.5, panRadius is multiplied by twice that
		// scale and each axis of the target is divided by it. For example, scale (4,2,1) gives
		// panRadius 25×8 = 200 and scale (0.5,0.25,0.125), so the box DoPan clamps to keeps its
		// world size.
		if ((bool)panTarget)
		{
			float max = Mathf.Max(new float[]
			{
				panTarget.localScale.x,
				panTarget.localScale.y,
				panTarget.localScale.z
			});
			if (max > 0.5f)
			{
				panRadius *= max * 2f;
				// localScale returns a struct, so each axis is changed on a copy and written back.
				var scaleX = panTarget.localScale;
				float newScaleX = panTarget.localScale.x/(max*2f);
				scaleX.x = newScaleX;
				panTarget.localScale = scaleX;
				var scaleY = panTarget.localScale;
				float newScaleY = panTarget.localScale.y/(max*2f);
				scaleY.y = newScaleY;
				panTarget.localScale = scaleY;
				var scaleZ = panTarget.localScale;
				float newScaleZ = panTarget.localScale.z/(max*2f);
				scaleZ.z = newScaleZ;
				panTarget.localScale = scaleZ;
			}
		}
		// The zoom limits are only checked against the starting value and logged; nothing is
		// corrected here.
		ZoomMethod method = zoomMethod;
		if (method == ZoomMethod.Position)
		{
			if (!(zoomPositionMinimum <= zoomDistance))
			{
				Debug.LogWarning(((String)kLogMessages.WRN_ZOOM_MINIMUM_DISTANCE + " (" + zoomPositionMinimum + " > " + zoomDistance + ")"), this);
			}
			if (!(zoomPositionMaximum >= zoomDistance))
			{
				Debug.LogWarning(((String)kLogMessages.WRN_ZOOM_MAXIMUM_DISTANCE + " (" + zoomPositionMaximum + " < " + zoomDistance + ")"), this);
			}
			if (!(zoomPositionMinimum < zoomPositionMaximum))
			{
				Debug.LogWarning(kLogMessages.WRN_ZOOM_MAX_GREATER_THAN_MIN, this);
			}
		}
		else if (method == ZoomMethod.FieldOfView)
		{
			if (!(zoomFieldOfViewMinimum <= GetComponent<Camera>().fieldOfView))
			{
				Debug.LogWarning(((String)kLogMessages.WRN_ZOOM_FOV_MINIMUM_DISTANCE + " (" + zoomFieldOfViewMinimum + " > " + GetComponent<Camera>().fieldOfView + ")"), this);
			}
			if (!(zoomFieldOfViewMaximum >= GetComponent<Camera>().fieldOfView))
			{
				Debug.LogWarning(((String)kLogMessages.WRN_ZOOM_FOV_MAXIMUM_DISTANCE + " (" + zoomFieldOfViewMaximum + " < " + GetComponent<Camera>().fieldOfView + ")"), this);
			}
			if (!(zoomFieldOfViewMinimum < zoomFieldOfViewMaximum))
			{
				Debug.LogWarning(kLogMessages.WRN_ZOOM_FOV_MAX_GREATER_THAN_MIN, this);
			}
		}
		else if (method == ZoomMethod.Orthographic)
		{
			if (!(zoomOrthographicMinimum <= GetComponent<Camera>().orthographicSize))
			{
				Debug.LogWarning(((String)kLogMessages.WRN_ZOOM_ORTHO_MINIMUM_DISTANCE + " (" + zoomOrthographicMinimum + " > " + GetComponent<Camera>().orthographicSize + ")"), this);
			}
			if (!(zoomOrthographicMaximum >= GetComponent<Camera>().orthographicSize))
			{
				Debug.LogWarning(((String)kLogMessages.WRN_ZOOM_ORTHO_MAXIMUM_DISTANCE + " (" + zoomOrthographicMaximum + " < " + GetComponent<Camera>().orthographicSize + ")"), this);
			}
			if (!(zoomOrthographicMinimum < zoomOrthographicMaximum))
			{
				Debug.LogWarning(kLogMessages.WRN_ZOOM_ORTHO_MAX_GREATER_THAN_MIN, this);
			}
		}
		// Passing true clamps the inspector offsets into their ranges; this is the only call that
		// passes true.
		SetupOrbitMinMaxVariables(true);
		if ((bool)target && animatedTarget)
		{
			AddFlag(CameraFlag.Animated);
			AddFlag(CameraFlag.ContinuousUpdate);
		}
		// Every zoom kind is flagged as available, whichever zoomMethod is active.
		AddFlag(CameraFlag.PositionZoomable);
		AddFlag(CameraFlag.FieldOfViewZoomable);
		AddFlag(CameraFlag.OrthographicZoomable);
		// Kept as the base for the drift-shifted limits in LateUpdate and for the overflow update
		// in Position mode.
		originalZoomPositionMinimum = zoomPositionMinimum;
		originalZoomPositionMaximum = zoomPositionMaximum;
		vrFieldOfView = kConstants.CAMERA_VR_FOV_ORBIT;
		// Seeds the comparison that decides when the temporary target must follow the zoom target.
		if (zoomTarget != null) lastZoomTargetPosition = zoomTarget.position;
	}
	/// <summary>
	/// Builds the chain rotationTarget parent → optional pivot → axisY → axisX → rotationTarget.
	/// LateUpdate calls this whenever either axis is missing, and it does nothing while
	/// rotationTarget is null. With an axis reference, a pivot at the reference is turned toward
	/// the camera with pitch and roll zeroed, and axisY copies the reference rotation; otherwise
	/// axisY sits at the target facing the camera.
	/// </summary>
	public virtual void CreateRotationTargetAxis()
	{
		if (rotationTarget != null)
		{
			rotationTargetAxisX = new GameObject(gameObject.name + "_rotationTargetAxisX").transform;
			rotationTargetAxisY = new GameObject(gameObject.name + "_rotationTargetAxisY").transform;
			if (rotationTargetAxisReference != null)
			{
				rotationTargetPivot = new GameObject(gameObject.name + "_rotationTargetPivot").transform;
				rotationTargetPivot.SetParent(rotationTarget.parent);
				rotationTargetPivot.position = rotationTargetAxisReference.position;
				// The pivot looks from itself toward the camera, and then its x and z Euler angles
				// are zeroed one at a time, leaving only yaw.
				rotationTargetPivot.transform.rotation = Quaternion.LookRotation(transform.position - rotationTargetPivot.position,Vector3.up);
				var pivotRotationX = rotationTargetPivot.transform.rotation;
				var pivotEulerX = pivotRotationX.eulerAngles;
				pivotEulerX.x = 0;
				pivotRotationX.eulerAngles = pivotEulerX;
				rotationTargetPivot.transform.rotation = pivotRotationX;
				var pivotRotationZ = rotationTargetPivot.transform.rotation;
				var pivotEulerZ = pivotRotationZ.eulerAngles;
				pivotEulerZ.z = 0;
				pivotRotationZ.eulerAngles = pivotEulerZ;
				rotationTargetPivot.transform.rotation = pivotRotationZ;
				rotationTargetAxisY.SetParent(rotationTargetPivot);
				rotationTargetAxisY.transform.localPosition = Vector3.zero;
				rotationTargetAxisY.transform.rotation = rotationTargetAxisReference.rotation;
			}
			else
			{
				rotationTargetAxisY.SetParent(rotationTarget.parent);
				rotationTargetAxisY.position = target.position;
				rotationTargetAxisY.transform.rotation = Quaternion.LookRotation(transform.position - rotationTargetAxisY.position,Vector3.up);
			}
			rotationTargetAxisX.SetParent(rotationTargetAxisY);
			if (rotationTargetAxisReference != null)
			{
				rotationTargetAxisX.position = rotationTargetAxisReference.position;
			}
			else
			{
				rotationTargetAxisX.position = target.position;
			}
			// The stored Euler angles are applied before rotationTarget is attached, so the target
			// joins under an already turned axis.
			var axisXRotation = rotationTargetAxisX.localRotation;
			axisXRotation.eulerAngles = rotationTargetAxisXEuler;
			rotationTargetAxisX.localRotation = axisXRotation;
			rotationTarget.SetParent(rotationTargetAxisX);
		}
	}
	public override void Start()
	{
		base.Start();
	}
	public virtual void UseCameraOrbitControlStateData(CameraOrbitControlStateData _cameraOrbitControlStateData)
	{
		UseCameraOrbitControlStateData(_cameraOrbitControlStateData, true, true);
	}
	/// <summary>
	/// Only desired values change; LateUpdate then eases the current values toward them, so the
	/// switch animates with the damping settings. All three zoom values are set whatever zoomMethod
	/// is.
	/// </summary>
	public virtual void UseCameraOrbitControlStateData(CameraOrbitControlStateData _cameraOrbitControlStateData, bool useRotation, bool useZoom)
	{
		if (useRotation)
		{
			desiredX = _cameraOrbitControlStateData.desiredX;
			desiredY = _cameraOrbitControlStateData.desiredY;
		}
		if (useZoom)
		{
			desiredDistance = _cameraOrbitControlStateData.desiredDistance;
			desiredFieldOfView = _cameraOrbitControlStateData.desiredFieldOfView;
			desiredOrthographicSize = _cameraOrbitControlStateData.desiredOrthographicSize;
		}
	}
	/// <summary>
	/// True only when all five desired values equal the state's values exactly; the ternary maps a
	/// match to 1 and back to a bool.
	/// </summary>
	public virtual bool CameraOrbitControlStateIsSet(CameraOrbitControlStateData _cameraOrbitControlStateData)
	{
		return (!(desiredX == _cameraOrbitControlStateData.desiredX && desiredY == _cameraOrbitControlStateData.desiredY && desiredDistance == _cameraOrbitControlStateData.desiredDistance && desiredFieldOfView == _cameraOrbitControlStateData.desiredFieldOfView && desiredOrthographicSize == _cameraOrbitControlStateData.desiredOrthographicSize)? 0 : 1) != 0;
	}
	/// <summary>
	/// Turns a soft minimum distance into a field of view that shows, at zoomPositionMinimum, the
	/// height seen at that distance with the permanent original field of view. For example, with 60
	/// and a soft minimum of 2, the height is 2·tan(30°)·2 ≈ 2.31. With zoomPositionMinimum 1,
	/// atan(1.155) ≈ 0.857 divided by 0.008726646 gives ≈ 98.2. A value of 0 keeps the previous
	/// softZoomFOVMinimum.
	/// </summary>
	public virtual void SetSoftZoomPositionMinimum(float _softZoomPositionMinimum)
	{
		softZoomPositionMinimum = _softZoomPositionMinimum;
		if (softZoomPositionMinimum != 0)
		{
			softZoomPositionMinimumViewHeight = 2f * Mathf.Tan(permanentOriginals.fieldOfView * 0.5f * 3.14159274f / 180) * softZoomPositionMinimum;
			softZoomFOVMinimum = Mathf.Atan(softZoomPositionMinimumViewHeight / (zoomPositionMinimum * 2f)) / 0.008726646f;
		}
		softZoomOriginalsSet = false;
	}
	/// <summary>
	/// Same conversion for the maximum, measured against zoomPositionMaximum.
	/// </summary>
	public virtual void SetSoftZoomPositionMaximum(float _softZoomPositionMaximum)
	{
		softZoomPositionMaximum = _softZoomPositionMaximum;
		if (softZoomPositionMaximum != 0)
		{
			softZoomPositionMaximumViewHeight = 2f * Mathf.Tan(permanentOriginals.fieldOfView * 0.5f * 3.14159274f / 180) * softZoomPositionMaximum;
			softZoomFOVMaximum = Mathf.Atan(softZoomPositionMaximumViewHeight / (zoomPositionMaximum * 2f)) / 0.008726646f;
		}
		softZoomOriginalsSet = false;
	}
	public virtual void SetNormalizedZoomSpeed(float _normalizedZoomSpeed)
	{
		normalizedZoomSpeed = _normalizedZoomSpeed;
		softZoomOriginalsSet = false;
	}
	public virtual void SetSoftZoomDamping(float _softZoomDamping)
	{
		softZoomDamping = _softZoomDamping;
		softZoomOriginalsSet = false;
	}
	public virtual void SetSoftZoomFOVMinimum(float _softZoomFOVMinimum)
	{
		softZoomFOVMinimum = _softZoomFOVMinimum;
		softZoomOriginalsSet = false;
	}
	public virtual void SetSoftZoomFOVMaximum(float _softZoomFOVMaximum)
	{
		softZoomFOVMaximum = _softZoomFOVMaximum;
		softZoomOriginalsSet = false;
	}
	public virtual float GetSoftZoomFOVMinimum()
	{
		return softZoomFOVMinimum;
	}
	public virtual float GetSoftZoomFOVMaximum()
	{
		return softZoomFOVMaximum;
	}
	/// <summary>
	/// Runs only in Position mode, while not flying or frozen, and with both soft limits above
	/// zero. It changes the camera field of view along with the zoom distance, so moving between
	/// the distance limits can also widen or narrow the view. The curve is rebuilt after any setter
	/// clears softZoomOriginalsSet.
	/// </summary>
	public virtual void UpdateSoftZoomLimits()
	{
		if (zoomMethod == ZoomMethod.Position && !isFlying && !freezed && !(softZoomFOVMinimum <= 0) && !(softZoomFOVMaximum <= 0))
		{
			if (!softZoomOriginalsSet)
			{
				// For example, an original distance of 10 in a 1..100 range gives (10-1)/99 ≈
				// 0.091 as the middle key time.
				originalZoomProgress = (Vector3.Distance(originals.cameraTransform.position, originals.targetTransform.position) - zoomPositionMinimum) / (zoomPositionMaximum - zoomPositionMinimum);
				softZoomCurve = new AnimationCurve();
				Keyframe[] keyframes = new Keyframe[0];
				keyframes = (Keyframe[])RuntimeServices.AddArrays(typeof(Keyframe), (Array)keyframes, (Array)new Keyframe[]
				{
					new Keyframe(0, softZoomFOVMinimum)
				});
				keyframes = (Keyframe[])RuntimeServices.AddArrays(typeof(Keyframe), (Array)keyframes, (Array)new Keyframe[]
				{
					new Keyframe(originalZoomProgress, originals.fieldOfView)
				});
				keyframes = (Keyframe[])RuntimeServices.AddArrays(typeof(Keyframe), (Array)keyframes, (Array)new Keyframe[]
				{
					new Keyframe(1f, softZoomFOVMaximum)
				});
				// With linear tangents the field of view changes in straight segments between the
				// three keys instead of along a smooth spline.
				SetLinearTangents(keyframes);
				var i = default(int);
				i = 0;
				for (; i < keyframes.Length; i++)
				{
					softZoomCurve.AddKey(keyframes[i]);
				}
				softZoomOriginalsSet = true;
			}
			// Uses desiredDistance, so the field of view moves toward where the zoom is heading
			// rather than where it is now.
			positionZoomProgress = (desiredDistance - zoomPositionMinimum) / (zoomPositionMaximum - zoomPositionMinimum);
			if (!(softZoomDamping <= 0))
			{
				camera.fieldOfView = Mathf.Lerp(camera.fieldOfView, softZoomCurve.Evaluate(positionZoomProgress), Time.deltaTime * softZoomDamping);
			}
			else
			{
				camera.fieldOfView = softZoomCurve.Evaluate(positionZoomProgress);
			}
		}
	}
	/// <summary>
	/// Sets each key's in tangent to the slope from the previous key and its out tangent to the
	/// slope toward the next key, so the curve becomes a polyline. For example, keys (0,40),
	/// (0.5,60) and (1,90) give the middle key in 40 and out 60. Equal times give an infinite
	/// tangent, equal values give 0, and the first in tangent and last out tangent are left
	/// unchanged.
	/// </summary>
	public virtual void SetLinearTangents(Keyframe[] keys)
	{
		var index = default(int);
		var previousPoint = default(Vector2);
		var currentPoint = default(Vector2);
		var nextPoint = default(Vector2);
		var delta = default(Vector2);
		index = 0;
		for (; index < keys.Length; index++)
		{
			if (index > 0)
			{
				previousPoint = new Vector2(keys[index - 1].time, keys[index - 1].value);
				currentPoint = new Vector2(keys[index].time, keys[index].value);
				delta = currentPoint - previousPoint;
				if (delta.x == 0f)
				{
					keys[index].inTangent = float.PositiveInfinity;
				}
				else if (delta.y == 0)
				{
					keys[index].inTangent = 0f;
				}
				else
				{
					keys[index].inTangent = delta.y/delta.x;
				}
			}
			if (index < keys.Length - 1)
			{
				nextPoint = new Vector2(keys[index + 1].time, keys[index + 1].value);
				currentPoint = new Vector2(keys[index].time, keys[index].value);
				delta = nextPoint - currentPoint;
				if (delta.x == 0f)
				{
					keys[index].outTangent = float.PositiveInfinity;
				}
				else if (delta.y == 0)
				{
					keys[index].outTangent = 0f;
				}
				else
				{
					keys[index].outTangent = delta.y/delta.x;
				}
			}
		}
	}
	public override void LateUpdate()
	{
		// Runs before this frame's input, so it uses the desired distance left by earlier calls.
		UpdateSoftZoomLimits();
		StoreOldAxes();
		UpdateCameraInputTransform();
		if (kGlobals.sceneStarted)
		{
			// Inspector edits to limits or toggles are picked up only once the scene has started.
			if (lastOrbitMinimumX != orbitMinimumX || lastOrbitMaximumX != orbitMaximumX || lastOrbitMinimumY != orbitMinimumY || lastOrbitMaximumY != orbitMaximumY)
			{
				SetupOrbitMinMaxVariables();
			}
			if (lastPanning != panning)
			{
				SetPanning(panning, true);
			}
			if (lastRotating != rotating)
			{
				SetRotating(rotating, true);
			}
		}
		// When frozen, the stored pose is read back from the transform and the orbit update below
		// is skipped.
		if (freezed)
		{
			currentPosition = transform.position;
			currentRotation = transform.rotation;
		}
		if (!isFlying && !freezed && (bool)target)
		{
			if (kGlobals.sceneStarted)
			{
				bool touching = default(bool);
				bool touchFree = default(bool);
				touching = Input.touchCount > 0;
				touchFree = (k.input.IsTouchFree(new FreeExclude[]
				{
					FreeExclude.GUIElement,
					FreeExclude.Text2D,
					FreeExclude.Text3D
				}) && !k.input.IsTouchOverGUI());
				// Both checks are re-evaluated each frame; dragFreeInput below holds the state
				// from when the touch began.
				clickFreeInput = (touching && touchFree);
				// buttonDown still holds last frame's touching value here, so this branch sees
				// only the first frame of a touch.
				if (!buttonDown && clickFreeInput)
				{
					dragFreeInput = true;
				}
				else if (dragFreeInput && !buttonDown)
				{
					dragFreeInput = false;
				}
				buttonDown = touching;
				var firstTouch = default(Touch);
				var secondTouch = default(Touch);
				var firstDelta = default(Vector2);
				var secondDelta = default(Vector2);
				if (Input.touchCount > 0)
				{
					firstTouch = Input.GetTouch(0);
					// Deltas are rescaled to frame time so drag speed does not depend on the rate
					// of touch events.
					firstDelta = GetTouchDeltaPosition(firstTouch, true);
				}
				if (Input.touchCount > 1)
				{
					secondTouch = Input.GetTouch(1);
					secondDelta = GetTouchDeltaPosition(secondTouch, true);
				}
				if (Input.touchCount == 1)
				{
					// A new single touch arms gesture detection, which DoRotationGesture consumes
					// as the drag continues.
					if (firstTouch.phase == TouchPhase.Began && kGlobals.rotatingVisible && clickFreeInput && dragFreeInput && !kGlobals.vr)
					{
						rotationGestureStarted = true;
					}
					if (!panning && clickFreeInput && dragFreeInput)
					{
						// The 0.0009 multiplier is only read by the old orbit formula.
						DoOrbit(firstDelta.x, firstDelta.y, 0.0009f);
						DoRotationGesture();
					}
					else if (panning && !(panSpeed <= 0) && !(panRadius <= 0) && clickFreeInput && dragFreeInput)
					{
						DoPan(firstDelta.x, firstDelta.y, 0.02f);
					}
				}
				// With two fingers, pinching and panning can both act in the same frame.
				if (Input.touchCount == 2)
				{
					if (zoom && clickFreeInput && dragFreeInput)
					{
						var currentSpan = firstTouch.position - secondTouch.position;
						// The previous span is rebuilt by removing each finger's delta. For
						// example, fingers 200 px apart that end 240 px apart give +40, which
						// DoZoom turns into a zoom in.
						var previousSpan = firstTouch.position - firstDelta - (secondTouch.position - secondDelta);
						DoZoom(currentSpan.magnitude - previousSpan.magnitude, 0.02f);
						zoomEvent = true;
					}
					if (!(panSpeed <= 0) && !(panRadius <= 0) && clickFreeInput && dragFreeInput)
					{
						var sameDirection = false;
						// Both fingers must move within the same sign quadrant, where a zero
						// component fits either sign; the pan then uses the second finger's delta.
						if (!(firstDelta.x < 0) && !(firstDelta.y < 0) && !(secondDelta.x < 0) && !(secondDelta.y < 0))
						{
							sameDirection = true;
						}
						else if (!(firstDelta.x < 0) && !(firstDelta.y > 0) && !(secondDelta.x < 0) && !(secondDelta.y > 0))
						{
							sameDirection = true;
						}
						else if (!(firstDelta.x > 0) && !(firstDelta.y < 0) && !(secondDelta.x > 0) && !(secondDelta.y < 0))
						{
							sameDirection = true;
						}
						else if (!(firstDelta.x > 0) && !(firstDelta.y > 0) && !(secondDelta.x > 0) && !(secondDelta.y > 0))
						{
							sameDirection = true;
						}
						// A finger that did not move at all cancels the pan, so a pinch with one
						// finger held still does not pan.
						if (firstDelta.x == 0 && firstDelta.y == 0 || secondDelta.x == 0 && secondDelta.y == 0)
						{
							sameDirection = false;
						}
						if (sameDirection)
						{
							DoPan(secondDelta.x, secondDelta.y, 0.02f);
						}
					}
				}
			}
			if (kGlobals.vrVisible && target != null)
			{
				var cameraTransform = transform;
				// The camera takes the input transform's angles, with the permanent original yaw
				// added to the yaw.
				cameraTransform.rotation = Quaternion.Euler(cameraInputTransform.eulerAngles.x, cameraInputTransform.eulerAngles.y + permanentOriginals.cameraTransform.rotation.eulerAngles.y, cameraInputTransform.eulerAngles.z);
				gyroX = cameraTransform.eulerAngles.y;
				gyroY = cameraTransform.eulerAngles.x;
				// When yaw crosses 0/360 between frames, the last value is shifted by 360 so the
				// difference stays small. For example, a last value of 350 and a current value of
				// 5 make lastGyroX -10, so the yaw delta is +15 rather than -345.
				if (!(lastGyroX >= 90) && !(gyroX <= 270))
				{
					lastGyroX += 360;
				}
				if (!(gyroX >= 90) && !(lastGyroX <= 270))
				{
					lastGyroX -= 360;
				}
				if (!(lastGyroY >= 90) && !(gyroY <= 270))
				{
					lastGyroY += 360;
				}
				if (!(gyroY >= 90) && !(lastGyroY <= 270))
				{
					lastGyroY -= 360;
				}
				// The angles are tracked while VR is visible, but they drive the orbit only in VR
				// mode; pitch is set absolutely and yaw is added as a delta.
				if (kGlobals.vr)
				{
					AddDesiredDeltaX(gyroX - lastGyroX);
					SetDesiredY(gyroY);
					lastGyroX = gyroX;
					lastGyroY = gyroY;
				}
			}
			// Non-positive distance limits are forced to 0.01 before they are used as clamp bounds
			// and divisors.
			if (!(zoomPositionMinimum > 0))
			{
				zoomPositionMinimum = 0.01f;
			}
			if (!(zoomPositionMaximum > 0))
			{
				zoomPositionMaximum = 0.01f;
			}
			originalTargetDistance = Vector3.Distance(originals.targetTransform.position, transform.position);
			currentTargetDistance = Vector3.Distance(target.position, transform.position);
			// Applies with no pan target while panning is on in all three axes, or with a pan
			// target of positive scale on every axis.
			if (panTarget == null && panning && panAxes.x && panAxes.y && panAxes.z || !(panTarget == null) && panTarget.localScale.x > 0 && panTarget.localScale.y > 0 && panTarget.localScale.z > 0)
			{
				if (!animatedTarget)
				{
					// Both limits move by how much farther the target is than its original
					// position, as seen from the camera. For example, limits 1..100 with the
					// target 5 units farther become 6..105. The minimum is never below a tenth of
					// the configured minimum.
					zoomPositionMinimum = originalZoomPositionMinimum + (currentTargetDistance - originalTargetDistance);
					zoomPositionMaximum = originalZoomPositionMaximum + (currentTargetDistance - originalTargetDistance);
					if (!(zoomPositionMinimum >= originalZoomPositionMinimum * 0.1f))
					{
						zoomPositionMinimum = originalZoomPositionMinimum * 0.1f;
					}
				}
			}
			UpdateZoomOverflow();
			if (zoomMethod == ZoomMethod.Position)
			{
				desiredDistance = Mathf.Clamp(desiredDistance, zoomPositionMinimum, zoomPositionMaximum);
				// Each flagged axis moves halfway toward the angle at the same fraction of its
				// limits as the zoom progress. For example, progress 0.25 with X limits -30..30
				// aims at -15, and desiredX covers half the remaining gap each frame.
				if ((orbitZoom.x || orbitZoom.y) && !(desiredDistance < zoomPositionMinimum) && !(desiredDistance > zoomPositionMaximum))
				{
					var zoomProgress = GetTargetDistanceNormalized(true);
					if (orbitZoom.x && !freeOrbitOnX)
					{
						var zoomOrbitX = absOrbitMinimumX + (absOrbitMaximumX - absOrbitMinimumX) * zoomProgress;
						desiredX = Mathf.Lerp(desiredX, zoomOrbitX, 0.5f);
					}
					if (orbitZoom.y && !freeOrbitOnY)
					{
						var zoomOrbitY = absOrbitMinimumY + (absOrbitMaximumY - absOrbitMinimumY) * zoomProgress;
						desiredY = Mathf.Lerp(desiredY, zoomOrbitY, 0.5f);
					}
				}
			}
			// After a reset to zero, the applied speeds climb back toward the configured speeds by
			// a Time.deltaTime share of the gap each frame.
			appliedRotationSpeed = Mathf.Lerp(appliedRotationSpeed, rotationSpeed, Time.deltaTime);
			appliedRotationYSpeed = Mathf.Lerp(appliedRotationYSpeed, rotationYSpeed, Time.deltaTime);
			if (rotating && kGlobals.rotatingVisible && kGlobals.sceneStarted)
			{
				// AntiClockwise adds positive yaw, and Clockwise subtracts it.
				AddDesiredDeltaX(appliedRotationSpeed * Time.deltaTime * ((rotationDirection != RotationDirection.AntiClockwise) ? -1f : 1f));
				if (rotationDirectionVertical != RotationDirectionVertical.None)
				{
					AddDesiredDeltaY(appliedRotationYSpeed * Time.deltaTime * ((rotationDirectionVertical != RotationDirectionVertical.Up) ? -1f : 1f));
				}
			}
			if (!freeOrbitOnX)
			{
				var previousDesiredX = desiredX;
				// Any clamp of yaw, whether caused by auto rotation or by a drag, reverses the
				// auto-rotation direction, so auto rotation swings back and forth between the X
				// limits.
				desiredX = Mathf.Clamp(desiredX, absOrbitMinimumX, absOrbitMaximumX);
				if (desiredX != previousDesiredX)
				{
					SwitchRotationDirection();
				}
			}
			if (kGlobals.vr)
			{
				float viewDistance = 0;
				if (zoomMethod == ZoomMethod.Position)
				{
					// In Position mode the width of the distance range serves as the view
					// distance, and in the other modes the live distance to the target does.
					viewDistance = zoomPositionMaximum - zoomPositionMinimum;
				}
				else if (target != null)
				{
					viewDistance = Vector3.Distance(transform.position, target.position);
				}
				if (!(viewDistance <= 0))
				{
					// The offset is the arcsine of half the eye distance over the view distance,
					// capped at half the pitch range so the narrowed limits cannot cross.
					eyeDistanceOffset = Mathf.Asin(anaglyphSettings.eyeDistance * 0.5f / viewDistance) * 57.2957764f;
					eyeDistanceOffset = Mathf.Clamp(eyeDistanceOffset, 0, (absOrbitMaximumY - absOrbitMinimumY) * 0.5f);
				}
			}
			if (!freeOrbitOnY)
			{
				desiredY = Mathf.Clamp(desiredY, absOrbitMinimumY + eyeDistanceOffset, absOrbitMaximumY - eyeDistanceOffset);
			}
			// Eases the zoom values after all desired values for this frame are settled.
			GetCurrentZoomValues();
			var followTemporaryTarget = default(bool);
			// The target follows the temporary target when panning is possible or a zoom target
			// exists, but never for an animated target.
			if (animatedTarget)
			{
				followTemporaryTarget = false;
			}
			else if (!(panSpeed <= 0) && !(panRadius <= 0))
			{
				followTemporaryTarget = true;
			}
			else if (zoomTarget != null)
			{
				followTemporaryTarget = true;
			}
			else
			{
				followTemporaryTarget = false;
			}
			if (followTemporaryTarget)
			{
				if (!(panDamping <= 0))
				{
					// With a zoom target the follow speed is zoomDamping; otherwise it is
					// panDamping × 1.8. panDamping at or below zero snaps in both cases.
					if (zoomTarget != null)
					{
						target.position = Vector3.Lerp(target.position, temporaryTarget.transform.position, Time.deltaTime * zoomDamping);
					}
					else
					{
						target.position = Vector3.Lerp(target.position, temporaryTarget.transform.position, Time.deltaTime * panDamping * 1.8f);
					}
				}
				else
				{
					target.position = temporaryTarget.transform.position;
				}
			}
			// Runs when the zoom rate or the zoom target's position changed since the last
			// placement.
			if ((bool)zoomTarget && (zoomRate != lastZoomRate || zoomTarget.position != lastZoomTargetPosition))
			{
				// A zero currentZoomRate is raised by one frame of zoom damping before it is used
				// as a divisor.
				if (currentZoomRate == 0)
				{
					currentZoomRate += Time.deltaTime * zoomDamping;
				}
				var zoomTargetFactor = default(float);
				// With currentZoomRate at its starting 1, the factor equals zoomRate, so a half
				// zoom-in puts the temporary target halfway to the zoom target. After a pan sets
				// currentZoomRate, zooming in further keeps the factor at 1, and zooming out
				// scales it down proportionally.
				if (!(currentZoomRate < zoomRate))
				{
					zoomTargetFactor = zoomRate/currentZoomRate;
				}
				else
				{
					zoomTargetFactor = 1f;
				}
				temporaryTarget.transform.position = Vector3.Lerp(originals.targetTransform.position, zoomTarget.position, zoomTargetFactor);
				temporaryTarget.transform.position = ClampPanningField(temporaryTarget.transform.position);
				lastZoomRate = zoomRate;
				lastZoomTargetPosition = zoomTarget.position;
			}
			// While auto rotating, pitch and distance are pulled back to their stored fractions,
			// so they follow limits that shift.
			if (rotating)
			{
				MaintainDesiredYPercentage();
				MaintainDesiredDistancePercentage();
			}
			// With a camera input transform in use, the angles snap instead of easing.
			if (!(orbitDamping <= 0) && !usingCameraInputTransform)
			{
				currentX = Mathf.LerpAngle(currentX, desiredX, Time.deltaTime * orbitDamping);
				currentY = Mathf.LerpAngle(currentY, desiredY, Time.deltaTime * orbitDamping);
			}
			else
			{
				currentX = desiredX;
				currentY = desiredY;
			}
			Quaternion rotation = Quaternion.Euler(currentY, currentX, 0);
			if (Screen.orientation != ScreenOrientation.LandscapeRight)
			{
				// The unconstrained rotation takes its roll from the input transform, turned by
				// 180 degrees in LandscapeRight.
				unconstrainedRotation = Quaternion.Euler(unconstrainedDesiredY, unconstrainedDesiredX, cameraInputTransform.transform.eulerAngles.z);
			}
			else
			{
				unconstrainedRotation = Quaternion.Euler(unconstrainedDesiredY, unconstrainedDesiredX, cameraInputTransform.transform.eulerAngles.z + 180f);
			}
			if (animatedTarget)
			{
				// The orbit angles become relative to the animated target, and flagged axes are
				// then pinned to fixed Euler values.
				rotation = (target.rotation)*rotation;
				unconstrainedRotation = (target.rotation)*unconstrainedRotation;
				if (animatedAxes.x)
				{
					var rotationEuler = rotation.eulerAngles;
					rotationEuler.x = animatedAxes.value.x;
					rotation.eulerAngles = rotationEuler;
					var unconstrainedEuler = unconstrainedRotation.eulerAngles;
					unconstrainedEuler.x = animatedAxes.value.x;
					unconstrainedRotation.eulerAngles = unconstrainedEuler;
				}
				if (animatedAxes.y)
				{
					var rotationEuler = rotation.eulerAngles;
					rotationEuler.y = animatedAxes.value.y;
					rotation.eulerAngles = rotationEuler;
					var unconstrainedEuler = unconstrainedRotation.eulerAngles;
					unconstrainedEuler.y = animatedAxes.value.y;
					unconstrainedRotation.eulerAngles = unconstrainedEuler;
				}
				if (animatedAxes.z)
				{
					var rotationEuler = rotation.eulerAngles;
					rotationEuler.z = animatedAxes.value.z;
					rotation.eulerAngles = rotationEuler;
					var unconstrainedEuler = unconstrainedRotation.eulerAngles;
					unconstrainedEuler.z = animatedAxes.value.z;
					unconstrainedRotation.eulerAngles = unconstrainedEuler;
				}
			}
			// The rotation is split between the camera and the rotation target: an axis the camera
			// does not use keeps its original angle on the camera, and the copy for the rotation
			// target keeps the original angle on the axis the camera does use.
			rotationTargetRotaion = rotation;
			if (!useCameraRotaionY)
			{
				var rotationEuler = rotation.eulerAngles;
				rotationEuler.x = originals.cameraTransform.rotation.eulerAngles.x;
				rotation.eulerAngles = rotationEuler;
			}
			else
			{
				var targetEuler = rotationTargetRotaion.eulerAngles;
				targetEuler.x = originals.cameraTransform.rotation.eulerAngles.x;
				rotationTargetRotaion.eulerAngles = targetEuler;
			}
			if (!useCameraRotaionX)
			{
				var rotationEuler = rotation.eulerAngles;
				rotationEuler.y = originals.cameraTransform.rotation.eulerAngles.y;
				rotation.eulerAngles = rotationEuler;
			}
			else
			{
				var targetEuler = rotationTargetRotaion.eulerAngles;
				targetEuler.y = originals.cameraTransform.rotation.eulerAngles.y;
				rotationTargetRotaion.eulerAngles = targetEuler;
			}
			// The camera sits currentDistance behind the target along its own forward direction,
			// so it faces the target.
			Vector3 position = target.position - rotation * Vector3.forward * currentDistance;
			Vector3 unconstrainedPosition = target.position - unconstrainedRotation * Vector3.forward * currentDistance;
			// VR roll is added after the position is computed, so it turns the view without moving
			// the camera.
			if (kGlobals.vr)
			{
				if (Screen.orientation != ScreenOrientation.LandscapeRight)
				{
					var rotationEuler = rotation.eulerAngles;
					rotationEuler.z = cameraInputTransform.rotation.eulerAngles.z;
					rotation.eulerAngles = rotationEuler;
				}
				else
				{
					var rotationEuler = rotation.eulerAngles;
					rotationEuler.z = (cameraInputTransform.rotation * Quaternion.Euler(0, 0, 180f)).eulerAngles.z;
					rotation.eulerAngles = rotationEuler;
				}
			}
			if (rotationTarget != null)
			{
				if (rotationTargetAxisY != null && !useCameraRotaionY)
				{
					// axisY is rolled by the negated pitch change from the original pitch, tilting
					// the rotation target in place of the camera.
					var axisYAngle = (rotationTargetRotaion.eulerAngles.x - originals.cameraTransform.rotation.eulerAngles.x)*-1f;
					var axisYRotation = rotationTargetAxisY.localRotation;
					var axisYEuler = axisYRotation.eulerAngles;
					axisYEuler.z = axisYAngle;
					axisYRotation.eulerAngles = axisYEuler;
					rotationTargetAxisY.localRotation = axisYRotation;
				}
				rotationTargetAxisXEuler.x = 0;
				rotationTargetAxisXEuler.y = rotationTargetRotaion.eulerAngles.y*-1f;
				rotationTargetAxisXEuler.z = 0;
			}
			// The transform receives the pose stored by the previous run before this frame's pose
			// replaces it, so what is shown lags the computed pose by one LateUpdate.
			transform.rotation = currentRotation;
			currentRotation = rotation;
			SetPosition(currentPosition);
			currentPosition = position;
			// The axes are created on the first frame a rotation target exists; after that only
			// axisX is turned each frame.
			if (rotationTargetAxisX == null || rotationTargetAxisY == null)
			{
				CreateRotationTargetAxis();
			}
			else
			{
				var axisXRotation = rotationTargetAxisX.localRotation;
				axisXRotation.eulerAngles = rotationTargetAxisXEuler;
				rotationTargetAxisX.localRotation = axisXRotation;
			}
			if (unconstrainedTransform != null)
			{
				unconstrainedTransform.position = unconstrainedPosition;
				unconstrainedTransform.rotation = unconstrainedRotation;
			}
			// Position mode applies no lens change here; the field of view and orthographic size
			// are written only in their own modes.
			if (zoomMethod == ZoomMethod.FieldOfView)
			{
				GetComponent<Camera>().fieldOfView = currentFieldOfView;
			}
			else if (zoomMethod == ZoomMethod.Orthographic)
			{
				GetComponent<Camera>().orthographicSize = currentOrthographicSize;
			}
			// The event reports the eased value together with the normalized desired value.
			if (zoomEvent)
			{
				ZoomMethod eventMethod = zoomMethod;
				if (eventMethod == ZoomMethod.Position)
				{
					kService.events.DoCameraZoom(currentDistance, GetTargetDistanceNormalized(true));
				}
				else if (eventMethod == ZoomMethod.FieldOfView)
				{
					kService.events.DoCameraZoom(currentFieldOfView, GetFieldOfViewNormalized(true));
				}
				else if (eventMethod == ZoomMethod.Orthographic)
				{
					kService.events.DoCameraZoom(currentOrthographicSize, GetOrthographicSizeNormalized(true));
				}
				kService.zoomBar.Show();
				zoomEvent = false;
			}
			ZoomMethod barMethod = zoomMethod;
			// The zoom bar gets both the eased and the desired fraction of the active zoom range
			// each frame.
			if (barMethod == ZoomMethod.Position)
			{
				kService.zoomBar.SetValue(GetTargetDistanceNormalized(false));
				kService.zoomBar.SetDesiredValue(GetTargetDistanceNormalized(true));
			}
			else if (barMethod == ZoomMethod.FieldOfView)
			{
				kService.zoomBar.SetValue(GetFieldOfViewNormalized(false));
				kService.zoomBar.SetDesiredValue(GetFieldOfViewNormalized(true));
			}
			else if (barMethod == ZoomMethod.Orthographic)
			{
				kService.zoomBar.SetValue(GetOrthographicSizeNormalized(false));
				kService.zoomBar.SetDesiredValue(GetOrthographicSizeNormalized(true));
			}
		}
		StoreNewAxes();
		if (!kGlobals.vr && !freezed)
		{
			// The angle offset is applied only outside VR and while not frozen, after the axes are
			// stored.
			ApplyCameraAngleOffset();
		}
	}
	/// <summary>
	/// When vertical auto rotation is off, it starts toward the farther bound: Up if the current
	/// fraction is at least as far from max as from min. For example, fraction 0.3 with bounds
	/// 0.2..0.8 gives |0.3-0.8| = 0.5 ≥ 0.1, so Up, which raises desiredY.
	/// </summary>
	public virtual void SetRotationY(float _speed, float _yMinNorm, float _yMaxNorm)
	{
		if (rotationDirectionVertical == RotationDirectionVertical.None)
		{
			rotationDirectionVertical = ((Mathf.Abs(desiredYPercentage - _yMaxNorm) >= Mathf.Abs(desiredYPercentage - _yMinNorm)) ? RotationDirectionVertical.Up : RotationDirectionVertical.Down);
		}
		rotationYSpeed = _speed;
		rotationYMinNorm = _yMinNorm;
		rotationYMaxNorm = _yMaxNorm;
	}
	/// <summary>
	/// Returns the desired zoom of the active method as a 0..1 fraction of its limits.
	/// </summary>
	public virtual float GetZoom()
	{
		var zoomValue = 0f;
		ZoomMethod method = zoomMethod;
		if (method == ZoomMethod.Position)
		{
			zoomValue = GetTargetDistanceNormalized(true);
		}
		else if (method == ZoomMethod.FieldOfView)
		{
			zoomValue = GetFieldOfViewNormalized(true);
		}
		else if (method == ZoomMethod.Orthographic)
		{
			zoomValue = GetOrthographicSizeNormalized(true);
		}
		return zoomValue;
	}
	/// <summary>
	/// Only the Position branch also syncs the overflow value and the distance percentage.
	/// </summary>
	public virtual void SetZoom(float _zoom)
	{
		ZoomMethod method = zoomMethod;
		if (method == ZoomMethod.Position)
		{
			SetTargetDistanceNormalized(_zoom);
		}
		else if (method == ZoomMethod.FieldOfView)
		{
			SetFieldOfViewNormalized(_zoom);
		}
		else if (method == ZoomMethod.Orthographic)
		{
			SetOrthographicSizeNormalized(_zoom);
		}
	}
	/// <summary>
	/// Scales the touch delta by frame time over touch time, so it reflects one rendered frame. For
	/// example, a 0.033 s frame with a 0.016 s touch turns a 10 px delta into about 20.6 px. A
	/// zero, NaN or infinite ratio, as when touch.deltaTime is 0, falls back to 1.
	/// </summary>
	public override Vector2 GetTouchDeltaPosition(Touch touch, bool weightPosition)
	{
		var weight = 1f;
		if (weightPosition)
		{
			weight = Time.deltaTime/touch.deltaTime;
			if (weight == 0 || float.IsNaN(weight) || float.IsInfinity(weight))
			{
				weight = 1f;
			}
		}
		return touch.deltaPosition*weight;
	}
	/// <summary>
	/// Zeroing the applied speeds makes the reversed rotation ease in instead of jumping.
	/// </summary>
	public virtual void SwitchRotationDirection()
	{
		if (rotationDirection == RotationDirection.Clockwise)
		{
			rotationDirection = RotationDirection.AntiClockwise;
		}
		else
		{
			rotationDirection = RotationDirection.Clockwise;
		}
		appliedRotationSpeed = 0;
		appliedRotationYSpeed = 0;
	}
	public override void ResetZoomOverflow()
	{
		base.ResetZoomOverflow();
		desiredDistanceOverflow = desiredDistance;
		desiredFieldOfViewOverflow = desiredFieldOfView;
		desiredOrthographicSizeOverflow = desiredOrthographicSize;
	}
	/// <summary>
	/// Position passes the configured limits as the last pair because the working limits can drift;
	/// field of view and orthographic size pass the same limits twice.
	/// </summary>
	public virtual void UpdateZoomOverflow()
	{
		ZoomMethod method = zoomMethod;
		if (method == ZoomMethod.Position)
		{
			desiredDistanceOverflow = UpdateZoomOverflow(desiredDistanceOverflow, desiredDistance, zoomPositionMaximum, zoomPositionMinimum, originalZoomPositionMaximum, originalZoomPositionMinimum);
		}
		else if (method == ZoomMethod.FieldOfView)
		{
			desiredFieldOfViewOverflow = UpdateZoomOverflow(desiredFieldOfViewOverflow, desiredFieldOfView, zoomFieldOfViewMaximum, zoomFieldOfViewMinimum, zoomFieldOfViewMaximum, zoomFieldOfViewMinimum);
		}
		else if (method == ZoomMethod.Orthographic)
		{
			desiredOrthographicSizeOverflow = UpdateZoomOverflow(desiredOrthographicSizeOverflow, desiredOrthographicSize, zoomOrthographicMaximum, zoomOrthographicMinimum, zoomOrthographicMaximum, zoomOrthographicMinimum);
		}
	}
	/// <summary>
	/// Eases the active method's value toward its desired value, clamps it, and derives zoomRate.
	/// Position mode relies on LateUpdate's earlier clamp of desiredDistance, while the other modes
	/// clamp their desired value here first.
	/// </summary>
	public virtual void GetCurrentZoomValues()
	{
		ZoomMethod method = zoomMethod;
		if (method == ZoomMethod.Position)
		{
			if (!(zoomDamping <= 0))
			{
				currentDistance = Mathf.Lerp(currentDistance, desiredDistance, Time.deltaTime * zoomDamping);
			}
			else
			{
				currentDistance = desiredDistance;
			}
			currentDistance = Mathf.Clamp(currentDistance, zoomPositionMinimum, zoomPositionMaximum);
			zoomDistance = currentDistance;
			// zoomRate is 0 whenever the desired value equals the original value.
			if (originalZoomDistance != desiredDistance)
			{
				zoomRate = (originalZoomDistance - desiredDistance)/(originalZoomDistance - zoomPositionMinimum);
			}
			else
			{
				zoomRate = 0;
			}
		}
		else if (method == ZoomMethod.FieldOfView)
		{
			desiredFieldOfView = Mathf.Clamp(desiredFieldOfView, zoomFieldOfViewMinimum, zoomFieldOfViewMaximum);
			if (!(zoomDamping <= 0))
			{
				currentFieldOfView = Mathf.Lerp(currentFieldOfView, desiredFieldOfView, Time.deltaTime * zoomDamping);
			}
			else
			{
				currentFieldOfView = desiredFieldOfView;
			}
			currentFieldOfView = Mathf.Clamp(currentFieldOfView, zoomFieldOfViewMinimum, zoomFieldOfViewMaximum);
			if (originals.fieldOfView != desiredFieldOfView)
			{
				// For example, an original field of view of 60, a minimum of 20 and a desired
				// value of 40 give (60-40)/(60-20) = 0.5.
				zoomRate = (originals.fieldOfView - desiredFieldOfView)/(originals.fieldOfView - zoomFieldOfViewMinimum);
			}
			else
			{
				zoomRate = 0;
			}
		}
		else if (method == ZoomMethod.Orthographic)
		{
			desiredOrthographicSize = Mathf.Clamp(desiredOrthographicSize, zoomOrthographicMinimum, zoomOrthographicMaximum);
			if (!(zoomDamping <= 0))
			{
				currentOrthographicSize = Mathf.Lerp(currentOrthographicSize, desiredOrthographicSize, Time.deltaTime * zoomDamping);
			}
			else
			{
				currentOrthographicSize = desiredOrthographicSize;
			}
			currentOrthographicSize = Mathf.Clamp(currentOrthographicSize, zoomOrthographicMinimum, zoomOrthographicMaximum);
			if (originals.orthographicSize != desiredOrthographicSize)
			{
				zoomRate = (originals.orthographicSize - desiredOrthographicSize)/(originals.orthographicSize - zoomOrthographicMinimum);
			}
			else
			{
				zoomRate = 0;
			}
		}
	}
	/// <summary>
	/// Puts the target back to its original pose, re-aims the camera, and rebuilds current and
	/// desired values as Awake does. Yaw or pitch is re-read only when its useCameraRotaion flag is
	/// set. Orthographic size comes from originals rather than the camera.
	/// </summary>
	public override void ResetCamera()
	{
		base.ResetCamera();
		zoomEvent = false;
		target.position = originals.targetTransform.position;
		target.rotation = originals.targetTransform.rotation;
		rotationGestureStarted = false;
		LookAtTarget();
		if (useCameraRotaionX)
		{
			currentX = transform.eulerAngles.y;
			desiredX = currentX;
		}
		if (useCameraRotaionY)
		{
			currentY = transform.eulerAngles.x;
			if (!(currentY <= 180))
			{
				currentY -= 360;
			}
			desiredY = currentY;
		}
		UpdateDesiredYPercentage();
		unconstrainedDesiredX = currentX;
		unconstrainedDesiredY = currentY;
		gyroX = desiredX;
		gyroY = desiredY;
		lastGyroX = desiredX;
		lastGyroY = desiredY;
		zoomDistance = Vector3.Distance(transform.position, target.position);
		currentDistance = zoomDistance;
		desiredDistance = zoomDistance;
		UpdateDesiredDistancePercentage();
		currentFieldOfView = GetComponent<Camera>().fieldOfView;
		desiredFieldOfView = GetComponent<Camera>().fieldOfView;
		currentOrthographicSize = originals.orthographicSize;
		desiredOrthographicSize = originals.orthographicSize;
		// The temporary target is moved with the target, so LateUpdate does not pull the target
		// back to the old pan position.
		temporaryTarget.transform.position = target.position;
		temporaryTarget.transform.rotation = target.rotation;
		GetCurrentZoomValues();
		lastZoomRate = zoomRate;
		currentZoomRate = 1f;
		if ((bool)zoomTarget)
		{
			zoomTarget.transform.position = originalZoomTargetPosition;
		}
		ResetZoomOverflow();
	}
	public virtual Vector2 GetPosition(bool desired)
	{
		return (((!desired)? new Vector2(currentX, currentY) : new Vector2(desiredX, desiredY)));
	}
	public virtual float GetTargetDistance(bool desired)
	{
		return ((!desired)? currentDistance : desiredDistance);
	}
	public virtual void SetTargetDistanceNormalized(float _zoom)
	{
		// 0 maps to the minimum and 1 to the maximum; values outside 0..1 are clamped by the next
		// LateUpdate in Position mode.
		desiredDistance = zoomPositionMinimum + (zoomPositionMaximum - zoomPositionMinimum)*_zoom;
		desiredDistanceOverflow = desiredDistance;
		UpdateDesiredDistancePercentage();
	}
	public virtual float GetTargetDistanceNormalized(bool desired)
	{
		return (((kUtils.NormalizeMinMax(((!desired)? currentDistance : desiredDistance), zoomPositionMinimum, zoomPositionMaximum))));
	}
	public virtual float GetFieldOfView(bool desired)
	{
		return ((!desired)? currentFieldOfView : desiredFieldOfView);
	}
	/// <summary>
	/// Desired pitch as a fraction of the absolute Y range, with 0 at the minimum.
	/// </summary>
	public virtual float GetYProgress()
	{
		return (((desiredY - absOrbitMinimumY)/(absOrbitMaximumY - absOrbitMinimumY)));
	}
	public virtual float GetAbsOrbitMinimumY()
	{
		return absOrbitMinimumY;
	}
	public virtual float GetAbsOrbitMinimumX()
	{
		return absOrbitMinimumX;
	}
	public virtual float GetAbsOrbitMaximumY()
	{
		return absOrbitMaximumY;
	}
	public virtual float GetAbsOrbitMaximumX()
	{
		return absOrbitMaximumX;
	}
	public virtual void SetFieldOfViewNormalized(float _zoom)
	{
		desiredFieldOfView = zoomFieldOfViewMinimum + (zoomFieldOfViewMaximum - zoomFieldOfViewMinimum)*_zoom;
	}
	public virtual float GetFieldOfViewNormalized(bool desired)
	{
		return (((kUtils.NormalizeMinMax(((!desired)? currentFieldOfView : desiredFieldOfView), zoomFieldOfViewMinimum, zoomFieldOfViewMaximum))));
	}
	public virtual float GetOrthographicSize(bool desired)
	{
		return ((!desired)? currentOrthographicSize : desiredOrthographicSize);
	}
	public virtual void SetOrthographicSizeNormalized(float _zoom)
	{
		desiredOrthographicSize = zoomOrthographicMinimum + (zoomOrthographicMaximum - zoomOrthographicMinimum)*_zoom;
	}
	public virtual float GetOrthographicSizeNormalized(bool desired)
	{
		return (((kUtils.NormalizeMinMax(((!desired)? currentOrthographicSize : desiredOrthographicSize), zoomOrthographicMinimum, zoomOrthographicMaximum))));
	}
	/// <summary>
	/// Where the camera ends up once easing finishes, ignoring VR roll and the useCameraRotaion
	/// splits.
	/// </summary>
	public virtual Vector3 GetDesiredPosition()
	{
		return ((target.position))-(((GetDesiredRotation())*(Vector3.forward)))*(desiredDistance);
	}
	public virtual float GetDesiredX()
	{
		return desiredX;
	}
	public virtual float GetDesiredy()
	{
		return desiredY;
	}
	public virtual float GetDesiredDistance()
	{
		return desiredDistance;
	}
	public virtual float GetDesiredFieldOfView()
	{
		return desiredFieldOfView;
	}
	public virtual float GetDesiredOrthographicSize()
	{
		return desiredOrthographicSize;
	}
	/// <summary>
	/// Applies the same animated-target composition as LateUpdate, but to the desired angles.
	/// </summary>
	public virtual Quaternion GetDesiredRotation()
	{
		var rotation = Quaternion.Euler(desiredY, desiredX, 0);
		if (animatedTarget)
		{
			rotation = (target.rotation)*rotation;
			if (animatedAxes.x)
			{
				var euler = rotation.eulerAngles;
				euler.x = animatedAxes.value.x;
				rotation.eulerAngles = euler;
			}
			if (animatedAxes.y)
			{
				var euler = rotation.eulerAngles;
				euler.y = animatedAxes.value.y;
				rotation.eulerAngles = euler;
			}
			if (animatedAxes.z)
			{
				var euler = rotation.eulerAngles;
				euler.z = animatedAxes.value.z;
				rotation.eulerAngles = euler;
			}
		}
		return rotation;
	}
	public virtual Vector3 GetUpdatedPosition()
	{
		return ((target.position))-(((GetUpdatedRotation())*(Vector3.forward)))*(currentDistance);
	}
	/// <summary>
	/// Outside VR, rebuilds the eased rotation the same way; in VR it defers to the base class.
	/// </summary>
	public override Quaternion GetUpdatedRotation()
	{
		Quaternion result;
		if (kGlobals.vr)
		{
			result = base.GetUpdatedRotation();
		}
		else
		{
			var rotation = Quaternion.Euler(currentY, currentX, 0);
			if (animatedTarget)
			{
				rotation = (target.rotation)*rotation;
				if (animatedAxes.x)
				{
					var euler = rotation.eulerAngles;
					euler.x = animatedAxes.value.x;
					rotation.eulerAngles = euler;
				}
				if (animatedAxes.y)
				{
					var euler = rotation.eulerAngles;
					euler.y = animatedAxes.value.y;
					rotation.eulerAngles = euler;
				}
				if (animatedAxes.z)
				{
					var euler = rotation.eulerAngles;
					euler.z = animatedAxes.value.z;
					rotation.eulerAngles = euler;
				}
			}
			result = rotation;
		}
		return result;
	}
	/// <summary>
	/// Outside VR, keeps the original distance but measures it from the current target, so the
	/// original view follows a moved target.
	/// </summary>
	public virtual Vector3 GetUpdatedOriginalPosition()
	{
		Vector3 position;
		if (kGlobals.vr)
		{
			position = GetOriginalPosition();
		}
		else
		{
			var distance = Vector3.Distance(originals.cameraTransform.position, originals.targetTransform.position);
			position = ((target.position))-(((GetUpdatedOriginalRotation())*(Vector3.forward)))*(distance);
		}
		return position;
	}
	public virtual Quaternion GetUpdatedOriginalRotation()
	{
		return (((((!kGlobals.vr)? (target.rotation)*(originals.cameraTransform.rotation) : GetOriginalRotation()))));
	}
	/// <summary>
	/// notifyControl false changes only local state. Updating lastRotating stops LateUpdate from
	/// forwarding the same change again.
	/// </summary>
	public virtual void SetRotating(bool _rotating, bool notifyControl)
	{
		if (notifyControl)
		{
			kService.control.SetRotating(_rotating, SenderType.Value);
		}
		rotating = _rotating;
		lastRotating = _rotating;
		appliedRotationSpeed = 0;
		appliedRotationYSpeed = 0;
	}
	public virtual void SetRotating(bool _rotating)
	{
		SetRotating(_rotating, true);
	}
	/// <summary>
	/// Updates lastPanning for the same reason as SetRotating.
	/// </summary>
	public virtual void SetPanning(bool _panning, bool notifyControl)
	{
		if (notifyControl)
		{
			kService.control.SetPanning(_panning, SenderType.Value);
		}
		panning = _panning;
		lastPanning = _panning;
	}
	public virtual void SetPanning(bool _panning)
	{
		SetPanning(_panning, true);
	}
	/// <summary>
	/// Re-syncs all desired values to the current pose, so nothing eases afterward, and drops any
	/// pending zoom event.
	/// </summary>
	public override void UpdateDesiredVariables()
	{
		zoomEvent = false;
		desiredX = currentX;
		desiredY = currentY;
		UpdateDesiredYPercentage();
		unconstrainedDesiredX = currentX;
		unconstrainedDesiredY = currentY;
		zoomDistance = Vector3.Distance(transform.position, target.position);
		currentDistance = zoomDistance;
		desiredDistance = zoomDistance;
		UpdateDesiredDistancePercentage();
		currentFieldOfView = GetComponent<Camera>().fieldOfView;
		desiredFieldOfView = GetComponent<Camera>().fieldOfView;
		currentOrthographicSize = GetComponent<Camera>().orthographicSize;
		desiredOrthographicSize = GetComponent<Camera>().orthographicSize;
		base.UpdateDesiredVariables();
	}
	/// <summary>
	/// Not clamped here; LateUpdate clamps desiredX later in the frame, while the unconstrained
	/// copy keeps the raw sum.
	/// </summary>
	public virtual void AddDesiredDeltaX(float deltaX)
	{
		desiredX += deltaX;
		unconstrainedDesiredX += deltaX;
	}
	public virtual void SetDesiredX(float x)
	{
		desiredX = x;
		unconstrainedDesiredX = x;
	}
	public virtual void UpdateDesiredDistancePercentage()
	{
		// For example, distance 25 in a 1..100 range gives 24/99 ≈ 0.242.
		desiredDistancePercentage = (desiredDistance - zoomPositionMinimum)/(zoomPositionMaximum - zoomPositionMinimum);
	}
	public virtual void MaintainDesiredDistancePercentage()
	{
		// Moves a Time.deltaTime share of the way back to the stored fraction each frame.
		desiredDistance = Mathf.Lerp(desiredDistance, zoomPositionMinimum + (zoomPositionMaximum - zoomPositionMinimum)*desiredDistancePercentage, Time.deltaTime);
	}
	public virtual void UpdateDesiredYPercentage()
	{
		// Skipped when the limits are equal or inverted, which leaves the previous fraction. For
		// example, limits -30..60 and desiredY 15 give 45/90 = 0.5.
		if (!(absOrbitMinimumY >= absOrbitMaximumY))
		{
			desiredYPercentage = (desiredY - absOrbitMinimumY)/(absOrbitMaximumY - absOrbitMinimumY);
		}
	}
	public virtual void MaintainDesiredYPercentage()
	{
		if (!(absOrbitMinimumY >= absOrbitMaximumY))
		{
			desiredY = Mathf.Lerp(desiredY, desiredYPercentage*(absOrbitMaximumY - absOrbitMinimumY) + absOrbitMinimumY, Time.deltaTime);
		}
	}
	public virtual void AddDesiredDeltaDistance(float deltaDistance)
	{
		// The overflow copy takes the raw delta; the clamp and the percentage update happen only
		// for a non-zero delta.
		desiredDistance += deltaDistance;
		desiredDistanceOverflow += deltaDistance;
		if (deltaDistance != 0)
		{
			desiredDistance = Mathf.Clamp(desiredDistance, zoomPositionMinimum, zoomPositionMaximum);
			desiredDistancePercentage = (desiredDistance - zoomPositionMinimum)/(zoomPositionMaximum - zoomPositionMinimum);
		}
	}
	public virtual void AddDesiredDeltaY(float deltaY)
	{
		// Unlike X, pitch is clamped right away, and the fraction is refreshed so the vertical
		// ping-pong check below sees the new value.
		desiredY += deltaY;
		if (deltaY != 0)
		{
			if (!freeOrbitOnY)
			{
				desiredY = Mathf.Clamp(desiredY, absOrbitMinimumY + eyeDistanceOffset, absOrbitMaximumY - eyeDistanceOffset);
			}
			if (!(absOrbitMinimumY >= absOrbitMaximumY))
			{
				desiredYPercentage = (desiredY - absOrbitMinimumY)/(absOrbitMaximumY - absOrbitMinimumY);
			}
		}
		unconstrainedDesiredY += deltaY;
		// Vertical auto rotation reverses once the fraction reaches rotationYMaxNorm going up or
		// rotationYMinNorm going down.
		if (!(desiredYPercentage < rotationYMaxNorm) && rotationDirectionVertical == RotationDirectionVertical.Up)
		{
			rotationDirectionVertical = RotationDirectionVertical.Down;
		}
		else if (!(desiredYPercentage > rotationYMinNorm) && rotationDirectionVertical == RotationDirectionVertical.Down)
		{
			rotationDirectionVertical = RotationDirectionVertical.Up;
		}
	}
	public virtual void SetDesiredY(float y)
	{
		// Angles above 180 become signed, so 350 is stored as -10.
		if (!(y <= 180))
		{
			y -= 360;
		}
		desiredY = y;
		unconstrainedDesiredY = y;
		UpdateDesiredYPercentage();
	}
	/// <summary>
	/// The default formula turns a swipe's share of the screen into degrees: fullSwipeRotation ×
	/// pixels/screen size × multiplier. For example, a 500 px swipe on a 1000 px landscape screen
	/// at multiplier 1 gives 110° of yaw. Vertical input is negated.
	/// </summary>
	protected virtual void DoOrbit(float xAxis, float yAxis, float multiplier)
	{
		if (oldOrbitMethod)
		{
			AddDesiredDeltaX(xAxis*orbitSpeedX*multiplier);
			AddDesiredDeltaY(yAxis*orbitSpeedY*multiplier*-1);
		}
		else
		{
			if (autoSpeedSetup)
			{
				if (orbitMaximumX != 0 || orbitMinimumX != 0)
				{
					// The X range counts double, capped at 360. For example, limits -45..45 give
					// 180/360 = 0.5.
					freeAngleX = Mathf.Min(360f, (orbitMaximumX - orbitMinimumX)*2f);
				}
				else
				{
					freeAngleX = maxAngleX;
				}
				multiplierX = freeAngleX/maxAngleX;
				if (orbitMaximumY != 0 || orbitMinimumY != 0)
				{
					freeAngleY = orbitMaximumY - orbitMinimumY;
				}
				else
				{
					freeAngleY = maxAngleY;
				}
				multiplierY = freeAngleY/maxAngleY;
			}
			else
			{
				multiplierX = orbitSpeedX/250f;
				multiplierY = orbitSpeedY/200f;
			}
			if (Screen.width < Screen.height)
			{
				viewAngleScale = (Screen.width + 0f)/Screen.height;
			}
			else
			{
				viewAngleScale = 1f;
			}
			AddDesiredDeltaX(fullSwipeRotation*(xAxis/Screen.width)*multiplierX*viewAngleScale);
			AddDesiredDeltaY(fullSwipeRotation*(yAxis/Screen.height)*multiplierY*-1);
		}
	}
	/// <summary>
	/// A pinch change equal to zoomBarTrackSize sweeps the whole range, times normalizedZoomSpeed.
	/// For example, range 99 and track 500 turn +50 px into -9.9 distance. Positive input always
	/// lowers distance, field of view or size.
	/// </summary>
	public virtual void DoZoom(float yAxis, float multiplier)
	{
		float range = default(float);
		ZoomMethod method = zoomMethod;
		if (method == ZoomMethod.Position)
		{
			range = zoomPositionMaximum - zoomPositionMinimum;
			AddDesiredDeltaDistance((yAxis + 0)/zoomBarTrackSize*range*-1*normalizedZoomSpeed);
		}
		else if (method == ZoomMethod.FieldOfView)
		{
			range = zoomFieldOfViewMaximum - zoomFieldOfViewMinimum;
			desiredFieldOfView -= (yAxis + 0)/zoomBarTrackSize*range*normalizedZoomSpeed;
			desiredFieldOfViewOverflow -= (yAxis + 0)/zoomBarTrackSize*range*normalizedZoomSpeed;
		}
		else if (method == ZoomMethod.Orthographic)
		{
			range = zoomOrthographicMaximum - zoomOrthographicMinimum;
			desiredOrthographicSize -= (yAxis + 0)/zoomBarTrackSize*range*normalizedZoomSpeed;
			desiredOrthographicSizeOverflow -= (yAxis + 0)/zoomBarTrackSize*range*normalizedZoomSpeed;
		}
	}
	public virtual void DoPan(float xAxis, float yAxis, float multiplier)
	{
		var previousPosition = temporaryTarget.transform.position;
		// Matching the camera's rotation makes Translate's local right the camera's right; the
		// vertical move uses the camera's up in world space.
		temporaryTarget.transform.rotation = transform.rotation;
		temporaryTarget.transform.Translate(Vector3.right*-xAxis*panSpeed*multiplier);
		temporaryTarget.transform.Translate((transform.up)*(-yAxis)*(panSpeed)*(multiplier), Space.World);
		if ((bool)panTarget)
		{
			// Parenting briefly to the pan target puts the clamp in its local space, so the
			// ±panRadius box scales and turns with it.
			var previousParent = temporaryTarget.transform.parent;
			temporaryTarget.transform.parent = panTarget.transform;
			Vector3 minimum = (Vector3.up*-panRadius + Vector3.right*-panRadius + Vector3.forward*-panRadius);
			Vector3 maximum = (Vector3.up*panRadius + Vector3.right*panRadius + Vector3.forward*panRadius);
			temporaryTarget.transform.localPosition = ClampVector3(temporaryTarget.transform.localPosition, minimum, maximum);
			temporaryTarget.transform.parent = previousParent;
		}
		else
		{
			// Axes not enabled in panAxes are restored from before the move, and the result is
			// then kept inside the pan field.
			if (!panAxes.x)
			{
				var pannedPosition = temporaryTarget.transform.position;
				pannedPosition.x = previousPosition.x;
				temporaryTarget.transform.position = pannedPosition;
			}
			if (!panAxes.y)
			{
				var pannedPosition = temporaryTarget.transform.position;
				pannedPosition.y = previousPosition.y;
				temporaryTarget.transform.position = pannedPosition;
			}
			if (!panAxes.z)
			{
				var pannedPosition = temporaryTarget.transform.position;
				pannedPosition.z = previousPosition.z;
				temporaryTarget.transform.position = pannedPosition;
			}
			temporaryTarget.transform.position = ClampPanningField(temporaryTarget.transform.position);
		}
		// While zoomed in, the zoom target moves with the pan, and currentZoomRate records the
		// zoom at that moment for the factor in LateUpdate.
		if ((bool)zoomTarget && zoomRate != 0)
		{
			zoomTarget.transform.position = temporaryTarget.transform.position;
			currentZoomRate = zoomRate;
		}
	}
	/// <summary>
	/// Clamps to a cube of half-size panRadius around the permanent original target. For example,
	/// origin (0,0,0) with radius 25 maps (30,-5,0) to (25,-5,0).
	/// </summary>
	protected virtual Vector3 ClampPanningField(Vector3 vector)
	{
		Vector3 minimum = default(Vector3);
		Vector3 maximum = default(Vector3);
		minimum = permanentOriginals.targetTransform.position - Vector3.one*panRadius;
		maximum = permanentOriginals.targetTransform.position + Vector3.one*panRadius;
		return ClampVector3(vector, minimum, maximum);
	}
	protected virtual Vector3 ClampVector3(Vector3 vector, Vector3 minimum, Vector3 maximum)
	{
		var clamped = vector;
		clamped.x = Mathf.Clamp(vector.x, minimum.x, maximum.x);
		clamped.y = Mathf.Clamp(vector.y, minimum.y, maximum.y);
		clamped.z = Mathf.Clamp(vector.z, minimum.z, maximum.z);
		return clamped;
	}
	/// <summary>
	/// Detects flicks from how far desiredX runs ahead of the damped currentX. While auto rotating,
	/// a drag against the rotation that opens a gap beyond the stop speed stops it. While not
	/// rotating, a gap beyond the start speed starts rotation in the drag direction. Either change
	/// clears the started flag, so one touch causes at most one change.
	/// </summary>
	protected virtual void DoRotationGesture()
	{
		if (rotationGesture && rotationGestureStarted)
		{
			if (!(Mathf.Abs(currentX - desiredX) <= rotationGestureStopSpeed) && rotating)
			{
				if (rotationDirection == RotationDirection.Clockwise && !(currentX - desiredX >= 0))
				{
					rotating = false;
					rotationGestureStarted = false;
				}
				else if (rotationDirection == RotationDirection.AntiClockwise && !(currentX - desiredX <= 0))
				{
					rotating = false;
					rotationGestureStarted = false;
				}
			}
			else if (!(Mathf.Abs(currentX - desiredX) <= rotationGestureStartSpeed) && !rotating)
			{
				rotating = true;
				rotationGestureStarted = false;
				if (!(currentX - desiredX >= 0))
				{
					rotationDirection = RotationDirection.AntiClockwise;
				}
				else
				{
					rotationDirection = RotationDirection.Clockwise;
				}
			}
		}
	}
	/// <summary>
	/// The helper starts at the target's position with the camera's rotation and is attached under
	/// this camera's name.
	/// </summary>
	protected virtual void CreateTemporaryTarget()
	{
		if ((bool)target)
		{
			temporaryTarget = new GameObject(kConstants.TEMPORARY_TARGET_OBJECT);
			temporaryTarget.transform.position = target.position;
			temporaryTarget.transform.rotation = transform.rotation;
			kService.temporary.Attach(temporaryTarget, gameObject.name);
		}
	}
	protected virtual void LookAtTarget()
	{
		if ((bool)target)
		{
			transform.LookAt(target);
		}
	}
	/// <summary>
	/// In VR the original position is rebuilt from the original target, the input-driven rotation
	/// and the live distance.
	/// </summary>
	public virtual Vector3 GetOriginalPosition()
	{
		return (((!kGlobals.vr)? originals.cameraTransform.position : GetOriginalTargetPosition() + GetOriginalRotation()*Vector3.forward*Vector3.Distance(transform.position, target.position)*-1f));
	}
	/// <summary>
	/// In VR, the input angles get the permanent original yaw added, are made signed, and are
	/// clamped to the absolute limits unless a pair is equal. The result is also left in
	/// cameraInputTransformEulers.
	/// </summary>
	public virtual Quaternion GetOriginalRotation()
	{
		Quaternion rotation = default(Quaternion);
		if (kGlobals.vr && cameraInputTransform != null)
		{
			cameraInputTransformEulers = cameraInputTransform.eulerAngles;
			cameraInputTransformEulers.y = cameraInputTransformEulers.y + permanentOriginals.cameraTransform.rotation.eulerAngles.y;
			if (!(cameraInputTransformEulers.x <= 180))
			{
				cameraInputTransformEulers.x = cameraInputTransformEulers.x - 360;
			}
			if (!(cameraInputTransformEulers.y <= 180))
			{
				cameraInputTransformEulers.y = cameraInputTransformEulers.y - 360;
			}
			if (absOrbitMinimumX != absOrbitMaximumX)
			{
				cameraInputTransformEulers.y = Mathf.Clamp(cameraInputTransformEulers.y, absOrbitMinimumX, absOrbitMaximumX);
			}
			if (absOrbitMinimumY != absOrbitMaximumY)
			{
				cameraInputTransformEulers.x = Mathf.Clamp(cameraInputTransformEulers.x, absOrbitMinimumY, absOrbitMaximumY);
			}
			rotation = Quaternion.Euler(cameraInputTransformEulers);
		}
		else
		{
			rotation = originals.cameraTransform.rotation;
		}
		return (rotation);
	}
	public virtual Vector3 GetOriginalTargetPosition()
	{
		return (((!kGlobals.vr)? originals.targetTransform.position : originals.targetTransform.position));
	}
	protected virtual void SetupOrbitMinMaxVariables()
	{
		SetupOrbitMinMaxVariables(false);
	}
	/// <summary>
	/// For example, an original camera at pitch 350 with Y offsets -30..30 gives 320 → -40 and 380
	/// → 20. An original yaw of 90 with X offsets -45..45 gives 45..135.
	/// </summary>
	protected virtual void SetupOrbitMinMaxVariables(bool clampVariables)
	{
		if (clampVariables)
		{
			orbitMinimumX = Mathf.Clamp(orbitMinimumX, -360f, 0);
			orbitMaximumX = Mathf.Clamp(orbitMaximumX, 0f, 360);
			orbitMinimumY = Mathf.Clamp(orbitMinimumY, -360f, 0);
			orbitMaximumY = Mathf.Clamp(orbitMaximumY, 0f, 360);
		}
		freeOrbitOnX = (orbitMinimumX == 0 && orbitMaximumX == 0);
		freeOrbitOnY = (orbitMinimumY == 0 && orbitMaximumY == 0);
		Vector3 originalEulers = originals.cameraTransform.eulerAngles;
		absOrbitMinimumX = originalEulers.y + orbitMinimumX;
		absOrbitMaximumX = originalEulers.y + orbitMaximumX;
		absOrbitMinimumY = originalEulers.x + orbitMinimumY;
		if (!(absOrbitMinimumY <= 180))
		{
			absOrbitMinimumY -= 360;
		}
		absOrbitMaximumY = originalEulers.x + orbitMaximumY;
		if (!(absOrbitMaximumY <= 180))
		{
			absOrbitMaximumY -= 360;
		}
		lastOrbitMinimumX = orbitMinimumX;
		lastOrbitMaximumX = orbitMaximumX;
		lastOrbitMinimumY = orbitMinimumY;
		lastOrbitMaximumY = orbitMaximumY;
		// A fraction of 0 is recomputed; on the Awake call it is still 0 because the limits were
		// both 0 when Awake first tried.
		if (desiredYPercentage == 0)
		{
			UpdateDesiredYPercentage();
		}
	}
	public virtual void SetRotationTarget(Transform _rotationTarget)
	{
		rotationTarget = _rotationTarget;
	}
	public virtual void SetRotationTargetAxisReference(Transform _rotationTargetAxisReference)
	{
		rotationTargetAxisReference = _rotationTargetAxisReference;
	}
	public virtual void SetUseCameraRotaionX(bool _useCameraRotaionX)
	{
		useCameraRotaionX = _useCameraRotaionX;
	}
	public virtual void SetUseCameraRotaionY(bool _useCameraRotaionY)
	{
		useCameraRotaionY = _useCameraRotaionY;
	}
	/// <summary>
	/// Any shown hint stops auto rotation on an enabled camera and reports it to the control.
	/// </summary>
	public virtual void OnHintShow(object[] @params)
	{
		if (enabled && rotating)
		{
			SetRotating(false, true);
		}
	}
	/// <summary>
	/// The axis value is the float in the second parameter, and the zoom event is raised so the bar
	/// shows.
	/// </summary>
	public virtual void OnSetCameraZoomByAxes(object[] @params)
	{
		if (zoom)
		{
			var axis = RuntimeServices.UnboxSingle(@params[1]);
			ZoomMethod method = zoomMethod;
			if (method == ZoomMethod.Position)
			{
				DoZoom(axis, 0.025f);
			}
			else if (method == ZoomMethod.FieldOfView)
			{
				DoZoom(axis, 0.015f);
			}
			else if (method == ZoomMethod.Orthographic)
			{
				DoZoom(axis, 0.015f);
			}
			zoomEvent = true;
		}
	}
	/// <summary>
	/// Caches both styles on the first call where a skin exists, then recomputes zoomBarTrackSize
	/// on later calls as the zoom bar height minus the thumb height.
	/// </summary>
	public override void OnGUI()
	{
		if ((bool)k.skinManager.GetCurrentGUISkin())
		{
			if (RuntimeServices.EqualityOperator(zoomBarStyle, null) || RuntimeServices.EqualityOperator(menuButtonStyle, null))
			{
				zoomBarStyle = kService.skinManager.GetCurrentGUISkin().GetStyle("Zoom Bar");
				menuButtonStyle = kService.skinManager.GetCurrentGUISkin().GetStyle("Menu Button");
			}
			else
			{
				menuButtonHeight = menuButtonStyle.fixedHeight + menuButtonStyle.margin.top + menuButtonStyle.margin.bottom;
				zoomBarHeight = kScreen.rect.height*k.zoom.rectRelativeHeight - menuButtonHeight - zoomBarStyle.margin.top - ((!(kGlobals.menuButtonVisible && kService.popupMenu.popupMenuEnabled))? zoomBarStyle.margin.bottom : 0);
				thumbHeight = zoomBarHeight*k.zoomBar.thumbRelativeHeight;
				zoomBarTrackSize = zoomBarHeight - thumbHeight;
			}
		}
	}
	/// <summary>
	/// In visible VR, the maximum field of view is raised to at least the original field of view.
	/// </summary>
	public override void OnSetAnaglyph(object[] @params)
	{
		base.OnSetAnaglyph(@params);
		if (kGlobals.vrVisible)
		{
			zoomFieldOfViewMaximum = Mathf.Max(originals.fieldOfView, zoomFieldOfViewMaximum);
		}
	}
	/// <summary>
	/// Switching to this camera in VR sets the original field of view to the VR orbit value; any
	/// other change restores the permanent original.
	/// </summary>
	public override void OnBeforeCameraChange(object[] @params)
	{
		kCameraControl previousCamera = @params[0] as kCameraControl;
		kCameraControl nextCamera = @params[1] as kCameraControl;
		if (nextCamera == this && kGlobals.vr)
		{
			originals.fieldOfView = kConstants.CAMERA_VR_FOV_ORBIT;
		}
		else
		{
			originals.fieldOfView = permanentOriginals.fieldOfView;
		}
	}
	public override void Main()
	{
	}
}
