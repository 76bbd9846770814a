/*
 * Unity component that applies small workarounds. Start resets line spacing and background offset
 * on every 3D text the text manager holds. OnReady can create an invisible one-character GUIText
 * on the current camera's first culling layer. Each frame, Update times mouse presses and logs
 * cursor positions while Fire1 is held, using them to adjust a click counter when the button is
 * released.
 */
using Boo.Lang.Runtime;
using UnityEngine;


[System.Serializable, AddComponentMenu("Teltatix Assets NG/Service/System/Hacks")]
public class kHacks : kAsset
{
    public bool fixDisappearingSpacesBug;
    public float stuckTime;
    private Vector2 tempMousePos;
    private float tempTime;
    /// <summary>
    /// Rises for a single-frame Fire1 press and falls for a multi-frame press that never moved.
    /// </summary>
    private int windowsTouchLeftClickCount;
    private Vector2[] mouseClickPositions;

    public kHacks()
    {
        fixDisappearingSpacesBug = true;
        stuckTime = 1.5F;
        mouseClickPositions = new Vector2[0];
    }

    void FixDisappearingSpacesBug()
    {
        GameObject disappearingSpacesBugHack = new GameObject(kConstants.OBJECT_HACK_DISAPPEARING_SPACES + " (" + gameObject.name + ")");
        GUIText disappearingSpacesBugHackText = null;
        if (disappearingSpacesBugHack) {
            // A GUIText transform is read in viewport space, so (-1, -1) lies outside the visible
            // 0 to 1 range.
            disappearingSpacesBugHack.transform.localPosition = new Vector3(-1, -1, 0);
            kService.temporary.Attach(disappearingSpacesBugHack);

            disappearingSpacesBugHackText = (GUIText) disappearingSpacesBugHack.AddComponent(typeof(GUIText));
            if (disappearingSpacesBugHackText) {
                disappearingSpacesBugHackText.text = ".";
                Color transparentColor = disappearingSpacesBugHackText.material.color;
                // Alpha zero keeps the "." text from being seen, even if it is drawn.
                transparentColor.a = 0;
                disappearingSpacesBugHackText.material.color = transparentColor;
            }
        }

        kCameraControl currentCamera = kService.cameraManager.GetCurrentCamera();
        if (currentCamera && disappearingSpacesBugHack && disappearingSpacesBugHackText) {
            int cullingLayer = currentCamera.GetFirstCullingLayer();
            // A result of -1 leaves the object on its default layer.
            if (cullingLayer != -1)
                disappearingSpacesBugHack.layer = cullingLayer;
        }
    }

    public override void Start()
    {
        Initialize3DTexts();
    }

    public override void Update()
    {
        if (Input.GetMouseButtonDown(0))
            tempTime = Time.time;
        if (Input.GetMouseButtonDown(1))
            tempTime = Time.time;

        // CheckStuck is virtual and empty here, so these calls do nothing unless a subclass
        // overrides it.
        if (Input.GetMouseButton(0))
            CheckStuck();
        if (Input.GetMouseButton(1))
            CheckStuck();

        tempMousePos = Input.mousePosition;

        // Are we using left click? Yes, but is it touch instead of mouse?        
        if (Input.GetButton("Fire1")) {
            // Each held frame appends one position by copying into a new array one slot larger, so
            // a three-frame hold leaves three entries.
            Vector2[] grownPositions = new Vector2[mouseClickPositions.Length + 1];
            mouseClickPositions.CopyTo(grownPositions, 0);
            grownPositions[mouseClickPositions.Length] = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            mouseClickPositions = grownPositions;
        } else {
            if (mouseClickPositions.Length > 1) {
                int i = new int();
                bool touch = true;
                // For example, [(5,5), (5,5), (5,5)] has no change between neighbours, so touch
                // stays true and the counter drops by one.
                for (i = 1; i < mouseClickPositions.Length; i++)
                    if (mouseClickPositions[i] != mouseClickPositions[i-1]) {
                        touch = false;
                        break;
                    }
                
                if (touch) windowsTouchLeftClickCount--;
            }
            
            if (mouseClickPositions.Length > 0) {
                if (mouseClickPositions.Length == 1) windowsTouchLeftClickCount++;                
                // Clearing the log lets the next press start from an empty array.
                mouseClickPositions = new Vector2[] {};
            }
        }
    }

    public virtual void CheckStuck()
    {
    }

    public virtual void Initialize3DTexts()
    {
        foreach (kText3D uaa in k.textManager.text3Ds) {
            TextMesh tmesh = (TextMesh) uaa.GetComponent(typeof(TextMesh));
            tmesh.lineSpacing = 1;
            uaa.backgroundSettings.offsetXY.y = 0;
        }
    }    

    public virtual void OnReady()
    {
        if (fixDisappearingSpacesBug) FixDisappearingSpacesBug();
    }

    public override void Main()
    {
    }
}
