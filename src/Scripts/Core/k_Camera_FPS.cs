/*
 * A first-person camera that drives a CharacterController. Each LateUpdate it applies gravity plus
 * one motion source (a tap-to-walk destination, an external joystick vector, or VR auto-walk),
 * then turns the camera from joystick, touch or VR head input. A short tap is raycast onto floor
 * or wall layers, and WalkTo stores the destination; it is followed until arrival, a stall, a drag
 * or a camera flight or fade calls StopWalking. Rotation is kept as desired and current angle
 * offsets from permanentOriginals, with an unclamped copy applied to unconstrainedTransform;
 * UpdateLocalEulerAngles re-derives them from the transform after a walk or reset.
 */
using System;
using UnityEngine;

[AddComponentMenu("Teltatix Assets NG/Cameras/CameraFirstPerson")]
[Serializable]
public class kCameraFirstPerson : kCameraControl {
	public CharacterController controller;
	
	/// <summary>
	/// Rate for LerpAngle smoothing, used as Time.deltaTime * damping * 1.25; zero or below snaps
	/// current rotation to desired. At 60 fps, 7 gives a step fraction of about 0.146 per frame.
	/// </summary>
	public float damping = 7;
	/// <summary>
	/// Subtracted from moveDirection.y every frame; while airborne the grounded branch is skipped,
	/// so the downward speed keeps building until Move reports a hit below.
	/// </summary>
	public float gravity = 20;
	public float jumpSpeed;
	
	/// <summary>
	/// Yaw limits in degrees. Awake forces min into [-360,0] and max into [0,360]; LateUpdate
	/// clamps only when neither bound sits at its ±360 extreme, so either one at the extreme means
	/// unlimited turning.
	/// </summary>
	public float lookMinimumX = -360;
	public float lookMaximumX = 360;
	/// <summary>
	/// Pitch limits, treated the same way as the yaw limits.
	/// </summary>
	public float lookMinimumY = -60;
	public float lookMaximumY = 60;
	
	/// <summary>
	/// Scales only external joystick turning: externalTurn * turnSpeed * deltaTime * 15 degrees.
	/// With turn 1, speed 5 and 60 fps, that is about 1.25° per frame; touch rotation ignores it.
	/// </summary>
	public float turnSpeed = 5;
	/// <summary>
	/// Multiplies the grounded joystick or auto-walk direction into units per second, since Move
	/// receives moveDirection * deltaTime.
	/// </summary>
	public float walkSpeed = 5;
	
	public FpsClickSettings clickSettings = new FpsClickSettings();
	
	/// <summary>
	/// Controller position and rotation captured in Awake and UpdateCameraOriginals and put back by
	/// ResetCamera.
	/// </summary>
	private ControllerOriginalsStruct controllerOriginals = new ControllerOriginalsStruct();
	
	/// <summary>
	/// Yaw (X) and pitch (Y) offsets in degrees from the permanent original local angles; pitch is
	/// applied negated to the Euler x. The current values chase these each frame.
	/// </summary>
	private float desiredRotationX;
	private float desiredRotationY;
	private float currentRotationX;
	private float currentRotationY;
	
	private bool grounded;
	private Vector3 moveDirection = Vector3.zero;
	
	/// <summary>
	/// True while OnJoystickMoveTurn has a non-zero move or turn; while set, touch rotation and VR
	/// auto-walk are ignored.
	/// </summary>
	private bool externalControlled;
	private Vector2 externalMove  = Vector2.zero;
	private Vector2 externalTurn = Vector2.zero;
	
	/// <summary>
	/// Start position, destination and start rotation of the tap-to-walk in progress.
	/// </summary>
	private WalkingStruct walkingStruct = new WalkingStruct();
	
	private bool isWalking = false;
	
	/// <summary>
	/// Previous freezed value, so the joystick and click arrow are attached or detached once per
	/// change rather than every frame.
	/// </summary>
	private bool lastFreezed;
	
	/// <summary>
	/// smoothTime is the progress of the turn toward the walk heading; timeoutTime is the last time
	/// the controller moved at or above the velocity threshold.
	/// </summary>
	private float smoothTime = 0;
	private float timeoutTime = 0;
	
	/// <summary>
	/// Set when a single touch begins on free screen; it stays pending until the touch ends as a
	/// tap or drifts too far.
	/// </summary>
	private bool clicked = false;
	private float clickTime = 0;
	private Vector2 clickPosition = Vector2.zero;
	
	// Variables used for VR head input
	private bool toggleMove = false;
	/// <summary>
	/// Pitch in degrees past which looking down toggles auto-walk; the fade angle is the span below
	/// it where the icon alpha rises from 0 to 1.
	/// </summary>
	private float toggleMoveAngle = 70;
	private float toggleMoveFadeAngle = 20;
	private float lastXAngle = 0;
	private float controllerHeight;
	
	/// <summary>
	/// Tracks whether LateUpdate or a camera change has shown the icon, so SetActive is only called
	/// on a change.
	/// </summary>
	private bool autoWalkIconVisible = false;
	private bool autoWalkIconFading = false;
	private GameObject autoWalkIconObject;
	private Material autoWalkIconEnabledMaterial;
	private Material autoWalkIconDisabledMaterial;
	
	/// <summary>
	/// Accumulate the same input as the desired angles but are never clamped by the look limits;
	/// they drive unconstrainedTransform.
	/// </summary>
	protected float unconstrainedDesiredRotationX;
	protected float unconstrainedDesiredRotationY;
	protected float unconstrainedRotationX;
	protected float unconstrainedRotationY;
	
	protected GameObject tempTarget = null;
	
	/// <summary>
	/// -1 adds nothing to the tap raycast mask. Otherwise these layers are added, so a hit on a
	/// layer only in this mask stops the ray but matches neither the floor test nor the wall test,
	/// and the tap does nothing.
	/// </summary>
	protected LayerMask ignoreLayer = - 1;
	
	public override void Awake() {
		
		// A target at exactly the camera position is moved one unit ahead along forward. If the
		// target is the camera itself or carries a CharacterController, a temporary object is
		// created instead, parented to the controller so it follows it, and the original object is
		// left in place. An error is logged in either case.
		if(target && target.position == transform.position) {
			
			if(target == transform || target.gameObject.GetComponent(typeof(CharacterController))) {
				tempTarget = new GameObject("tempTarget");
				tempTarget.transform.position = transform.position + transform.forward;		
				if(controller) tempTarget.transform.parent = controller.transform;
				target = tempTarget.transform;
			}
			else target.position = transform.position + transform.forward;
			
			Debug.LogError("<color=#FF0000>A " + gameObject.name + kLogMessages.ERR_CAM_TARGET_POSITION + "</color>");
			
		}
		
		// Runs only after the target correction, so base setup sees the moved target.
		base.Awake();
		
		lastFreezed = freezed;
		
		if(!controller) Debug.LogError(kLogMessages.ERR_CAM_FPS_NOCONTROLLER, this);
		
		if(controller) StoreControllerOriginals();
		
		
		// Guarantees min ≤ 0 ≤ max; for example, a lookMinimumY of 20 becomes 0.
		lookMinimumX = Mathf.Clamp(lookMinimumX, -360, 0);
		lookMaximumX = Mathf.Clamp(lookMaximumX, 0, 360);
		
		lookMinimumY = Mathf.Clamp(lookMinimumY, -360, 0);
		lookMaximumY = Mathf.Clamp(lookMaximumY, 0, 360);
		
		
		AddFlag(CameraFlag.JoystickNavigated);
		
		vrFieldOfView = kConstants.CAMERA_VR_FOV_WALKING;
		
	}
	
	/// <summary>
	/// Puts the icon on the camera's first culling layer; a result of -1 or below falls back to
	/// this object's own layer.
	/// </summary>
	public virtual void SetVRWalkIconLayer() {
		if(autoWalkIconObject!=null) {
			int layer = GetFirstCullingLayer();
			autoWalkIconObject.layer = layer<=-1? gameObject.layer : layer;
		}
	}
	
	public override void Start() {
		
		base.Start();
		
		// Each asset is loaded from Resources once and instantiated, so this camera works on its
		// own copies.
		if(autoWalkIconEnabledMaterial == null) autoWalkIconEnabledMaterial = (Material)Instantiate((Material)Resources.Load("Materials/Auto Walk Icon Enabled", typeof(Material)));
		if(autoWalkIconDisabledMaterial == null) autoWalkIconDisabledMaterial = (Material)Instantiate((Material)Resources.Load("Materials/Auto Walk Icon Disabled", typeof(Material)));
		if(autoWalkIconObject == null) autoWalkIconObject = (GameObject)Instantiate((GameObject)Resources.Load("Prefabs/Auto Walk Icon/Auto Walk Icon", typeof(GameObject)));
		
		if(autoWalkIconObject != null) {
			autoWalkIconObject.name = "Auto Walk Icon";
			if(controller != null) {
				
				autoWalkIconObject.transform.parent = controller.transform;
				
				controllerHeight = controller.height;
				float scaleValue = controller.height * 0.1f;
				
				Ray floorRay = new Ray(transform.position, Vector3.down);
				RaycastHit floorHit = new RaycastHit();
				
				// With floor distance d below the camera, the hypotenuse is d /
				// sin(toggleMoveAngle), and the leg is sqrt(h² − d²) = d / tan(angle), which is
				// where a view pitched at that angle meets the floor. For d = 1.6 and 70°, h ≈
				// 1.703, leg ≈ 0.582 and scale ≈ 0.116. With no floor hit, the scale stays at
				// height * 0.1 and the icon sits at the controller's bottom.
				if(Physics.Raycast(floorRay, out floorHit, Mathf.Infinity, clickSettings.floorLayer)) {
					
					controllerHeight = floorHit.distance;
					
					float lengthOfHipotenus = floorHit.distance / Mathf.Sin(toggleMoveAngle * Mathf.PI / 180);
					
					scaleValue = 0.2f * Mathf.Sqrt( Mathf.Pow(lengthOfHipotenus, 2) - Mathf.Pow(floorHit.distance, 2) );
					
					autoWalkIconObject.transform.position = new Vector3(transform.position.x, transform.position.y - floorHit.distance, transform.position.z);
					
				} else {
					autoWalkIconObject.transform.localPosition = new Vector3(0, controller.center.y - (controller.height * 0.5f), 0);
				}
				
				// Zeroes local x and z so the icon stays horizontally centred under the
				// controller; only the height found above is kept.
				autoWalkIconObject.transform.localPosition = new Vector3(0, autoWalkIconObject.transform.localPosition.y, 0);
				// Divides by the controller's local scale to cancel the parent scaling on the
				// icon.
				autoWalkIconObject.transform.localScale = new Vector3(scaleValue / controller.transform.localScale.x, scaleValue / controller.transform.localScale.y, scaleValue / controller.transform.localScale.z);
				
				SetVRWalkIconLayer();
				
				// Remembered so Update can re-apply the icon layer when the camera's culling mask
				// changes.
				lastCullingMask = ((Camera)gameObject.GetComponent(typeof(Camera))).cullingMask;
				
			}
		}
		
		autoWalkIconObject.SetActive(kGlobals.vrVisible && kGlobals.vr);
		
	}
	
	public override void Update() {
		
		if(kGlobals.sceneStarted) {
			// Re-applies the icon layer whenever the camera's culling mask differs from the
			// remembered mask.
			if(autoWalkIconObject!=null && lastCullingMask!=GetComponent<Camera>().cullingMask) SetVRWalkIconLayer();
		}
		
		base.Update();
	}
	
	public override void LateUpdate() {
		
		UpdateCameraInputTransform();
		
		if(kGlobals.sceneStarted) {
			
			// Icon visibility follows the VR switch, but only while no camera flight or fade is
			// running.
			if(autoWalkIconObject != null && kGlobals.vrVisible && !k.cameraManager.IsFlying() && !k.cameraManager.IsFading()) {
				if(kGlobals.vr && !autoWalkIconVisible) {
					autoWalkIconObject.SetActive(true);
					autoWalkIconVisible = true;
				} else if(!kGlobals.vr && autoWalkIconVisible) {
					autoWalkIconObject.SetActive(false);
					autoWalkIconVisible = false;
				}
			}
			
			
			if(autoWalkIconObject != null && autoWalkIconVisible) {
				// Euler x below 180 means looking down. Alpha is (clamp(x, 50, 70) − 50) / 20 for
				// the defaults, so x = 60 gives 0.5, x ≤ 50 gives 0 and x ≥ 70 gives 1; looking up
				// leaves the alpha unchanged.
				if(transform.rotation.eulerAngles.x < 180) {
					float fadeIconAlpha = (Mathf.Clamp(transform.rotation.eulerAngles.x, toggleMoveAngle - toggleMoveFadeAngle, toggleMoveAngle) - (toggleMoveAngle - toggleMoveFadeAngle)) / toggleMoveFadeAngle;
					Color materialColor = autoWalkIconObject.renderer.material.color;
					materialColor.a = fadeIconAlpha;
					autoWalkIconObject.renderer.material.color = materialColor;
				}
			}
			
			// StoreOldAxes here and StoreNewAxes at the end bracket all of this frame's camera
			// changes.
			StoreOldAxes();
			
			if(lastFreezed != freezed) {
				if(!isFlying && !isFading && !freezed) {
					SetVirtualJoystickEnabled(true);
					SetFpsClickArrowEnabled(true);
				} else {
					SetVirtualJoystickEnabled(false);
					SetFpsClickArrowEnabled(false);
				}
				lastFreezed = freezed;
			}
			
			// Movement and rotation only run while not flying, fading or frozen, and only with an
			// active, enabled controller.
			if(!isFlying && !isFading && !freezed && controller && controller.gameObject.activeInHierarchy && controller.enabled) {
				
				CollisionFlags flags = new CollisionFlags();
				
				if(clickSettings.enabled) {
					
					bool doClicked = false;
					
					// A tap is a single touch that begins on free screen, ends within clickDelay
					// seconds and stays under clickDistance pixels from its start. With 10 px and
					// 0.3 s, a 12 px drag cancels it, while ending after 0.2 s at 4 px counts as a
					// tap.
					if(Input.touchCount == 1) {
						if(Input.GetTouch(0).phase == TouchPhase.Began && !clicked && kService.input.IsTouchFree()) {
							clicked = true;
							clickPosition = Input.GetTouch(0).position;
							clickTime = Time.time;
						}
					}
					
					if(Input.touchCount == 1 && clicked) {
						
						float distance = Vector2.Distance(Input.GetTouch(0).position, clickPosition);
						
						if(distance >= clickSettings.clickDistance) {
							clicked = false;
						} else if(distance < clickSettings.clickDistance && Time.time - clickTime <= clickSettings.clickDelay && Input.touchCount == 1) {
							if(Input.GetTouch(0).phase == TouchPhase.Ended) {
								
								clicked = false;
								
								// Clears Unity's input axes for the rest of the frame so the tap
								// is not also read as other input.
								Input.ResetInputAxes();
								
								doClicked = true;
								
							}
						}
						
					}
					
					// Any finger movement during a walk cancels it and drops a tap detected this
					// frame.
					if(isWalking && Input.touchCount == 1) {
						if(Input.GetTouch(0).deltaPosition != Vector2.zero) {
							doClicked = false;
							StopWalking(true);
						}
					}
					
					if(doClicked) {
						
						Ray ray = GetComponent<Camera>().ScreenPointToRay(clickPosition);
						RaycastHit hit = new RaycastHit();
						
						Vector3 floorPosition = Vector3.zero;
						Vector3 wallPosition = Vector3.zero;
						
						int floorValue = clickSettings.floorLayer;
						int wallValue = clickSettings.wallLayer;
						
						int ignoreValue = ignoreLayer;
						
						LayerMask mask;
						
						if(ignoreValue != -1) {
							mask = floorValue | wallValue | ignoreValue;
						} else {
							mask = floorValue | wallValue;
						}
						
						if(Physics.Raycast(ray, out hit, Mathf.Infinity, mask)) {
							
							// Tests the bit for the hit object's layer in the floor mask; & 0x1F
							// keeps the shift within 0–31.
							if((floorValue >> (hit.collider.gameObject.layer & 0x1F) & 1) == 1) {
								
								// The destination is the hit point moved floorDistance along the
								// vertical line through it, away from the point
								// CAMERA_FPS_Y_MODIFIER above the hit.
								floorPosition = OffsetVector(hit.point, new Vector3(hit.point.x, hit.point.y + kConstants.CAMERA_FPS_Y_MODIFIER, hit.point.z), clickSettings.floorDistance);
								
								kService.fpsClickArrow.MoveTo(floorPosition);
								
								WalkTo(floorPosition);
								
							} else if((wallValue >> (hit.collider.gameObject.layer & 0x1F) & 1) == 1) {
								
								RaycastHit mHit = new RaycastHit();
								
								// Moves the wall hit point wallDistance away from the camera along
								// the view line, then casts straight down from there to find
								// ground. The offset for that second hit depends on whether it is
								// itself a wall.
								wallPosition = OffsetVector(hit.point, transform.position, clickSettings.wallDistance);
								
								if(Physics.Raycast(wallPosition, Vector3.down, out mHit, Mathf.Infinity, mask)) {
									
									float offset = 0;
									
									if((wallValue >> (mHit.collider.gameObject.layer & 0x1F) & 1) == 1) {
										offset = clickSettings.wallDistance;
									} else {
										offset = clickSettings.floorDistance;
									}
									
									floorPosition = OffsetVector(mHit.point, wallPosition, offset);
									
									kService.fpsClickArrow.MoveTo(floorPosition);
									
									WalkTo(floorPosition);
									
								}
								
							}
							
						}
						
					}
					
				}
				
				// Detaches the joystick during a walk. smoothTime grows by deltaTime * turnSpeed /
				// 5, so a click turnSpeed of 5 completes the eased turn in one second.
				if(isWalking) {
					
					SetVirtualJoystickEnabled(false);
					
					smoothTime += Time.deltaTime * clickSettings.turnSpeed / 5;
					
					if(grounded) {
						
						// The vector is divided by the full 3D distance but has y zeroed, so
						// horizontal speed drops when the target differs in height. A target 3
						// ahead and 4 below gives distance 5, so the speed is 3/5 of walkSpeed,
						// doubled when running. The 0.0001 floor prevents division by zero.
						float distance = Vector3.Distance(walkingStruct.toPosition, controller.transform.position);
						if(distance <= 0) distance = 0.0001f;
						
						moveDirection = walkingStruct.toPosition - controller.transform.position;
						moveDirection.y = 0;
						moveDirection *= clickSettings.walkSpeed * (!clickSettings.running ? 1 : 2) / distance;
						
					}
					
					moveDirection.y -= gravity * Time.deltaTime;
					flags = controller.Move(moveDirection * Time.deltaTime);
					grounded = (flags & CollisionFlags.Below) != 0;
					
					
					
					// Keeps only the heading part of the look rotation from start to destination;
					// Quaternion.Lerp normalizes the blend, and roll is then forced to 0.
					Quaternion targetRotation = Quaternion.LookRotation(walkingStruct.toPosition - walkingStruct.fromPosition);
					targetRotation.z = 0;
					targetRotation.x = 0;
					
					Quaternion desiredRotation = Quaternion.Lerp(walkingStruct.fromRotation, targetRotation, Mathf.SmoothStep(0, 1, smoothTime));
					
					desiredRotation.eulerAngles = new Vector3(
						desiredRotation.eulerAngles.x,
						desiredRotation.eulerAngles.y,
						(int)0
					);
					
					transform.localEulerAngles = desiredRotation.eulerAngles;
					
					// Subtracting rotation * back equals adding forward, so the target stays ahead
					// of the camera at its current distance.
					if(target) target.position = transform.position - transform.rotation * Vector3.back * Vector3.Distance(target.position, transform.position);
					
					bool stopWalking = false;
					
					if(clickSettings.velocityLog) Debug.Log("x: " + Mathf.Abs(controller.velocity.x) + " - y: " + Mathf.Abs(controller.velocity.y) + " - z: " + Mathf.Abs(controller.velocity.z));
					
					// Any velocity axis at or above its threshold refreshes the stall timer. If
					// all stay below for velocityTimeout seconds (for example, when the controller
					// is blocked), the walk ends.
					if(Mathf.Abs(controller.velocity.x) >= clickSettings.velocityThreshold.x ||
						Mathf.Abs(controller.velocity.y) >= clickSettings.velocityThreshold.y ||
						Mathf.Abs(controller.velocity.z) >= clickSettings.velocityThreshold.z) {
						
						timeoutTime = Time.time;
						
					} else {
						
						if((Time.time - timeoutTime) >= clickSettings.velocityTimeout) stopWalking = true;
						
					}
					
					if(!stopWalking) {
						
						Vector3 cP = controller.transform.position;
						Vector3 tP = walkingStruct.toPosition;
						
						// Arrival is measured horizontally unless triggerCheckY is set.
						if(!clickSettings.triggerCheckY) {
							cP.y = 0;
							tP.y = 0;
						}
						
						if(Vector3.Distance(cP, tP) <= clickSettings.triggerDistance) stopWalking = true;
						
					}
					
					if(stopWalking) StopWalking(true);
					
				}
				
				if(!isWalking) {
					
					// Called every frame, but it only acts when the joystick is not already
					// attached.
					SetVirtualJoystickEnabled(true);
					
					if(grounded) {
						
						// External joystick takes priority, then VR auto-walk at half forward,
						// otherwise stop. The direction is converted by the camera and flattened,
						// so pitch shrinks it: at 60° down, 0.5 forward becomes 0.25, or 1.25
						// units/s at walkSpeed 5.
						if(externalControlled) {
							if(externalMove != Vector2.zero) {
								moveDirection = new Vector3(externalMove.x, 0, externalMove.y);
							} else {
								moveDirection = Vector3.zero;
							}
						} else {
							if(toggleMove && kGlobals.vr) {
								moveDirection = new Vector3(0, 0, 0.5f);
							} else {
								moveDirection = Vector3.zero;
							}
						}
						
						moveDirection = transform.TransformDirection(moveDirection);
						moveDirection.y = 0;
						moveDirection *= walkSpeed;
						
					}
					
					moveDirection.y -= gravity * Time.deltaTime;
					flags = controller.Move(moveDirection * Time.deltaTime);
					grounded = (flags & CollisionFlags.Below) != 0;
					
					if(externalControlled) {
						if(externalTurn != Vector2.zero) {
							desiredRotationX += externalTurn.x * turnSpeed * Time.deltaTime * 15;
							unconstrainedDesiredRotationX += externalTurn.x * turnSpeed * Time.deltaTime * 15;
							
							desiredRotationY += externalTurn.y * turnSpeed * Time.deltaTime * 15;
							unconstrainedDesiredRotationY += externalTurn.y * turnSpeed * Time.deltaTime * 15;
						}
					} else { // User input
						// Touch rotation is read only for a single touch that IsTouchFree accepts
						// with GUIElement, Text2D and Text3D passed as exclusions.
						if(Input.touchCount == 1 && kService.input.IsTouchFree(FreeExclude.GUIElement, FreeExclude.Text2D, FreeExclude.Text3D)) {
							
							Vector2 touchRotation = GetTouchRotation(Input.touches[0], true);
							
							desiredRotationX += touchRotation.x;
							unconstrainedDesiredRotationX += touchRotation.x;
							
							desiredRotationY += touchRotation.y;
							unconstrainedDesiredRotationY += touchRotation.y;
						}
					}
					
					if(lookMinimumX != -360 && lookMaximumX != 360) {
						desiredRotationX = Mathf.Clamp(desiredRotationX, lookMinimumX, lookMaximumX);
					}
					
					if(lookMinimumY != -360 && lookMaximumY != 360) {
						desiredRotationY = Mathf.Clamp(desiredRotationY, lookMinimumY, lookMaximumY);
					}
					
					// LerpAngle takes the short way across the 0/360 wrap.
					currentRotationX = damping <= 0 ? desiredRotationX : Mathf.LerpAngle(currentRotationX, desiredRotationX, Time.deltaTime * damping * 1.25f);
					currentRotationY = damping <= 0 ? desiredRotationY : Mathf.LerpAngle(currentRotationY, desiredRotationY, Time.deltaTime * damping * 1.25f);
					
					unconstrainedRotationX = damping <= 0 ? unconstrainedDesiredRotationX : Mathf.LerpAngle(unconstrainedRotationX, unconstrainedDesiredRotationX, Time.deltaTime * damping * 1.25f);
					unconstrainedRotationY = damping <= 0 ? unconstrainedDesiredRotationY : Mathf.LerpAngle(unconstrainedRotationY, unconstrainedDesiredRotationY, Time.deltaTime * damping * 1.25f);
					
					
					
					// In VR the head input fully sets the rotation, offset by the original camera
					// yaw, with an extra 180° roll in LandscapeRight; the accumulated touch and
					// joystick angles are not applied here.
					if(kGlobals.vr && cameraInputTransform != null) {
						
						if(Screen.orientation != ScreenOrientation.LandscapeRight) {
							transform.rotation = Quaternion.Euler(0, permanentOriginals.cameraTransform.rotation.eulerAngles.y, 0) * cameraInputTransform.rotation;
						} else {
							transform.rotation = Quaternion.Euler(0, permanentOriginals.cameraTransform.rotation.eulerAngles.y, 0) * cameraInputTransform.rotation * Quaternion.Euler(0, 0, 180);
						}
						
						if(unconstrainedTransform != null)
							unconstrainedTransform.rotation = transform.rotation;
						
					} else {
						
						transform.localEulerAngles = permanentOriginals.cameraTransform.localEulerAngles + new Vector3(-currentRotationY, currentRotationX, 0);
						unconstrainedTransform.localEulerAngles = permanentOriginals.cameraTransform.localEulerAngles + new Vector3(-unconstrainedRotationY, unconstrainedRotationX, 0);
						
					}
					
					unconstrainedTransform.position = transform.position;
					
					
					// VR Auto Walk
					if(autoWalkIconObject != null) {
						// Edge-triggered, so the toggle flips only in the frame the pitch enters
						// the range between toggleMoveAngle and 180; holding the head down toggles
						// once.
						if(transform.rotation.eulerAngles.x > toggleMoveAngle && transform.rotation.eulerAngles.x < 180) {
							if(!(lastXAngle > toggleMoveAngle && lastXAngle < 180)) {
								toggleMove = !toggleMove;
								if(autoWalkIconEnabledMaterial != null) autoWalkIconObject.renderer.material = toggleMove && kGlobals.vr ? autoWalkIconEnabledMaterial : autoWalkIconDisabledMaterial;
							}
						}
					}
					
					lastXAngle = transform.rotation.eulerAngles.x;
					
					if(autoWalkIconObject != null) {
						// Turns the icon to the camera yaw plus 180, wrapped: 30 becomes 210 and
						// 200 becomes 20.
						float yAele = transform.localEulerAngles.y < 180 ? transform.localEulerAngles.y + 180 : transform.localEulerAngles.y - 180;
						
						autoWalkIconObject.transform.localEulerAngles = new Vector3(autoWalkIconObject.transform.localEulerAngles.x, yAele, autoWalkIconObject.transform.localEulerAngles.z);
					}
					
					// Places the target ahead at the original camera-to-target distance.
					if(target) target.position = transform.position - transform.rotation * Vector3.back * Vector3.Distance(originals.targetTransform.position, originals.cameraTransform.position);
				}
				
			}
			
			if(isWalking) {
				if(isFlying || isFading) StopWalking(true);
			}
			
			StoreNewAxes();
			
		}
		
		// The camera angle offset is skipped in VR, where head input owns the rotation.
		if(!kGlobals.vr) ApplyCameraAngleOffset();
		
	}
	
	/// <summary>
	/// Converts drag pixels to degrees, so dragging one screen height turns 180°. With weighting,
	/// the ratio of frame time to touch time corrects the delta: 54 px on a 1080 px screen is 9°,
	/// and with touch dt 0.033 and frame dt 0.0167 it becomes about 4.5°. A zero, NaN or infinite
	/// ratio falls back to 1.
	/// </summary>
	public virtual Vector2 GetTouchRotation(Touch touch, bool weightPosition) {
		
		float factor = 1f;
		
		if(weightPosition) {
			factor = Time.deltaTime / touch.deltaTime;
			if(factor == 0 || float.IsNaN(factor) || float.IsInfinity(factor)) factor = 1f;
		}
		
		return new Vector2(
			(touch.deltaPosition.x / Screen.height) * 180 * factor,
			(touch.deltaPosition.y / Screen.height) * 180 * factor);
	}
	
	/// <summary>
	/// Stops any walk before restoring the controller, then the base reset, then
	/// UpdateLocalEulerAngles re-syncs the angle bookkeeping to the reset transform.
	/// </summary>
	public override void ResetCamera() {
		
		externalControlled = false;
		externalMove = Vector2.zero;
		externalTurn = Vector2.zero;
		
		if(isWalking) StopWalking();
		
		clicked = false;
		clickTime = 0;
		clickPosition = Vector2.zero;
		
		moveDirection = Vector3.zero;
		grounded = false;
		
		if(controller) RestoreControllerOriginals();
		
		base.ResetCamera();
		
		UpdateLocalEulerAngles();
		
	}
	
	public override void SetEnabled(bool _enabled) {
		
		if(_enabled && !isFlying && !isFading && !freezed) {
			SetVirtualJoystickEnabled(true);
			SetFpsClickArrowEnabled(true);
		} else {
			SetVirtualJoystickEnabled(false);
			SetFpsClickArrowEnabled(false);
		}
		
		base.SetEnabled(_enabled);
		
	}
	
	/// <summary>
	/// Never attaches the joystick in split mode. Both of these helpers only act when the attached
	/// state must change.
	/// </summary>
	public virtual void SetVirtualJoystickEnabled(bool _enabled) {
		
		if(_enabled && !kService.virtualJoystick.IsAttached() && !kGlobals.split)
			kService.virtualJoystick.AttachToCamera(this);
		else if(!_enabled && kService.virtualJoystick.IsAttached())
			kService.virtualJoystick.DetachFromCamera();
		
	}
	
	public virtual void SetFpsClickArrowEnabled(bool _enabled) {
		
		if(_enabled && !kService.fpsClickArrow.IsAttached())
			kService.fpsClickArrow.AttachToCamera(this);
		else if(!_enabled && kService.fpsClickArrow.IsAttached())
			kService.fpsClickArrow.DetachFromCamera();
		
	}
	
	public virtual Vector2 GetDesiredRotation() {
		return new Vector2(desiredRotationX, desiredRotationY);
	}
	
	/// <summary>
	/// Sets only the clamped targets; current angles lerp toward them over the following frames.
	/// </summary>
	public virtual void SetDesiredRotation(Vector2 _desiredRotation) {
		desiredRotationX = _desiredRotation.x;
		desiredRotationY = _desiredRotation.y;
	}
	
	public virtual void SetIgnoreLayer(LayerMask _ignoreLayer) {
		ignoreLayer = _ignoreLayer;
	}
	
	/// <summary>
	/// Ignored while flying, fading, frozen or with an inactive controller. It restarts the stall
	/// timer and the turn easing.
	/// </summary>
	public virtual void WalkTo(Vector3 position) {
		if(!isFlying && !isFading && !freezed && controller && controller.gameObject.activeInHierarchy) {
			walkingStruct.Reset();
			walkingStruct.fromPosition = controller.transform.position;
			walkingStruct.toPosition = position;
			walkingStruct.fromRotation = transform.rotation;
			timeoutTime = Time.time;
			smoothTime = 0;
			isWalking = true;
		}
	}
	
	/// <summary>
	/// Does nothing when not walking. The angles are re-synced so free look continues from the
	/// heading the walk left.
	/// </summary>
	public virtual void StopWalking(bool hideArrowWithFading) {
		if(isWalking) {
			isWalking = false;
			walkingStruct.Reset();
			timeoutTime = 0;
			smoothTime = 0;
			kService.fpsClickArrow.Hide(hideArrowWithFading);
			UpdateLocalEulerAngles();
		}
	}
	
	public virtual void StopWalking() {
		StopWalking(false);
	}
	
	public virtual bool IsWalking() {
		return isWalking;
	}
	
	/// <summary>
	/// Rebuilds the yaw and pitch offsets from the transform relative to the permanent original
	/// angles. With original x 10 and current 350 (looking up), diffX is 340, giving 20 and
	/// therefore x = 10 − 20 → 350. With current 30, (−380) % 360 gives −20 and therefore x = 30.
	/// Desired and unconstrained values are then set equal to these.
	/// </summary>
	public virtual void UpdateLocalEulerAngles() {
		
		currentRotationX = (transform.localEulerAngles.y - permanentOriginals.cameraTransform.localEulerAngles.y) % 360;
		
		float diffX = (transform.localEulerAngles.x - permanentOriginals.cameraTransform.localEulerAngles.x) % 360;
		
		if(permanentOriginals.cameraTransform.localEulerAngles.x >= 180 && transform.localEulerAngles.x >= 180 && diffX <= 0) {
			currentRotationY = (360 - transform.localEulerAngles.x + permanentOriginals.cameraTransform.localEulerAngles.x) % 360;
		} else if(permanentOriginals.cameraTransform.localEulerAngles.x >= 180 && transform.localEulerAngles.x >= 180 && diffX > 0) {
			currentRotationY = -(360 - (permanentOriginals.cameraTransform.localEulerAngles.x - transform.localEulerAngles.x)) % 360;
		} else if(permanentOriginals.cameraTransform.localEulerAngles.x >= 180 && transform.localEulerAngles.x < 180 && diffX <= 0) {
			currentRotationY = -(360 - (permanentOriginals.cameraTransform.localEulerAngles.x - transform.localEulerAngles.x)) % 360;
		} else if(permanentOriginals.cameraTransform.localEulerAngles.x >= 180 && transform.localEulerAngles.x < 180 && diffX > 0) {
			currentRotationY = -(360 - (permanentOriginals.cameraTransform.localEulerAngles.x - transform.localEulerAngles.x)) % 360;
		} else if(permanentOriginals.cameraTransform.localEulerAngles.x < 180 && transform.localEulerAngles.x >= 180 && diffX <= 0) {
			currentRotationY = (360 - transform.localEulerAngles.x + permanentOriginals.cameraTransform.localEulerAngles.x) % 360;
		} else if(permanentOriginals.cameraTransform.localEulerAngles.x < 180 && transform.localEulerAngles.x >= 180 && diffX > 0) {
			currentRotationY = (360 - transform.localEulerAngles.x + permanentOriginals.cameraTransform.localEulerAngles.x) % 360;
		} else if(permanentOriginals.cameraTransform.localEulerAngles.x < 180 && transform.localEulerAngles.x < 180 && diffX <= 0) {
			currentRotationY = (360 - transform.localEulerAngles.x + permanentOriginals.cameraTransform.localEulerAngles.x) % 360;
		} else if(permanentOriginals.cameraTransform.localEulerAngles.x < 180 && transform.localEulerAngles.x < 180 && diffX > 0) {
			currentRotationY = -(360 - (permanentOriginals.cameraTransform.localEulerAngles.x - transform.localEulerAngles.x)) % 360;
		}
		
		transform.localEulerAngles = permanentOriginals.cameraTransform.localEulerAngles + new Vector3(-currentRotationY, currentRotationX, 0);
		
		if(unconstrainedTransform != null) unconstrainedTransform.localEulerAngles = permanentOriginals.cameraTransform.localEulerAngles + new Vector3(-unconstrainedDesiredRotationY, unconstrainedDesiredRotationX, 0);
		
		desiredRotationX = currentRotationX;
		desiredRotationY = currentRotationY;
		
		unconstrainedDesiredRotationX = currentRotationX;
		unconstrainedDesiredRotationY = currentRotationY;
		
	}
	
	/// <summary>
	/// Also re-snapshots the controller pose that ResetCamera restores.
	/// </summary>
	public override void UpdateCameraOriginals() {
		StoreControllerOriginals();
		base.UpdateCameraOriginals();
	}
	
	public virtual void SetCharacterControllerEnabled(bool _enabled) {
		if(controller != null) controller.enabled = _enabled;
	}
	
	private void StoreControllerOriginals() {
		if(controller) {
			controllerOriginals.position = controller.transform.position;
			controllerOriginals.rotation = controller.transform.rotation;
		}
	}
	
	private void RestoreControllerOriginals() {
		if(controller) {
			controller.transform.position = controllerOriginals.position;
			controller.transform.rotation = controllerOriginals.rotation;
		}
	}
	
	/// <summary>
	/// Moves v1 by offset units directly away from v2; a negative offset moves it toward v2. For
	/// example, v1 (0,0,0), v2 (0,2,0) and offset 0.5 give (0,−0.5,0). Zero returns v1 unchanged
	/// without normalizing.
	/// </summary>
	private Vector3 OffsetVector(Vector3 v1, Vector3 v2, float offset) {
		return (offset != 0 ? v1 + (v2 - v1).normalized * -offset : v1);
	}
	
	/// <summary>
	/// par[0] is forward move and par[1] is yaw turn, both unboxed as float. The other axes keep
	/// their previous values.
	/// </summary>
	public virtual void OnJoystickMoveTurn(params object[] par) {
		
		externalMove.y = (float)par[0];
		externalTurn.x = (float)par[1];
		
		externalControlled = !(externalMove == Vector2.zero && externalTurn == Vector2.zero);
		
	}
	
	public virtual void OnJoystickMoveTurn(Vector2 _move, Vector2 _turn) {
		
		externalMove = _move;
		externalTurn = _turn;
		
		externalControlled = !(externalMove == Vector2.zero && externalTurn == Vector2.zero);
		
	}
	
	/// <summary>
	/// When this camera becomes active in split mode, tap-to-walk is switched off. When it is left,
	/// its controller is disabled.
	/// </summary>
	public virtual void OnCameraChanged(params object[] par) {
		
		kCameraControl oldCamera = par[0] as kCameraControl;
		kCameraControl newCamera = par[1] as kCameraControl;
		
		if(newCamera == this) {
			
			if(kGlobals.split) clickSettings.enabled = false;
			
			if(autoWalkIconObject != null) {
				autoWalkIconObject.SetActive(kGlobals.vrVisible && kGlobals.vr);
				autoWalkIconVisible = true;
			}
			
		}
		
		if(oldCamera == this && newCamera != this) SetCharacterControllerEnabled(false);
		
	}
	
	/// <summary>
	/// Runs before the switch. Leaving re-enables taps in split mode and hides the icon; becoming
	/// active enables the controller and sets the original FOV, using the VR walking value in VR.
	/// </summary>
	public override void OnBeforeCameraChange(params object[] par) {
		
		kCameraControl oldCamera = par[0] as kCameraControl;
		kCameraControl newCamera = par[1] as kCameraControl;
		
		if(oldCamera == this) {
			
			if(kGlobals.split) clickSettings.enabled = true;
			
			if(autoWalkIconObject != null) {
				autoWalkIconObject.SetActive(false);
				autoWalkIconVisible = false;
			}
			
		}
		
		if(newCamera == this && kGlobals.vr) {
			originals.fieldOfView = kConstants.CAMERA_VR_FOV_WALKING;
		} else {
			originals.fieldOfView = permanentOriginals.fieldOfView;
		}
		
		if(newCamera == this) SetCharacterControllerEnabled(true);
		
	}
	
	/// <summary>
	/// While vrVisible, tap-to-walk is disabled whenever anaglyph is active in split mode.
	/// </summary>
	public override void OnSetAnaglyph(params object[] par) {
		
		base.OnSetAnaglyph(par);
		
		bool enabled = (bool)par[0];
		
		if(kGlobals.vrVisible) clickSettings.enabled = !(k.anaglyph.activated && kGlobals.split);
	}
	
}
