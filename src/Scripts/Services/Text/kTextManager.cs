/*
 * Keeps a registry of every kText2D label, kText3D label and kLine connector in the scene and
 * drives them as a group. Awake collects them, Initialize applies the text mode and loads their
 * strings, fonts and textures, and the Add/Remove methods keep the three arrays current
 * afterwards. Each LateUpdate turns a single touch into a click or double click, hit-tests 2D
 * texts before raycasting 3D texts, and sends the hit to selection, a primary/secondary language
 * swap, hint display or link opening. When enabled, it then recomputes line base offsets so lines
 * stop at a text's background edge. Strings come from the language data, either as JSON paths
 * under "texts" or as XML child indices, and the language, skin and camera-change handlers reload
 * them. At most one text, 2D or 3D, is selected at a time, and Ctrl+C in OnGUI copies the shown
 * hint or the selected text.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using LitJson;

/// <summary>
/// Service component built on kAsset. Its public arrays text2Ds, text3Ds and lines are the lists
/// that every bulk operation below iterates, so a text missing from them is never updated,
/// activated or hit-tested.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/System/TextManager")]
public class kTextManager : kAsset
{
    /// <summary>
    /// Texture set for 2D texts, loaded by Load2DTextures in UpdateTextures. Its
    /// backgroundSelectedNormal texture is also assigned to the shared selection GUITexture in
    /// CreateGUISelectionComponent.
    /// </summary>
    [HideInInspector]
    public TextResourcesStruct text2DResources = new TextResourcesStruct();
    [HideInInspector]
    public TextResourcesStruct text3DResources = new TextResourcesStruct();
    /// <summary>
    /// Registry of 2D texts. Awake fills it from the scene, and AddText2DReference,
    /// RemoveText2DReference and RemoveTextReference replace it with a new array on each change.
    /// </summary>
    [HideInInspector]
    public kText2D[] text2Ds = new kText2D[0];
    [HideInInspector]
    public kText3D[] text3Ds = new kText3D[0];
    /// <summary>
    /// Registry of all connector lines. activeLines is the filtered subset that actually gets
    /// per-frame offsets.
    /// </summary>
    [HideInInspector]
    public kLine[] lines = new kLine[0];
    [HideInInspector]
    public Color screenshotLineColor = new Color(0f, 0f, 0f, 1f);
    [HideInInspector]
    public Color screenshotTextColor = new Color(0f, 0f, 0f, 1f);
    /// <summary>
    /// Seconds after the first tap during which a second tap counts as a double click. A single
    /// click is only dispatched once this time has passed without a second tap.
    /// </summary>
    public float clickDelay = 0.3f;
    /// <summary>
    /// Maximum tap drift in screen pixels. Awake and the resize and orientation handlers overwrite
    /// it through SetClickDistance, so an inspector value does not survive start-up.
    /// </summary>
    public float clickDistance = 10f;
    /// <summary>
    /// Renderers switched on and off together with the texts by ActivateObjects and
    /// DeactivateObjects. Null slots are skipped.
    /// </summary>
    public Renderer[] objectsAsText = new Renderer[0];
    /// <summary>
    /// Current text mode. LateUpdate compares it with lastTextMode, so assigning it directly, for
    /// example in the inspector, is picked up and applied through SetTextMode on the next frame.
    /// </summary>
    public TextMode textMode = TextMode.Common;
    /// <summary>
    /// When true, LateUpdate recomputes every active line's base offset each frame.
    /// </summary>
    public bool dynamicLineOffset = true;
    /// <summary>
    /// Padding subtracted from the background's pixel inset when finding where a line leaves the
    /// background. It only applies to texts whose background flag is set; otherwise zero padding is
    /// used.
    /// </summary>
    public RectOffset backgroundRectOffset;
    /// <summary>
    /// Lines listed here are never added to activeLines, so their offsets are left untouched.
    /// </summary>
    public kLine[] excludedLines = new kLine[0];
    public float fadeSpeed = 5f;
    /// <summary>
    /// Set by a first tap and waiting either for the delay to pass (single click) or for a second
    /// tap (double click).
    /// </summary>
    private bool clicked = false;
    /// <summary>
    /// Set when a second tap begins while a first tap is still pending.
    /// </summary>
    private bool doubleClicked = false;
    /// <summary>
    /// Time.time of the first tap. Both the single-click delay and the double-click window are
    /// measured from it.
    /// </summary>
    private float clickTime = 0f;
    private Vector2 clickPosition = Vector2.zero;
    /// <summary>
    /// Screen position of the first tap. It is the point hit-tested for both single and double
    /// clicks.
    /// </summary>
    private Vector2 touchBeganPosition = Vector2.zero;
    /// <summary>
    /// Latest touch position, or the second tap's position. Its distance from touchBeganPosition
    /// decides whether the tap drifted too far to count.
    /// </summary>
    private Vector2 touchEndedPosition = Vector2.zero;
    /// <summary>
    /// Mode last applied to the texts. It detects changes to textMode and is restored when a switch
    /// to Game mode is refused.
    /// </summary>
    private TextMode lastTextMode = TextMode.Common;
    /// <summary>
    /// Current selection. SetSelectedText2D and SetSelectedText3D both clear the 2D and the 3D
    /// selection first, so at most one of these two fields is non-null.
    /// </summary>
    private kText2D selectedText2D;
    private kText3D selectedText3D;
    /// <summary>
    /// Shared selection overlay created in Start from a Resources prefab and left disabled and
    /// inactive.
    /// </summary>
    private GUITexture guiSelectionComponent;
    /// <summary>
    /// Lines that are active, not excluded and therefore processed by UpdateLineOffsets.
    /// UpdateActiveLines rebuilds it.
    /// </summary>
    private kLine[] activeLines = new kLine[0];
    /// <summary>
    /// Last seen value of kGlobals.texts. A change triggers an activeLines rebuild before offsets
    /// are computed.
    /// </summary>
    private bool globalTextState = false;
    /// <summary>
    /// Guard so SetScreenshotColors stores and hides visibility only once until SetOriginalColors
    /// clears it. A second call would otherwise overwrite the stored visibility with the
    /// already-hidden state.
    /// </summary>
    private bool hasScreenshotColors = false;
    /// <summary>
    /// Ordering produced by UpdateOrderForOverlapFade and returned as is by
    /// GetText2DOrderForOverlapFade. It stays null until the first update call.
    /// </summary>
    private kText2D[] text2DOrderForOverlapFade;
    /// <summary>
    /// Latch that stops repeated Ctrl+C key-down events from copying again. Any event that is not a
    /// Ctrl key-down clears it.
    /// </summary>
    private bool textCopiedToClipboard = false;
    /// <summary>
    /// The fields from here down are scratch values for CalculateLineOffset. Each call overwrites
    /// them for one line, so they carry no meaning between calls.
    /// </summary>
    private float worldDistance = 0f;
    private float lineAngle = 0f;
    private float virtualDistance = 0f;
    private float virtualOffset = 0f;
    private float pixelDistanceToEdge = 0f;
    private float distanceToEdgeScale = 0f;
    private float angleCam = 0f;
    private float angleLine = 0f;
    private float angleText = 0f;
    private float angleUnknown = 0f;
    private float textDistance = 0f;
    private float centerPointDistance = 0f;
    private Vector3 centerPointDirection;
    private Vector3 centerPoint;
    private Vector3 intersectionPoint;

    /// <summary>
    /// FindObjectsOfType only returns active objects, so texts and lines that are inactive at this
    /// point must be registered later through the Add*Reference methods. lastTextMode is synced
    /// first so LateUpdate does not treat the starting mode as a change.
    /// </summary>
    public void Awake()
    {
        this.lastTextMode = this.textMode;
        this.text2Ds = (kText2D[])UnityEngine.Object.FindObjectsOfType(typeof(kText2D));
        this.text3Ds = (kText3D[])UnityEngine.Object.FindObjectsOfType(typeof(kText3D));
        this.lines = (kLine[])UnityEngine.Object.FindObjectsOfType(typeof(kLine));
        this.SetClickDistance();
    }

    /// <summary>
    /// Created in Start rather than Awake so the prefab is instantiated after every object's Awake
    /// has run, including the temporary service it attaches to.
    /// </summary>
    public void Start()
    {
        this.CreateGUISelectionComponent();
    }

    public void FixedUpdate()
    {
    }

    /// <summary>
    /// Handles Ctrl+C copying, but only while a 2D or 3D text is selected or the shared hint has
    /// content. The latch is set on the first Ctrl+C key-down and cleared by Ctrl with another key
    /// or by any other event.
    /// </summary>
    public void OnGUI()
    {
        if (this.selectedText2D != null || this.selectedText3D != null || !RuntimeServices.EqualityOperator((object)((kHint)k.textHint).GetHint(), (object)null))
        {
            Event current = Event.current;
            if (!RuntimeServices.EqualityOperator((object)current, (object)null) && current.type == EventType.KeyDown && current.control)
            {
                if (current.keyCode == KeyCode.C)
                {
                    if (!this.textCopiedToClipboard)
                    {
                        this.textCopiedToClipboard = true;
                        // An enabled shared hint takes priority: its unwrapped text is copied
                        // instead of the selection.
                        if (((Behaviour)k.textHint).enabled)
                        {
                            kUtils.CopyTextToClipboard(((kHint)k.textHint).GetHint().textNowrap);
                        }
                        else
                        {
                            // Copying the selection is allowed unless the info page is showing and
                            // has its own selected text, or the export page is showing. Those
                            // pages presumably handle Ctrl+C themselves, so the text manager stays
                            // out of the way.
                            bool canCopySelection = (k.pageManager.GetCurrentPage() != k.infoPage || (k.pageManager.GetCurrentPage() == k.infoPage && k.infoPage.GetSelectedText() == string.Empty)) && k.pageManager.GetCurrentPage() != k.exportPage;
                            if (canCopySelection && this.selectedText2D != null)
                            {
                                // Newlines become spaces so a wrapped label is copied as a single
                                // line.
                                kUtils.CopyTextToClipboard(this.selectedText2D.text.Replace("\n", " "));
                            }
                            else if (canCopySelection && this.selectedText3D != null)
                            {
                                kUtils.CopyTextToClipboard(this.selectedText3D.GetTextMesh().text.Replace("\n", " "));
                            }
                        }
                    }
                }
                else
                {
                    this.textCopiedToClipboard = false;
                }
            }
            else
            {
                this.textCopiedToClipboard = false;
            }
        }
    }

    /// <summary>
    /// Runs the tap state machine and the line offsets. It only reads touches when exactly one
    /// touch is down and kService.input.IsTouchFree accepts it with the listed exclusions. Trace
    /// with clickDelay 0.3: a tap at t=1.0 sets clicked. With no second tap, the check below fires
    /// DoClick on the first frame after t=1.3. A second Began at t=1.2 within clickDistance fires
    /// DoDoubleClick instead. Dragging past clickDistance cancels both.
    /// </summary>
    public void LateUpdate()
    {
        if (this.lastTextMode != this.textMode)
            this.SetTextMode(this.textMode);
        float num = 0f;
        if (Input.touchCount == 1 && kService.input.IsTouchFree(new FreeExclude[]{FreeExclude.GUIElement, FreeExclude.Text2D, FreeExclude.Text3D, FreeExclude.ZoomBar, FreeExclude.ContrastBar}))
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                // A Began while a tap is pending is the second tap. Its position goes into
                // touchEndedPosition so the distance test below compares the two tap positions.
                if (this.clicked)
                {
                    this.clicked = false;
                    this.doubleClicked = true;
                    this.touchEndedPosition = touch.position;
                }
                else
                {
                    this.clicked = true;
                    this.doubleClicked = false;
                    this.touchBeganPosition = touch.position;
                    this.touchEndedPosition = touch.position;
                    this.clickTime = Time.time;
                }
            }
            else if (touch.phase == TouchPhase.Moved)
            {
                this.touchEndedPosition = touch.position;
                // Moving the finger past clickDistance from the first touch cancels the pending
                // click or double click.
                if (Vector2.Distance(this.touchBeganPosition, this.touchEndedPosition) >= this.clickDistance)
                {
                    this.clicked = false;
                    this.doubleClicked = false;
                }
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                this.touchEndedPosition = touch.position;
                if (Vector2.Distance(this.touchBeganPosition, this.touchEndedPosition) >= this.clickDistance)
                {
                    this.clicked = false;
                    this.doubleClicked = false;
                }
            }
        }
        // This runs every frame, even with no touch, so a pending single click is dispatched once
        // the delay passes after the finger has lifted. A second tap that lands too far away fires
        // nothing and stays pending until the next Began starts a new sequence.
        if (this.clicked || this.doubleClicked)
        {
            num = Vector2.Distance(this.touchBeganPosition, this.touchEndedPosition);
            if (this.doubleClicked && num < this.clickDistance && Time.time - this.clickTime <= this.clickDelay)
            {
                this.clicked = false;
                this.doubleClicked = false;
                // Both dispatches use the first tap's position. Converting to Vector3 leaves z at
                // 0, as a screen point.
                this.DoDoubleClick((Vector3)this.touchBeganPosition);
            }
            else if (num < this.clickDistance && Time.time - this.clickTime > this.clickDelay)
            {
                this.clicked = false;
                this.doubleClicked = false;
                this.DoClick((Vector3)this.touchBeganPosition);
            }
        }
        if (this.dynamicLineOffset)
            this.UpdateLineOffsets();
    }

    /// <summary>
    /// Re-queries all 2D texts from the scene rather than using text2Ds, then runs a pairwise swap
    /// pass. For each i&lt;j, the two are exchanged when j is visible and farther from the camera
    /// than i, or when i is invisible, but only if i's text alpha is not greater than j's. Example:
    /// i at 5 units, j at 8 units, both visible with equal alpha, so they swap and the farther text
    /// comes first.
    /// </summary>
    public void UpdateOrderForOverlapFade()
    {
        this.text2DOrderForOverlapFade = UnityEngine.Object.FindObjectsOfType<kText2D>();
        for (int i = 0; i < this.text2DOrderForOverlapFade.Length - 1; i++)
        {
            for (int j = i + 1; j < this.text2DOrderForOverlapFade.Length; j++)
            {
                if ((this.GetText2DDistanceFromCamera(this.text2DOrderForOverlapFade[i]) < this.GetText2DDistanceFromCamera(this.text2DOrderForOverlapFade[j]) && this.text2DOrderForOverlapFade[j].visible) || !this.text2DOrderForOverlapFade[i].visible)
                {
                    if (this.text2DOrderForOverlapFade[i].textColor.a <= this.text2DOrderForOverlapFade[j].textColor.a)
                    {
                        kText2D temp = this.text2DOrderForOverlapFade[i];
                        this.text2DOrderForOverlapFade[i] = this.text2DOrderForOverlapFade[j];
                        this.text2DOrderForOverlapFade[j] = temp;
                    }
                }
            }
        }
    }

    /// <summary>
    /// A stuck text is measured from its stuck position rather than its transform. The camera is
    /// the current one from the camera manager.
    /// </summary>
    public float GetText2DDistanceFromCamera(kText2D t)
    {
        Vector3 position = t.transform.position;
        if (t.IsStuck())
        {
            position = t.GetStuckPosition();
        }
        return Vector3.Distance(position, k.cameraManager.GetCurrentCamera().transform.position);
    }

    /// <summary>
    /// Uses activeSelf, the line's own flag, not activeInHierarchy. Lines in excludedLines are
    /// skipped. The array grows by concatenation, one element at a time.
    /// </summary>
    public void UpdateActiveLines()
    {
        this.activeLines = new kLine[0];
        int i = 0;
        for (; i < this.lines.Length; i++)
        {
            if (this.lines[i].gameObject.activeSelf && !this.IsLineInArray(this.lines[i], this.excludedLines))
            {
                this.activeLines = (kLine[])RuntimeServices.AddArrays(typeof(kLine), this.activeLines, new kLine[]{this.lines[i]} );
            }
        }
    }

    /// <summary>
    /// Compares with Unity's == operator. An empty array returns false.
    /// </summary>
    public bool IsLineInArray(kLine line, kLine[] array)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (line == array[i])
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// activeLines is rebuilt only when kGlobals.texts has changed since the last call. Offsets are
    /// computed only while texts are globally on, so turning them off leaves the last offsets in
    /// place.
    /// </summary>
    public void UpdateLineOffsets()
    {
        if (this.globalTextState != kGlobals.texts)
        {
            this.UpdateActiveLines();
            this.globalTextState = kGlobals.texts;
        }
        if (kGlobals.texts)
        {
            int i = 0;
            for (; i < this.activeLines.Length; i++)
            {
                this.CalculateLineOffset(this.activeLines[i]);
            }
        }
    }

    /// <summary>
    /// Sets the line's base offset to a negative world distance so the drawn line stops where it
    /// meets the edge of its 2D text's background on screen, instead of at the text's centre. It
    /// only acts when the base object has a kText2D with a background GUITexture. An inactive line
    /// instead triggers an activeLines rebuild so it drops out of later passes.
    /// </summary>
    private void CalculateLineOffset(kLine line)
    {
        if (line)
        {
            if (line.gameObject.activeSelf)
            {
                kCameraControl currentCamera = k.cameraManager.GetCurrentCamera();
                if (line.@base.@object)
                {
                    kText2D kText2D = (kText2D)line.@base.@object.GetComponent(typeof(kText2D));
                    if (kText2D)
                    {
                        GUIText gUITextComponent = kText2D.GetGUITextComponent();
                        GUITexture gUIBackgroundComponent = kText2D.GetGUIBackgroundComponent();
                        if (gUIBackgroundComponent)
                        {
                            // position is the line's own point and position2 is the text's point.
                            // The camera-based angles below are measured at these two vertices.
                            Vector3 position = line.transform.position;
                            Vector3 position2 = kText2D.transform.position;
                            this.worldDistance = Vector3.Distance(position, position2);
                            this.lineAngle = Vector3.Angle(currentCamera.transform.position - position, position2 - position);
                            // lineAngle is the angle at the line point between the camera
                            // direction and the text. virtualDistance is the part of the
                            // line-to-text distance perpendicular to that view ray. Example: 10
                            // units at 30 degrees gives 10·sin 30° = 5.
                            this.virtualDistance = this.worldDistance * Mathf.Sin(this.lineAngle * 3.1415927f / 180f);
                            Vector3 vector = currentCamera.GetComponent<Camera>().WorldToScreenPoint(position);
                            Vector3 vector2 = currentCamera.GetComponent<Camera>().WorldToScreenPoint(position2);
                            float num2 = 0f;
                            float num3 = 0f;
                            float num4 = 0f;
                            float num5 = 0f;
                            // A text without a background uses zero padding, so the edge is the
                            // bare inset rectangle.
                            RectOffset rectOffset = (!kText2D.background) ? new RectOffset(0, 0, 0, 0) : this.backgroundRectOffset;
                            // Compares the background's width/height ratio (num6) with the line's
                            // screen slope |dx|/|dy| (num7). A steeper ratio means the line leaves
                            // through the left or right side, otherwise through the top or bottom.
                            // When dy is 0, num7 is infinite and the side branch is taken.
                            float num6 = (gUIBackgroundComponent.pixelInset.width + 0f) / gUIBackgroundComponent.pixelInset.height;
                            float num7 = Mathf.Abs(vector.x - vector2.x) / Mathf.Abs(vector.y - vector2.y);
                            // Side exit, worked example: a 200×50 background gives num6 = 4. A
                            // line with dx=300 and dy=50 gives num7 = 6, so this branch runs:
                            // num2=300, num3=50. With |inset.x| = 100 and no padding, num4 = 100
                            // and num5 = 100/300·50 ≈ 16.7.
                            if (num6 < num7)
                            {
                                num2 = Mathf.Abs(vector.x - vector2.x);
                                num3 = Mathf.Abs(vector.y - vector2.y);
                                // Padding is taken from the side the line leaves by: right padding
                                // when the line point lies to the right of the text on screen,
                                // left padding otherwise.
                                num4 = ((!(vector.x > vector2.x)) ? (Mathf.Abs(gUIBackgroundComponent.pixelInset.x) - (float)rectOffset.left) : (Mathf.Abs(gUIBackgroundComponent.pixelInset.x) - (float)rectOffset.right));
                                num5 = num4 / num2 * num3;
                            }
                            else
                            {
                                num2 = Mathf.Abs(vector.y - vector2.y);
                                num3 = Mathf.Abs(vector.x - vector2.x);
                                // Top/bottom exit. Same construction with x and y swapped, using
                                // top padding when the line point lies above the text on screen.
                                num4 = ((!(vector.y > vector2.y)) ? (Mathf.Abs(gUIBackgroundComponent.pixelInset.y) - (float)rectOffset.bottom) : (Mathf.Abs(gUIBackgroundComponent.pixelInset.y) - (float)rectOffset.top));
                                num5 = num4 / num2 * num3;
                            }
                            // Pixel distance from the text point to the background edge along the
                            // line. In the example, sqrt(100² + 16.7²) ≈ 101.4 px. Dividing by the
                            // full screen distance between the two points gives the fraction of
                            // the line hidden behind the background.
                            this.pixelDistanceToEdge = Mathf.Sqrt(num4 * num4 + num5 * num5);
                            this.distanceToEdgeScale = this.pixelDistanceToEdge / Vector2.Distance(vector, vector2);
                            // That screen fraction scaled onto the perpendicular world distance.
                            // It approximates how far, in world units perpendicular to the view,
                            // the edge lies from the text.
                            this.virtualOffset = this.virtualDistance * this.distanceToEdgeScale;
                            this.angleLine = Vector3.Angle(currentCamera.transform.position - position, position2 - position);
                            this.angleText = Vector3.Angle(currentCamera.transform.position - position2, position - position2);
                            // Equals worldDistance·|cos lineAngle|. It is the distance from the
                            // line point along the camera ray to the foot of the perpendicular
                            // from the text. The direction chosen below decides whether that foot
                            // lies toward or away from the camera.
                            this.centerPointDistance = Mathf.Sqrt(Mathf.Pow(this.worldDistance, 2f) - Mathf.Pow(this.virtualDistance, 2f));
                            if (!(this.angleLine < this.angleText))
                            {
                                this.centerPointDirection = (position - currentCamera.transform.position).normalized;
                            }
                            else
                            {
                                this.centerPointDirection = (currentCamera.transform.position - position).normalized;
                            }
                            this.centerPoint = position + this.centerPointDirection * this.centerPointDistance;
                            // intersectionPoint steps virtualOffset from the text toward that
                            // foot. It is the world point that appears on screen at the background
                            // edge.
                            this.intersectionPoint = position2 + (this.centerPoint - position2).normalized * this.virtualOffset;
                            // Triangle camera–text–P, with P on the text-to-line ray. The camera
                            // angle is angleCam, the text angle is angleText, and angleUnknown is
                            // the remaining angle at P.
                            this.angleCam = Vector3.Angle(this.intersectionPoint - currentCamera.transform.position, position2 - currentCamera.transform.position);
                            this.angleUnknown = 180f - this.angleCam - this.angleText;
                            this.textDistance = Vector3.Distance(position2, currentCamera.transform.position);
                            // Law of sines: |text P| =
                            // textDistance·sin(angleCam)/sin(angleUnknown). It is negated so the
                            // base end is pulled back along the line toward the text's edge. The
                            // clamp below stops the result from ever pushing the base past the
                            // text.
                            line.@base.offset = Mathf.Sin(this.angleCam * 3.1415927f / 180f) * (this.textDistance / Mathf.Sin(this.angleUnknown * 3.1415927f / 180f)) * -1f;
                            if (line.@base.offset > 0f)
                            {
                                line.@base.offset = 0f;
                            }
                        }
                    }
                }
            }
            else
            {
                this.UpdateActiveLines();
            }
        }
    }

    /// <summary>
    /// base.Initialize runs first, and the initialized flag then makes the rest run once. Modes are
    /// applied before texts are loaded, and fonts before textures.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();
        if (!this.initialized)
        {
            this.SetTextModeText2D(this.textMode);
            this.SetTextModeText3D(this.textMode);
            this.lastTextMode = this.textMode;
            this.UpdateTexts();
            this.UpdateFonts();
            this.UpdateTextures();
            this.initialized = true;
        }
    }

    /// <summary>
    /// op_Member checks membership first, so adding the same text twice leaves a single entry.
    /// </summary>
    public void AddText2DReference(kText2D text2D)
    {
        if (!RuntimeServices.op_Member(text2D, this.text2Ds))
        {
            this.text2Ds = (kText2D[])RuntimeServices.AddArrays(typeof(kText2D), this.text2Ds, new kText2D[]{text2D} );
        }
    }

    /// <summary>
    /// Builds a new array without every entry equal to text2D, so duplicates are removed too. A
    /// text that is not present leaves the contents unchanged.
    /// </summary>
    public void RemoveText2DReference(kText2D text2D)
    {
        kText2D[] array = new kText2D[0];
        for (int i = 0; i < this.text2Ds.Length; i++)
        {
            if (text2D != this.text2Ds[i])
            {
                array = (kText2D[])RuntimeServices.AddArrays(typeof(kText2D), array, new kText2D[]{this.text2Ds[i]} );
            }
        }
        this.text2Ds = array;
    }

    /// <summary>
    /// Same duplicate-safe append as AddText2DReference, for 3D texts.
    /// </summary>
    public void AddText3DReference(kText3D text3D)
    {
        if (!RuntimeServices.op_Member(text3D, this.text3Ds))
        {
            this.text3Ds = (kText3D[])RuntimeServices.AddArrays(typeof(kText3D), this.text3Ds, new kText3D[]{text3D} );
        }
    }

    /// <summary>
    /// Same filtering rebuild as RemoveText2DReference, for 3D texts.
    /// </summary>
    public void RemoveText3DReference(kText3D text3D)
    {
        kText3D[] array = new kText3D[0];
        for (int i = 0; i < this.text3Ds.Length; i++)
        {
            if (text3D != this.text3Ds[i])
            {
                array = (kText3D[])RuntimeServices.AddArrays(typeof(kText3D), array, new kText3D[]{this.text3Ds[i]} );
            }
        }
        this.text3Ds = array;
    }

    /// <summary>
    /// Same duplicate-safe append, for lines.
    /// </summary>
    public void AddLineReference(kLine line)
    {
        if (!RuntimeServices.op_Member(line, this.lines))
        {
            this.lines = (kLine[])RuntimeServices.AddArrays(typeof(kLine), this.lines, new kLine[]{line} );
        }
    }

    /// <summary>
    /// Same filtering rebuild, for lines. activeLines is not rebuilt here.
    /// </summary>
    public void RemoveLineReference(kLine line)
    {
        kLine[] array = new kLine[0];
        for (int i = 0; i < this.lines.Length; i++)
        {
            if (line != this.lines[i])
            {
                array = (kLine[])RuntimeServices.AddArrays(typeof(kLine), array, new kLine[]{this.lines[i]} );
            }
        }
        this.lines = array;
    }

    /// <summary>
    /// Looks up texts → dataGroupId → dataId. A lookup that throws, such as a missing key or wrong
    /// node type, is caught and logged as a warning with the path, and the empty TextData is
    /// returned. Null jsonData returns an empty TextData without a warning.
    /// </summary>
    public TextData GetTextData(JsonData jsonData, string dataGroupId, string dataId)
    {
        TextData textData = new TextData();
        if (jsonData != null)
        {
            try
            {
                textData.JsonToObject(jsonData["texts"][dataGroupId][dataId]);
            }
            catch (Exception)
            {
                Debug.LogWarning(kLogMessages.WRN_TEXT_DATA_MISSINGKEY + " (" + dataGroupId + "/" + dataId + ")", this);
            }
        }
        return textData;
    }

    /// <summary>
    /// Same as the keyed overload, but the group is indexed as an array by dataIndex.
    /// </summary>
    public TextData GetTextData(JsonData jsonData, string dataGroupId, int dataIndex)
    {
        TextData textData = new TextData();
        if (jsonData != null)
        {
            try
            {
                textData.JsonToObject(jsonData["texts"][dataGroupId][dataIndex]);
            }
            catch (Exception)
            {
                Debug.LogWarning(kLogMessages.WRN_TEXT_DATA_MISSINGKEY + " (" + dataGroupId + "/" + dataIndex + ")", this);
            }
        }
        return textData;
    }

    /// <summary>
    /// Lookup without a group: texts → dataId.
    /// </summary>
    public TextData GetTextData(JsonData jsonData, string dataId)
    {
        TextData textData = new TextData();
        if (jsonData != null)
        {
            try
            {
                textData.JsonToObject(jsonData["texts"][dataId]);
            }
            catch (Exception)
            {
                Debug.LogWarning(kLogMessages.WRN_TEXT_DATA_MISSINGKEY + " (" + dataId + ")", this);
            }
        }
        return textData;
    }

    /// <summary>
    /// Lookup without a group, by position: texts[dataIndex].
    /// </summary>
    public TextData GetTextData(JsonData jsonData, int dataIndex)
    {
        TextData textData = new TextData();
        if (jsonData != null)
        {
            try
            {
                textData.JsonToObject(jsonData["texts"][dataIndex]);
            }
            catch (Exception)
            {
                Debug.LogWarning(kLogMessages.WRN_TEXT_DATA_MISSINGKEY + " (" + dataIndex + ")", this);
            }
        }
        return textData;
    }

    /// <summary>
    /// Chooses the overload by which strings are set. Examples: group "g" with an empty id reads
    /// texts/g[dataIndex], and an empty group with id "a" reads texts/a. The overloads above always
    /// return a new TextData, so the null check only guards the initial value.
    /// </summary>
    public TextData GetTextData(JsonData jsonData, string dataGroupId, string dataId, int dataIndex)
    {
        TextData result = null;
        if (!kUtils.StringEmpty(dataGroupId))
        {
            if (!kUtils.StringEmpty(dataId))
            {
                result = this.GetTextData(jsonData, dataGroupId, dataId);
            }
            else
            {
                result = this.GetTextData(jsonData, dataGroupId, dataIndex);
            }
        }
        else
        {
            if (!kUtils.StringEmpty(dataId))
            {
                result = this.GetTextData(jsonData, dataId);
            }
            else
            {
                result = this.GetTextData(jsonData, dataIndex);
            }
        }
        if (result == null)
        {
            result = new TextData();
        }
        return result;
    }

    /// <summary>
    /// Reads children[parentIndex].children[childIndex] of the given node. An out-of-range index or
    /// a failure inside XMLToObject is caught and logged with both indices, and the empty TextData
    /// is returned.
    /// </summary>
    public TextData GetTextData(XMLNode xmlNode, int parentIndex, int childIndex)
    {
        TextData textData = new TextData();
        if (xmlNode != null)
        {
            try
            {
                textData.XMLToObject(xmlNode.children[parentIndex].children[childIndex]);
            }
            catch (Exception)
            {
                Debug.LogWarning(kLogMessages.WRN_TEXT_DATA_MISSINGATTR + " (" + parentIndex + ", " + childIndex + ")", this);
            }
        }
        return textData;
    }

    /// <summary>
    /// Always reads from the primary language XML, whatever the text's data type. Each level is
    /// bounds-checked, and an empty string is returned when the node or its translation_id
    /// attribute is missing.
    /// </summary>
    public string GetTranslationId(int parentIndex, int childIndex)
    {
        string result = string.Empty;
        if (kData.language.dataXML != null)
        {
            XMLNode dataXML = kData.language.dataXML;
            if (dataXML != null && dataXML.children.Length > parentIndex)
            {
                XMLNode xMLNode = dataXML.children[parentIndex];
                if (xMLNode != null && xMLNode.children.Length > childIndex)
                {
                    XMLNode xMLNode2 = xMLNode.children[childIndex];
                    if (xMLNode2.HasAttribute("translation_id"))
                    {
                        result = xMLNode2.attributes["translation_id"];
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Only an equal-channel grey with every channel below 0.51 counts as uncoloured; alpha is
    /// ignored. For example (0.3,0.3,0.3) gives false, (0.6,0.6,0.6) gives true and (0.2,0.3,0.2)
    /// gives true.
    /// </summary>
    public bool IsBackgroundColored(Color bgColor)
    {
        return (bgColor.r >= 0.51f || bgColor.g >= 0.51f || bgColor.b >= 0.51f || bgColor.r != bgColor.g || bgColor.r != bgColor.b || bgColor.b != bgColor.g);
    }

    /// <summary>
    /// Clears only texts that load from the data file. Hand-authored texts keep their strings.
    /// </summary>
    public void ClearTexts()
    {
        this.ClearText2DTexts();
        this.ClearText3DTexts();
    }

    /// <summary>
    /// Reloads data-file texts from the primary language for both registries.
    /// </summary>
    public void UpdateTexts()
    {
        this.UpdateText2DTexts();
        this.UpdateText3DTexts();
    }

    public GUITexture GetGUISelectionComponent()
    {
        return this.guiSelectionComponent;
    }

    /// <summary>
    /// The float is truncated for the texts, so 1.9 becomes 1, while the control and the change
    /// event receive the unrounded value.
    /// </summary>
    public void SetRelativeFontSize(float relativeFontSize)
    {
        kText2D[] array = this.text2Ds;
        for (int p = 0; p < array.Length; p++)
        {
            kText2D kText2D = array[p];
            kText2D.SetRelativeFontSize((int)relativeFontSize);
        }
        kText3D[] array2 = this.text3Ds;
        for (int p = 0; p < array2.Length; p++)
        {
            kText3D kText3D = array2[p];
            kText3D.SetRelativeFontSize((int)relativeFontSize);
        }
        k.control.SetFontSize(relativeFontSize, SenderType.Value);
        k.events.DoRelativeFontSizeChanged(relativeFontSize);
    }

    /// <summary>
    /// A switch to Game mode that k.textGame.CanPlay rejects only reverts textMode to lastTextMode:
    /// the texts are left unchanged and no event is raised. Otherwise a running game is stopped
    /// when leaving Game mode, the mode is applied to every text (which also clears the selection),
    /// texts are reloaded, Game mode is started if requested, and the control and listeners are
    /// notified. resetTextGame false keeps the game from being stopped or started.
    /// </summary>
    public void SetTextMode(TextMode _textMode, bool resetTextGame)
    {
        if (_textMode == TextMode.Game && !k.textGame.CanPlay())
        {
            this.textMode = this.lastTextMode;
        }
        else
        {
            if (this.lastTextMode == TextMode.Game)
            {
                if (resetTextGame)
                {
                    k.textGame.Stop(false);
                }
            }
            this.SetTextModeText2D(_textMode);
            this.SetTextModeText3D(_textMode);
            this.textMode = _textMode;
            this.lastTextMode = _textMode;
            this.UpdateTexts();
            if (_textMode == TextMode.Game && k.textGame.CanPlay())
            {
                if (resetTextGame)
                {
                    k.textGame.Play();
                }
            }
            k.control.SetTextMode(_textMode, SenderType.Value);
            k.events.DoTextModeChanged(_textMode);
        }
    }

    /// <summary>
    /// Default used by LateUpdate: stops and restarts the text game as needed.
    /// </summary>
    public void SetTextMode(TextMode _textMode)
    {
        this.SetTextMode(_textMode, true);
    }

    /// <summary>
    /// Any of the text's six GUI parts (text, background, selection, flag, hint or link) maps back
    /// to it. Only texts active in the hierarchy are considered, and the first match in array order
    /// wins. A null element returns null.
    /// </summary>
    public kText2D GetText2DByGUIElement(GUIElement guiElement)
    {
        kText2D result = null;
        if (guiElement)
        {
            kText2D[] array = this.text2Ds;
            for (int i = 0; i < array.Length; i++)
            {
                kText2D kText2D = array[i];
                if (kText2D.gameObject.activeInHierarchy)
                {
                    if (guiElement == kText2D.GetGUITextComponent() || guiElement == kText2D.GetGUIBackgroundComponent() || guiElement == kText2D.GetGUISelectionComponent() || guiElement == kText2D.GetGUIFlagComponent() || guiElement == kText2D.GetGUIHintComponent() || guiElement == kText2D.GetGUILinkComponent())
                    {
                        result = kText2D;
                        break;
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Searches every 2D text, inactive ones included, and returns the first whose translation id
    /// equals the given one. Returns null if none match.
    /// </summary>
    public kText2D GetText2DByTranslationId(string _translationId)
    {
        kText2D result = null;
        kText2D[] array = this.text2Ds;
        for (int i = 0; i < array.Length; i++)
        {
            kText2D kText2D = array[i];
            if (kUtils.StringsEqual(kText2D.GetTranslationId(), _translationId))
            {
                result = kText2D;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Same search over 3D texts.
    /// </summary>
    public kText3D GetText3DByTranslationId(string _translationId)
    {
        kText3D result = null;
        kText3D[] array = this.text3Ds;
        for (int i = 0; i < array.Length; i++)
        {
            kText3D kText3D = array[i];
            if (kUtils.StringsEqual(kText3D.GetTranslationId(), _translationId))
            {
                result = kText3D;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Matches the text's own collider or the collider on its flag, hint or link object. Only texts
    /// active in the hierarchy are considered, and the first match wins.
    /// </summary>
    public kText3D GetText3DByCollider(Collider _collider)
    {
        kText3D result = null;
        if (_collider)
        {
            kText3D[] array = this.text3Ds;
            for (int i = 0; i < array.Length; i++)
            {
                kText3D kText3D = array[i];
                if (kText3D.gameObject.activeInHierarchy)
                {
                    GameObject flagObject = kText3D.GetFlagObject();
                    GameObject hintObject = kText3D.GetHintObject();
                    GameObject linkObject = kText3D.GetLinkObject();
                    if (_collider == kText3D.GetComponent<Collider>() || (flagObject && _collider == flagObject.GetComponent<Collider>()) || (hintObject && _collider == hintObject.GetComponent<Collider>()) || (linkObject && _collider == linkObject.GetComponent<Collider>()))
                    {
                        result = kText3D;
                        break;
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Exact type match, so a subclass of kText2D returns false. So does a null or destroyed
    /// component.
    /// </summary>
    public bool IsText2D(Component component)
    {
        return component && component.GetType() == typeof(kText2D);
    }

    public bool IsText3D(Component component)
    {
        return component && component.GetType() == typeof(kText3D);
    }

    /// <summary>
    /// Clears both selections and sets each previously selected text's state to None.
    /// </summary>
    public void ClearSelected()
    {
        this.ClearSelectedText2D();
        this.ClearSelectedText3D();
    }

    /// <summary>
    /// Trims and lower-cases before comparing with the constants. Anything unrecognised, including
    /// the common string, yields Common, so Game is never produced here. A null string fails at
    /// Trim.
    /// </summary>
    public TextMode TextModeStringToEnum(string modeString)
    {
        TextMode result = TextMode.Common;
        string modeKey = modeString.Trim().ToLower();
        if (modeKey == kConstants.TEXTMODE_EXTRAVISIBLE)
        {
            result = TextMode.ExtraVisible;
        }
        else if (modeKey == kConstants.TEXTMODE_EXTRAHIDDEN)
        {
            result = TextMode.ExtraHidden;
        }
        else
        {
            result = TextMode.Common;
        }
        return result;
    }

    /// <summary>
    /// Game and Common both map to the common string, so Game does not survive a round trip through
    /// these two methods.
    /// </summary>
    public string TextModeEnumToString(TextMode modeEnum)
    {
        string result = kConstants.TEXTMODE_COMMON;
        TextMode textMode = modeEnum;
        if (textMode == TextMode.ExtraVisible)
        {
            result = kConstants.TEXTMODE_EXTRAVISIBLE;
        }
        else if (textMode == TextMode.ExtraHidden)
        {
            result = kConstants.TEXTMODE_EXTRAHIDDEN;
        }
        else
        {
            result = kConstants.TEXTMODE_COMMON;
        }
        return result;
    }

    public void DeactivateTexts()
    {
        this.DeactivateTexts(false);
    }

    /// <summary>
    /// setImmediately is passed unchanged to each text's SetActive.
    /// </summary>
    public void DeactivateTexts(bool setImmediately)
    {
        this.DeactivateText2Ds(setImmediately);
        this.DeactivateText3Ds(setImmediately);
    }

    public void DeactivateText2Ds()
    {
        this.DeactivateText2Ds(false);
    }

    /// <summary>
    /// Deactivates every registered 2D text, whatever layer it is on.
    /// </summary>
    public void DeactivateText2Ds(bool setImmediately)
    {
        kText2D[] array = this.text2Ds;
        for (int i = 0; i < array.Length; i++)
        {
            kText2D kText2D = array[i];
            kText2D.SetActive(false, setImmediately);
        }
    }

    public void DeactivateText3Ds()
    {
        this.DeactivateText3Ds(false);
    }

    /// <summary>
    /// Deactivates every registered 3D text.
    /// </summary>
    public void DeactivateText3Ds(bool setImmediately)
    {
        kText3D[] array = this.text3Ds;
        for (int i = 0; i < array.Length; i++)
        {
            kText3D kText3D = array[i];
            kText3D.SetActive(false, setImmediately);
        }
    }

    /// <summary>
    /// Deactivates every line and then rebuilds activeLines, so the offset pass stops touching
    /// them.
    /// </summary>
    public void DeactivateLines()
    {
        kLine[] array = this.lines;
        for (int i = 0; i < array.Length; i++)
        {
            kLine kLine = array[i];
            kLine.SetActive(false);
        }
        this.UpdateActiveLines();
    }

    /// <summary>
    /// Only disables the renderers; their GameObjects stay active.
    /// </summary>
    public void DeactivateObjects()
    {
        for (int i = 0; i < this.objectsAsText.Length; i++)
        {
            if (this.objectsAsText[i])
            {
                this.objectsAsText[i].enabled = false;
            }
        }
    }

    /// <summary>
    /// Uses the current camera. The 2D part also chooses setImmediately from the current
    /// transition.
    /// </summary>
    public void ActivateTexts()
    {
        this.ActivateText2Ds();
        this.ActivateText3Ds();
    }

    public void ActivateTexts(kCameraControl cam)
    {
        this.ActivateTexts(cam, false);
    }

    public void ActivateTexts(kCameraControl cam, bool setImmediately)
    {
        this.ActivateText2Ds(cam, setImmediately);
        this.ActivateText3Ds(cam, setImmediately);
    }

    /// <summary>
    /// Texts switch immediately when the current camera transition is a layer-mask change;
    /// otherwise setImmediately is false.
    /// </summary>
    public void ActivateText2Ds(kCameraControl cam)
    {
        bool setImmediately = false;
        TransitionStruct currentTransition = k.cameraManager.GetCurrentTransition();
        if (currentTransition != null && currentTransition.transitionType == TransitionType.LayerMaskChange)
        {
            setImmediately = true;
        }
        this.ActivateText2Ds(cam, setImmediately);
    }

    /// <summary>
    /// Activates texts whose layer is in the camera's culling mask and deactivates all others. A
    /// null camera therefore deactivates every active 2D text. Only texts whose state actually
    /// differs are touched.
    /// </summary>
    public void ActivateText2Ds(kCameraControl cam, bool setImmediately)
    {
        kText2D[] array = this.text2Ds;
        for (int i = 0; i < array.Length; i++)
        {
            kText2D kText2D = array[i];
            if (cam && kUtils.IsLayerInLayerMask(kText2D.gameObject.layer, cam.GetComponent<Camera>().cullingMask))
            {
                if (!kText2D.gameObject.activeInHierarchy)
                {
                    kText2D.SetActive(true, setImmediately);
                }
            }
            else
            {
                if (kText2D.gameObject.activeInHierarchy)
                {
                    kText2D.SetActive(false, setImmediately);
                }
            }
        }
    }

    public void ActivateText2Ds()
    {
        kCameraControl currentCamera = k.cameraManager.GetCurrentCamera();
        if (currentCamera)
        {
            this.ActivateText2Ds(currentCamera);
        }
    }

    /// <summary>
    /// Only activates texts on visible layers, using the single-argument SetActive. Unlike the 2D
    /// version, it never deactivates texts outside the mask.
    /// </summary>
    public void ActivateText3Ds(kCameraControl cam)
    {
        kText3D[] array = this.text3Ds;
        for (int i = 0; i < array.Length; i++)
        {
            kText3D kText3D = array[i];
            if (cam && kUtils.IsLayerInLayerMask(kText3D.gameObject.layer, cam.GetComponent<Camera>().cullingMask))
            {
                if (!kText3D.gameObject.activeInHierarchy)
                {
                    kText3D.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Same activate-only pass, passing setImmediately through.
    /// </summary>
    public void ActivateText3Ds(kCameraControl cam, bool setImmediately)
    {
        kText3D[] array = this.text3Ds;
        for (int i = 0; i < array.Length; i++)
        {
            kText3D kText3D = array[i];
            if (cam && kUtils.IsLayerInLayerMask(kText3D.gameObject.layer, cam.GetComponent<Camera>().cullingMask))
            {
                if (!kText3D.gameObject.activeInHierarchy)
                {
                    kText3D.SetActive(true, setImmediately);
                }
            }
        }
    }

    public void ActivateText3Ds()
    {
        kCameraControl currentCamera = k.cameraManager.GetCurrentCamera();
        if (currentCamera)
        {
            this.ActivateText3Ds(currentCamera);
        }
    }

    /// <summary>
    /// Activates lines on layers visible to the camera, never deactivates any, then rebuilds
    /// activeLines.
    /// </summary>
    public void ActivateLines(kCameraControl cam)
    {
        kLine[] array = this.lines;
        for (int i = 0; i < array.Length; i++)
        {
            kLine kLine = array[i];
            if (cam && kUtils.IsLayerInLayerMask(kLine.gameObject.layer, cam.GetComponent<Camera>().cullingMask))
            {
                if (!kLine.gameObject.activeInHierarchy)
                {
                    kLine.SetActive(true);
                }
            }
        }
        this.UpdateActiveLines();
    }

    public void ActivateLines()
    {
        kCameraControl currentCamera = k.cameraManager.GetCurrentCamera();
        if (currentCamera)
        {
            this.ActivateLines(currentCamera);
        }
    }

    /// <summary>
    /// Enables renderers on layers visible to the camera and leaves the others as they are.
    /// </summary>
    public void ActivateObjects(kCameraControl cam)
    {
        for (int i = 0; i < this.objectsAsText.Length; i++)
        {
            if (this.objectsAsText[i] && cam && kUtils.IsLayerInLayerMask(this.objectsAsText[i].gameObject.layer, cam.GetComponent<Camera>().cullingMask))
            {
                if (!this.objectsAsText[i].enabled)
                {
                    this.objectsAsText[i].enabled = true;
                }
            }
        }
    }

    public void ActivateObjects()
    {
        kCameraControl currentCamera = kService.cameraManager.GetCurrentCamera();
        if (currentCamera)
        {
            this.ActivateObjects(currentCamera);
        }
    }

    /// <summary>
    /// Hides texts and lines before an image capture and remembers their visibility through
    /// StoreVisible, so SetOriginalColors can restore it. For Text captures, a 2D text that is not
    /// fixed, above the fade alpha threshold and with its GUIText inside the 0–1 viewport only
    /// hides lines whose base is that text; any other 2D text hides all its lines. Quiz hides every
    /// text and every line. Other types only set the guard and raise the event.
    /// </summary>
    public void SetScreenshotColors(ImageDropType type)
    {
        if (!this.hasScreenshotColors)
        {
            this.hasScreenshotColors = true;
            if (type == ImageDropType.Text)
            {
                kText2D[] array3 = this.text2Ds;
                for (int t = 0; t < array3.Length; t++)
                {
                    kText2D kText2D2 = array3[t];
                    kText2D2.StoreVisible();
                    kText2D2.visible = false;
                    Vector3 vector = kText2D2.GetGUITextComponent().transform.position;
                    if (!kText2D2.@fixed && kText2D2.GetGUITextComponent().material.color.a > kConstants.TEXT2D_SCREENSHOT_FADE_MINIMUM_ALPHA_THRESHOLD && vector.x >= 0f && vector.x <= 1f && vector.y >= 0f && vector.y <= 1f)
                    {
                        kLine[] lines = kText2D2.lines;
                        for (int l = 0; l < lines.Length; l++)
                        {
                            kLine kLine2 = lines[l];
                            if (kLine2 != null && kLine2.@base.@object == kText2D2.gameObject)
                            {
                                kLine2.StoreVisible();
                                kLine2.visible = false;
                            }
                        }
                    }
                    else
                    {
                        kLine[] lines2 = kText2D2.lines;
                        for (int m = 0; m < lines2.Length; m++)
                        {
                            kLine kLine3 = lines2[m];
                            if (kLine3 != null)
                            {
                                kLine3.StoreVisible();
                                kLine3.visible = false;
                            }
                        }
                    }
                }
                kText3D[] array4 = this.text3Ds;
                for (int n = 0; n < array4.Length; n++)
                {
                    kText3D kText3D = array4[n];
                    kText3D.StoreVisible();
                    kText3D.visible = false;
                }
            }
            else if (type == ImageDropType.Quiz)
            {
                kText2D[] text2Ds = this.text2Ds;
                for (int num = 0; num < text2Ds.Length; num++)
                {
                    kText2D kText2D3 = text2Ds[num];
                    kText2D3.StoreVisible();
                    kText2D3.visible = false;
                }
                kLine[] lines3 = this.lines;
                for (int num2 = 0; num2 < lines3.Length; num2++)
                {
                    kLine kLine4 = lines3[num2];
                    kLine4.StoreVisible();
                    kLine4.visible = false;
                }
                kText3D[] text3Ds = this.text3Ds;
                for (int num3 = 0; num3 < text3Ds.Length; num3++)
                {
                    kText3D kText3D2 = text3Ds[num3];
                    kText3D2.StoreVisible();
                    kText3D2.visible = false;
                }
            }
            // Listeners receive the capture type plus a null second parameter.
            object[] @params = new object[]{type, null};
            k.events.DoCustomEvent("OnScreenshotModeEnabled", @params);
        }
    }

    /// <summary>
    /// Undoes SetScreenshotColors for the same type. Screenshot, Hint and Info restore original
    /// text colours, backgrounds and line colours from the peak/base colours. Text and Quiz restore
    /// the stored visibility. The Text case re-evaluates the same on-screen and alpha rule now, so
    /// a text that moved or faded in between can have a different set of lines restored. The
    /// disabled event is always raised and the guard cleared.
    /// </summary>
    public void SetOriginalColors(ImageDropType type)
    {
        if (type == ImageDropType.Screenshot || type == ImageDropType.Hint || type == ImageDropType.Info)
        {
            kText2D[] array = this.text2Ds;
            for (int i = 0; i < array.Length; i++)
            {
                kText2D kText2D = array[i];
                kText2D.textColor = kText2D.GetOriginalTextColor();
                kText2D.background = kText2D.GetOriginalBackground();
            }
            kLine[] array2 = this.lines;
            for (int j = 0; j < array2.Length; j++)
            {
                kLine kLine = array2[j];
                LineRenderer lineRenderer = null;
                lineRenderer = (LineRenderer)kLine.GetComponent(typeof(LineRenderer));
                lineRenderer.SetColors(kLine.peak.color, kLine.@base.color);
                kLine.SetSymbolsColor(kLine.peak.color, kLine.@base.color);
            }
        }
        else if (type == ImageDropType.Text)
        {
            kText2D[] array3 = this.text2Ds;
            for (int t = 0; t < array3.Length; t++)
            {
                kText2D kText2D2 = array3[t];
                kText2D2.visible = kText2D2.GetStoredVisible();
                Vector3 vector = kText2D2.GetGUITextComponent().transform.position;
                if (!kText2D2.@fixed && kText2D2.GetGUITextComponent().material.color.a > kConstants.TEXT2D_SCREENSHOT_FADE_MINIMUM_ALPHA_THRESHOLD && vector.x >= 0f && vector.x <= 1f && vector.y >= 0f && vector.y <= 1f)
                {
                    kLine[] lines = kText2D2.lines;
                    for (int l = 0; l < lines.Length; l++)
                    {
                        kLine kLine2 = lines[l];
                        if (kLine2 != null && kLine2.@base.@object == kText2D2.gameObject)
                        {
                            kLine2.visible = kLine2.GetStoredVisible();
                        }
                    }
                }
                else
                {
                    kLine[] lines2 = kText2D2.lines;
                    for (int m = 0; m < lines2.Length; m++)
                    {
                        kLine kLine3 = lines2[m];
                        if (kLine3 != null)
                        {
                            kLine3.visible = kLine3.GetStoredVisible();
                        }
                    }
                }
            }
            kText3D[] array4 = this.text3Ds;
            for (int n = 0; n < array4.Length; n++)
            {
                kText3D kText3D = array4[n];
                kText3D.visible = kText3D.GetStoredVisible();
            }
        }
        else if (type == ImageDropType.Quiz)
        {
            kText2D[] text2Ds = this.text2Ds;
            for (int num = 0; num < text2Ds.Length; num++)
            {
                kText2D kText2D3 = text2Ds[num];
                kText2D3.visible = kText2D3.GetStoredVisible();
            }
            kLine[] lines3 = this.lines;
            for (int num2 = 0; num2 < lines3.Length; num2++)
            {
                kLine kLine4 = lines3[num2];
                kLine4.visible = kLine4.GetStoredVisible();
            }
            kText3D[] text3Ds = this.text3Ds;
            for (int num3 = 0; num3 < text3Ds.Length; num3++)
            {
                kText3D kText3D2 = text3Ds[num3];
                kText3D2.visible = kText3D2.GetStoredVisible();
            }
        }
        k.events.DoCustomEvent("OnScreenshotModeDisabled", new object[1]);
        this.hasScreenshotColors = false;
    }

    /// <summary>
    /// Wraps a single text in an array and uses the array overload.
    /// </summary>
    public void RemoveTextReference(kText2D textToRemove)
    {
        this.RemoveTextReference(new kText2D[]{textToRemove});
    }

    /// <summary>
    /// Keeps every registered 2D text that is not in textsToRemove, and removes duplicates of those
    /// that are.
    /// </summary>
    public void RemoveTextReference(kText2D[] textsToRemove)
    {
        kText2D[] array = new kText2D[0];
        foreach (kText2D text in this.text2Ds)
        {
            if (!this.IsText2DInArray(text, textsToRemove))
            {
                array = (kText2D[])RuntimeServices.AddArrays(typeof(kText2D), array, new kText2D[]{text} );
            }
        }
        this.text2Ds = array;
    }

    /// <summary>
    /// Unity == comparison. An empty array returns false.
    /// </summary>
    public bool IsText2DInArray(kText2D text, kText2D[] array)
    {
        foreach (kText2D item in array)
        {
            if (item == text)
            {
                return true;
            }
        }
        return false;
    }

    public void RemoveTextReference(kText3D textToRemove)
    {
        this.RemoveTextReference(new kText3D[]{textToRemove});
    }

    /// <summary>
    /// Same filtering for 3D texts.
    /// </summary>
    public void RemoveTextReference(kText3D[] textsToRemove)
    {
        kText3D[] array = new kText3D[0];
        foreach (kText3D text in this.text3Ds)
        {
            if (!this.IsText3DInArray(text, textsToRemove))
            {
                array = (kText3D[])RuntimeServices.AddArrays(typeof(kText3D), array, new kText3D[]{text} );
            }
        }
        this.text3Ds = array;
    }

    public bool IsText3DInArray(kText3D text, kText3D[] array)
    {
        foreach (kText3D item in array)
        {
            if (item == text)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True when at least two texts are on screen on layers the current camera renders, or when
    /// such a 2D text has a hint. The counter is shared by both loops: one movable on-screen 2D
    /// text plus one 3D text inside the viewport gives 2 and returns true. 2D texts count only if
    /// not fixed and with their GUIText inside 0–1; 3D texts count when their world position
    /// projects into 0–1. A null camera returns false.
    /// </summary>
    public bool HasExerciseForTexts()
    {
        int num = 0;
        int i = 0;
        kCameraControl currentCamera = k.cameraManager.GetCurrentCamera();
        if (currentCamera)
        {
            Vector3 vector = default(Vector3);
            int cullingMask = currentCamera.GetComponent<Camera>().cullingMask;
            i = 0;
            while (i < this.text2Ds.Length)
            {
                if (this.text2Ds[i] && this.text2Ds[i].GetGUITextComponent())
                {
                    vector = this.text2Ds[i].GetGUITextComponent().transform.position;
                    bool hasHint = false;
                    // Tests the bit for the text's layer in the culling mask. Masking with 31
                    // keeps the shift within a 32-bit int.
                    if ((cullingMask & 1 << (this.text2Ds[i].gameObject.layer & 31)) != 0)
                    {
                        if (!this.text2Ds[i].@fixed && vector.x >= 0f && vector.x <= 1f && vector.y >= 0f && vector.y <= 1f)
                        {
                            num++;
                        }
                        // The hint check applies to any 2D text on a visible layer, even a fixed
                        // or off-screen one.
                        hasHint = !kUtils.StringEmpty(this.text2Ds[i].hint);
                    }
                    if (num > 1 || hasHint)
                    {
                        return true;
                    }
                }
                i++;
            }
            i = 0;
            while (i < this.text3Ds.Length)
            {
                if (this.text3Ds[i])
                {
                    vector = k.cameraManager.GetCurrentCamera().camera.WorldToViewportPoint(this.text3Ds[i].transform.position);
                    if ((cullingMask & 1 << (this.text3Ds[i].gameObject.layer & 31)) != 0)
                    {
                        if (vector.x >= 0f && vector.x <= 1f && vector.y >= 0f && vector.y <= 1f)
                        {
                            num++;
                        }
                    }
                    if (num > 1)
                    {
                        return true;
                    }
                }
                i++;
            }
        }
        return false;
    }

    public kText2D[] GetText2DOrderForOverlapFade()
    {
        return this.text2DOrderForOverlapFade;
    }

    /// <summary>
    /// Instantiates the selection prefab from Resources, names it after this manager, hands it to
    /// the temporary service and stores its GUITexture. The overlay starts disabled and inactive.
    /// An error is logged if either the instance or its GUITexture is missing.
    /// </summary>
    private void CreateGUISelectionComponent()
    {
        GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(kConstants.TEXT2D_PREFAB_SELECTION, typeof(GameObject)));
        if (gameObject)
        {
            gameObject.name = kConstants.TEXT2D_OBJECT_SELECTION + " (" + this.gameObject.name + ")";
            kService.temporary.Attach(gameObject);
            this.guiSelectionComponent = (GUITexture)gameObject.GetComponent(typeof(GUITexture));
            this.guiSelectionComponent.texture = (Texture)this.text2DResources.backgroundSelectedNormal;
            this.guiSelectionComponent.enabled = false;
            gameObject.SetActive(false);
        }
        if (!gameObject || !this.guiSelectionComponent)
        {
            Debug.LogError(kLogMessages.ERR_TEXT2D_SELECTION_CREATE_FAILED, this);
        }
    }

    /// <summary>
    /// Uses the current camera's GUILayer to hit-test at a screen position and maps the element to
    /// its owning 2D text. Flag, hint and link parts map to their regions; any other part, such as
    /// the text, background or selection, counts as Text. Without a camera, layer or hit, the
    /// result holds a null text.
    /// </summary>
    private TextClickStruct HitTestText2D(Vector3 position)
    {
        TextClickStruct textClickStruct = new TextClickStruct();
        kCameraControl currentCamera = k.cameraManager.GetCurrentCamera();
        if (currentCamera)
        {
            GUILayer gUILayer = (GUILayer)currentCamera.GetComponent(typeof(GUILayer));
            if (gUILayer)
            {
                GUIElement gUIElement = gUILayer.HitTest(position);
                if (gUIElement)
                {
                    textClickStruct.text2D = this.GetText2DByGUIElement(gUIElement);
                    if (textClickStruct.text2D != null)
                    {
                        if (gUIElement == textClickStruct.text2D.GetGUIFlagComponent())
                        {
                            textClickStruct.region = TextRegion.Flag;
                        }
                        else
                        {
                            if (gUIElement == textClickStruct.text2D.GetGUIHintComponent())
                            {
                                textClickStruct.region = TextRegion.Hint;
                            }
                            else
                            {
                                if (gUIElement == textClickStruct.text2D.GetGUILinkComponent())
                                {
                                    textClickStruct.region = TextRegion.Link;
                                }
                                else
                                {
                                    textClickStruct.region = TextRegion.Text;
                                }
                            }
                        }
                    }
                }
            }
        }
        return textClickStruct;
    }

    /// <summary>
    /// Raycasts the camera ray against the flag, hint and link colliders of each active 3D text in
    /// array order, then against the text's own collider. The first hit in array order wins, not
    /// the nearest one. Each collider is cast to BoxCollider before raycasting, so these colliders
    /// are expected to be box colliders. Part hits resolve their owner through GetText3DByCollider.
    /// </summary>
    private TextClickStruct RaycastText3D(Vector3 position)
    {
        TextClickStruct textClickStruct = new TextClickStruct();
        kCameraControl currentCamera = k.cameraManager.GetCurrentCamera();
        if (currentCamera)
        {
            Ray ray = currentCamera.GetComponent<Camera>().ScreenPointToRay(position);
            RaycastHit raycastHit = default(RaycastHit);
            bool flag = false;
            kText3D[] array = this.text3Ds;
            for (int i = 0; i < array.Length; i++)
            {
                kText3D kText3D = array[i];
                if (kText3D.gameObject.activeInHierarchy)
                {
                    GameObject flagObject = kText3D.GetFlagObject();
                    if (!flag && flagObject && flagObject.GetComponent<Collider>() && (flagObject.GetComponent<Collider>() as BoxCollider).Raycast(ray, out raycastHit, float.PositiveInfinity))
                    {
                        textClickStruct.text3D = this.GetText3DByCollider(flagObject.GetComponent<Collider>());
                        textClickStruct.region = TextRegion.Flag;
                        flag = true;
                        break;
                    }
                    GameObject hintObject = kText3D.GetHintObject();
                    if (!flag && hintObject && hintObject.GetComponent<Collider>() && (hintObject.GetComponent<Collider>() as BoxCollider).Raycast(ray, out raycastHit, float.PositiveInfinity))
                    {
                        textClickStruct.text3D = this.GetText3DByCollider(hintObject.GetComponent<Collider>());
                        textClickStruct.region = TextRegion.Hint;
                        flag = true;
                        break;
                    }
                    GameObject linkObject = kText3D.GetLinkObject();
                    if (!flag && linkObject && linkObject.GetComponent<Collider>() && (linkObject.GetComponent<Collider>() as BoxCollider).Raycast(ray, out raycastHit, float.PositiveInfinity))
                    {
                        textClickStruct.text3D = this.GetText3DByCollider(linkObject.GetComponent<Collider>());
                        textClickStruct.region = TextRegion.Link;
                        flag = true;
                        break;
                    }
                    if (!flag && kText3D.GetComponent<Collider>() && (kText3D.GetComponent<Collider>() as BoxCollider).Raycast(ray, out raycastHit, float.PositiveInfinity))
                    {
                        textClickStruct.text3D = kText3D;
                        textClickStruct.region = TextRegion.Text;
                        flag = true;
                        break;
                    }
                }
            }
        }
        return textClickStruct;
    }

    /// <summary>
    /// 2D texts take priority: the 3D raycast only runs when no 2D text was hit, so an overlay
    /// above a 3D label gets the click.
    /// </summary>
    public void DoClick(Vector3 position)
    {
        TextClickStruct textClickStruct = null;
        textClickStruct = this.HitTestText2D(position);
        if (textClickStruct.text2D)
        {
            this.DoText2DClick(textClickStruct);
        }
        else
        {
            textClickStruct = this.RaycastText3D(position);
            if (textClickStruct.text3D)
            {
                this.DoText3DClick(textClickStruct);
            }
        }
    }

    /// <summary>
    /// Same 2D-first routing as DoClick, for double clicks.
    /// </summary>
    private void DoDoubleClick(Vector3 position)
    {
        TextClickStruct textClickStruct = null;
        textClickStruct = this.HitTestText2D(position);
        if (textClickStruct.text2D)
        {
            this.DoText2DDoubleClick(textClickStruct);
        }
        else
        {
            textClickStruct = this.RaycastText3D(position);
            if (textClickStruct.text3D)
            {
                this.DoText3DDoubleClick(textClickStruct);
            }
        }
    }

    /// <summary>
    /// Text region: selection through SetSelectedText2D, which toggles, so clicking the selected
    /// text deselects it. Flag region: flips primary/secondary language and reloads text and hint
    /// from that language's JSON or XML. Hint region: opens the text's custom hint if set,
    /// otherwise the shared hint. Link region: opens the link keyed by translation id. The click
    /// event is raised for every region.
    /// </summary>
    private void DoText2DClick(TextClickStruct clicked)
    {
        if (clicked.text2D)
        {
            kText2D text2D = clicked.text2D;
            TextRegion region = clicked.region;
            if (region == TextRegion.Text)
            {
                if (text2D.excludedFrom != TextModeExclusion.AllModes)
                {
                    this.SetSelectedText2D(text2D);
                }
            }
            else
            {
                if (region == TextRegion.Flag)
                {
                    TextLanguageMode languageMode = text2D.GetLanguageMode();
                    TextData textData = null;
                    if (languageMode == TextLanguageMode.Primary)
                    {
                        text2D.SetLanguageMode(TextLanguageMode.Secondary);
                        DataType dataType = text2D.dataType;
                        if (dataType == DataType.Json)
                        {
                            // Switching to secondary reads the secondary language data with the
                            // same keys as the primary.
                            textData = this.GetTextData(kData.secondaryLanguage.dbinit, text2D.jsonDataGroupId, text2D.jsonDataId, text2D.jsonDataIndex);
                        }
                        else
                        {
                            if (dataType == DataType.XML)
                            {
                                textData = this.GetTextData(kData.secondaryLanguage.dataXML, text2D.xmlParentIndex, text2D.xmlChildIndex);
                            }
                        }
                    }
                    else
                    {
                        if (languageMode == TextLanguageMode.Secondary)
                        {
                            text2D.SetLanguageMode(TextLanguageMode.Primary);
                            DataType dataType2 = text2D.dataType;
                            if (dataType2 == DataType.Json)
                            {
                                textData = this.GetTextData(kData.language.dbinit, text2D.jsonDataGroupId, text2D.jsonDataId, text2D.jsonDataIndex);
                            }
                            else
                            {
                                if (dataType2 == DataType.XML)
                                {
                                    textData = this.GetTextData(kData.language.dataXML, text2D.xmlParentIndex, text2D.xmlChildIndex);
                                }
                            }
                        }
                    }
                    text2D.SetText(textData.text);
                    text2D.SetHint(textData.hint);
                }
                else
                {
                    if (region == TextRegion.Hint)
                    {
                        if (!kUtils.StringEmpty(text2D.hint))
                        {
                            HintStruct hintStruct = new HintStruct();
                            hintStruct.parent = text2D;
                            hintStruct.rawText = text2D.hint;
                            hintStruct.uptime = text2D.hintUptime;
                            hintStruct.maxWidth = text2D.hintMaxWidth;
                            hintStruct.languageMode = text2D.GetLanguageMode();
                            if (text2D.customHint)
                            {
                                text2D.customHint.Show(hintStruct);
                            }
                            else
                            {
                                ((kHint)k.textHint).Show(hintStruct);
                            }
                        }
                    }
                    else
                    {
                        if (region == TextRegion.Link)
                        {
                            k.links.OpenLink(text2D.GetTranslationId());
                        }
                    }
                }
            }
            k.events.DoText2DClick(text2D, clicked.region);
        }
    }

    /// <summary>
    /// Same region handling as DoText2DClick, for a 3D text.
    /// </summary>
    private void DoText3DClick(TextClickStruct clicked)
    {
        if (clicked.text3D)
        {
            kText3D text3D = clicked.text3D;
            TextRegion region = clicked.region;
            if (region == TextRegion.Text)
            {
                if (text3D.excludedFrom != TextModeExclusion.AllModes)
                {
                    this.SetSelectedText3D(text3D);
                }
            }
            else
            {
                if (region == TextRegion.Flag)
                {
                    TextLanguageMode languageMode = text3D.GetLanguageMode();
                    TextData textData = null;
                    if (languageMode == TextLanguageMode.Primary)
                    {
                        text3D.SetLanguageMode(TextLanguageMode.Secondary);
                        DataType dataType = text3D.dataType;
                        if (dataType == DataType.Json)
                        {
                            textData = this.GetTextData(kData.secondaryLanguage.dbinit, text3D.jsonDataGroupId, text3D.jsonDataId, text3D.jsonDataIndex);
                        }
                        else
                        {
                            if (dataType == DataType.XML)
                            {
                                textData = this.GetTextData(kData.secondaryLanguage.dataXML, text3D.xmlParentIndex, text3D.xmlChildIndex);
                            }
                        }
                    }
                    else
                    {
                        if (languageMode == TextLanguageMode.Secondary)
                        {
                            text3D.SetLanguageMode(TextLanguageMode.Primary);
                            DataType dataType2 = text3D.dataType;
                            if (dataType2 == DataType.Json)
                            {
                                textData = this.GetTextData(kData.language.dbinit, text3D.jsonDataGroupId, text3D.jsonDataId, text3D.jsonDataIndex);
                            }
                            else
                            {
                                if (dataType2 == DataType.XML)
                                {
                                    textData = this.GetTextData(kData.language.dataXML, text3D.xmlParentIndex, text3D.xmlChildIndex);
                                }
                            }
                        }
                    }
                    text3D.SetText(textData.text);
                    text3D.SetHint(textData.hint);
                }
                else
                {
                    if (region == TextRegion.Hint)
                    {
                        if (!kUtils.StringEmpty(text3D.hint))
                        {
                            HintStruct hintStruct = new HintStruct();
                            hintStruct.parent = text3D;
                            hintStruct.rawText = text3D.hint;
                            hintStruct.maxWidth = text3D.hintMaxWidth;
                            hintStruct.uptime = text3D.hintUptime;
                            hintStruct.languageMode = text3D.GetLanguageMode();
                            if (text3D.customHint)
                            {
                                text3D.customHint.Show(hintStruct);
                            }
                            else
                            {
                                ((kHint)k.textHint).Show(hintStruct);
                            }
                        }
                    }
                    else
                    {
                        if (region == TextRegion.Link)
                        {
                            k.links.OpenLink(text3D.GetTranslationId());
                        }
                    }
                }
            }
            k.events.DoText3DClick(text3D, clicked.region);
        }
    }

    /// <summary>
    /// Only in ExtraVisible or ExtraHidden mode, a double click on the text body toggles its hidden
    /// state. Revealing it also selects it, unless it is already selected; SetSelectedText2D would
    /// deselect an already selected text. The double-click event is raised whatever the region or
    /// mode.
    /// </summary>
    private void DoText2DDoubleClick(TextClickStruct clicked)
    {
        if (clicked.text2D)
        {
            TextRegion region = clicked.region;
            if (region == TextRegion.Text)
            {
                if (clicked.text2D.excludedFrom != TextModeExclusion.AllModes)
                {
                    TextHiddenState hiddenState = clicked.text2D.GetHiddenState();
                    if (this.textMode == TextMode.ExtraVisible || this.textMode == TextMode.ExtraHidden)
                    {
                        if (hiddenState == TextHiddenState.Visible)
                        {
                            clicked.text2D.SetHiddenState(TextHiddenState.Hidden);
                        }
                        else
                        {
                            clicked.text2D.SetHiddenState(TextHiddenState.Visible);
                            if (clicked.text2D != this.selectedText2D)
                            {
                                this.SetSelectedText2D(clicked.text2D);
                            }
                        }
                    }
                }
            }
            kService.events.DoText2DDoubleClick(clicked.text2D, clicked.region);
        }
    }

    /// <summary>
    /// Same toggle as the 2D version. The collider is refreshed after any hidden-state change in
    /// the extra modes.
    /// </summary>
    private void DoText3DDoubleClick(TextClickStruct clicked)
    {
        if (clicked.text3D)
        {
            TextRegion region = clicked.region;
            if (region == TextRegion.Text)
            {
                if (clicked.text3D.excludedFrom != TextModeExclusion.AllModes)
                {
                    TextHiddenState hiddenState = clicked.text3D.GetHiddenState();
                    if (this.textMode == TextMode.ExtraVisible || this.textMode == TextMode.ExtraHidden)
                    {
                        if (hiddenState == TextHiddenState.Visible)
                        {
                            clicked.text3D.SetHiddenState(TextHiddenState.Hidden);
                        }
                        else
                        {
                            clicked.text3D.SetHiddenState(TextHiddenState.Visible);
                            if (clicked.text3D != this.selectedText3D)
                            {
                                this.SetSelectedText3D(clicked.text3D);
                            }
                        }
                        clicked.text3D.UpdateCollider();
                    }
                }
            }
            k.events.DoText3DDoubleClick(clicked.text3D, clicked.region);
        }
    }

    /// <summary>
    /// Empties text and hint only for data-file texts.
    /// </summary>
    private void ClearText2DTexts()
    {
        kText2D[] array = this.text2Ds;
        for (int i = 0; i < array.Length; i++)
        {
            kText2D kText2D = array[i];
            if (kText2D.loadFromDataFile)
            {
                kText2D.SetText(string.Empty);
                kText2D.SetHint(string.Empty);
            }
        }
    }

    /// <summary>
    /// Same clearing for 3D texts.
    /// </summary>
    private void ClearText3DTexts()
    {
        kText3D[] array = this.text3Ds;
        for (int i = 0; i < array.Length; i++)
        {
            kText3D kText3D = array[i];
            if (kText3D.loadFromDataFile)
            {
                kText3D.SetText(string.Empty);
                kText3D.SetHint(string.Empty);
            }
        }
    }

    /// <summary>
    /// Applies each 3D text's skin size multiplier. OnSkinChanged calls it on every skin change,
    /// even before initialisation.
    /// </summary>
    private void SkinSizeMultiplyText3D()
    {
        kText3D[] array = this.text3Ds;
        for (int i = 0; i < array.Length; i++)
        {
            kText3D kText3D = array[i];
            kText3D.SkinSizeMultiply();
        }
    }

    private void SkinSizeMultiplyText2D()
    {
        kText2D[] array = this.text2Ds;
        for (int i = 0; i < array.Length; i++)
        {
            kText2D kText2D = array[i];
            kText2D.SkinSizeMultiply();
        }
    }

    /// <summary>
    /// Reloads each data-file text from the primary language by its data type, then sets its
    /// translation id and re-checks links. The translation id always comes from the XML indices,
    /// even for JSON texts.
    /// </summary>
    private void UpdateText2DTexts()
    {
        kText2D[] array = this.text2Ds;
        for (int i = 0; i < array.Length; i++)
        {
            kText2D kText2D = array[i];
            if (kText2D.loadFromDataFile)
            {
                TextData textData = null;
                DataType dataType = kText2D.dataType;
                if (dataType == DataType.Json)
                {
                    textData = this.GetTextData(kData.language.dbinit, kText2D.jsonDataGroupId, kText2D.jsonDataId, kText2D.jsonDataIndex);
                }
                else
                {
                    if (dataType == DataType.XML)
                    {
                        textData = this.GetTextData(kData.language.dataXML, kText2D.xmlParentIndex, kText2D.xmlChildIndex);
                    }
                }
                kText2D.SetText(textData.text);
                kText2D.SetHint(textData.hint);
                kText2D.SetTranslationId(this.GetTranslationId(kText2D.xmlParentIndex, kText2D.xmlChildIndex));
                kText2D.CheckLinks();
            }
        }
    }

    /// <summary>
    /// Same reload for 3D texts.
    /// </summary>
    private void UpdateText3DTexts()
    {
        kText3D[] array = this.text3Ds;
        for (int i = 0; i < array.Length; i++)
        {
            kText3D kText3D = array[i];
            if (kText3D.loadFromDataFile)
            {
                TextData textData = null;
                DataType dataType = kText3D.dataType;
                if (dataType == DataType.Json)
                {
                    textData = this.GetTextData(kData.language.dbinit, kText3D.jsonDataGroupId, kText3D.jsonDataId, kText3D.jsonDataIndex);
                }
                else
                {
                    if (dataType == DataType.XML)
                    {
                        textData = this.GetTextData(kData.language.dataXML, kText3D.xmlParentIndex, kText3D.xmlChildIndex);
                    }
                }
                kText3D.SetText(textData.text);
                kText3D.SetHint(textData.hint);
                kText3D.SetTranslationId(this.GetTranslationId(kText3D.xmlParentIndex, kText3D.xmlChildIndex));
                kText3D.CheckLinks();
            }
        }
    }

    /// <summary>
    /// The selection is cleared before modes change. Texts excluded from all modes keep their
    /// current mode.
    /// </summary>
    private void SetTextModeText2D(TextMode _textMode)
    {
        this.ClearSelected();
        kText2D[] array = this.text2Ds;
        for (int i = 0; i < array.Length; i++)
        {
            kText2D kText2D = array[i];
            if (kText2D.excludedFrom != TextModeExclusion.AllModes)
            {
                kText2D.SetMode(_textMode);
            }
        }
    }

    private void SetTextModeText3D(TextMode _textMode)
    {
        this.ClearSelected();
        kText3D[] array = this.text3Ds;
        for (int i = 0; i < array.Length; i++)
        {
            kText3D kText3D = array[i];
            if (kText3D.excludedFrom != TextModeExclusion.AllModes)
            {
                kText3D.SetMode(_textMode);
            }
        }
    }

    /// <summary>
    /// Toggle semantics: both selections are cleared first, and the given text is only selected if
    /// it differs from the previous 2D selection. Example: selecting A and then A again leaves
    /// nothing selected. Selecting a 2D text also drops any 3D selection.
    /// </summary>
    private void SetSelectedText2D(kText2D text2D)
    {
        kText2D kText2D = this.selectedText2D;
        this.ClearSelected();
        if (text2D && text2D != kText2D && text2D.excludedFrom != TextModeExclusion.AllModes)
        {
            text2D.SetSelectedState(TextSelectedState.Normal);
            this.selectedText2D = text2D;
        }
    }

    /// <summary>
    /// Same toggle for 3D texts. It also clears any 2D selection.
    /// </summary>
    private void SetSelectedText3D(kText3D text3D)
    {
        kText3D kText3D = this.selectedText3D;
        this.ClearSelected();
        if (text3D && text3D != kText3D && text3D.excludedFrom != TextModeExclusion.AllModes)
        {
            text3D.SetSelectedState(TextSelectedState.Normal);
            this.selectedText3D = text3D;
        }
    }

    public kText2D GetSelectedText2D()
    {
        return this.selectedText2D;
    }

    public kText3D GetSelectedText3D()
    {
        return this.selectedText3D;
    }

    /// <summary>
    /// Resets the visual state before dropping the reference.
    /// </summary>
    private void ClearSelectedText2D()
    {
        if (this.selectedText2D != null)
        {
            this.selectedText2D.SetSelectedState(TextSelectedState.None);
            this.selectedText2D = null;
        }
    }

    private void ClearSelectedText3D()
    {
        if (this.selectedText3D != null)
        {
            this.selectedText3D.SetSelectedState(TextSelectedState.None);
            this.selectedText3D = null;
        }
    }

    /// <summary>
    /// Only resets the flags to primary. The text strings are reloaded by the caller when needed.
    /// </summary>
    private void ResetLanguageMode()
    {
        kText2D[] array = this.text2Ds;
        for (int i = 0; i < array.Length; i++)
        {
            kText2D kText2D = array[i];
            kText2D.SetLanguageMode(TextLanguageMode.Primary);
        }
        kText3D[] array2 = this.text3Ds;
        for (int j = 0; j < array2.Length; j++)
        {
            kText3D kText3D = array2[j];
            kText3D.SetLanguageMode(TextLanguageMode.Primary);
        }
    }

    /// <summary>
    /// Resource textures are loaded before the texts refresh, so each text reads the new set.
    /// </summary>
    private void UpdateTextures()
    {
        this.text2DResources.Load2DTextures();
        this.text3DResources.Load3DTextures();
        kText2D[] array = this.text2Ds;
        for (int i = 0; i < array.Length; i++)
        {
            kText2D kText2D = array[i];
            kText2D.UpdateTextures();
        }
        kText3D[] array2 = this.text3Ds;
        for (int j = 0; j < array2.Length; j++)
        {
            kText3D kText3D = array2[j];
            kText3D.UpdateTextures();
        }
    }

    private void UpdateFonts()
    {
        kText2D[] array = this.text2Ds;
        for (int i = 0; i < array.Length; i++)
        {
            kText2D kText2D = array[i];
            kText2D.UpdateFont();
        }
        kText3D[] array2 = this.text3Ds;
        for (int j = 0; j < array2.Length; j++)
        {
            kText3D kText3D = array2[j];
            kText3D.UpdateFont();
        }
    }

    /// <summary>
    /// Scales 10 px per 610 px of screen height, with a 10 px minimum. A height of 1220 gives 20; a
    /// height of 480 gives about 7.9, clamped to 10.
    /// </summary>
    private void SetClickDistance()
    {
        this.clickDistance = 10f * (UnityScript.Lang.UnityBuiltins.parseFloat(Screen.height) / 610f);
        if (this.clickDistance < 10f)
        {
            this.clickDistance = 10f;
        }
    }

    /// <summary>
    /// Coroutine: a running text game is stopped, modes are reapplied and texts reloaded in the new
    /// language. If the mode is still Game, play resumes after one second.
    /// </summary>
    public IEnumerator OnLanguageChanged(params object[] @params)
    {
        if (this.textMode == TextMode.Game)
        {
            k.textGame.Stop(true);
        }
        this.SetTextModeText2D(this.textMode);
        this.SetTextModeText3D(this.textMode);
        this.UpdateTexts();
        if (this.textMode == TextMode.Game)
        {
            yield return new WaitForSeconds(1f);
            k.textGame.Play();
        }
    }

    /// <summary>
    /// Every text returns to primary language mode. Only Common mode reloads strings, so any
    /// secondary-language text shown through a flag reverts to primary there.
    /// </summary>
    public void OnSecondaryLanguageChanged(params object[] @params)
    {
        this.ResetLanguageMode();
        if (this.textMode == TextMode.Common)
        {
            this.UpdateTexts();
        }
    }

    /// <summary>
    /// Before initialisation only the skin size multipliers run. Afterwards fonts and textures
    /// reload and the current mode is reapplied with resetTextGame false, so a running game is
    /// neither stopped nor restarted.
    /// </summary>
    public void OnSkinChanged(params object[] @params)
    {
        if (this.initialized)
        {
            this.UpdateFonts();
            this.UpdateTextures();
            this.SetTextMode(this.textMode, false);
        }
        this.SkinSizeMultiplyText2D();
        this.SkinSizeMultiplyText3D();
    }

    /// <summary>
    /// params[1] is the new camera and params[0] the previous one; each is coerced through the Boo
    /// runtime when it is not already a kCameraControl. When the camera actually changed, data-file
    /// texts on layers the new camera renders are reloaded from the primary language.
    /// </summary>
    public void OnCameraChanged(params object[] @params)
    {
        object firstParam = @params[1];
        if (!(firstParam is kCameraControl))
        {
            firstParam = RuntimeServices.Coerce(firstParam, typeof(kCameraControl));
        }
        kCameraControl cam = (kCameraControl)firstParam;
        object secondParam = @params[0];
        if (!(secondParam is kCameraControl))
        {
            secondParam = RuntimeServices.Coerce(secondParam, typeof(kCameraControl));
        }
        kCameraControl previousCam = (kCameraControl)secondParam;
        TextData textData = null;
        if (cam != previousCam)
        {
            kText2D[] array = k.textManager.text2Ds;
            for (int i = 0; i < array.Length; i++)
            {
                kText2D kText2D = array[i];
                if (cam && kUtils.IsLayerInLayerMask(kText2D.gameObject.layer, cam.GetComponent<Camera>().cullingMask) && kText2D.loadFromDataFile)
                {
                    textData = new TextData();
                    DataType dataType = kText2D.dataType;
                    if (dataType == DataType.Json)
                    {
                        textData = this.GetTextData(kData.language.dbinit, kText2D.jsonDataGroupId, kText2D.jsonDataId, kText2D.jsonDataIndex);
                    }
                    else
                    {
                        if (dataType == DataType.XML)
                        {
                            textData = this.GetTextData(kData.language.dataXML, kText2D.xmlParentIndex, kText2D.xmlChildIndex);
                        }
                    }
                    kText2D.SetText(textData.text);
                    kText2D.SetHint(textData.hint);
                }
            }
            kText3D[] array2 = k.textManager.text3Ds;
            for (int j = 0; j < array2.Length; j++)
            {
                kText3D kText3D = array2[j];
                if (cam && kUtils.IsLayerInLayerMask(kText3D.gameObject.layer, cam.GetComponent<Camera>().cullingMask) && kText3D.loadFromDataFile)
                {
                    textData = new TextData();
                    DataType dataType2 = kText3D.dataType;
                    if (dataType2 == DataType.Json)
                    {
                        textData = this.GetTextData(kData.language.dbinit, kText3D.jsonDataGroupId, kText3D.jsonDataId, kText3D.jsonDataIndex);
                    }
                    else
                    {
                        if (dataType2 == DataType.XML)
                        {
                            textData = this.GetTextData(kData.language.dataXML, kText3D.xmlParentIndex, kText3D.xmlChildIndex);
                        }
                    }
                    kText3D.SetText(textData.text);
                    kText3D.SetHint(textData.hint);
                }
            }
        }
        // The exercise control is visible only while texts are on and visible, HasExerciseForTexts
        // holds and the current camera's class is not kCameraAnimated. This check runs even when
        // the camera did not change.
        k.control.SetExerciseVisible(kGlobals.texts && kGlobals.textsVisible && this.HasExerciseForTexts() && !RuntimeServices.EqualityOperator(k.cameraManager.GetCameraClass(k.cameraManager.GetCurrentCamera()), typeof(kCameraAnimated)), ExerciseLockType.Text);
    }

    /// <summary>
    /// Screen height affects clickDistance, so it is recalculated on resize.
    /// </summary>
    public void OnScreenResize(params object[] @params)
    {
        this.SetClickDistance();
    }

    /// <summary>
    /// An orientation change alters the screen height, so clickDistance is recalculated.
    /// </summary>
    public void OnScreenOrientationChanged(params object[] @params)
    {
        this.SetClickDistance();
    }

    public void Main()
    {
    }
}
