using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Cameras: the orbit and first-person cameras driven by touches and the
// device attitude, the camera manager's switches with their fading and events, and the objects that follow the cameras.
public class CameraTests : SceneTest
{
	/// <summary>
	/// Field initializers run before the constructor body, so these hold the shared static globals
	/// as they were before this test changed them. Dispose puts them back.
	/// </summary>
	readonly bool sceneStarted = kGlobals.sceneStarted, vr = kGlobals.vr, vrVisible = kGlobals.vrVisible, rotatingVisible = kGlobals.rotatingVisible;

	public CameraTests()
	{
		kGlobals.sceneStarted = true;
		kGlobals.rotatingVisible = true;
		kGlobals.vr = false;
		kGlobals.vrVisible = false;
	}

	public override void Dispose()
	{
		kGlobals.sceneStarted = sceneStarted;
		kGlobals.vr = vr;
		kGlobals.vrVisible = vrVisible;
		kGlobals.rotatingVisible = rotatingVisible;
		base.Dispose();
	}


	// The service scene with the services that the cameras use; the cameras are built under it (still asleep).
	static GameObject Scene()
	{
		Resources.Register(kConstants.CONTRAST_MATERIAL, new Material(Shader.Find("Contrast")));
		GameObject selection = GameObject.CreateAsset("Selection");
		selection.AddComponent<GUITexture>();
		Resources.Register(kConstants.TEXT2D_PREFAB_SELECTION, selection);
		// The root comes back inactive. Tests add their cameras and settings under it and only
		// then call SetActive(true), so every component wakes already configured.
		GameObject root = ServiceScene.Build(typeof(kData), typeof(kControl), typeof(kScreen), typeof(kToolBar), typeof(kControlBar), typeof(kFPS), typeof(kInput), typeof(kCameraManager),
			typeof(kVirtualJoystick), typeof(kAnaglyph), typeof(kContrast), typeof(kZoom), typeof(kMenuButton), typeof(kZoomBar),
			typeof(kContrastBar), typeof(kMenuButtonBar), typeof(kPopupMenu), typeof(kGUIManager), typeof(kWindowManager), typeof(kPageManager),
			typeof(kSkinManager), typeof(kPerformance), typeof(kTextManager), typeof(kTextHint));
		root.AddComponent<CameraEventLog>();
		Make("Temporary", root.transform).AddComponent<kTemporary>();
		GameObject arrow = Make("Click Arrow", root.transform);
		Make("Arrow", arrow.transform).AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Transparent"));
		arrow.AddComponent<kFpsClickArrow>();
		return root;
	}

	/// <summary>
	/// Target is assigned after AddComponent. This works only because the root is still inactive
	/// and the control has not woken yet. The rotation is set first, so the control starts from a
	/// view that faces its target.
	/// </summary>
	static T Cam<T>(GameObject root, string name, Vector3 position, Transform target) where T : kCameraControl
	{
		GameObject go = Make(name, root.transform);
		go.AddComponent<Camera>();
		go.transform.position = position;
		// With no target, the camera keeps its default rotation.
		if (target) go.transform.rotation = Quaternion.LookRotation(target.position - position);
		T cam = go.AddComponent<T>();
		cam.target = target;
		return cam;
	}

	static kCameraOrbit Orbit(GameObject root, Vector3 position, out Transform target)
	{
		target = Make("Target", root.transform).transform;
		return Cam<kCameraOrbit>(root, "Orbit Camera", position, target);
	}

	/// <summary>
	/// deltaTime is one frame's length, so the delta reads as one frame's movement. The pinch
	/// passes finger 1 for its second touch.
	/// </summary>
	static Touch T(Vector2 position, Vector2 delta, TouchPhase phase, int finger = 0)
	{
		return new Touch { fingerId = finger, position = position, deltaPosition = delta, deltaTime = Time.frameLength, phase = phase };
	}

	// One finger: down, one move, up; then the camera settles.
	static void Drag(Vector2 from, Vector2 delta, int settle = 300)
	{
		Input.SetTouches(T(from, Vector2.zero, TouchPhase.Began));
		Frames(1);
		Input.SetTouches(T(from + delta, delta, TouchPhase.Moved));
		Frames(1);
		Input.SetTouches();
		// At 50 frames a second, the default 300 frames is six seconds for the smoothing to
		// finish.
		Frames(settle);
	}

	static void Near(float expected, float actual, float tolerance = 0.05f)
	{
		Assert.True(Mathf.Abs(expected - actual) <= tolerance, "expected " + expected + ", got " + actual);
	}

	static void NearAngle(float expected, float actual, float tolerance = 0.05f)
	{
		// C# % keeps the sign of the left side, so adding 540 before the second % keeps the result
		// in [-180, 180). For example, expected 350 and actual 10 give (-340 % 360 + 540) % 360 -
		// 180 = 20.
		Near(0, ((actual - expected) % 360 + 540) % 360 - 180, tolerance);
	}

	static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.05f)
	{
		Assert.True(Vector3.Distance(expected, actual) <= tolerance, "expected " + expected + ", got " + actual);
	}


	// A one-finger drag turns the orbit camera around its target; it keeps its distance.
	[Fact]
	public void OrbitCameraTurnsAroundItsTargetByDrag()
	{
		GameObject root = Scene();
		kCameraOrbit cam = Orbit(root, new Vector3(0, 0, -10), out Transform target);
		root.SetActive(true);
		Frames(1);

		Drag(new Vector2(640, 400), new Vector2(128, 0));   // 220 degrees for a full screen width

		// 22 = 128 / 1280 * 220, for a 1280 px wide screen.
		NearAngle(22, cam.transform.eulerAngles.y);
		Near(10, Vector3.Distance(cam.transform.position, target.position));
		Near(cam.transform.forward, (target.position - cam.transform.position).normalized, 0.01f);
	}

	// A camera that looks up at its target from below, inside its vertical limits, keeps its place at the start.
	[Fact]
	public void OrbitCameraBelowItsTargetKeepsItsStartingView()
	{
		GameObject root = Scene();
		kCameraOrbit cam = Orbit(root, new Vector3(0, -5, -10), out Transform target);
		// From (0, -5, -10) the camera is atan(5 / 10) ≈ 26.6 degrees below its target, inside
		// ±30, so no limit moves it.
		cam.orbitMinimumY = -30;
		cam.orbitMaximumY = 30;
		root.SetActive(true);
		Frames(30);

		Near(new Vector3(0, -5, -10), cam.transform.position);
	}

	// Pinching zooms by distance, field of view or orthographic size, as the camera's zoom method says.
	[Theory]
	[InlineData(ZoomMethod.Position, 6.04f)]       // 10 - 20 px / 500 px track * 99 range
	[InlineData(ZoomMethod.FieldOfView, 52.88f)]   // 60 - 20 / 500 * 178
	[InlineData(ZoomMethod.Orthographic, 1f)]      // 5 - 20 / 500 * 100
	public void PinchZoomsByTheZoomMethod(ZoomMethod method, float expected)
	{
		GameObject root = Scene();
		kCameraOrbit cam = Orbit(root, new Vector3(0, 0, -10), out Transform target);
		cam.zoomMethod = method;
		root.SetActive(true);
		Frames(1);

		// The fingers start 280 px apart and end 300 apart. That 20 px spread is the 20 in the
		// zoom figures below.
		Input.SetTouches(T(new Vector2(500, 400), Vector2.zero, TouchPhase.Began), T(new Vector2(780, 400), Vector2.zero, TouchPhase.Began, 1));
		Frames(1);
		Input.SetTouches(T(new Vector2(490, 400), new Vector2(-10, 0), TouchPhase.Moved), T(new Vector2(790, 400), new Vector2(10, 0), TouchPhase.Moved, 1));
		Frames(1);
		Input.SetTouches();
		Frames(300);

		float zoomed = method == ZoomMethod.Position ? Vector3.Distance(cam.transform.position, target.position)
			: method == ZoomMethod.FieldOfView ? cam.GetComponent<Camera>().fieldOfView : cam.GetComponent<Camera>().orthographicSize;
		Near(expected, zoomed);
	}

	// With panning on, a drag moves the target (and the camera with it) inside the pan radius.
	[Theory]
	[InlineData(25f, -2f)]   // 100 px * pan speed 1 * 0.02
	[InlineData(1f, -1f)]    // held at the radius
	public void DragPansTheTargetInsideItsRadius(float radius, float expectedX)
	{
		GameObject root = Scene();
		kCameraOrbit cam = Orbit(root, new Vector3(0, 0, -10), out Transform target);
		cam.panning = true;
		cam.panSpeed = 1;
		cam.panRadius = radius;
		root.SetActive(true);
		Frames(1);

		Drag(new Vector2(640, 400), new Vector2(100, 0));

		// The drag goes right and the target goes left by 2. With radius 1 it stops at -1. The
		// camera keeps its -10 offset in z.
		Near(new Vector3(expectedX, 0, 0), target.position);
		Near(new Vector3(expectedX, 0, -10), cam.transform.position);
	}

	// A fast swipe starts the auto-rotation, which goes on turning the camera and is reported to the control.
	[Fact]
	public void FastSwipeStartsAutoRotation()
	{
		GameObject root = Scene();
		kCameraOrbit cam = Orbit(root, new Vector3(0, 0, -10), out Transform target);
		root.SetActive(true);
		Frames(1);

		// 400 / 1280 * 220 = 68.75. Only 100 settling frames are given, so the auto-rotation is
		// still running when the yaw is read.
		Drag(new Vector2(200, 400), new Vector2(400, 0), 100);   // 68.75 degrees, faster than the gesture's start speed
		float yaw = cam.GetDesiredX();
		Frames(100);

		Assert.True(cam.rotating);
		Assert.True(k.control.rotating);
		// After another 100 frames with no touch held, the yaw must have grown by more than 5
		// degrees.
		Assert.True(cam.GetDesiredX() > yaw + 5, "the camera stopped turning");
	}

	// With soft zoom limits, the field of view follows the zoom distance along the soft-zoom curve.
	[Fact]
	public void SoftZoomFieldOfViewFollowsTheDistance()
	{
		GameObject root = Scene();
		kCameraOrbit cam = Orbit(root, new Vector3(0, 0, -10), out Transform target);
		root.SetActive(true);
		Frames(1);
		// The limits are set after the first frame, so the camera has already started from
		// distance 10.
		cam.SetSoftZoomFOVMinimum(30);
		cam.SetSoftZoomFOVMaximum(90);

		cam.SetTargetDistanceNormalized(4.5f / 99);   // distance 5.5: half way from the closest zoom (1) to the original distance (10)
		Frames(2);

		// 45 is a quarter of the way from 30 to 90, yet the distance is half way. The test pins
		// the curve, not a straight line.
		Near(45, cam.GetComponent<Camera>().fieldOfView);
	}

	// In VR the device's attitude turns the orbit camera: a phone lying flat looks down at the target from above.
	[Fact]
	public void VRAttitudeTurnsTheOrbitCamera()
	{
		GameObject root = Scene();
		kCameraOrbit cam = Orbit(root, new Vector3(0, 0, -10), out Transform target);
		root.SetActive(true);
		Frames(1);

		kGlobals.vr = kGlobals.vrVisible = true;
		// An identity attitude is the device lying flat. The camera goes 10 above the target and
		// looks straight down.
		Input.gyro.attitude = Quaternion.identity;
		Frames(3);

		Near(new Vector3(0, 10, 0), cam.transform.position);
		Near(Vector3.down, cam.transform.forward, 0.01f);
		Assert.True(Input.gyro.enabled);
	}

	// A saved orbit state brings the camera to that view; a reset takes it back to where it started.
	[Fact]
	public void OrbitStateIsUsedAndResetRestoresTheStart()
	{
		GameObject root = Scene();
		kCameraOrbit cam = Orbit(root, new Vector3(0, 0, -10), out Transform target);
		root.SetActive(true);
		Frames(1);
		// Field of view 60 and orthographic size 5 are the starting values, so only yaw, pitch and
		// distance change.
		var state = new CameraOrbitControlStateData { desiredX = 40, desiredY = 10, desiredDistance = 5, desiredFieldOfView = 60, desiredOrthographicSize = 5 };

		cam.UseCameraOrbitControlStateData(state);
		Frames(300);
		Assert.True(cam.CameraOrbitControlStateIsSet(state));
		NearAngle(10, cam.transform.eulerAngles.x);
		NearAngle(40, cam.transform.eulerAngles.y);
		Near(5, Vector3.Distance(cam.transform.position, target.position));

		cam.ResetCamera();
		Frames(2);
		// After the reset the state no longer counts as set.
		Assert.False(cam.CameraOrbitControlStateIsSet(state));
		Near(new Vector3(0, 0, -10), cam.transform.position);
	}

	// With a rotation target and the camera's own yaw off, a drag turns the model instead of the camera.
	[Fact]
	public void DragTurnsTheRotationTargetInsteadOfTheCamera()
	{
		GameObject root = Scene();
		kCameraOrbit cam = Orbit(root, new Vector3(0, 0, -10), out Transform target);
		Transform model = Make("Model", root.transform).transform;
		root.SetActive(true);
		// The rotation target is set after activation. The model is then moved under an object
		// named after the camera.
		cam.SetRotationTarget(model);
		cam.SetUseCameraRotaionX(false);
		Frames(1);

		Drag(new Vector2(640, 400), new Vector2(128, 0));

		Assert.Equal("Orbit Camera_rotationTargetAxisX", model.parent.name);
		// The model turns -22, the opposite of the 22 the camera would have turned, and the
		// camera's yaw stays 0.
		NearAngle(-22, model.eulerAngles.y);
		NearAngle(0, cam.transform.eulerAngles.y);
	}

	static kCameraFirstPerson Walker(GameObject root, Vector3 position, out CharacterController controller)
	{
		GameObject floor = Make("Floor", root.transform);
		floor.AddComponent<BoxCollider>();
		// Only layer 8 is in the click mask (1 << 8), so the tap ray can hit only this floor.
		floor.layer = 8;
		floor.transform.localScale = new Vector3(100, 1, 100);
		// A box 1 unit high centred at y -0.5 has its top at y 0, where the walker stands.
		floor.transform.position = new Vector3(0, -0.5f, 0);
		GameObject body = Make("Player", root.transform);
		body.transform.position = position;
		controller = body.AddComponent<CharacterController>();
		controller.center = new Vector3(0, 1, 0);
		GameObject head = Make("Walking Camera", body.transform);
		head.transform.localPosition = new Vector3(0, 1.7f, 0);
		head.AddComponent<Camera>();
		Transform target = Make("Walking Target", head.transform).transform;
		target.localPosition = Vector3.forward;
		kCameraFirstPerson cam = head.AddComponent<kCameraFirstPerson>();
		cam.target = target;
		cam.controller = controller;
		cam.clickSettings.floorLayer = 1 << 8;
		return cam;
	}

	static void AutoWalkResources()
	{
		GameObject icon = GameObject.CreateAsset("Auto Walk Icon");
		icon.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Transparent"));
		Resources.Register("Prefabs/Auto Walk Icon/Auto Walk Icon", icon);
		// Material names are checked with StartsWith, since Unity adds " (Instance)" to the name
		// of a copied material.
		Resources.Register("Materials/Auto Walk Icon Enabled", new Material(Shader.Find("Unlit/Transparent")) { name = "Auto Walk Icon Enabled" });
		Resources.Register("Materials/Auto Walk Icon Disabled", new Material(Shader.Find("Unlit/Transparent")) { name = "Auto Walk Icon Disabled" });
	}

	// A drag turns the first-person view; the virtual joystick's stick walks it forward.
	[Fact]
	public void FirstPersonLooksByDragAndWalksByJoystick()
	{
		AutoWalkResources();
		GameObject root = Scene();
		kCameraFirstPerson cam = Walker(root, Vector3.zero, out CharacterController controller);
		root.SetActive(true);
		Frames(30);

		// 80 / 800 * 180 = 18, for an 800 px high screen.
		Drag(new Vector2(640, 400), new Vector2(80, 0), 200);   // 180 degrees for a screen height
		NearAngle(18, cam.transform.eulerAngles.y, 0.1f);

		Rect stick = k.virtualJoystick.GetRect();
		Vector2 center = new Vector2(stick.x + stick.width / 2, stick.y + stick.height / 2);
		Input.SetTouches(T(center, Vector2.zero, TouchPhase.Began));
		Frames(1);
		// The touch moves from the stick's centre up by half its height, which is a full forward
		// push. The 50 frames are one second, so the walker covers 5 along the 18 degree view.
		Input.SetTouches(T(center + new Vector2(0, stick.height / 2), new Vector2(0, stick.height / 2), TouchPhase.Moved));
		Frames(50);   // one second at walk speed 5
		Input.SetTouches();
		Frames(1);

		Vector3 walked = controller.transform.position;
		Near(5, new Vector2(walked.x, walked.z).magnitude, 0.2f);
		Near(18, (float)(Math.Atan2(walked.x, walked.z) * 180 / Math.PI), 0.5f);
		Near(0, walked.y, 0.05f);
	}

	// A tap on the floor puts the click arrow there and walks the first-person camera to it, also with the walker
	// turned sideways; the arrow then fades.
	[Fact]
	public void TapOnTheFloorWalksThereAndHidesTheArrow()
	{
		AutoWalkResources();
		GameObject root = Scene();
		kCameraFirstPerson cam = Walker(root, Vector3.zero, out CharacterController controller);
		// The body is turned sideways and the head is pitched 30 down, so the tap ray meets the
		// floor in front of the walker.
		controller.transform.rotation = Quaternion.Euler(0, 90, 0);
		cam.transform.localRotation = Quaternion.Euler(30, 0, 0);
		root.SetActive(true);
		Frames(30);
		Vector2 tap = new Vector2(640, 300);
		Ray ray = cam.GetComponent<Camera>().ScreenPointToRay(tap);
		// Where the ray meets the plane y = 0: it travels -origin.y / direction.y lengths of its
		// direction.
		Vector3 floorPoint = ray.origin + ray.direction * (-ray.origin.y / ray.direction.y);

		// Began then Ended at the same point with no move is a tap.
		Input.SetTouches(T(tap, Vector2.zero, TouchPhase.Began));
		Frames(1);
		Input.SetTouches(T(tap, Vector2.zero, TouchPhase.Ended));
		Frames(1);
		Input.SetTouches();

		Near(floorPoint, k.fpsClickArrow.transform.position);
		Assert.True(cam.IsWalking());
		FramesUntil(() => !cam.IsWalking());
		Vector3 reached = controller.transform.position;
		// The 0.25 tolerance allows the walk to stop just short of the point.
		Near(new Vector2(floorPoint.x, floorPoint.z), new Vector2(reached.x, reached.z), 0.25f);
		Frames(50);
		Assert.False(k.fpsClickArrow.GetComponentInChildren<Renderer>().enabled);
	}

	// In VR, looking down past 70 degrees toggles the auto-walk (its icon turns to the enabled material); looking ahead then walks.
	[Fact]
	public void VRLookDownTogglesAutoWalk()
	{
		AutoWalkResources();
		GameObject root = Scene();
		kCameraFirstPerson cam = Walker(root, Vector3.zero, out CharacterController controller);
		root.SetActive(true);
		Frames(30);

		kGlobals.vr = kGlobals.vrVisible = true;
		Input.gyro.attitude = Quaternion.identity;   // flat: looking down
		Frames(2);
		Transform icon = controller.transform.Find("Auto Walk Icon");
		Assert.StartsWith("Auto Walk Icon Enabled", icon.GetComponent<Renderer>().sharedMaterial.name);
		Assert.True(icon.gameObject.activeSelf);

		// q and -q are the same rotation. This one is a 90 degree turn about x.
		Input.gyro.attitude = new Quaternion(-0.70710678f, 0, 0, -0.70710678f);   // upright: looking ahead
		Vector3 start = controller.transform.position;
		Frames(50);

		Near(Vector3.forward, cam.transform.forward, 0.01f);
		// 2.5 is half of walk speed 5 over the 50 frames of one second.
		Near(2.5f, controller.transform.position.z - start.z, 0.1f);   // half speed for one second
	}

	// The switch by name: the joystick and the character controller go with the first-person camera;
	// the handlers hear the old and the new camera, and the new one is current.
	[Fact]
	public void SwitchByNameMovesTheJoystickAndTellsTheHandlers()
	{
		AutoWalkResources();
		GameObject root = Scene();
		kCameraOrbit orbit = Orbit(root, new Vector3(0, 0, -10), out Transform target);
		// The orbit is set as the start camera, so it is current first and the joystick starts
		// detached.
		root.GetComponent<kCameraManager>().startCamera = orbit;
		// The walker stands at x 20, away from the orbit camera and its target.
		kCameraFirstPerson walker = Walker(root, new Vector3(20, 0, 0), out CharacterController controller);
		root.SetActive(true);
		Frames(30);
		CameraEventLog log = root.GetComponent<CameraEventLog>();
		Assert.False(k.virtualJoystick.IsAttached());

		k.cameraManager.Switch("Walking Camera", FadingMethod.None);
		Frames(2);

		// Exactly two events, in this order. OnCameraChanged already finds the new camera current.
		Assert.Equal(new[] { "OnBeforeCameraChange Orbit Camera>Walking Camera", "OnCameraChanged Orbit Camera>Walking Camera current Walking Camera" }, log.events);
		Assert.Same(walker, k.cameraManager.GetCurrentCamera());
		Assert.True(walker.GetComponent<Camera>().enabled && !orbit.GetComponent<Camera>().enabled);
		Assert.True(k.virtualJoystick.IsAttached());
		Assert.True(controller.enabled);

		k.cameraManager.Switch("Orbit Camera", FadingMethod.None);
		Frames(2);
		Assert.False(k.virtualJoystick.IsAttached());
		Assert.False(controller.enabled);
		Assert.Same(orbit, k.cameraManager.GetCurrentCamera());
	}

	static string ResourcesFolder([System.Runtime.CompilerServices.CallerFilePath] string file = "")
	{
		return System.IO.Path.GetFullPath(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(file), "..", "..", "src", "Resources"));
	}

	// A solid-colour switch covers the screen with the solid fader texture, changes the camera under the cover, then uncovers it.
	[Fact]
	public void SolidColorFadingSwitchesUnderTheCover()
	{
		// The folder is set only when unset, so a path set by another test stays.
		if (Resources.folderPath == null)
			Resources.folderPath = ResourcesFolder();
		GameObject root = Scene();
		kCameraOrbit orbit = Orbit(root, new Vector3(0, 0, -10), out Transform target);
		kCameraFixed still = Cam<kCameraFixed>(root, "Still Camera", new Vector3(10, 0, 0), target);
		still.GetComponent<Camera>().enabled = false;
		root.SetActive(true);
		Frames(1);
		orbit.fadingSpeed = 2;
		GUITexture cover = k.cameraManager.GetComponentInChildren<CameraFader>().guiTexture;

		k.cameraManager.Switch("Still Camera", FadingMethod.SolidColor);
		Frames(10);   // half way out
		// While the cover fades in, the old camera is still current. The switch comes at full
		// cover (alpha 1), then the cover fades back to 0.
		Assert.Same(orbit, k.cameraManager.GetCurrentCamera());
		Assert.True(k.cameraManager.IsFading() && orbit.isFading);
		Assert.InRange(cover.color.a, 0.3f, 0.7f);
		Assert.Equal("Camera Fader Solid", cover.texture.name);

		FramesUntil(() => k.cameraManager.GetCurrentCamera() == still, 20);
		Near(1, cover.color.a, 0.01f);
		FramesUntil(() => !k.cameraManager.IsFading(), 30);
		Assert.Equal(0, cover.color.a);
		Assert.False(orbit.GetComponent<Camera>().enabled);
		Assert.False(still.isFading);
		// However long the fade, only one change event is sent.
		Assert.Single(root.GetComponent<CameraEventLog>().events.FindAll(e => e.StartsWith("OnCameraChanged")));
	}

	// A mended slip: a camera-view fading shows a copy of the old camera; a second switch during it keeps the new copy
	// (the fader destroys the copy it replaces, not the one it has just made).
	[Fact]
	public void QuickCameraViewFadingsKeepTheNewCopy()
	{
		GameObject root = Scene();
		kCameraOrbit orbit = Orbit(root, new Vector3(0, 0, -10), out Transform target);
		kCameraFixed left = Cam<kCameraFixed>(root, "Left Camera", new Vector3(-10, 0, 0), target);
		kCameraFixed right = Cam<kCameraFixed>(root, "Right Camera", new Vector3(10, 0, 0), target);
		left.GetComponent<Camera>().enabled = right.GetComponent<Camera>().enabled = false;
		root.SetActive(true);
		Frames(1);
		CameraFader fader = k.cameraManager.GetComponentInChildren<CameraFader>();

		k.cameraManager.Switch("Left Camera", FadingMethod.CameraView);
		// The copy is made at once, at the orbit camera's place.
		kCameraControl first = fader.GetTemporaryCamera();
		Assert.Same(left, k.cameraManager.GetCurrentCamera());
		Near(orbit.transform.position, first.transform.position);
		Frames(5);
		// The second switch comes five frames into the first fading.
		k.cameraManager.Switch("Right Camera", FadingMethod.CameraView);
		Frames(1);

		kCameraControl second = fader.GetTemporaryCamera();
		Assert.True(second && second.name.EndsWith("(Left Camera)"));
		Assert.False(first);
		FramesUntil(() => !k.cameraManager.IsFading(), 100);
		// Unity destroys objects at the end of the frame, so one more frame passes before the copy
		// compares false.
		Frames(1);
		Assert.False(second);
		Assert.Same(right, k.cameraManager.GetCurrentCamera());
	}

	// An object follows the view direction of the controllable camera while it is on, and goes back when it is off.
	[Fact]
	public void ObjectFollowsTheControllableCamerasView()
	{
		GameObject root = Scene();
		kCameraOrbit orbit = Orbit(root, new Vector3(0, 0, -10), out Transform target);
		kCameraFixed still = Cam<kCameraFixed>(root, "Still Camera", new Vector3(10, 0, 0), target);
		still.GetComponent<Camera>().enabled = false;
		GameObject sky = Make("Sky", root.transform);
		sky.transform.position = new Vector3(0, 0, -50);
		FollowControllableCamera follow = sky.AddComponent<FollowControllableCamera>();
		follow.target = Make("Sky Centre", root.transform);
		follow.followedCamera = orbit;
		root.SetActive(true);
		Frames(1);

		Drag(new Vector2(640, 400), new Vector2(128, 0));
		NearAngle(22, sky.transform.eulerAngles.y);
		// The sky turns with the orbit's 22 degrees and stays 50 from the origin.
		Near(50, sky.transform.position.magnitude);

		k.cameraManager.Switch("Still Camera", FadingMethod.None);
		Frames(2);
		// Once the orbit camera is no longer current, the sky goes back to its starting place and
		// yaw.
		Near(new Vector3(0, 0, -50), sky.transform.position);
		NearAngle(0, sky.transform.eulerAngles.y);
	}

	// Before each camera renders, its matrices go to the shaders.
	[Fact]
	public void CameraMatricesReachTheShaders()
	{
		// This camera is outside the service scene, so the helper alone sets the matrices.
		GameObject go = Make("Camera");
		Camera camera = go.AddComponent<Camera>();
		go.AddComponent<pvSceneCameraHelper>();
		go.transform.position = new Vector3(1, 2, 3);
		go.transform.rotation = Quaternion.Euler(10, 20, 0);
		Frames(2);

		Assert.Equal(camera.worldToCameraMatrix, Shader.GetGlobalMatrix("_World2Camera"));
		Assert.Equal(camera.cameraToWorldMatrix, Shader.GetGlobalMatrix("_Camera2World"));
	}

	// VR mode asks to accept its warning first; accepted, it shows its help and turns VR on; the next time the help comes at once.
	[Fact]
	public void VRModeShowsWarningThenHelp()
	{
		GameObject ui = GameObject.CreateAsset("VR UI");
		foreach (string part in new[] { "VrHelpUI", "VrWarningUI" })
			Make(part, ui.transform).AddComponent<CanvasGroup>();
		Resources.Register(kConstants.VR_UI_PREFAB, ui);
		GameObject root = Scene();
		kVR vrService = root.AddComponent<kVR>();
		root.SetActive(true);
		Frames(2);
		CanvasGroup warning = GameObject.Find("VrWarningUI").GetComponent<CanvasGroup>();
		CanvasGroup help = GameObject.Find("VrHelpUI").GetComponent<CanvasGroup>();

		vrService.ActivateVRMode();
		Frames(60);
		Assert.Equal(1, warning.alpha);
		Assert.True(warning.interactable);
		Assert.Equal(0, help.alpha);
		Assert.False(kGlobals.vr);

		vrService.AcceptWarning();
		Frames(60);
		Assert.Equal(0, warning.alpha);
		Assert.Equal(1, help.alpha);
		Assert.True(kGlobals.vr);
		// Acceptance is stored in PlayerPrefs, which is why the later activation skips the
		// warning.
		Assert.Equal(1, PlayerPrefs.GetInt(kConstants.VR_WARNING_ACCEPTED));
		Assert.True(kGlobals.fullScreen);

		vrService.DeactivateVRMode();
		Frames(60);
		Assert.Equal(0, help.alpha);
		vrService.ActivateVRMode();
		Frames(60);
		Assert.Equal(1, help.alpha);
		Assert.Equal(0, warning.alpha);
	}

	// A facing object turns its renderers to the current camera, also after a switch (here through the camera link).
	[Fact]
	public void FacingObjectTurnsToTheCurrentCamera()
	{
		GameObject root = Scene();
		kCameraOrbit orbit = Orbit(root, new Vector3(0, 0, -10), out Transform target);
		kCameraFixed still = Cam<kCameraFixed>(root, "Still Camera", new Vector3(10, 0, 0), target);
		still.GetComponent<Camera>().enabled = false;
		GameObject sign = Make("Sign", root.transform);
		GameObject face = GameObject.CreatePrimitive(PrimitiveType.Quad);
		face.transform.parent = sign.transform;
		sign.AddComponent<FacingAlt>();
		CameraLinkManager link = root.AddComponent<CameraLinkManager>();
		root.SetActive(true);
		Frames(2);
		// The quad's forward points from the sign toward the current camera: back toward the orbit
		// at -z, right toward the still camera at +x.
		Near(Vector3.back, face.transform.forward, 0.01f);

		link.SwitchCamera("Still Camera");
		Frames(200);
		Near(Vector3.right, face.transform.forward, 0.01f);
	}

	// FollowObject copies a target's position, rotation and scale with its offsets and multipliers.
	[Fact]
	public void FollowObjectCopiesTargetWithOffsets()
	{
		GameObject leader = Make("Leader");
		leader.transform.position = new Vector3(1, 2, 3);
		leader.transform.rotation = Quaternion.Euler(0, 30, 0);
		leader.transform.localScale = new Vector3(2, 2, 2);
		FollowObject follower = Make("Follower").AddComponent<FollowObject>();
		follower.setPosition.@object = leader;
		follower.setPosition.offset = new Vector3(0, 1, 0);
		follower.setPosition.moveZ = false;
		follower.setRotation.@object = leader;
		follower.setRotation.offset = new Vector3(0, 15, 0);
		follower.setScale.@object = leader;
		follower.setScale.multiplierX = 0.5f;
		Frames(1);

		// (1, 2, 3) + (0, 1, 0) gives x 1 and y 3. With moveZ off, z stays the follower's own 0.
		Near(new Vector3(1, 3, 0), follower.transform.position);
		// 30 + 15 = 45.
		NearAngle(45, follower.transform.eulerAngles.y);
		// Only x is halved: 2 * 0.5 = 1.
		Near(new Vector3(1, 2, 2), follower.transform.localScale);
	}

	// With no clip of its own chosen, FollowObject plays its animation along with the followed animation's clip, at the same time.
	[Fact]
	public void FollowObjectPlaysAlongWithTheFollowedAnimation()
	{
		Animation lead = Make("Leader").AddComponent<Animation>();
		lead.clip = new AnimationClip { name = "swing", length = 2 };
		lead.Play();
		GameObject followerObject = Make("Follower");
		Animation own = followerObject.AddComponent<Animation>();
		// The follower's own clip does not start by itself, so isPlaying comes only from
		// following.
		own.playAutomatically = false;
		own.clip = new AnimationClip { name = "copy", length = 2 };
		followerObject.AddComponent<FollowObject>().setAnimation.@object = lead;
		Frames(1);
		// The time is moved after the first frame, so the next frame must copy it.
		lead["swing"].time = 0.5f;
		Frames(1);

		Assert.True(own.isPlaying);
		Assert.Equal(lead["swing"].time, own["copy"].time);
	}
}


// Records the camera events that reach the scene, with the old and new camera (and the current one after a change).
public class CameraEventLog : MonoBehaviour
{
	public readonly List<string> events = new List<string>();

	/// <summary>
	/// Anything that is not a camera, such as a missing one, is logged as "null".
	/// </summary>
	static string Name(object o) { return o is kCameraControl c ? c.name : "null"; }

	public void OnBeforeCameraChange(object[] p) { events.Add("OnBeforeCameraChange " + Name(p[0]) + ">" + Name(p[1])); }
	public void OnCameraChanged(object[] p) { events.Add("OnCameraChanged " + Name(p[0]) + ">" + Name(p[1]) + " current " + Name(k.cameraManager.GetCurrentCamera())); }
}
