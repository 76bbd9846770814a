/*
 * Captures the whole screen, or a user-chosen part of it, as an opaque texture and sends it on as
 * a PNG. CallTakeScreenshot hides the screenshot panel and then starts the TakeScreenshot
 * coroutine. That coroutine waits for the frame to finish rendering, reads the pixels, forces
 * alpha to one and sends the image. It then leaves screenshot mode and resets the crop rectangle.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class TakeScreenshotButton : MonoBehaviour {
    public CanvasScaler canvasScaler;
    public GameObject screenshotPanel;
    public ScreenshotCropInterfaceManager screenshotCropInterfaceManager;
    private Rect cropRect;
    private float scaleFactor;

    public virtual void ShowScreenshotUI() {
        screenshotPanel.SetActive(true);
    }

    public virtual void CallTakeScreenshot(int isCropped) {
        screenshotPanel.SetActive(false);
        // The panel is switched off first so it is no longer drawn in the frame that gets
        // captured.
        StartCoroutine(TakeScreenshot(isCropped));
    }

    public virtual void ExitScreenshotMode() {
        k.control.SetScreenshot(false);
    }

    public virtual IEnumerator TakeScreenshot(int isCropped) {
        if (scaleFactor != canvasScaler.scaleFactor) scaleFactor = canvasScaler.scaleFactor; // gah soo clunky.
        Texture2D sshot = null;
        if (isCropped == 0) {
            // take a fullres screenshot.
            yield return new WaitForEndOfFrame();
            cropRect = new Rect(0, 0, Screen.width, Screen.height);
            sshot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGBA32, true);
            sshot.ReadPixels(cropRect, 0, 0, true);
        }
        else if (isCropped == 1) {
            // take a cropped screenshot.
            yield return new WaitForEndOfFrame();  
            // Canvas units are turned into screen pixels by the canvas scale factor; for example
            // offsetMin (100, 50) and sizeDelta (400, 300) at scale 2 give the pixel rect (200,
            // 100, 800, 600).
            cropRect = new Rect(screenshotCropInterfaceManager.rectTransform.offsetMin.x * scaleFactor, screenshotCropInterfaceManager.rectTransform.offsetMin.y * scaleFactor, screenshotCropInterfaceManager.rectTransform.sizeDelta.x * scaleFactor, screenshotCropInterfaceManager.rectTransform.sizeDelta.y * scaleFactor);
            sshot = new Texture2D((int)cropRect.width, (int)cropRect.height, TextureFormat.RGBA32, true);
            sshot.ReadPixels(cropRect, 0, 0, true);
        }
        // Every alpha is set to 1 so the sent image has no see-through areas.
        for (var x = 0; x < sshot.width; x++) {
            for (var y = 0; y < sshot.height; y++) {
                var pixel = sshot.GetPixel(x, y);
                pixel.a = 1;
                sshot.SetPixel(x, y, pixel);
            }
        }
        k.screenshotTool.SendPNG(sshot);
        Destroy(sshot);
        k.screenshotTool.DisableFullscreenMode();
        screenshotCropInterfaceManager.ResetRect();
        k.control.SetScreenshot(false);
    }
}
