/*
 * Captures the screen as a PNG and hands it to the ValdatroBook JSON inspector. When screenshot
 * mode is enabled with the Screenshot mechanism, the Shot coroutine may first switch to full
 * screen. It then waits a second plus a frame end before toggling screenshot mode through
 * k.control. SetScreenshotMode pauses time and freezes the current camera while the mode is
 * active. DoScreenShot reads the frame, forces every pixel opaque, then encodes and sends it, and
 * DisableFullscreenMode undoes only a full-screen switch that Shot itself made.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/System/ScreenshotTool")]
public class kScreenshotTool : kAsset
{
    public int supersize = 1;

    private ImageDropType mechanism = ImageDropType.Screenshot;
    private string stateData = string.Empty;
    /// <summary>
    /// Records whether Shot turned full screen on, so DisableFullscreenMode reverts only that
    /// change; IsTakingScreenshot also reports it.
    /// </summary>
    private bool switchToFullScreen = false;

    private GameObject screenshotObject = null;

    public override void Awake()
    {
        // Takes the first TakeScreenshotButton found; if there is none, screenshotObject stays
        // null and SetScreenshotMode only changes the time scale.
        TakeScreenshotButton b = FindObjectOfType(typeof(TakeScreenshotButton)) as TakeScreenshotButton;

        if (b != null)
            screenshotObject = b.screenshotPanel;
    }

    private IEnumerator Shot()
    {
        // Skipped when already full screen or when time is paused, for example while screenshot
        // mode is active, since that mode sets timeScale to 0.
        switchToFullScreen = !kGlobals.fullScreen && Time.timeScale > 0;

        if ( switchToFullScreen )
        {
            yield return new WaitForEndOfFrame();

            k.control.SetFullScreen(true);
            k.menuButtonBar.HideImmediate();

            // WaitForSeconds uses scaled time, which is running here because the switch happens
            // only while timeScale > 0.
            yield return new WaitForSeconds(1);
            yield return new WaitForEndOfFrame();
        }

        k.control.SetScreenshot(!kGlobals.screenshot);
    }

    public virtual void DoScreenShot()
    {
        // Sized to the current screen; ReadPixels copies the active render target into the texture
        // starting at its origin.
        Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, true);

        tex.ReadPixels(new Rect(0, 0, tex.width, tex.height), 0, 0, true);

        int i;
        int j;
        Color color;

        // Alpha is forced to 1 so that areas of the frame with partial or zero alpha are not
        // transparent in the PNG.
        for (i = 0; i < Screen.width; i++)
        {
            for (j = 0; j < Screen.height; j++)
            {
                color = tex.GetPixel(i, j);
                color.a = 1;
                tex.SetPixel(i, j, color);
            }
        }

        tex.Apply();

        SendPNG(tex);

        // The PNG bytes have already been sent by SendPNG, so the texture can be destroyed right
        // away.
        Destroy(tex);
    }

    public virtual void DisableFullscreenMode()
    {
        if ( switchToFullScreen )
        {
            k.control.SetFullScreen(false);
            k.menuButtonBar.Show();
        }

        k.textManager.SetOriginalColors(mechanism);
        k.events.DoScreenshotTaken();
    }

    public virtual void SendPNG(Texture2D sshot)
    {
        byte[] bytes = sshot.EncodeToPNG();

        // The image is labelled with the text of the currently selected control button.
        k.valdatroBookJsonInspector.AddImageDropFunction( System.Convert.ToBase64String(bytes), k.controlButtons.GetCurrentButton().text );

        k.service.SendMsgToValdatroBook();
    }

    public virtual bool IsTakingScreenshot()
    {
        return switchToFullScreen;
    }

    public virtual void SetScreenshotMode(bool _enabled)
    {
        if (screenshotObject != null)
        {
            screenshotObject.SetActive(_enabled);
            kGlobals.screenshot = _enabled;
            k.cameraManager.GetCurrentCamera().freezed = _enabled;

            // Leaving the mode restores the original text colors for the Screenshot drop type.
            if ( _enabled == false )
                k.textManager.SetOriginalColors(ImageDropType.Screenshot);
        }

        // Applied even when no screenshot panel was found: time stops while the mode is on and
        // resumes at 1 when it is off.
        Time.timeScale = _enabled ? 0 : 1;
    }

    public virtual void OnScreenshotModeEnabled(object[] @params)
    {
        // params[0] must hold an ImageDropType; only the Screenshot type starts the capture
        // coroutine.
        mechanism = (ImageDropType)@params[0];

        if ( mechanism == ImageDropType.Screenshot )
        {
            if ( k.virtualJoystick.IsAttached() )
                k.virtualJoystick.SetActive(false);

            StartCoroutine( Shot() );
        }
    }

    public virtual void OnScreenshotModeDisabled()
    {
        if ( k.virtualJoystick.IsAttached() )
            k.virtualJoystick.SetActive(true);
    }

    public virtual void OnBeforeCameraChange()
    {
        // A camera change ends any active screenshot mode first.
        if ( kGlobals.screenshot )
            k.control.SetScreenshot(false);
    }

    public override void Main()
    {
    }
}
