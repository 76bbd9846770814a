/*
 * Keeps the player's shared settings and states in static fields, so a run has one value of each
 * however many kGlobals components exist, and code reads and writes them without any instance.
 */
using UnityEngine;

public enum JoystickHorizontalAlign { Left, Center, Right }


/**
* kGlobals: the player's global settings and states (static); k.control sets them.
*/
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Globals")]
public class kGlobals : kAsset
{
	// Settings
	public static string languageId = string.Empty;
	/// <summary>
	/// While this is empty, kControl.SetLanguage copies each new primary language id into it.
	/// </summary>
	public static string secondaryLanguageId = string.Empty;
	public static string skinId = string.Empty;
	public static float skinSize = 1;
	public static float fontSize = 100;
	public static float volume = 1;
	public static float contrast = 0;
	public static int frameRate = -1;
	public static JoystickHorizontalAlign joystickAlign = JoystickHorizontalAlign.Left;

	// States
	public static bool projectStarted = false;
	public static bool sceneStarted = false;
	public static bool texts = true;
	public static bool fullScreen = false;
	public static bool screenshot = false;
	public static bool split = false;
	/// <summary>
	/// kControl.SetVR clears this field but never sets it to true.
	/// </summary>
	public static bool vr = false;
	public static bool music = true;
	public static bool exercise = true;
	public static bool dragDrop = true;

	// What is shown
	public static bool textsVisible = true;
	public static bool windowsVisible = true;
	public static bool menuButtonVisible = true;
	public static bool zoomVisible = true;
	public static bool contrastVisible = true;
	public static bool rotatingVisible = true;
	public static bool relatedVisible = true;
	public static bool linksVisible = true;
	public static bool menu3DVisible = true;
	public static bool screenshotVisible = true;
	public static bool vrVisible = false;

	// Where the player runs
	public static bool renderPlayer = false;
	public static bool mozabook = false;
	public static bool telrilia = false;
}
