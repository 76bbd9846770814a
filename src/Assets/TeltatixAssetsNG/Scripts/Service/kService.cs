/*
 * Locates the scene's services and runs their startup. Awake fills each public static
 * Component-typed field of kService by reflection. It prefers a match under this object, inactive
 * ones included, over a scene-wide search. Initialize is called from Start unless startAction is
 * Wait. It runs a coroutine that handles initializationProcessData in array order: it waits frame
 * by frame for each wait queue, then initializes the target and its companions. At the end it sets
 * the started flags and fires the ready event.
 */
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

/**
* One step of the service initialization: the target is initialized once every asset of its wait queue is initialized.
*/
[Serializable]
public class InitializationProcess
{
	public kAsset target;
	/// <summary>
	/// Null entries are ignored by AllInitialized, and an empty queue lets the process run at once.
	/// </summary>
	public kAsset[] waitQueue;
	/// <summary>
	/// These are initialized in the same frame, right after the target; the final wait loop checks
	/// only targets, not these.
	/// </summary>
	public kAsset[] initializeWith;


	// Constructor
	public InitializationProcess(kAsset _target, kAsset[] _waitQueue, kAsset[] _initializeWith)
	{
		target = _target;
		waitQueue = _waitQueue;
		initializeWith = _initializeWith;
	}
}


/// <summary>
/// Wait: Start does nothing, so Initialize has to be called from elsewhere.
/// </summary>
public enum ServiceStartAction { Start, Wait }

public enum ServiceQuitAction { QuitImmediatelly, ExternalApplicationQuitEvent }

public enum ApplicationQuitEvent { EscapeKeyCode, QuitDialogWindowYes, ToolBarExitButton }


/**
* kService: the scene's service component. Its statics point at the scene's services (k is its short name).
*/
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Service")]
public partial class kService : kAsset
{
	public static string ASSETS_VERSION = "NG";
	public static bool fromMenu3D = false;

	public static kService service;
	public static kEvents events;
	public static kTemporary temporary;
	public static kGlobals globals;
	public static kUtils utils;
	public static kData data;
	public static kControl control;
	public static kScreen screen;
	public static kPerformance performance;
	public static kFPS fps;
	public static kSkinManager skinManager;
	public static kPageManager pageManager;
	public static kToolBar toolBar;
	public static kControlBar controlBar;
	public static kControlButtons controlButtons;
	public static JsonDataConverter jsonDataConverter;
	public static kCameraManager cameraManager;
	public static kVirtualJoystick virtualJoystick;
	public static kFpsClickArrow fpsClickArrow;
	public static kAnaglyph anaglyph;
	public static kPlatform platform;

	public ServiceStartAction startAction = ServiceStartAction.Start;
	public ServiceQuitAction quitAction = ServiceQuitAction.QuitImmediatelly;
	public InitializationProcess[] initializationProcessData = new InitializationProcess[0];


	// Awake: the locator's fields point at the services of this scene
	public override void Awake()
	{
		// Only fields declared on kService are scanned, including those of its other partial
		// parts; a type found nowhere leaves the field null.
		foreach (FieldInfo field in typeof(kService).GetFields(BindingFlags.Public | BindingFlags.Static))
			if (typeof(Component).IsAssignableFrom(field.FieldType))
			{
				Component found = GetComponentInChildren(field.FieldType, true);
				field.SetValue(null, found ? found : UnityEngine.Object.FindObjectOfType(field.FieldType));
			}
		// Set after the loop so that service refers to this instance whatever the loop found for
		// it.
		service = this;
		kGlobals.sceneStarted = false;
	}


	// Start
	public override void Start()
	{
		if (startAction == ServiceStartAction.Start)
			Initialize();
	}


	// Initialize: runs the initialization processes in order
	public override void Initialize()
	{
		base.Initialize();

		if (platform)
			platform.PreSetupPlatforms();

		StartCoroutine(RunInitializationProcesses());
	}


	private IEnumerator RunInitializationProcesses()
	{
		foreach (InitializationProcess process in initializationProcessData)
		{
			// Rechecked once per frame; a queue asset that never finishes stalls every later
			// process and the ready event.
			while (!AllInitialized(process.waitQueue))
				yield return null;

			process.target.Initialize();
			foreach (kAsset asset in process.initializeWith)
				asset.Initialize();
		}

		// Targets may finish after their Initialize call returns, so the ready event waits until
		// all of them report initialized.
		foreach (InitializationProcess process in initializationProcessData)
			while (!process.target.IsInitialized())
				yield return null;

		if (platform)
			platform.PostSetupPlatforms();

		// The flags are set before DoReady so that ready listeners already see the scene as
		// started.
		EndInitialization();
		kGlobals.sceneStarted = true;
		kGlobals.projectStarted = true;
		events.DoReady();
	}


	private bool AllInitialized(kAsset[] assets)
	{
		foreach (kAsset asset in assets)
			if (asset && !asset.IsInitialized())
				return false;

		return true;
	}


	// GetOriginalCamera: the camera that the scene started with
	public virtual kCameraControl GetOriginalCamera()
	{
		return cameraManager ? cameraManager.GetOriginalCamera() : null;
	}


	// ApplicationQuitRequest
	public virtual IEnumerator ApplicationQuitRequest(ApplicationQuitEvent _event)
	{
		if (quitAction == ServiceQuitAction.QuitImmediatelly)
			Application.Quit();
		else
			events.DoExternalApplicationQuit(_event);

		yield break;
	}
}


/**
* k: the short name of the service locator.
*/
public class k : kService
{
}
