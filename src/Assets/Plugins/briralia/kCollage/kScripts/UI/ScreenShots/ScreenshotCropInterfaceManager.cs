using UnityEngine;

/**
* The crop rectangle of the screenshot UI: TakeScreenshotButton reads its rectTransform and resets it after a screenshot.
*/
[System.Serializable]
public class ScreenshotCropInterfaceManager : MonoBehaviour {
    public RectTransform rectTransform;
    private Vector2 originalPosition;
    private Vector2 originalSize;

    // Keep the rectangle as it was laid out
    public virtual void Awake() {
        originalPosition = rectTransform.anchoredPosition;
        originalSize = rectTransform.sizeDelta;
    }

    // Put the rectangle back where it was laid out
    public virtual void ResetRect() {
        rectTransform.anchoredPosition = originalPosition;
        rectTransform.sizeDelta = originalSize;
    }
}
