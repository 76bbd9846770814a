/*
 * Shows a screen-space label for a scene object, with separate helper objects for the text, its
 * background, a language flag, a hint icon, a link icon and a selection frame borrowed while
 * selected. Start records the inspector values as originals, builds the helpers, gives them
 * textures, borders and colors, and then turns everything off at once. Each LateUpdate picks the
 * camera to follow, then calls DoPositionAndFadeDistance to place every helper in viewport space
 * and work out alpha from distance, screen edges and fading. It then applies any changed inspector
 * values, refreshes which helpers are enabled and steps the fade-in or fade-out. Callers show or
 * hide the label through SetActive, SetMode, SetSelectedState and SetVisible.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Text Elements/Text2D/Text2D")]
public class kText2D : kAsset {
	public TextAlignment alignment = TextAlignment.Center;
	
	public bool background = true;
	
	public Texture2D backgroundTexture;
	
	public Texture2D backgroundSelectedNormal;
	
	public Texture2D backgroundSelectedWrong;
	
	/// <summary>
	/// Its alpha is rewritten each LateUpdate as textColor.a scaled by the ratio of the original
	/// alphas. For example, originals of 0.5 and 1 with a current text alpha of 0.4 give a
	/// background alpha of 0.2.
	/// </summary>
	public Color backgroundColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	
	/// <summary>
	/// Used only when backgroundTexture is assigned; otherwise the border comes from the
	/// skin-scaled constants.
	/// </summary>
	public RectSideOffset backgroundBorder = new RectSideOffset(0, 0, 0, 0);
	
	/// <summary>
	/// Border of the selection frame, used only when backgroundTexture is assigned.
	/// </summary>
	public RectSideOffset backgroundSelectedBorder = new RectSideOffset(20, 20, 20, 20);
	
	public DataType dataType = DataType.XML;
	
	public TextModeExclusion excludedFrom = TextModeExclusion.None;
	
	/// <summary>
	/// Camera-distance band outside which the label is invisible; a zero inner or outer value
	/// switches that side off.
	/// </summary>
	public FadeDistanceStruct fadeDistance = new FadeDistanceStruct();
	
	/// <summary>
	/// Steepness of the fade toward the visibility radius. The fade-in/out animation uses the text
	/// manager's fadeSpeed instead.
	/// </summary>
	public float fadeSpeed = 4;
	
	public int fontSize = 20;
	
	public FontStyle fontStyle = FontStyle.Normal;
	
	/// <summary>
	/// When true, the label is placed by screen alignment and fixedOffset instead of by projecting
	/// the transform, and the distance-based alpha rules are skipped.
	/// </summary>
	public bool @fixed = new bool();
	
	/// <summary>
	/// PhysicalScreen measures in raw Screen pixels; any other value goes through the kScreen.rect
	/// helpers.
	/// </summary>
	public FixedAlignTo fixedAlignTo = FixedAlignTo.VirtualScreen;
	
	public HorizontalAlign fixedHorzAlign = HorizontalAlign.Left;
	
	public VerticalAlign fixedVertAlign = VerticalAlign.Top;
	
	public Vector2 fixedOffset = Vector2.zero;
	
	/// <summary>
	/// Fades the label as its projected position comes within the edge threshold of any screen
	/// side.
	/// </summary>
	public bool hideOnEdges = new bool();
	
	public kHint customHint = new kHint();
	
	public string hint = string.Empty;
	
	public float hintMaxWidth = 350;
	
	public bool hintShowWhenAnimated = true;
	
	public float hintUptime = new float();
	
	public bool ignoreRightToLeft = new bool();
	
	public string jsonDataGroupId = string.Empty;
	
	public string jsonDataId = string.Empty;
	
	public int jsonDataIndex = new int();
	
	public float lineSpacing = 0.95F;
	
	public bool loadFromDataFile = true;
	
	/// <summary>
	/// Lines whose alpha follows this label's text alpha; their average position is the target that
	/// a stuck label slides toward.
	/// </summary>
	public kLine[] lines = new kLine[0];
	
	/// <summary>
	/// Extra space around the text inside a custom background texture; SkinSizeMultiply rescales it
	/// from originalPadding.
	/// </summary>
	public RectSideOffset padding = new RectSideOffset(8, 8, 8, 9);
		
	/// <summary>
	/// Keeps a non-fixed label inside the screen margins while it has a first line to point at.
	/// </summary>
	public bool stuck = new bool();
	
	public float stuckFadeout = 0.1F;
	
	/// <summary>
	/// Left and right are multiplied by skinSize, while top and bottom are used as they are.
	/// </summary>
	public RectSideOffset stuckMargins = new RectSideOffset(20, 20, 10, 10);
	
	public string text = string.Empty;
	
	public Color textColor = new Color(1, 1, 1, 1);
	
	public bool translatable = true;
	
	/// <summary>
	/// When set, the visibility point becomes this object's offset from the label and
	/// visibilityPoint is ignored.
	/// </summary>
	public Transform visibilityObject;
	
	public Vector3 visibilityPoint = new Vector3();
	
	/// <summary>
	/// Added to the visibility radius, so positive values let the label stay visible farther from
	/// the camera.
	/// </summary>
	public float visibilityOffset;
	
	public bool visible = true;
	
	public int xmlParentIndex;
	
	public int xmlChildIndex;
	
	public bool ignoreGlobalSettings = new bool();
		
	/// <summary>
	/// Camera chosen each LateUpdate; during a transition it can be the camera that alone renders
	/// this layer.
	/// </summary>
	private kCameraControl currentCamera;
	
	private GUIText guiTextComponent;
	
	private GUITexture guiBackgroundComponent;
	
	/// <summary>
	/// Borrowed from the text manager only while a selection state is set; null otherwise.
	/// </summary>
	private GUITexture guiSelectionComponent;
	
	private GUITexture guiFlagComponent;
	
	private GUITexture guiHintComponent;
	
	private GUITexture guiLinkComponent;
	
	/// <summary>
	/// True when the final text alpha is at or below 0.001; it disables every helper in
	/// UpdateGUIEnabledState.
	/// </summary>
	private bool isFaded;
	
	private TextLanguageMode languageMode = TextLanguageMode.Primary;
	
	/// <summary>
	/// Shadow copies of inspector fields; each setter updates both, so LateUpdate only calls a
	/// setter when a field changed behind its back.
	/// </summary>
	private TextAlignment lastAlignment = TextAlignment.Center;
	
	private int lastFontSize;
	
	private FontStyle lastFontStyle = FontStyle.Normal;
	
	private float lastLineSpacing;
	
	private bool lastVisible;
	
	private TextHiddenState hidden = TextHiddenState.Visible;
	
	private TextSelectedState selected = TextSelectedState.None;
	
	private TextMode mode = TextMode.Common;
	
	/// <summary>
	/// Values captured in Start that scaling and color ratios work from, so repeated rescaling
	/// never compounds.
	/// </summary>
	private int originalFontSize;
	
	private float originalOffsetX;
	
	private float originalOffsetY;
	
	private float originalHintMaxWidth;
	
	private RectSideOffset originalPadding = new RectSideOffset(0, 0, 0, 0);
	
	/// <summary>
	/// Text as passed to SetText before right-to-left conversion; text holds the converted string.
	/// </summary>
	private string rawText = string.Empty;
	
	private Color originalBackgroundColor;
	
	private Color originalTextColor;
	
	private bool originalVisible = new bool();
	
	private bool originalBackground = new bool();
	
	/// <summary>
	/// World point of the clamped screen position, valid while isStuck is true.
	/// </summary>
	private Vector3 stuckPosition = Vector3.zero;
	
	private bool isStuck = new bool();
	
	private float alphaMultiplierByOverlap = 1;
	
	private int overlapOrderPosition;
	
	private float overlapFadeStart = 0.75F;
	
	/// <summary>
	/// Fade animation state: progress runs from 0 to 1 and alphaFadeFactor lerps between
	/// fadeAlphaFrom and fadeAlphaTo.
	/// </summary>
	private Text2DFadeState fadeState = Text2DFadeState.None;
	
	private float fadeProgress;
	
	private float fadeAlphaFrom;
	
	private float fadeAlphaTo;
	
	/// <summary>
	/// Final multiplier on all alphas; it stays at 1 whenever no fade is running.
	/// </summary>
	private float alphaFadeFactor = 1;
	
	private string translationId = string.Empty;
	
	/// <summary>
	/// Refreshed only by CheckLinks, which reads translationId.
	/// </summary>
	private bool hasLink;
	
	private kText2D[] order = new kText2D[0];
	
	private HorizontalAlign overriddenFixedHorzAlign = new HorizontalAlign();
	
	private VerticalAlign overriddenFixedVertAlign = new VerticalAlign();
	
	/// <summary>
	/// Once set, there is no code here that clears it; it changes PhysicalScreen placement to left
	/// offset on x and bottom offset on y.
	/// </summary>
	private bool overrideFixedPositioning;
	
	public override void Start () {
		// Originals must be captured before any skin scaling or color change, because later
		// scaling works from them.
		originalFontSize = fontSize;
		originalBackgroundColor = backgroundColor;
		originalTextColor = textColor;
		originalVisible = visible;
		originalBackground = background;
		originalOffsetX = fixedOffset.x;
		originalOffsetY = fixedOffset.y;
		originalPadding = padding;
		originalHintMaxWidth = hintMaxWidth;
		// Matching last* to the current values stops the first LateUpdate from reapplying what
		// Start is about to set.
		lastAlignment = alignment;
		lastFontSize = fontSize;
		lastFontStyle = fontStyle;
		lastLineSpacing = lineSpacing;
		lastVisible = visible;
		// The helpers must exist before the setters below, because every setter silently skips a
		// missing component.
		CreateGUIText();
		CreateGUIBackground();
		CreateGUIFlag();
		CreateGUIHint();
		CreateGUILink();
		if (backgroundTexture) {
			SetBackgroundTexture(backgroundTexture);
			SetBorder(guiBackgroundComponent, backgroundBorder);
		} else {
			// Without a custom texture, a colored or grey skin background is chosen from the
			// background color, and its border comes from skin-scaled constants.
			if (kService.textManager.IsBackgroundColored(backgroundColor)) {
				SetBackgroundTexture(kService.textManager.text2DResources.backgroundColored);
			} else {
				SetBackgroundTexture(kService.textManager.text2DResources.backgroundGrey);
			}
			SetBorder(guiBackgroundComponent, new RectSideOffset((int) (kConstants.TEXT2D_BG_BORDER_LEFT * kGlobals.skinSize), (int) (kConstants.TEXT2D_BG_BORDER_RIGHT * kGlobals.skinSize), (int) (kConstants.TEXT2D_BG_BORDER_TOP * kGlobals.skinSize), (int) (kConstants.TEXT2D_BG_BORDER_BOTTOM * kGlobals.skinSize)));
		}
		SetTextColor(textColor);
		// Hint and link share a light grey, and their setters scale it down further: the hint ends
		// near 0.46 per channel with alpha 0.5.
		SetHintColor(new Color(0.92156864F, 0.92156864F, 0.92156864F, 1));
		SetLinkColor(new Color(0.92156864F, 0.92156864F, 0.92156864F, 1));
		SetBackgroundColor(backgroundColor);
		SetAlignment(alignment);
		SetLineSpacing(lineSpacing);
		SetVisible(visible);
		// Hides everything at once with no fade; SetActive(false) also runs SetMode, which resets
		// selection and the language flag.
		SetActive(false, true);
	}
	
	public override void LateUpdate () {
		currentCamera = kService.cameraManager.GetCurrentCamera();
		// During a camera fade, if exactly one of the two transition cameras renders this layer,
		// the label follows that camera so it stays put during the cross-fade.
		if (k.cameraManager.IsFading()) {
			TransitionStruct transition = k.cameraManager.GetCurrentTransition();
			if (transition != null) {
				bool containsSource = k.cameraManager.IsLayerOnLayerMask(gameObject.layer, transition.fromCamera.GetComponent<Camera>().cullingMask);
				bool containsDestination = k.cameraManager.IsLayerOnLayerMask(gameObject.layer, transition.toCamera.GetComponent<Camera>().cullingMask);
				if (containsSource != containsDestination) {
					if (containsSource) {
						currentCamera = transition.fromCamera;
					} else if (containsDestination) {
						currentCamera = transition.toCamera;
					}
				}
			}
		}
		// Positioning reads the text rect as it is laid out now, so a font or alignment change
		// applied below affects the next frame's placement.
		DoPositionAndFadeDistance();
		if (lastAlignment != alignment) {
			SetAlignment(alignment);
		}
		if (lastFontSize != fontSize) {
			SetFontSize(fontSize);
		}
		if (lastFontStyle != fontStyle) {
			SetFontStyle(fontStyle);
		}
		if (lastLineSpacing != lineSpacing) {
			SetLineSpacing(lineSpacing);
		}
		if (lastVisible != visible) {
			SetVisible(visible);
		}
		// Keeps the background-to-text alpha ratio from Start; any change to textColor.a carries
		// over in proportion.
		backgroundColor.a = textColor.a * ((originalBackgroundColor.a * 1) / (originalTextColor.a * 1));
		UpdateGUIEnabledState();
		UpdateFade();
	}
	
	/// <summary>
	/// Takes a pooled GUITexture from the text manager and fits it to this label; if the manager
	/// returns none, nothing changes.
	/// </summary>
	public virtual void AttachSelectionComponent (Texture2D texture) {
		guiSelectionComponent = kService.textManager.GetGUISelectionComponent();
		if (guiSelectionComponent) {
			guiSelectionComponent.gameObject.layer = gameObject.layer;
			guiSelectionComponent.texture = texture;
			SetPixelInset(guiSelectionComponent, texture);
			if (backgroundTexture) {
				SetBorder(guiSelectionComponent, new RectSideOffset(backgroundSelectedBorder.left, backgroundSelectedBorder.right, backgroundSelectedBorder.top, backgroundSelectedBorder.bottom));
			} else {
				SetBorder(guiSelectionComponent, new RectSideOffset((int) (kConstants.TEXT2D_BG_BORDER_LEFT * kGlobals.skinSize), (int) (kConstants.TEXT2D_BG_BORDER_RIGHT * kGlobals.skinSize), (int) (kConstants.TEXT2D_BG_BORDER_TOP * kGlobals.skinSize), (int) (kConstants.TEXT2D_BG_BORDER_BOTTOM * kGlobals.skinSize)));
			}
			// Running LateUpdate right away places the frame before it becomes active, so it never
			// appears at its old position.
			LateUpdate();
			guiSelectionComponent.gameObject.SetActive(gameObject.activeInHierarchy);
			UpdateGUIEnabledState();
		}
	}
	
	public virtual void DetachSelectionComponent () {
		if (guiSelectionComponent) {
			// Parks the frame at viewport (-1,-1) with zero alpha, no texture and disabled before
			// dropping the reference, so whoever reuses it starts hidden.
			guiSelectionComponent.transform.position = new Vector3(-1, -1, 0);
			guiSelectionComponent.color = guiSelectionComponent.color = new Color(guiSelectionComponent.color.r, guiSelectionComponent.color.g, guiSelectionComponent.color.b, 0);
			guiSelectionComponent.texture = null;
			guiSelectionComponent.enabled = false;
			guiSelectionComponent.gameObject.SetActive(false);
			guiSelectionComponent = null;
		}
	}
	
	public virtual void SetText (string _text) {
		// An empty string turns the background off; a non-empty one restores the background flag
		// captured in Start.
		rawText = _text;
		if (kUtils.StringEmpty(_text)) {
			background = false;
		} else {
			background = originalBackground;
		}
		// Converted only for a right-to-left language and when ignoreRightToLeft is false; rawText
		// keeps the unconverted value.
		if (k.data.IsRightToLeft(languageMode) && !ignoreRightToLeft) {
			_text = kConverter.TextToRTL(_text, gameObject);
		}
		if (guiTextComponent) {
			guiTextComponent.text = _text;
		}
		text = _text;
	}
	
	public virtual string GetText () {
		return text;
	}
	
	/// <summary>
	/// When the text is not data-driven, it falls back to the displayed text, which may already be
	/// right-to-left converted.
	/// </summary>
	public virtual string GetRawText () {
		if (loadFromDataFile) {
			return rawText;
		} else {
			return text;
		}
	}
	
	public virtual void SetHint (string _hint) {
		hint = _hint;
	}
	
	public virtual string GetHint () {
		return hint;
	}
	
	public virtual bool HasText () {
		return !kUtils.StringEmpty(text);
	}
	
	public virtual bool HasHint () {
		return !kUtils.StringEmpty(hint);
	}
	
	/// <summary>
	/// Resets the flag to the primary language and removes any selection. The text is hidden unless
	/// the mode is Common or ExtraVisible. The background may still show in other modes through
	/// IsBackgroundVisible.
	/// </summary>
	public virtual void SetMode (TextMode _mode) {
		SetLanguageMode(TextLanguageMode.Primary);
		SetSelectedState(TextSelectedState.None);
		if ((_mode == TextMode.Common) || (_mode == TextMode.ExtraVisible)) {
			SetHiddenState(TextHiddenState.Visible);
		} else {
			SetHiddenState(TextHiddenState.Hidden);
		}
		mode = _mode;
	}
	
	public virtual TextMode GetMode () {
		return mode;
	}
	
	/// <summary>
	/// Swaps the flag texture; the stored mode also decides right-to-left handling in SetText and
	/// in positioning.
	/// </summary>
	public virtual void SetLanguageMode (TextLanguageMode _languageMode) {
		switch (_languageMode) {
		case TextLanguageMode.Primary:
			SetFlagTexture(kData.language.flags.small);
			break;
		case TextLanguageMode.Secondary:
			SetFlagTexture(kData.secondaryLanguage.flags.small);
			break;
		}
		languageMode = _languageMode;
	}
	
	public virtual TextLanguageMode GetLanguageMode () {
		return languageMode;
	}
	
	/// <summary>
	/// Normal and Wrong attach a frame textured from the text manager's resources, not from the
	/// inspector fields of the same name. UpdateTextures calls this again to refresh the texture.
	/// </summary>
	public virtual void SetSelectedState (TextSelectedState state) {
		switch (state) {
		case TextSelectedState.None:
			DetachSelectionComponent();
			selected = state;
			break;
		case TextSelectedState.Normal:
			AttachSelectionComponent(kService.textManager.text2DResources.backgroundSelectedNormal);
			selected = state;
			break;
		case TextSelectedState.Wrong:
			AttachSelectionComponent(kService.textManager.text2DResources.backgroundSelectedWrong);
			selected = state;
			break;
		}
		selected = state;
	}
	
	public virtual TextSelectedState GetSelectedState () {
		return selected;
	}
	
	/// <summary>
	/// Affects only the text component; DoPositionAndFadeDistance also gives a hidden label a fixed
	/// constant-size inset.
	/// </summary>
	public virtual void SetHiddenState (TextHiddenState state) {
		switch (state) {
		case TextHiddenState.Visible:
			if (guiTextComponent) {
				guiTextComponent.enabled = visible;
			}
			hidden = state;
			break;
		case TextHiddenState.Hidden:
			if (guiTextComponent) {
				guiTextComponent.enabled = false;
			}
			hidden = state;
			break;
		}
	}
	
	public virtual TextHiddenState GetHiddenState () {
		return hidden;
	}
	
	public override void SetActive (bool _active) {
		SetActive(_active, false);
	}
	
	/// <summary>
	/// Activation runs LateUpdate first, so the helpers are placed before they appear.
	/// </summary>
	public virtual void SetActive (bool _active, bool setImmediately) {
		if (_active) {
			LateUpdate();
		}
		// The immediate path cancels any fade and restores the helpers' own layer. The other path
		// starts a fade that UpdateFade finishes, turning the objects off at the end of a
		// fade-out.
		if (setImmediately) {
			SetComponentsLayer(gameObject.layer);
			fadeProgress = 0;
			alphaFadeFactor = 1;
			fadeState = Text2DFadeState.None;
			if (_active) {
				SetActiveComponents(true);
			} else {
				SetActiveComponents(false);
			}
		} else if (_active) {
			FadeIn();
		} else {
			FadeOut();
		}
		// Deactivating reapplies the current mode, which clears selection and resets the language
		// flag for the next activation.
		if (!_active) {
			SetMode(mode);
		}
		UpdateGUIEnabledState();
	}
	
	public virtual void SetVisible (bool _visible, bool withLines) {
		visible = _visible;
		// Updating lastVisible stops LateUpdate from calling the setter again; withLines also
		// passes the flag to every non-null line.
		lastVisible = _visible;
		if (withLines) {
			for (int i = 0; i < lines.Length; i++) {
				if (lines[i]) {
					lines[i].SetVisible(_visible);
				}
			}
		}
		UpdateGUIEnabledState();
	}
	
	public override void SetVisible (bool _visible) {
		SetVisible(_visible, false);
	}
	
	public virtual GUIText GetGUITextComponent () {
		return guiTextComponent;
	}
	
	public virtual GUITexture GetGUIBackgroundComponent () {
		return guiBackgroundComponent;
	}
	
	public virtual GUITexture GetGUISelectionComponent () {
		return guiSelectionComponent;
	}
	
	public virtual GUITexture GetGUIFlagComponent () {
		return guiFlagComponent;
	}
	
	public virtual GUITexture GetGUIHintComponent () {
		return guiHintComponent;
	}
	
	public virtual GUITexture GetGUILinkComponent () {
		return guiLinkComponent;
	}
	
	public virtual void SetFontSize (int _fontSize) {
		if (guiTextComponent) {
			guiTextComponent.fontSize = _fontSize;
		}
		fontSize = _fontSize;
		lastFontSize = _fontSize;
	}
	
	public virtual void SetFontStyle (FontStyle _fontStyle) {
		if (guiTextComponent) {
			guiTextComponent.fontStyle = _fontStyle;
		}
		fontStyle = _fontStyle;
		lastFontStyle = _fontStyle;
	}
	
	/// <summary>
	/// Percentage of the original size times skin size; for example, 20 at 150 percent with skin 1
	/// gives round(30) = 30.
	/// </summary>
	public virtual void SetRelativeFontSize (int relativeFontSize) {
		SetFontSize((int) Mathf.Round(originalFontSize * 0.01F * relativeFontSize * kGlobals.skinSize));
	}
	
	public virtual int GetOriginalFontSize () {
		return originalFontSize;
	}
	
	public virtual Color GetOriginalBackgroundColor () {
		return originalBackgroundColor;
	}
	
	public virtual Color GetOriginalTextColor () {
		return originalTextColor;
	}
	
	public override bool GetStoredVisible () {
		return originalVisible;
	}
	
	public override void StoreVisible () {
		originalVisible = visible;
	}
	
	public virtual bool GetOriginalBackground () {
		return originalBackground;
	}
	
	/// <summary>
	/// Prefers the background rect because it encloses the padded text; returns an empty rect when
	/// neither component exists.
	/// </summary>
	public virtual Rect GetScreenRect () {
		if (IsBackgroundVisible() && guiBackgroundComponent) {
			return guiBackgroundComponent.GetScreenRect();
		} else if (guiTextComponent) {
			return guiTextComponent.GetScreenRect();
		}
		return new Rect(0, 0, 0, 0);
	}
	
	/// <summary>
	/// Skin refresh: the skin background is replaced only when no custom texture is set and the
	/// resource exists, and each icon is re-centered to its new texture size.
	/// </summary>
	public virtual void UpdateTextures () {
		if (!backgroundTexture) {
			Texture2D newBgTexture = null;
			if (k.textManager.IsBackgroundColored(backgroundColor)) {
				newBgTexture = k.textManager.text2DResources.backgroundColored;
			} else {
				newBgTexture = k.textManager.text2DResources.backgroundGrey;
			}
			if (newBgTexture) {
				SetBackgroundTexture(newBgTexture);
			}
		}
		SetSelectedState(selected);
		Texture2D newHintTexture = k.textManager.text2DResources.hintTexture;
		if (newHintTexture && guiHintComponent) {
			guiHintComponent.texture = newHintTexture;
			SetPixelInset(guiHintComponent, newHintTexture);
		}
		Texture2D newLinkTexture = k.textManager.text2DResources.GetLinkTexture();
		if (newLinkTexture && guiLinkComponent) {
			guiLinkComponent.texture = newLinkTexture;
			SetPixelInset(guiLinkComponent, newLinkTexture);
		}
	}
	
	public virtual void UpdateFont () {
		SetFont(kSkinManager.skin.fontRegular);
	}
	
	/// <summary>
	/// Requires visible, then shows for the background flag, for any mode other than Common, or for
	/// any selection state.
	/// </summary>
	public virtual bool IsBackgroundVisible () {
		bool returnValue = visible;
		if (returnValue) {
			returnValue = background;
			if (!returnValue) {
				returnValue = mode != TextMode.Common;
			}
			if (!returnValue) {
				returnValue = selected != TextSelectedState.None;
			}
		}
		return returnValue;
	}
	
	/// <summary>
	/// The flag shows only for data-driven translatable text outside Game mode, and only when the
	/// primary and secondary languages differ.
	/// </summary>
	public virtual bool IsTranslatable () {
		bool returnValue = translatable;
		if (returnValue) {
			returnValue = loadFromDataFile;
		}
		if (returnValue) {
			returnValue = kService.data.languageId != kService.data.secondaryLanguageId;
		}
		if (returnValue) {
			returnValue = mode != TextMode.Game;
		}
		return returnValue;
	}
	
	public virtual bool IsStuck () {
		return isStuck;
	}
	
	public virtual Vector3 GetStuckPosition () {
		return stuckPosition;
	}
	
	/// <summary>
	/// Rebuilds sizes from the originals, so calling it again after a skin change does not
	/// compound; for example, 20 at fontSize 100 and skin 1.5 gives 30.
	/// </summary>
	public virtual void SkinSizeMultiply () {
		SetFontSize((int) Mathf.Round(originalFontSize * 0.01F * kGlobals.fontSize * kGlobals.skinSize));
		hintMaxWidth = originalHintMaxWidth * kGlobals.skinSize;
		fixedOffset.x = originalOffsetX * kGlobals.skinSize;
		fixedOffset.y = originalOffsetY * kGlobals.skinSize;
		if (!backgroundTexture) {
			padding.left = (int) (originalPadding.left * kGlobals.skinSize);
			padding.right = (int) (originalPadding.right * kGlobals.skinSize);
			padding.top = (int) (originalPadding.top * kGlobals.skinSize);
			padding.bottom = (int) (originalPadding.bottom * kGlobals.skinSize);
			SetBorder(guiBackgroundComponent, new RectSideOffset((int) (kConstants.TEXT2D_BG_BORDER_LEFT * kGlobals.skinSize), (int) (kConstants.TEXT2D_BG_BORDER_RIGHT * kGlobals.skinSize), (int) (kConstants.TEXT2D_BG_BORDER_TOP * kGlobals.skinSize), (int) (kConstants.TEXT2D_BG_BORDER_BOTTOM * kGlobals.skinSize)));
		}
	}
	
	public virtual string GetTranslationId () {
		return translationId;
	}
	
	public virtual void SetTranslationId (string _text) {
		translationId = _text;
	}
	
	/// <summary>
	/// Reads translationId, so call it after SetTranslationId for the link icon to match.
	/// </summary>
	public virtual void CheckLinks () {
		hasLink = k.links.HasLink(translationId);
	}
	
	public virtual void OverrideFixedPositioning (HorizontalAlign _fixedHorzAlign, VerticalAlign _fixedVertAlign) {
		overriddenFixedHorzAlign = _fixedHorzAlign;
		overriddenFixedVertAlign = _fixedVertAlign;
		overrideFixedPositioning = true;
	}
	
	/// <summary>
	/// Needs text, background and a camera; without all three, neither position nor alpha changes
	/// this frame.
	/// </summary>
	private void DoPositionAndFadeDistance () {
		if (guiTextComponent && guiBackgroundComponent && currentCamera) {
			bool rightToLeft = k.data.IsRightToLeft(languageMode);
			Vector3 finalVisibilityPoint = !visibilityObject ? visibilityPoint : visibilityObject.position - transform.position;
			Vector3 viewportPosition = new Vector3();
			// Starts from the laid-out text size and turns it into a rect centered on the anchor
			// by giving it negative half-size origins.
			Rect pixelInset = guiTextComponent.GetScreenRect();
			if (IsBackgroundVisible()) {
				// Example with text 100x20 and padding 8,8,8,9: width 129, height 42, x =
				// -64.5+1-8+8 = -63.5, y = -21-0.5+8-9 = -22.5. Unequal padding shifts the center.
				if (backgroundTexture) {
					pixelInset.width += 13 + padding.left + padding.right;
					pixelInset.height += 5 + padding.top + padding.bottom;
					pixelInset.x = (0 - pixelInset.width * 0.5F + 1) - padding.left + padding.right;
					pixelInset.y = (0 - pixelInset.height * 0.5F - 0.5F) + padding.top - padding.bottom;
				} else {
					pixelInset.width += 30 * kGlobals.skinSize;
					pixelInset.height += 23 * kGlobals.skinSize;
					pixelInset.x = 0 - pixelInset.width * 0.5F + 1;
					pixelInset.y = 0 - pixelInset.height * 0.5F - 1;
				}
			} else {
				pixelInset.x = 0 - pixelInset.width * 0.5F;
				pixelInset.y = 0 - pixelInset.height * 0.5F;
			}
			// A hidden label keeps a constant-size box no matter what text it holds.
			if (hidden != TextHiddenState.Visible) {
				pixelInset.width = kConstants.TEXTGAME_HIDDEN_TEXT_WIDTH * kGlobals.skinSize;
				pixelInset.height = kConstants.TEXTGAME_HIDDEN_TEXT_HEIGHT * kGlobals.skinSize;
				pixelInset.x = 0 - pixelInset.width * 0.5F +  1;
				pixelInset.y = 0 - pixelInset.height * 0.5F - 1;
			}
			if (@fixed) {
				// newPosition is the top-left corner, measured from the top-left of the screen
				// with y pointing down; it is converted to a center point further down.
				Vector2 newPosition = Vector2.zero;
				if (fixedAlignTo == FixedAlignTo.PhysicalScreen) {
					HorizontalAlign _fixedHorzAlign = !overrideFixedPositioning ? fixedHorzAlign : overriddenFixedHorzAlign;
					VerticalAlign _fixedVertAlign = !overrideFixedPositioning ? fixedVertAlign : overriddenFixedVertAlign;
					// The override forces the left-offset rule. With None, the side follows the
					// current reading direction.
					if (overrideFixedPositioning || _fixedHorzAlign == HorizontalAlign.Left || (_fixedHorzAlign == HorizontalAlign.None && !k.data.IsRightToLeft())) {
						newPosition.x = fixedOffset.x;
					} else if (_fixedHorzAlign == HorizontalAlign.Center) {
						newPosition.x = (Screen.width * 0.5F) - (pixelInset.width * 0.5F);
					} else if (_fixedHorzAlign == HorizontalAlign.Right || (_fixedHorzAlign == HorizontalAlign.None && k.data.IsRightToLeft())) {
						newPosition.x = Screen.width - (pixelInset.width + fixedOffset.x);
					}
					if (overrideFixedPositioning) {
						newPosition.y = Screen.height - (pixelInset.height + fixedOffset.y);
					} else if ((_fixedVertAlign == VerticalAlign.Top) || (_fixedVertAlign == VerticalAlign.None)) {
						newPosition.y = fixedOffset.y;
					} else if (_fixedVertAlign == VerticalAlign.Center) {
						newPosition.y = (Screen.height * 0.5F) - (pixelInset.height * 0.5F);
					} else if (_fixedVertAlign == VerticalAlign.Bottom) {
						newPosition.y = Screen.height - (pixelInset.height + fixedOffset.y);
					}
				} else {
					if ((fixedHorzAlign == HorizontalAlign.Left) || (fixedHorzAlign == HorizontalAlign.None && !k.data.IsRightToLeft())) {
						newPosition.x = kScreen.rect.Left((int) fixedOffset.x);
					} else if (fixedHorzAlign == HorizontalAlign.Center) {
						newPosition.x = kScreen.rect.HorzCenter((int) pixelInset.width);
					} else if (fixedHorzAlign == HorizontalAlign.Right || (fixedHorzAlign == HorizontalAlign.None && k.data.IsRightToLeft())) {
						newPosition.x = kScreen.rect.Right((int) (pixelInset.width + fixedOffset.x));
					}
					if ((fixedVertAlign == VerticalAlign.Top) || (fixedVertAlign == VerticalAlign.None)) {
						newPosition.y = kScreen.rect.Top((int) fixedOffset.y);
					} else if (fixedVertAlign == VerticalAlign.Center) {
						newPosition.y = kScreen.rect.VertCenter((int) (pixelInset.height * 0.5F));
					} else if (fixedVertAlign == VerticalAlign.Bottom) {
						newPosition.y = kScreen.rect.Bottom((int) (pixelInset.height + fixedOffset.y));
					}
				}
				// Shifts the label away from the flag or hint icon on the side it is aligned to,
				// so the icon stays on screen; the flag takes precedence.
				float xOffset = 0;
				float yOffset = 0;
				if (rightToLeft) {
					if (IsTranslatable() && (fixedHorzAlign == HorizontalAlign.Right || fixedHorzAlign == HorizontalAlign.None)) {
						xOffset = guiFlagComponent.pixelInset.width + 15;
					} else if (HasHint() && fixedHorzAlign == HorizontalAlign.Left) {
						xOffset = -(guiHintComponent.pixelInset.width + 15);
					}
					// Subtracting the negative inset origin moves from corner to center, and
					// Screen.height flips y. For example, a left offset of (10,10) with a 100x40
					// inset on a 600-pixel screen gives (60, 570).
					viewportPosition = currentCamera.GetComponent<Camera>().ScreenToViewportPoint(new Vector3(newPosition.x - pixelInset.x - xOffset, Screen.height - (newPosition.y - pixelInset.y + yOffset), 0));
				} else {
					if (IsTranslatable() && (fixedHorzAlign == HorizontalAlign.Left || fixedHorzAlign == HorizontalAlign.None)) {
						xOffset = guiFlagComponent.pixelInset.width + 15;
					} else if (HasHint() && fixedHorzAlign == HorizontalAlign.Right) {
						xOffset = -(guiHintComponent.pixelInset.width + 15);
					}
					viewportPosition = currentCamera.GetComponent<Camera>().ScreenToViewportPoint(new Vector3(newPosition.x - pixelInset.x + xOffset, Screen.height - (newPosition.y - pixelInset.y + yOffset), 0));
				}
			} else {
				viewportPosition = currentCamera.GetComponent<Camera>().WorldToViewportPoint(transform.position);
			}
			Vector3 screenPosition = currentCamera.GetComponent<Camera>().ViewportToScreenPoint(viewportPosition);
			// Clamps a non-fixed label to the margins. Any clamp slides the other coordinate
			// toward the lines' projected average in proportion to how far it was pulled.
			if (stuck && lines.Length > 0 && lines[0] && (!@fixed)) {
				Vector2 factor = new Vector2(0, 0);
				Vector3 oldScreenPosition = screenPosition;
				Vector3 targetPosition = currentCamera.GetComponent<Camera>().WorldToScreenPoint(kUtils.AveragePosition(lines));
				Vector3 originalPosition = kUtils.AveragePosition(lines);
				float left = kScreen.rect.left + stuckMargins.left * kGlobals.skinSize + pixelInset.width / 2;
				float right = kScreen.rect.right - stuckMargins.right * kGlobals.skinSize - pixelInset.width / 2;
				isStuck = false;
				if (screenPosition.x < left) {
					screenPosition.x = left;
					// Fraction of the way from the original point to the target that the clamp
					// covers. For example, x = -100, left = 70 and target x = 400 give 170/500 =
					// 0.34.
					factor.x = (-oldScreenPosition.x + left) / (-oldScreenPosition.x + targetPosition.x);
					screenPosition.y = Mathf.Lerp(screenPosition.y, targetPosition.y, factor.x);
					oldScreenPosition = screenPosition;
					isStuck = true;
				} else if (screenPosition.x > right) {
					screenPosition.x = right;
					factor.x = (oldScreenPosition.x - right) / (oldScreenPosition.x - targetPosition.x);
					screenPosition.y = Mathf.Lerp(screenPosition.y, targetPosition.y, factor.x);
					oldScreenPosition = screenPosition;
					isStuck = true;
				}
				// ReverseY maps the top-down rect edges into bottom-up screen y, so y above up is
				// off the top of the screen.
				float up = kUtils.ReverseY(kScreen.rect.top + stuckMargins.top + pixelInset.height / 2);
				float down = kUtils.ReverseY(kScreen.rect.bottom - stuckMargins.bottom - pixelInset.height / 2);
				if (screenPosition.y > up) {
					screenPosition.y = up;
					factor.y = (-oldScreenPosition.y + up) / (-oldScreenPosition.y + targetPosition.y);
					screenPosition.x = Mathf.Lerp(screenPosition.x, targetPosition.x, factor.y);
					isStuck = true;
				} else if (screenPosition.y < down) {
					screenPosition.y = down;
					factor.y = (oldScreenPosition.y - down) / (oldScreenPosition.y - targetPosition.y);
					screenPosition.x = Mathf.Lerp(screenPosition.x, targetPosition.x, factor.y);
					isStuck = true;
				}
				// Replacing viewportPosition makes every helper follow the clamped point; the
				// world point is kept for GetStuckPosition.
				if (isStuck) {
					viewportPosition = currentCamera.GetComponent<Camera>().ScreenToViewportPoint(screenPosition);
					stuckPosition = currentCamera.GetComponent<Camera>().ViewportToWorldPoint(viewportPosition);
				}
			}
			// GUIText and GUITexture are placed in viewport coordinates; background and selection
			// share the same pixel inset.
			guiTextComponent.transform.position = viewportPosition;
			guiBackgroundComponent.transform.position = viewportPosition;
			guiBackgroundComponent.pixelInset = pixelInset;
			if (guiSelectionComponent) {
				guiSelectionComponent.transform.position = viewportPosition;
				guiSelectionComponent.pixelInset = pixelInset;
			}
			guiHintComponent.transform.position = viewportPosition;
			// The flag sits on the leading side, past the half-width and the link icon if any; the
			// link is on the leading side and the hint on the trailing side. Right-to-left mirrors
			// this, and all three sit 2 skin pixels below center.
			if (rightToLeft) {
				guiFlagComponent.transform.position = currentCamera.GetComponent<Camera>().ScreenToViewportPoint(new Vector2(screenPosition.x + (pixelInset.width * 0.5F + ((!hasLink) ? 0 : guiLinkComponent.pixelInset.width * 1.2F) + guiFlagComponent.pixelInset.width * 0.5F), screenPosition.y - (2 * kGlobals.skinSize)));
				guiHintComponent.transform.position = currentCamera.GetComponent<Camera>().ScreenToViewportPoint(new Vector2(screenPosition.x - ((hidden == TextHiddenState.Visible ? pixelInset.width : kConstants.TEXTGAME_HIDDEN_TEXT_WIDTH * kGlobals.skinSize) * 0.5F + (guiHintComponent.pixelInset.width * 0.5F + 4 * kGlobals.skinSize)), screenPosition.y - (2 * kGlobals.skinSize)));
				guiLinkComponent.transform.position = currentCamera.GetComponent<Camera>().ScreenToViewportPoint(new Vector2(screenPosition.x + ((hidden == TextHiddenState.Visible ? pixelInset.width : kConstants.TEXTGAME_HIDDEN_TEXT_WIDTH * kGlobals.skinSize) * 0.5F + guiLinkComponent.pixelInset.width * (!(background || selected != TextSelectedState.None) ? 0.75F : 0.5F)), screenPosition.y - (2 * kGlobals.skinSize)));
			} else {
				guiFlagComponent.transform.position = currentCamera.GetComponent<Camera>().ScreenToViewportPoint(new Vector2(screenPosition.x - (pixelInset.width * 0.5F + ((!hasLink) ? 0 : guiLinkComponent.pixelInset.width * 1.2F) + guiFlagComponent.pixelInset.width * 0.5F), screenPosition.y - (2 * kGlobals.skinSize)));
				guiHintComponent.transform.position = currentCamera.GetComponent<Camera>().ScreenToViewportPoint(new Vector2(screenPosition.x + ((hidden == TextHiddenState.Visible ? pixelInset.width : kConstants.TEXTGAME_HIDDEN_TEXT_WIDTH * kGlobals.skinSize) * 0.5F + (guiHintComponent.pixelInset.width - 4 * kGlobals.skinSize)), screenPosition.y - (2 * kGlobals.skinSize)));
				guiLinkComponent.transform.position = currentCamera.GetComponent<Camera>().ScreenToViewportPoint(new Vector2(screenPosition.x - ((hidden == TextHiddenState.Visible ? pixelInset.width : kConstants.TEXTGAME_HIDDEN_TEXT_WIDTH * kGlobals.skinSize) * 0.5F + guiLinkComponent.pixelInset.width * (!(background || selected != TextSelectedState.None) ? 0.75F : 0.5F)), screenPosition.y - (2 * kGlobals.skinSize)));
			}
			// Fixed labels use a tiny distance so the z stacking below still works without a
			// camera distance.
			float distance = !@fixed ? Vector3.Distance(transform.position, currentCamera.transform.position) : 0.0001F;
			// radius is the camera's distance to the visibility point plus visibilityOffset;
			// temporary is the length of the visibility offset itself.
			float radius = Vector3.Distance(transform.position + finalVisibilityPoint, currentCamera.transform.position);
			float temporary = Vector3.Distance(transform.position, transform.position + finalVisibilityPoint);
			radius += visibilityOffset;
			Vector3 textLocalPosition = guiTextComponent.transform.localPosition;
			// GUI elements with higher z draw on top, so nearer labels cover farther ones.
			// Background sits 0.001 behind the text, selection 0.001 in front, and the icons
			// 0.0001 in front.
			textLocalPosition.z = -distance;
			guiTextComponent.transform.localPosition = textLocalPosition;
			Vector3 backgroundLocalPosition = guiBackgroundComponent.transform.localPosition;
			backgroundLocalPosition.z = -distance - 0.001F;
			guiBackgroundComponent.transform.localPosition = backgroundLocalPosition;
			if (guiSelectionComponent) {
				Vector3 selectionLocalPosition = guiSelectionComponent.transform.localPosition;
				selectionLocalPosition.z = -distance + 0.001F;
				guiSelectionComponent.transform.localPosition = selectionLocalPosition;
			}
			Vector3 flagLocalPosition = guiFlagComponent.transform.localPosition;
			flagLocalPosition.z = -distance + 0.0001F;
			guiFlagComponent.transform.localPosition = flagLocalPosition;
			Vector3 hintLocalPosition = guiHintComponent.transform.localPosition;
			hintLocalPosition.z = -distance + 0.0001F;
			guiHintComponent.transform.localPosition = hintLocalPosition;
			Vector3 linkLocalPosition = guiLinkComponent.transform.localPosition;
			linkLocalPosition.z = -distance + 0.0001F;
			guiLinkComponent.transform.localPosition = linkLocalPosition;
			// Local copies take the computed alphas, so the inspector colors stay the base values
			// for the next frame.
			Color textColor = this.textColor;
			Color backgroundColor = this.backgroundColor;
			float alphaMultiplierByScreen = 1;
			if (@fixed) {
				textColor.a = this.textColor.a;
				backgroundColor.a = this.backgroundColor.a;
			} else {
				// Zero or negative viewport z means the point is behind the camera.
				if (viewportPosition.z <= 0) {
					textColor.a = 0;
					backgroundColor.a = 0;
				} else {
					// Full alpha inside radius minus temporary and zero beyond radius, with a ramp
					// in between. For example, temporary 2, radius 10, distance 9.9, alpha 1 and
					// fadeSpeed 4 give 0.5×0.1×4 = 0.2.
					if (distance <= radius - temporary) {
						textColor.a = this.textColor.a;
						backgroundColor.a = this.backgroundColor.a;
					} else if (distance >= radius) {
						textColor.a = 0;
						backgroundColor.a = 0;
					} else {
						textColor.a = Mathf.Clamp(this.textColor.a / temporary * (radius - distance) * fadeSpeed, 0, this.textColor.a);
						backgroundColor.a = Mathf.Clamp(this.backgroundColor.a / temporary * (radius - distance) * fadeSpeed, 0, this.backgroundColor.a);
					}
					// Outside the band the alpha is zero. It ramps over 20 percent of inner just
					// above inner and over 40 percent of outer just below outer; for example,
					// inner 10 and distance 11 give half alpha.
					if (fadeDistance.inner > 0 || fadeDistance.outer > 0) {
						float fadeIn = fadeDistance.inner * 0.2F;
						float fadeOut = fadeDistance.outer * 0.4F;
						if ((fadeDistance.outer > 0 && distance > fadeDistance.outer) || (fadeDistance.inner > 0 && distance < fadeDistance.inner)) {
							textColor.a = 0;
							backgroundColor.a = 0;
						} else if (distance > fadeDistance.inner && distance < fadeDistance.inner + fadeIn && fadeDistance.inner > 0) {
							textColor.a = (textColor.a / fadeIn) * (distance - fadeDistance.inner);
							backgroundColor.a = (backgroundColor.a / fadeIn) * (distance - fadeDistance.inner);
						} else if (distance < fadeDistance.outer && distance > fadeDistance.outer - fadeOut && fadeDistance.outer > 0) {
							textColor.a = (textColor.a / fadeOut) * (fadeDistance.outer - distance);
							backgroundColor.a = (backgroundColor.a / fadeOut) * (fadeDistance.outer - distance);
						}
					}
					// Collects the distances to the four screen edges; the nearest one under the
					// threshold becomes a multiplier normalized between 0 and 1.
					if (hideOnEdges) {
						float[] edgeDistances = new float[0];
						edgeDistances = (float[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(float), edgeDistances, new float[]{screenPosition.x});
						edgeDistances = (float[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(float), edgeDistances, new float[]{Screen.width - screenPosition.x});
						edgeDistances = (float[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(float), edgeDistances, new float[]{Screen.height - screenPosition.y});
						edgeDistances = (float[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(float), edgeDistances, new float[]{screenPosition.y});
						float minimumDistance = kUtils.GetMinimumValue(edgeDistances);
						if (minimumDistance < kConstants.TEXT2D_EDGE_DISTANCE_THRESHOLD) {
							alphaMultiplierByScreen = kUtils.NormalizeMinMax(minimumDistance, 0, kConstants.TEXT2D_EDGE_DISTANCE_THRESHOLD);
						}
					}
				}
			}
			// Factors multiply in order: edge, stuck overrun from the first line, then the fade
			// animation.
			textColor.a *= alphaMultiplierByScreen;
			backgroundColor.a *= alphaMultiplierByScreen;
			if (stuck && lines.Length > 0 && lines[0] && (!@fixed)) {
				textColor.a *= lines[0].GetStuckOverRunAlpha();
				backgroundColor.a *= lines[0].GetStuckOverRunAlpha();
			}
			textColor.a *= alphaFadeFactor;
			backgroundColor.a *= alphaFadeFactor;
			SetTextColor(textColor);
			SetBackgroundColor(backgroundColor);
			// Lines take the full text alpha; selection and icons take half of it.
			SetLinesAlpha(textColor.a);
			SetSelectionAlpha(textColor.a * 0.5F);
			SetFlagAlpha(textColor.a * 0.5F);
			SetHintAlpha(textColor.a * 0.5F);
			SetLinkAlpha(textColor.a * 0.5F);
			isFaded = textColor.a <= 0.001F;
		}
	}
	
	private void CreateGUIText () {
		// Each helper is cloned from a Resources prefab and named after this object. It gets this
		// object's layer, is registered with the temporary service under this object's name, and
		// starts disabled.
		GameObject guiTextGameObject = (GameObject) Instantiate((GameObject) Resources.Load(kConstants.TEXT2D_PREFAB_TEXT, typeof(GameObject)));
		if (guiTextGameObject) {
			guiTextGameObject.name = kConstants.TEXT2D_OBJECT_TEXT + " (" + gameObject.name + ")";
			guiTextGameObject.layer = gameObject.layer;
			kService.temporary.Attach(guiTextGameObject, gameObject.name);
			guiTextComponent = ((GameObject) guiTextGameObject).GetComponent(typeof(GUIText)) as GUIText;
			guiTextComponent.text = text;
			guiTextComponent.alignment = alignment;
			guiTextComponent.fontSize = fontSize;
			guiTextComponent.fontStyle = fontStyle;
			guiTextComponent.lineSpacing = lineSpacing;
			guiTextComponent.enabled = false;
		}
		// Logs an error if the prefab failed to load or lacks a GUIText.
		if ((!guiTextGameObject) || (!guiTextComponent)) {
			Debug.LogError(kLogMessages.ERR_TEXT2D_TEXT_CREATE_FAILED, this);
		}
	}
	
	private void CreateGUIBackground () {
		GameObject guiBackgroundGameObject = null;
		string guiBackgroundName = string.Empty;
		guiBackgroundGameObject = (GameObject) Instantiate((GameObject) Resources.Load(kConstants.TEXT2D_PREFAB_BACKGROUND, typeof(GameObject)));
		guiBackgroundName = kConstants.TEXT2D_OBJECT_BACKGROUND;
		if (guiBackgroundGameObject) {
			guiBackgroundGameObject.name = guiBackgroundName + " (" + gameObject.name + ")";
			guiBackgroundGameObject.layer = gameObject.layer;
			kService.temporary.Attach(guiBackgroundGameObject, gameObject.name);
			guiBackgroundComponent = ((GameObject) guiBackgroundGameObject).GetComponent(typeof(GUITexture)) as GUITexture;
			guiBackgroundComponent.enabled = false;
		}
		if ((!guiBackgroundGameObject) || (!guiBackgroundComponent)) {
			Debug.LogError(kLogMessages.ERR_TEXT2D_BACKGROUND_CREATE_FAILED, this);
		}
	}
	
	private void CreateGUIFlag () {
		GameObject guiFlagGameObject = (GameObject) Instantiate((GameObject) Resources.Load(kConstants.TEXT2D_PREFAB_FLAG, typeof(GameObject)));
		if (guiFlagGameObject) {
			guiFlagGameObject.name = kConstants.TEXT2D_OBJECT_FLAG + " (" + gameObject.name + ")";
			guiFlagGameObject.layer = gameObject.layer;
			kService.temporary.Attach(guiFlagGameObject, gameObject.name);
			guiFlagComponent = ((GameObject) guiFlagGameObject).GetComponent(typeof(GUITexture)) as GUITexture;
			guiFlagComponent.enabled = false;
		}
		if ((!guiFlagGameObject) || (!guiFlagComponent)) {
			Debug.LogError(kLogMessages.ERR_TEXT2D_FLAG_CREATE_FAILED, this);
		}
	}
	
	private void CreateGUIHint () {
		GameObject guiHintGameObject = (GameObject) Instantiate((GameObject) Resources.Load(kConstants.TEXT2D_PREFAB_HINT, typeof(GameObject)));
		if (guiHintGameObject) {
			guiHintGameObject.name = kConstants.TEXT2D_OBJECT_HINT + " (" + gameObject.name + ")";
			guiHintGameObject.layer = gameObject.layer;
			kService.temporary.Attach(guiHintGameObject, gameObject.name);
			guiHintComponent = ((GameObject) guiHintGameObject).GetComponent(typeof(GUITexture)) as GUITexture;
			guiHintComponent.enabled = false;
		}
		if ((!guiHintGameObject) || (!guiHintComponent)) {
			Debug.LogError(kLogMessages.ERR_TEXT2D_HINT_CREATE_FAILED, this);
		}
	}
	
	private void CreateGUILink () {
		GameObject guiLinkGameObject = (GameObject) Instantiate((GameObject) Resources.Load(kConstants.TEXT2D_PREFAB_LINK, typeof(GameObject)));
		if (guiLinkGameObject) {
			guiLinkGameObject.name = kConstants.TEXT2D_OBJECT_LINK + " (" + gameObject.name + ")";
			guiLinkGameObject.layer = gameObject.layer;
			k.temporary.Attach(guiLinkGameObject, gameObject.name);
			guiLinkComponent = ((GameObject) guiLinkGameObject).GetComponent(typeof(GUITexture)) as GUITexture;
			guiLinkComponent.enabled = false;
		}
	}
	
	/// <summary>
	/// Every helper needs to be active in the hierarchy and not faded. Beyond that, the text needs
	/// visible and the Visible hidden state, and background and selection need IsBackgroundVisible.
	/// The flag needs translatable text, the hint needs hint text and camera permission, and the
	/// link needs hasLink plus both global link switches.
	/// </summary>
	private void UpdateGUIEnabledState () {
		if (guiTextComponent) {
			guiTextComponent.enabled = (visible && guiTextComponent.gameObject.activeInHierarchy && hidden == TextHiddenState.Visible && (!isFaded) );
		}
		if (guiBackgroundComponent) {
			guiBackgroundComponent.enabled = (IsBackgroundVisible() && guiBackgroundComponent.gameObject.activeInHierarchy && (!isFaded));
		}
		if (guiSelectionComponent) {
			guiSelectionComponent.enabled = (IsBackgroundVisible() && guiSelectionComponent.gameObject.activeInHierarchy && (!isFaded));
		}
		if (guiFlagComponent) {
			guiFlagComponent.enabled = (visible && IsTranslatable() && guiFlagComponent.gameObject.activeInHierarchy && (!isFaded));
		}
		if (guiHintComponent) {
			guiHintComponent.enabled = (visible && HasHint() && guiHintComponent.gameObject.activeInHierarchy && (!isFaded) && IsHintShowingAtCurrentCamera());
		}
		if (guiLinkComponent) {
			guiLinkComponent.enabled = (visible && hasLink && k.links.GetVisible() && guiLinkComponent.gameObject.activeInHierarchy && (!isFaded) && kGlobals.relatedVisible);
		}
	}
	
	private void SetBackgroundTexture (Texture2D texture) {
		if (guiBackgroundComponent) {
			guiBackgroundComponent.texture = texture;
			if (texture) { 
				SetPixelInset(guiBackgroundComponent, texture);
			}
		}
	}
	
	private void SetTextColor (Color color) {
		if (guiTextComponent) {
			// GUIText color goes through its material, which SetFont replaces with the font's
			// material.
			guiTextComponent.material.color = color;
		}
	}
	
	private void SetBackgroundColor (Color color) {
		if (guiBackgroundComponent) {
			guiBackgroundComponent.color = color;
		}
	}
	
	private void SetHintColor (Color color) {
		if (guiHintComponent) {
			// Halves every channel, alpha included.
			guiHintComponent.color = color / 2F;
		}
	}
	
	private void SetLinkColor (Color color) {
		if (guiLinkComponent) {
			guiLinkComponent.color = color * 0.5F;
		}
	}
	
	private void SetLinesAlpha (float alpha) {
		for (int i = 0; i < lines.Length; i++) {
			if (lines[i]) {
				lines[i].SetLineAlpha(alpha);
				lines[i].SetSymbolsAlpha(alpha);
			}
		}
	}
	
	private void SetSelectionAlpha (float alpha) {
		if (guiSelectionComponent) {
			guiSelectionComponent.color = guiSelectionComponent.color = new Color(guiSelectionComponent.color.r, guiSelectionComponent.color.g, guiSelectionComponent.color.b, alpha);
		}
	}
	
	private void SetFlagAlpha (float alpha) {
		if (guiFlagComponent) {
			guiFlagComponent.color = guiFlagComponent.color = new Color(guiFlagComponent.color.r, guiFlagComponent.color.g, guiFlagComponent.color.b, alpha);
		}
	}
	
	private void SetHintAlpha (float alpha) {
		if (guiHintComponent) {
			guiHintComponent.color = guiHintComponent.color = new Color(guiHintComponent.color.r, guiHintComponent.color.g, guiHintComponent.color.b, alpha);
		}
	}
	
	private void SetLinkAlpha (float alpha) {
		if (guiLinkComponent) {
			guiLinkComponent.color = guiLinkComponent.color = new Color(guiLinkComponent.color.r, guiLinkComponent.color.g, guiLinkComponent.color.b, alpha);
		}
	}
	
	private void SetAlignment (TextAlignment _alignment) {
		if (guiTextComponent) {
			guiTextComponent.alignment = _alignment;
		}
		alignment = _alignment;
		lastAlignment = _alignment;
	}
	
	private void SetLineSpacing (float _lineSpacing) {
		if (guiTextComponent) {
			guiTextComponent.lineSpacing = _lineSpacing;
		}
		lineSpacing = _lineSpacing;
		lastLineSpacing = _lineSpacing;
	}
	
	private void SetFlagTexture (Texture2D texture) {
		if (guiFlagComponent && texture) {
			guiFlagComponent.texture = texture;
			SetPixelInset(guiFlagComponent, texture);
		}
	}
	
	private void SetPixelInset (GUITexture _guiTexture, Texture2D texture) {
		if (_guiTexture && texture) {
			// Centers the texture on the anchor: 32x16 gives (-16,-8,32,16). Integer division sets
			// odd sizes 1 pixel off, e.g. width 33 gives x -16.
			_guiTexture.pixelInset = new Rect(-(texture.width / 2), -(texture.height / 2), texture.width, texture.height);
		}
	}
	
	private void SetBorder (GUITexture _guiTexture, RectSideOffset border) {
		float ratio = 1;
		// Only uniform skin borders shrink, in proportion to how far fontSize falls below 15
		// skin-scaled points, so small labels keep matching corners.
		if (backgroundTexture == null && border.left == border.right && border.left == border.top && border.left == border.bottom && (!(fontSize >= 15 * kGlobals.skinSize))) {
			ratio = (fontSize * 1) / (15 * kGlobals.skinSize);
		}
		if (_guiTexture) {
			_guiTexture.border = new RectOffset((int) (border.left * ratio), (int) (border.right * ratio), (int) (border.top * ratio), (int) (border.bottom * ratio));
		}
	}
	
	private void SetFont (Font _font) {
		if (guiTextComponent && _font) {
			guiTextComponent.font = _font;
			guiTextComponent.material = _font.material;
		}
	}
	
	/// <summary>
	/// Uses the manager's current camera rather than the transition camera chosen in LateUpdate.
	/// </summary>
	private bool IsHintShowingAtCurrentCamera () {
		bool returnValue = true;
		kCameraControl tempCamera = kService.cameraManager.GetCurrentCamera();
		if (tempCamera && tempCamera.HasFlag(CameraFlag.Animated) && !hintShowWhenAnimated) {
			returnValue = false;
		}
		return returnValue;
	}
	
	/// <summary>
	/// Fades from the text's current material alpha to zero. Calls made while a fade-out is already
	/// running are ignored, and positioning runs at once to apply the reset factor.
	/// </summary>
	private void FadeOut () {
		if (fadeState != Text2DFadeState.FadingOut) {
			fadeProgress = 0;
			if (guiTextComponent) {
				fadeAlphaFrom = guiTextComponent.material.color.a;
			}
			fadeAlphaTo = 0;
			fadeState = Text2DFadeState.FadingOut;
			alphaFadeFactor = 1;
			DoPositionAndFadeDistance();
		}
	}
	
	/// <summary>
	/// Sets the factor to 0 and positions before activating, so the first visible frame is
	/// transparent.
	/// </summary>
	private void FadeIn () {
		if (fadeState != Text2DFadeState.FadingIn) {
			fadeProgress = 0;
			fadeAlphaFrom = 0;
			fadeAlphaTo = 1;
			fadeState = Text2DFadeState.FadingIn;
			alphaFadeFactor = 0;
			DoPositionAndFadeDistance();
			SetActiveComponents(true);
		}
	}
	
	private void SetActiveComponents (bool _active) {
		// Also toggles this object, so LateUpdate stops running while the label is inactive.
		gameObject.SetActive(_active);
		if (guiTextComponent) {
			guiTextComponent.gameObject.SetActive(_active);
		}
		if (guiBackgroundComponent) {
			guiBackgroundComponent.gameObject.SetActive(_active);
		}
		if (guiSelectionComponent) {
			guiSelectionComponent.gameObject.SetActive(_active);
		}
		if (guiFlagComponent) {
			guiFlagComponent.gameObject.SetActive(_active);
		}
		if (guiHintComponent) {
			guiHintComponent.gameObject.SetActive(_active);
		}
		if (guiLinkComponent) {
			guiLinkComponent.gameObject.SetActive(_active);
		}
	}
	
	private void SetComponentsLayer (int _layer) {
		if (guiTextComponent) {
			guiTextComponent.gameObject.layer = _layer;
		}
		if (guiBackgroundComponent) {
			guiBackgroundComponent.gameObject.layer = _layer;
		}
		if (guiSelectionComponent) {
			guiSelectionComponent.gameObject.layer = _layer;
		}
		if (guiFlagComponent) {
			guiFlagComponent.gameObject.layer = _layer;
		}
		if (guiHintComponent) {
			guiHintComponent.gameObject.layer = _layer;
		}
		if (guiLinkComponent) {
			guiLinkComponent.gameObject.layer = _layer;
		}
	}
	
	/// <summary>
	/// Progress grows by deltaTime times the manager's fadeSpeed, so a speed of 2 finishes in 0.5
	/// seconds.
	/// </summary>
	private void UpdateFade () {
		if (fadeState == Text2DFadeState.FadingIn || fadeState == Text2DFadeState.FadingOut) {
			fadeProgress += Time.deltaTime * k.textManager.fadeSpeed;
			alphaFadeFactor = Mathf.Lerp(fadeAlphaFrom, fadeAlphaTo, fadeProgress);
			if (currentCamera) {
				int cullingLayer = 0;
				// While fading, the helpers move to the lowest layer the current camera culls, or
				// layer 0 if none, and return to this object's layer when the fade ends.
				for (int layer = 0; layer < 32; layer++) {
					if (kUtils.IsLayerInLayerMask(layer, currentCamera.GetComponent<Camera>().cullingMask)) {
						cullingLayer = layer;
						break;
					}
				}
				SetComponentsLayer(cullingLayer);
			}
			if (fadeProgress >= 1) {
				if (fadeState == Text2DFadeState.FadingOut) {
					SetActiveComponents(false);
				}
				fadeState = Text2DFadeState.None;
				fadeProgress = 0;
				alphaFadeFactor = 1;
				SetComponentsLayer(gameObject.layer);
			}
		} else {
			alphaFadeFactor = 1;
		}
	}
	
	public override void OnDrawGizmos () {
		Gizmos.DrawIcon(transform.position, "Gizmo Text Object");
	}
	
	public override void OnDrawGizmosSelected () {
		// Draws the visibility offset in purple and, when that offset is non-zero, black lines to
		// every line object.
		Vector3 finalVisibilityPoint = !visibilityObject ? visibilityPoint : visibilityObject.position - transform.position;
		if (finalVisibilityPoint != Vector3.zero) {
			Gizmos.color = new Color(0.6039216F, 0.3019608F, 0.85882354F);
			Gizmos.DrawLine(transform.position, transform.position + finalVisibilityPoint);
			Gizmos.DrawIcon(transform.position + finalVisibilityPoint, "Gizmo Visibility Point");
			Gizmos.color = new Color(0, 0, 0);
			for (int i = 0; i < lines.Length; i++) {
				Gizmos.DrawLine(transform.position, lines[i].transform.position);
			}
		}
	}
	
	public override void Main () {	
	}
}
