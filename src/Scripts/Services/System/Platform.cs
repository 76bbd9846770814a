/*
 * Holds per-platform settings blocks and static checks of Application.platform, and pushes a few
 * platform values into other services.
 */
using UnityEngine;

[System.Serializable]
public class WebPlayerSettingsStruct {}

[System.Serializable]
public class WindowsExecutableSettingsStruct {}

[System.Serializable]
public class AndroidSettingsStruct
{
	public float joystickScale=1;
	
	public float textClickDistance=10;
}

[System.Serializable]
public class IPhoneSettingsStruct
{
	public float joystickScale=1;
	
	public float textClickDistance=10;
}

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/System/Platform")]
public class kPlatform : kAsset
{
	public WebPlayerSettingsStruct webPlayer = new WebPlayerSettingsStruct ();
	
	public WindowsExecutableSettingsStruct windowsExecutable = new WindowsExecutableSettingsStruct ();
	
	public AndroidSettingsStruct android = new AndroidSettingsStruct ();
	
	public IPhoneSettingsStruct iPhone = new IPhoneSettingsStruct ();
	
	public static bool IsDesktopPlatform ()
	{
		// Desktop here means the Windows web player, Windows player, Windows editor or NaCl; other
		// desktop runtimes return false, and the Windows web player also counts as web.
		var b = Application.platform == (RuntimePlatform.WindowsWebPlayer);
		if (!(b)) {
			b = Application.platform == (RuntimePlatform.WindowsPlayer);
		}
		if (!(b)) {
			b = Application.platform == (RuntimePlatform.WindowsEditor);
		}
		if (!(b)) {
			b = Application.platform == (RuntimePlatform.NaCl);
		}
		return b;				
	}
	
	public static bool IsMobilePlatform ()
	{
		var b = Application.platform == (RuntimePlatform.Android);
		if (!(b)) {
			b = Application.platform == (RuntimePlatform.IPhonePlayer);
		}
		return b;				
	}
	
	public static bool IsWebPlatform ()
	{
		var b = Application.platform == (RuntimePlatform.WindowsWebPlayer);
		if (!(b)) {
			b = Application.platform == (RuntimePlatform.OSXWebPlayer);
		}
		return b;				
	}
	
	public static bool IsEditor ()
	{
		var b = Application.platform == (RuntimePlatform.WindowsEditor);
		if (!(b)) {
			b = Application.platform == (RuntimePlatform.OSXEditor);
		}
		return b;				
	}
	
	public virtual void PreSetupPlatforms ()
	{
		// -1 is Unity's SleepTimeout.NeverSleep, which keeps the screen on.
		Screen.sleepTimeout = -1;
		// Whichever of this and kPerformance.Awake runs later decides lowFPS, since Awake also
		// assigns it.
		k.performance.lowFPS = kConstants.FPS_LOW_MOBILE;
	}
	
	public virtual void PostSetupPlatforms ()
	{
		// Reads the android block on every platform; the iPhone block is not read here.
		k.textManager.clickDistance = android.textClickDistance;
	}

	public override void Main(){}
}
