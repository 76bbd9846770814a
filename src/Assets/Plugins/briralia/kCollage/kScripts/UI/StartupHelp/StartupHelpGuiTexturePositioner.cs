/*
 * Sizes and places a GUITexture from screen fractions so that it keeps its aspect ratio at any
 * resolution. UpdateGuiTexture picks the landscape or portrait size limit by screen shape, fits
 * the texture within it, and places it so its pivot lands at positionN. It runs once in Awake, and
 * again every frame when updateRealTime is set. OnGUI can draw the limit box to check the layout.
 */
using UnityEngine;

[System.Serializable]
public class StartupHelpGuiTexturePositioner : MonoBehaviour {
    /// <summary>
    /// pivotN is a fraction of the texture's size, while positionN and the two max vectors are
    /// fractions of the screen, all measured from the bottom left.
    /// </summary>
    public Vector2 pivotN = new Vector2(0.5f, 0.5f);
    public Vector2 positionN = new Vector2(0.5f, 0.5f);
    public Vector2 maxLandscapeN = new Vector2(1f, 1f);
    public Vector2 maxPortainN = new Vector2(1f, 1f);
    public bool updateRealTime;
    public bool testBoxShow;
    [System.NonSerialized]
    public static string version = "1.1.5";

    public virtual void Awake() {
        UpdateGuiTexture();
    }

    public virtual void OnGUI() {
        if (testBoxShow) {
            Vector2 maxCal = new Vector2();
            if (Screen.width >= Screen.height) maxCal = maxLandscapeN; else maxCal = maxPortainN;
            maxCal.x = maxCal.x * Screen.width;
            maxCal.y = maxCal.y * Screen.height;
            // GUI rects are measured from the top, so the box's y is flipped from the bottom-up
            // layout used for the texture.
            GUI.Box(new Rect((Screen.width * positionN.x) - (pivotN.x * maxCal.x), (Screen.height - maxCal.y) - ((Screen.height * positionN.y) - (pivotN.y * maxCal.y)), maxCal.x, maxCal.y), "Test Rect: " + (Screen.width < Screen.height ? "Portain" : "Landscape"));
        }
    }

    public virtual void UpdateGuiTexture() {
        Vector2 maxCal = new Vector2();
        float scale = 0;
        float xtScale = 0;
        float ytScale = 0;
        if (Screen.width >= Screen.height) maxCal = maxLandscapeN; else maxCal = maxPortainN;
        // The texture first fills the limit along its longer side, then shrinks if the other side
        // overflows. For example, a 200x100 texture on a 1000x500 screen with limits (0.5, 0.5)
        // gets width 500, scale 2.5 and height 250, which just fits.
        if (guiTexture.texture.width >= guiTexture.texture.height) {
            xtScale = Screen.width * maxCal.x;
            scale = xtScale / guiTexture.texture.width;
            float newWidth = xtScale;
            // pixelInset returns a copy of the Rect struct, so each change is made on a local copy
            // and assigned back.
            var rect = guiTexture.pixelInset;
            rect.width = newWidth;
            guiTexture.pixelInset = rect;
            float newHeight = guiTexture.texture.height * scale;
            var rect2 = guiTexture.pixelInset;
            rect2.height = newHeight;
            guiTexture.pixelInset = rect2;
            if (guiTexture.pixelInset.height > maxCal.y * Screen.height) {
                ytScale = Screen.height * maxCal.y;
                scale = ytScale / guiTexture.texture.height;
                float newHeight1 = ytScale;
                var rect3 = guiTexture.pixelInset;
                rect3.height = newHeight1;
                guiTexture.pixelInset = rect3;
                float newWidth1 = guiTexture.texture.width * scale;
                var rect4 = guiTexture.pixelInset;
                rect4.width = newWidth1;
                guiTexture.pixelInset = rect4;
            }
        }
        else {
            ytScale = Screen.height * maxCal.y;
            scale = ytScale / guiTexture.texture.height;
            float newHeight = ytScale;
            var rect = guiTexture.pixelInset;
            rect.height = newHeight;
            guiTexture.pixelInset = rect;
            float newWidth = guiTexture.texture.width * scale;
            var rect2 = guiTexture.pixelInset;
            rect2.width = newWidth;
            guiTexture.pixelInset = rect2;
            if (guiTexture.pixelInset.width > maxCal.x * Screen.width) {
                xtScale = Screen.width * maxCal.x;
                scale = xtScale / guiTexture.texture.width;
                float newWidth1 = xtScale;
                var rect3 = guiTexture.pixelInset;
                rect3.width = newWidth1;
                guiTexture.pixelInset = rect3;
                float newHeight1 = guiTexture.texture.height * scale;
                var rect4 = guiTexture.pixelInset;
                rect4.height = newHeight1;
                guiTexture.pixelInset = rect4;
            }
        }
        // With positionN and pivotN at 0.5, the 500-wide texture on that screen gets x = 500 - 250
        // = 250, which centres it.
        var x = Screen.width * positionN.x - (pivotN.x * guiTexture.pixelInset.width);
        var rect5 = guiTexture.pixelInset;
        rect5.x = x;
        guiTexture.pixelInset = rect5;
        var y = Screen.height * positionN.y - (pivotN.y * guiTexture.pixelInset.height);
        var rect6 = guiTexture.pixelInset;
        rect6.y = y;
        guiTexture.pixelInset = rect6;
    }

    public virtual void Update() {
        if (updateRealTime) UpdateGuiTexture();
    }
}
