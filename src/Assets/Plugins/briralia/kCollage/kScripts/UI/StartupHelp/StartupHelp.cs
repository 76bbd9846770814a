/*
 * Shows a startup overlay of guide textures after the toolbar appears, and removes it when the
 * user gives input or a timer runs out. Awake registers for broadcast events and caches the
 * positioner on each of five textures; OnReady and OnToolBarShow only set flags that Update acts
 * on later. Update moves the overlay onto a layer the original camera draws and hides texts and
 * windows while it is shown. It also lays the textures out around the toolbar and menu every frame
 * and starts the fade animation. When the object is destroyed it restores texts and windows.
 */
using UnityEngine;

[System.Serializable]
public class StartupHelp : MonoBehaviour {
    public GameObject centerHelp;
    public GameObject centerHelpVertical;
    public GameObject changeView;
    public GameObject quickMenu;
    public GameObject quit;
    public float maxTime = 2.5f;
    public bool fadeOut;
    public bool destroy;
    public float timeAtShow;
    StartupHelpGuiTexturePositioner centerHelpScript;
    StartupHelpGuiTexturePositioner centerHelpVerticalScript;
    StartupHelpGuiTexturePositioner changeViewScript;
    StartupHelpGuiTexturePositioner quickMenuScript;
    StartupHelpGuiTexturePositioner quitScript;
    bool toolBarShown;
    bool loadingComplete;
    bool textsVisible;
    bool textStateSaved;
    [System.NonSerialized]
    public static string version = "1.1.12";

    public virtual void Awake() {
        if (Application.isPlaying && typeof(k) != null && k.events) k.events.AddToReceivers(gameObject, MessageSendingMethod.Broadcast);
        centerHelpScript = centerHelp.GetComponent<StartupHelpGuiTexturePositioner>();
        centerHelpVerticalScript = centerHelpVertical.GetComponent<StartupHelpGuiTexturePositioner>();
        changeViewScript = changeView.GetComponent<StartupHelpGuiTexturePositioner>();
        quickMenuScript = quickMenu.GetComponent<StartupHelpGuiTexturePositioner>();
        quitScript = quit.GetComponent<StartupHelpGuiTexturePositioner>();
    }

    public virtual void Update() {
        if (loadingComplete) {
            // set camera layer for self and all children.
            kCameraControl origCam = k.service.GetOriginalCamera();
            if (origCam) {
                int cullingMask = origCam.camera.cullingMask;
                // Picks the lowest layer the original camera renders; testing with % 2 != 0 also
                // catches bit 31, where a negative mask gives -1. For example, a mask of 12 (bits
                // 2 and 3) selects layer 2.
                for (int n = 0; n <= 31; n++) {
                    if (((cullingMask >> (n & 31)) % 2 != 0)) {
                        gameObject.layer = n;
                        break;
                    }
                }
                Component[] all = gameObject.GetComponentsInChildren(typeof(Transform));
                // Starts at 1 because the first entry is this object's own Transform, which is
                // already set above.
                for (int i = 1; i < all.Length; i++) {
                    all[i].gameObject.layer = gameObject.layer;
                }
            }
            loadingComplete = false;
        }
        if (fadeOut) {
            fadeOut = false;
            if (animation) animation.Play();
        }
        if (destroy || kGlobals.vr) {
            // Texts are turned back on only if they were visible when the overlay hid them.
            if (textsVisible) k.control.SetTexts(true);
            kGlobals.windowsVisible = true;
            destroy = false;
            Destroy(gameObject);
        }
        if (toolBarShown) {
            if (timeAtShow > 0) timeAtShow -= Time.deltaTime;
            // Any touch or fire button, or the timer reaching zero, starts the fade; this is
            // checked every frame while the toolbar flag stays set.
            if (Input.touchCount > 0 || Input.GetButton("Fire1") || Input.GetButton("Fire2") || Input.GetButton("Fire3") || timeAtShow <= 0) fadeOut = true;
            // save text state
            if (!textStateSaved) {
                textStateSaved = true;
                textsVisible = kGlobals.textsVisible;
                if (textsVisible) k.control.SetTexts(false);
                kGlobals.windowsVisible = false;
            }
            // update GUITexture positions.
            float newY = (Screen.height - kScreen.rect.bottom + 5) * 1f / Screen.height;
            changeViewScript.positionN.y = newY;
            changeViewScript.UpdateGuiTexture();
            quickMenuScript.positionN.x = k.menuButtonBar.GetRightTextureRect().x * 1f / Screen.width;
            quickMenuScript.positionN.y = (Screen.height - k.menuButtonBar.GetRightTextureRect().y) * 1f / Screen.height;
            quickMenuScript.UpdateGuiTexture();
            changeView.guiTexture.enabled = true;
            quickMenu.guiTexture.enabled = true;

            // The quit texture sits one toolbar height in from the left, as a fraction of width,
            // and its top edge lines up with the top of kScreen.rect.
            quitScript.positionN.x = k.toolBar.GetRect().height * 1f / ((Screen.width) * 1f);
            quitScript.positionN.y = 1f - ((kScreen.rect.top) * 1f / Screen.height);
            quitScript.positionN.y = quitScript.positionN.y - quitScript.guiTexture.pixelInset.height * 1f / Screen.height;
            quit.guiTexture.enabled = true;

            if (Screen.width >= Screen.height) {
                centerHelpScript.guiTexture.enabled = true;
                centerHelpVerticalScript.guiTexture.enabled = false;
            }
            else {
                centerHelpScript.guiTexture.enabled = false;
                centerHelpVerticalScript.guiTexture.enabled = true;
            }

            // gsize is the height left between the quit and change-view textures as a screen
            // fraction, less a 0.05 margin. It caps the centre texture's height, and each centre
            // texture is placed half the leftover space below the quit texture.
            float gsize = (kScreen.rect.height - quitScript.guiTexture.pixelInset.height - changeViewScript.guiTexture.pixelInset.height) * 1f / (Screen.height * 1f) - 0.05f;
            centerHelpScript.positionN.y = quitScript.positionN.y - (kScreen.rect.height - quitScript.guiTexture.pixelInset.height - changeViewScript.guiTexture.pixelInset.height - centerHelpScript.guiTexture.pixelInset.height) * 1f / (Screen.height * 2f);
            centerHelpVerticalScript.positionN.y = quitScript.positionN.y - (kScreen.rect.height - quitScript.guiTexture.pixelInset.height - changeViewScript.guiTexture.pixelInset.height - centerHelpVerticalScript.guiTexture.pixelInset.height) * 1f / (Screen.height * 2f);
            centerHelpScript.maxLandscapeN.y = gsize;
            centerHelpVerticalScript.maxPortainN.y = gsize;
            centerHelpScript.UpdateGuiTexture();
            centerHelpVerticalScript.UpdateGuiTexture();
        }
    }
    public virtual void OnToolBarShow() {
        timeAtShow = maxTime;
        toolBarShown = true;
    }
    public virtual void OnReady() {
        loadingComplete = true;
    }
}
