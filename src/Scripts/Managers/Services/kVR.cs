/*
 * Runs VR mode's on-screen help and warning panels. ActivateVRMode hides windows, the current page
 * and the menu bar, and locks screen orientation. It then shows the warning until the player has
 * accepted it, which is stored in PlayerPrefs, and otherwise shows the help. Each frame, Update
 * lazily creates the UI prefab under k.temporary and steps two fade state machines, moving a
 * stored alpha by Time.deltaTime * fadeSpeed and copying it onto each CanvasGroup. Accepting the
 * warning saves the flag and switches to the help. When the help finishes fading out while no
 * warning is on screen, OnVRHelpHidden may switch on anaglyph rendering.
 */
using System;
using Boo.Lang;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Camera/VR")]
public class kVR : kAsset
{
	/// <summary>
	/// Alpha change per second; at the default of 1 a full fade takes about one second.
	/// </summary>
	public float fadeSpeed;

	private GameObject vrUIObject;

	private GameObject vrHelpObject;
	private CanvasGroup vrHelpCanvasGroup;
	private OnScreenHelpFadingState vrHelpFadingState;
	/// <summary>
	/// The alpha is kept here rather than read back, and is written to the CanvasGroup after the
	/// state step each frame.
	/// </summary>
	private float vrHelpCurrentAlpha;

	private float vrHelpUptime;
	private float vrHelpVisibleCurrentTime;
	private float vrHelpVisibleStartTime;

	private GameObject vrWarningObject;
	private CanvasGroup vrWarningCanvasGroup;
	private OnScreenHelpFadingState vrWarningFadingState;
	private float vrWarningCurrentAlpha;

	public kVR()
	{
		fadeSpeed = 1f;
		vrHelpFadingState = OnScreenHelpFadingState.None;
		vrHelpUptime = 5.0f;
		vrWarningFadingState = OnScreenHelpFadingState.None;
	}

	public override void Update()
	{
		// The prefab is instantiated only once, and only after k.temporary exists. The Find calls
		// rely on it containing objects named VrHelpUI and VrWarningUI.
		if (vrUIObject == null && typeof(k) != null && k.temporary)
		{
			vrUIObject = (GameObject) Instantiate((GameObject) Resources.Load(kConstants.VR_UI_PREFAB, typeof(GameObject)));
			vrUIObject.transform.SetParent(k.temporary.GetObject().transform);

			vrHelpObject = GameObject.Find("VrHelpUI");
			vrHelpCanvasGroup = vrHelpObject.GetComponent<CanvasGroup>();

			vrWarningObject = GameObject.Find("VrWarningUI");
			vrWarningCanvasGroup = vrWarningObject.GetComponent<CanvasGroup>();
		}

		// The check reads the alpha written last frame, so the switch to Visible comes one frame
		// after alpha reaches 1. With fadeSpeed 1 and deltaTime 0.02, that is 50 frames to reach 1
		// plus one more frame.
		if (vrHelpFadingState == OnScreenHelpFadingState.FadingIn)
			if (vrHelpCanvasGroup.alpha != 1f) vrHelpCurrentAlpha = Mathf.Clamp01(vrHelpCurrentAlpha + (Time.deltaTime * fadeSpeed));
			else
			{
				vrHelpFadingState = OnScreenHelpFadingState.Visible;
				vrHelpVisibleStartTime = 0;
				vrHelpVisibleCurrentTime = 0;
			}

		if (vrHelpFadingState == OnScreenHelpFadingState.FadingOut)
			if (vrHelpCanvasGroup.alpha != 0) vrHelpCurrentAlpha = Mathf.Clamp01(vrHelpCurrentAlpha - (Time.deltaTime * fadeSpeed));
			else
			{
				vrHelpFadingState = OnScreenHelpFadingState.Hidden;
				// OnVRHelpHidden is skipped while the warning is fading or visible.
				if (vrWarningFadingState == OnScreenHelpFadingState.Hidden || vrWarningFadingState == OnScreenHelpFadingState.None)
					OnVRHelpHidden();
			}

		if (vrHelpCanvasGroup != null)
		{
			vrHelpCanvasGroup.alpha = vrHelpCurrentAlpha;

			// A fully transparent panel stops taking input and blocking raycasts, so touches reach
			// what lies behind it.
			vrHelpCanvasGroup.interactable = (vrHelpCanvasGroup.alpha > 0);
			vrHelpCanvasGroup.blocksRaycasts = (vrHelpCanvasGroup.alpha > 0);
		}


		if (vrWarningFadingState == OnScreenHelpFadingState.FadingIn)
			if (vrWarningCanvasGroup.alpha != 1f) vrWarningCurrentAlpha = Mathf.Clamp01(vrWarningCurrentAlpha + (Time.deltaTime * fadeSpeed));
			else vrWarningFadingState = OnScreenHelpFadingState.Visible;

		if (vrWarningFadingState == OnScreenHelpFadingState.FadingOut)
			if (vrWarningCanvasGroup.alpha != 0) vrWarningCurrentAlpha = Mathf.Clamp01(vrWarningCurrentAlpha - (Time.deltaTime * fadeSpeed));
			else vrWarningFadingState = OnScreenHelpFadingState.Hidden;

		if (vrWarningCanvasGroup != null)
		{
			vrWarningCanvasGroup.alpha = vrWarningCurrentAlpha;

			vrWarningCanvasGroup.interactable = (vrWarningCanvasGroup.alpha > 0);
			vrWarningCanvasGroup.blocksRaycasts = (vrWarningCanvasGroup.alpha > 0);
		}
	}

	public virtual void ActivateVRMode()
	{
		int i = default(int);

		// Every active window except the player window is hidden.
		kCustomWindow[] windows = k.windowManager.GetActiveWindows();
		for (i = 0; i < windows.Length; i++)
			if (windows[i] as kPlayer == null) windows[i].Hide();

		//close opened pages
		if (k.pageManager.GetCurrentPage())
			k.pageManager.GetCurrentPage().Hide();

		//disable virtual joystick if first person
		if (k.cameraManager.GetCurrentCamera() as kCameraFirstPerson != null)
			k.virtualJoystick.DetachFromCamera();

		//Set fullscreen to prevent glitches in subsequent calls
		k.control.SetFullScreen(true);

		//hide menu buttons bar
		k.menuButtonBar.Hide();
		// Orientation is locked for the VR session and unlocked again in DeactivateVRMode.
		StartCoroutine(k.screen.LockScreenOrientation());
		k.control.SetRotating(false);

		//After all, is the warning accepted?
		if (PlayerPrefs.GetInt(kConstants.VR_WARNING_ACCEPTED) > 0)
			ShowHelp();
		else
			ShowWarning();

	}

	public virtual void DeactivateVRMode()
	{
		//enable virtual joystick if first person
		if (k.cameraManager.GetCurrentCamera() as kCameraFirstPerson != null)
			k.virtualJoystick.AttachToCamera(k.cameraManager.GetCurrentCamera());

		//show buttons bar
		k.menuButtonBar.Show();
		StartCoroutine(k.screen.UnlockScreenOrientation());
		// Passing false fades the warning out without calling ShowHelp, so both panels end up
		// fading out.
		HideWarning(false);
		HideHelp();
	}

	public virtual void ShowHelp()
	{
		vrHelpFadingState = OnScreenHelpFadingState.FadingIn;
		// kGlobals.vr is raised as soon as the help starts fading in, not when it becomes visible.
		kGlobals.vr = true;
	}

	public virtual void HideHelp()
	{
		vrHelpFadingState = OnScreenHelpFadingState.FadingOut;
	}

	public virtual void ShowWarning()
	{
		// Showing the warning resets the accepted flag to 0, so it appears again on the next
		// activation until AcceptWarning stores 1.
		PlayerPrefs.SetInt(kConstants.VR_WARNING_ACCEPTED, 0);
		vrWarningFadingState = OnScreenHelpFadingState.FadingIn;
	}

	public virtual void HideWarning()
	{
		HideWarning(true);
	}

	/// <summary>
	/// When _showHelp is true, the help fades in while the warning fades out.
	/// </summary>
	public virtual void HideWarning(bool _showHelp)
	{
		vrWarningFadingState = OnScreenHelpFadingState.FadingOut;
		if (_showHelp) ShowHelp();
	}

	public virtual void AcceptWarning()
	{
		PlayerPrefs.SetInt(kConstants.VR_WARNING_ACCEPTED, 1);
		HideWarning();
	}

	public virtual void OnVRHelpHidden()
	{
		// Anaglyph rendering is only enabled when the app is fullscreen.
		if (kGlobals.fullScreen)
		{
			kGlobals.vr = true;
			k.control.SetAnaglyph(true, SenderType.Setting);
		}
	}

	public virtual void OnFullScreen(object[] @params)
	{
		// The first parameter is read with Boo truthiness, and a false value turns VR off.
		if (!Boo.Lang.Runtime.RuntimeServices.ToBool(@params[0]))
			k.control.SetVR(false);
	}

	public override void Main(){ /* Do nothing */ }
}
