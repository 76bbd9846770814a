/*
 * Builds a 3D label's extra objects once in Start: a background quad with no collider, three
 * clickable icon quads and, if enabled, a shadow TextMesh. After that, LateUpdate runs one fixed
 * sequence each frame. UpdateLayout sizes the parts and computes `area`, the local rect of what is
 * shown. UpdateAlpha applies distance and activation fading and sets `isFaded`, which
 * UpdateEnabledState then reads to switch renderers and colliders. UpdateFade advances
 * `alphaFadeFactor` for the next frame. Setters for mode, selection, visibility and font size call
 * the same update steps so that a change shows at once.
 */
using UnityEngine;

/**
* kText3D: a label in the scene (TextMesh) with a background and a flag (translation), hint and link icon beside it.
* The text and each icon have a box collider that the text manager raycasts for clicks. Sizes are in the text's local
* units: a line of the TextMesh is (font size * character size / 10) high and a character half as wide.
*/
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Text Elements/Text3D/Text3D")]
public class kText3D : kAsset {
	public bool background = true;
	
	public Color backgroundColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	
	public Text3DBackroundStruct backgroundSettings = new Text3DBackroundStruct();
	
	public float bendValue;
	
	public DataType dataType = DataType.XML;
	
	public TextModeExclusion excludedFrom = TextModeExclusion.None;
	
	public bool facing;
	
	public bool facingParented;
	
	public bool facingYAxisOnly;
	
	public UpdateIn facingUpdateIn = UpdateIn.Update;
	
	public FadeDistanceStruct fadeDistance = new FadeDistanceStruct();
	
	public kHint customHint;
	
	public string hint = string.Empty;
	
	public float hintMaxWidth = 350;
	
	public bool hintShowWhenAnimated = true;
	
	public float hintUptime;
	
	public bool ignoreRightToLeft;
	
	public bool isTrigger;
	
	public string jsonDataGroupId = string.Empty;
	
	public string jsonDataId = string.Empty;
	
	public int jsonDataIndex;
	
	public bool loadFromDataFile = true;
	
	public Color textColor = new Color(1, 1, 1, 1);
	
	public bool shadow;
	
	public Color shadowColor = new Color(0, 0, 0, 1);
	
	public Vector3 shadowOffset = new Vector3(0.4f, 0.4f, 0);
	
	public bool translatable = true;
	
	public bool visible = true;
	
	public int xmlParentIndex;
	
	public int xmlChildIndex;
	
	public bool ignoreGlobalSettings;
	
	private const int DEFAULT_FONT_SIZE = 13;
	
	private TextMesh textMesh;
	
	private TextMesh shadowTextMesh;
	
	private Renderer textRenderer;
	
	private BoxCollider textCollider;
	
	private GameObject backgroundObject;
	
	private GameObject flagObject;
	
	private GameObject hintObject;
	
	private GameObject linkObject;
	
	private Texture2D backgroundTexture;
	
	private TextLanguageMode languageMode = TextLanguageMode.Primary;
	
	private TextHiddenState hidden = TextHiddenState.Visible;
	
	private TextSelectedState selected = TextSelectedState.None;
	
	private TextMode mode = TextMode.Common;
	
	private string rawText = string.Empty;
	
	private string translationId = string.Empty;
	
	private bool hasLink;
	
	private float originalCharacterSize = 1;
	
	private float originalHintMaxWidth;
	
	private bool originalVisible;
	
	private bool originalBackground;
	
	private bool lastVisible;
	
	private bool isFaded;
	
	private Rect area = new Rect(0, 0, 0, 0);
	
	private GUIFadingState fadeState = GUIFadingState.None;
	
	private float fadeProgress;
	
	private float fadeAlphaFrom;
	
	private float fadeAlphaTo;
	
	private float alphaFadeFactor = 1;
	
	public override void Start () {
		// The TextMesh must be cached first, because every later step in Start reads `textMesh`.
		GetTextMesh();
		textRenderer = GetComponent<Renderer>();
		if (!textRenderer) {
			textRenderer = gameObject.AddComponent<MeshRenderer>();
		}
		textCollider = GetComponent<Collider>() as BoxCollider;
		if (!textCollider) {
			textCollider = gameObject.AddComponent<BoxCollider>();
		}
		textCollider.isTrigger = isTrigger;
		// Stores the authored values before anything changes them; SetRelativeFontSize,
		// SkinSizeMultiply, SetText and StoreVisible scale from or restore these.
		originalCharacterSize = textMesh.characterSize;
		originalHintMaxWidth = hintMaxWidth;
		originalVisible = visible;
		originalBackground = background;
		lastVisible = visible;
		// A text that is not loaded from the data file keeps its authored mesh text as its raw
		// text.
		if (!loadFromDataFile) {
			rawText = textMesh.text;
		}
		// The background is the only part created without a collider, so it is never a click
		// target and UpdateEnabledState switches its renderer directly instead of through
		// SetPartEnabled.
		backgroundObject = CreatePart("Text3D Background", false);
		flagObject = CreatePart("Text3D Flag", true);
		hintObject = CreatePart("Text3D Hint", true);
		linkObject = CreatePart("Text3D Link", true);
		if (shadow) {
			CreateShadow();
		}
		// UpdateTextures, SetVisible and SetActive all touch the parts, so they can only run after
		// CreatePart.
		UpdateTextures();
		SetVisible(visible);
		// Deactivates the GameObject at once with no fade, so a new text stays inactive until
		// something activates it. Through SetActive this also resets language, selection and
		// hidden state via SetMode.
		SetActive(false, true);
	}
	
	public override void Update () {
		if (facingUpdateIn == UpdateIn.Update) {
			DoFacing();
		}
	}
	
	public override void LateUpdate () {
		if (facingUpdateIn == UpdateIn.LateUpdate) {
			DoFacing();
		}
		// `visible` is a public field that can be set directly. Comparing it with `lastVisible`
		// routes such a change through SetVisible.
		if (lastVisible != visible) {
			SetVisible(visible);
		}
		// Order matters here: UpdateEnabledState reads the `isFaded` value that UpdateAlpha has
		// just computed.
		UpdateLayout();
		UpdateAlpha();
		UpdateEnabledState();
		UpdateFade();
	}
	
	public virtual TextMesh GetTextMesh () {
		if (!textMesh) {
			textMesh = (TextMesh) GetComponent(typeof(TextMesh));
		}
		return textMesh;
	}
	
	public virtual void SetText (string _text) {
		// `rawText` keeps the unconverted text, while only the mesh receives the right-to-left
		// form. Empty text drops the background; non-empty text restores the background setting
		// captured in Start.
		rawText = _text;
		if (kUtils.StringEmpty(_text)) {
			background = false;
		} else {
			background = originalBackground;
		}
		if (k.data.IsRightToLeft(languageMode) && !ignoreRightToLeft) {
			_text = kConverter.TextToRTL(_text, gameObject);
		}
		GetTextMesh().text = _text;
		if (shadowTextMesh) {
			shadowTextMesh.text = _text;
		}
		UpdateLayout();
	}
	
	public virtual string GetText () {
		return GetTextMesh().text;
	}
	
	public virtual string GetRawText () {
		if (loadFromDataFile) {
			return rawText;
		} else {
			return GetTextMesh().text;
		}
	}
	
	public virtual void SetHint (string _hint) {
		hint = _hint;
	}
	
	public virtual bool HasHint () {
		return !kUtils.StringEmpty(hint);
	}
	
	public virtual string GetTranslationId () {
		return translationId;
	}
	
	public virtual void SetTranslationId (string _text) {
		translationId = _text;
	}
	
	public virtual void CheckLinks () {
		hasLink = k.links.HasLink(translationId);
	}
	
	public virtual void SetMode (TextMode _mode) {
		// Leaving any mode resets the flag to the primary language and clears selection. Only
		// Common and ExtraVisible show the text; any other mode shows the placeholder instead.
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
	
	public virtual void SetLanguageMode (TextLanguageMode _languageMode) {
		// Any language mode other than these two leaves the flag texture unchanged but is still
		// stored.
		switch (_languageMode) {
		case TextLanguageMode.Primary:
			SetPartTexture(flagObject, kData.language.flags.small);
			break;
		case TextLanguageMode.Secondary:
			SetPartTexture(flagObject, kData.secondaryLanguage.flags.small);
			break;
		}
		languageMode = _languageMode;
	}
	
	public virtual TextLanguageMode GetLanguageMode () {
		return languageMode;
	}
	
	public virtual void SetSelectedState (TextSelectedState state) {
		selected = state;
		UpdateBackgroundTexture();
		UpdateEnabledState();
	}
	
	public virtual TextSelectedState GetSelectedState () {
		return selected;
	}
	
	public virtual void SetHiddenState (TextHiddenState state) {
		hidden = state;
		UpdateLayout();
		UpdateEnabledState();
	}
	
	public virtual TextHiddenState GetHiddenState () {
		return hidden;
	}
	
	public override void SetActive (bool _active) {
		SetActive(_active, false);
	}
	
	public virtual void SetActive (bool _active, bool setImmediately) {
		// With setImmediately, the fade state is cleared and activation is instant. Otherwise,
		// fading in activates the object now, and fading out deactivates it only when UpdateFade
		// finishes.
		if (setImmediately) {
			fadeProgress = 0;
			alphaFadeFactor = 1;
			fadeState = GUIFadingState.None;
			gameObject.SetActive(_active);
		} else if (_active) {
			FadeIn();
		} else {
			FadeOut();
		}
		if (!_active) {
			SetMode(mode);
		}
		UpdateEnabledState();
	}
	
	public virtual void SetVisible (bool _visible, bool withLines) {
		visible = _visible;
		lastVisible = _visible;
		if (withLines) {
			// withLines also shows or hides every kLine whose base object is this text.
			foreach (kLine line in k.textManager.lines) {
				if (line && line.@base.@object == gameObject) {
					line.SetVisible(_visible);
				}
			}
		}
		UpdateEnabledState();
	}
	
	public override void SetVisible (bool _visible) {
		SetVisible(_visible, false);
	}
	
	public override bool GetStoredVisible () {
		return originalVisible;
	}
	
	public override void StoreVisible () {
		originalVisible = visible;
	}
	
	public virtual void SetRelativeFontSize (int relativeFontSize) {
		// `relativeFontSize` is a percentage of the authored character size. For example, an
		// original size of 0.5 at 120 gives 0.6.
		GetTextMesh().characterSize = originalCharacterSize * 0.01F * relativeFontSize;
		if (shadowTextMesh) {
			shadowTextMesh.characterSize = textMesh.characterSize;
		}
		UpdateLayout();
	}
	
	public virtual void SkinSizeMultiply () {
		// The cast to int truncates a fractional global font size before it is used as a
		// percentage.
		SetRelativeFontSize((int) kGlobals.fontSize);
		hintMaxWidth = originalHintMaxWidth * kGlobals.skinSize;
	}
	
	public virtual void UpdateTextures () {
		Texture2D newBgTexture = null;
		if (k.textManager.IsBackgroundColored(backgroundColor)) {
			newBgTexture = k.textManager.text3DResources.backgroundColored;
		} else {
			newBgTexture = k.textManager.text3DResources.backgroundGrey;
		}
		// A missing resource texture keeps the background texture that was previously assigned.
		if (newBgTexture) {
			backgroundTexture = newBgTexture;
		}
		UpdateBackgroundTexture();
		SetPartTexture(hintObject, k.textManager.text3DResources.hintTexture);
		SetPartTexture(linkObject, k.textManager.text3DResources.GetLinkTexture());
	}
	
	public virtual void UpdateFont () {
		Font font = kSkinManager.skin.fontRegular;
		if (font) {
			GetTextMesh().font = font;
			if (textRenderer) {
				textRenderer.material = font.material;
			}
			if (shadowTextMesh) {
				shadowTextMesh.font = font;
				shadowTextMesh.GetComponent<Renderer>().material = font.material;
			}
		}
	}
	
	public virtual bool IsBackgroundVisible () {
		// The background shows only while the text is visible, and then if the background is on,
		// the mode is not Common, or the text is selected.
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
	
	public virtual bool IsTranslatable () {
		// The flag shows only for translatable text loaded from the data file, only when the two
		// languages differ, and never in Game mode.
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
	
	// UpdateCollider: the text's collider covers what it shows (the background, the text or its placeholder)
	public virtual void UpdateCollider () {
		if (textCollider) {
			textCollider.center = new Vector3(area.x + area.width * 0.5F, area.y + area.height * 0.5F, 0);
			// The collider's depth is a tenth of a line, which gives the flat text a thickness
			// that raycasts can hit.
			textCollider.size = new Vector3(area.width, area.height, GetLineSize() * 0.1F);
			textCollider.isTrigger = isTrigger;
		}
	}
	
	public virtual GameObject GetFlagObject () {
		return flagObject;
	}
	
	public virtual GameObject GetHintObject () {
		return hintObject;
	}
	
	public virtual GameObject GetLinkObject () {
		return linkObject;
	}
	
	// GetScreenRect: the screen rect (pixels, from the bottom left) of what the text shows, seen by the current camera
	public virtual Rect GetScreenRect () {
		kCameraControl currentCamera = k.cameraManager.GetCurrentCamera();
		if (!currentCamera) {
			return new Rect(0, 0, 0, 0);
		}
		Camera cam = currentCamera.GetComponent<Camera>();
		float xMin = float.PositiveInfinity, yMin = float.PositiveInfinity, xMax = float.NegativeInfinity, yMax = float.NegativeInfinity;
		// Bit 0 of i picks the left or right edge and bit 1 the bottom or top, so the loop visits
		// all four corners of `area`. The result is their projected bounding box.
		for (int i = 0; i < 4; i++) {
			Vector3 corner = new Vector3(area.x + ((i & 1) == 0 ? 0 : area.width), area.y + ((i & 2) == 0 ? 0 : area.height), 0);
			Vector3 screenPoint = cam.WorldToScreenPoint(transform.TransformPoint(corner));
			xMin = Mathf.Min(xMin, screenPoint.x);
			yMin = Mathf.Min(yMin, screenPoint.y);
			xMax = Mathf.Max(xMax, screenPoint.x);
			yMax = Mathf.Max(yMax, screenPoint.y);
		}
		return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
	}
	
	private float GetLineSize () {
		// A font size of 0 means the TextMesh default, so 13 is used instead. For example, size 0
		// with character size 1 gives a line of 1.3.
		return (GetTextMesh().fontSize > 0 ? textMesh.fontSize : DEFAULT_FONT_SIZE) * textMesh.characterSize * 0.1F;
	}
	
	// the text block's size and the center of it from the text's pivot (by the TextMesh's anchor)
	private Vector2 GetTextSize (float lineSize) {
		string[] rows = GetTextMesh().text.Split('\n');
		int longest = 0;
		foreach (string row in rows) {
			longest = Mathf.Max(longest, row.Length);
		}
		return new Vector2(longest * lineSize * 0.5F, lineSize * (1 + (rows.Length - 1) * textMesh.lineSpacing));
	}
	
	private Vector2 GetAnchorOffset (Vector2 size) {
		// TextAnchor runs UpperLeft to LowerRight in rows of three. For UpperLeft with size (2.5,
		// 2), the block's center lies at (1.25, -1) from the pivot.
		int column = (int) textMesh.anchor % 3;
		int row = (int) textMesh.anchor / 3;
		return new Vector2(column == 0 ? size.x * 0.5F : (column == 2 ? -size.x * 0.5F : 0), row == 0 ? -size.y * 0.5F : (row == 2 ? size.y * 0.5F : 0));
	}
	
	// UpdateLayout: background, icons and collider around the text (or the text game's placeholder when hidden)
	private void UpdateLayout () {
		if (!textMesh || !backgroundObject) {
			return;
		}
		float lineSize = GetLineSize();
		Vector2 textSize = GetTextSize(lineSize);
		Vector2 center = GetAnchorOffset(textSize);
		Vector2 size = textSize;
		if (hidden != TextHiddenState.Visible) {
			// A hidden text uses a placeholder one line high, with width set by the ratio of the
			// text game constants.
			size = new Vector2(lineSize * kConstants.TEXTGAME_HIDDEN_TEXT_WIDTH / kConstants.TEXTGAME_HIDDEN_TEXT_HEIGHT, lineSize);
		}
		Vector2 backgroundCenter = new Vector2(center.x + backgroundSettings.offsetXY.x, center.y + backgroundSettings.offsetXY.y);
		Vector2 backgroundSize = new Vector2(size.x + lineSize, size.y + lineSize * 0.5F);
		// The background is set a twentieth of a line along +z, and PlacePart sets the icons the
		// same distance along -z, so the two sit on opposite sides of the text's plane.
		backgroundObject.transform.localPosition = new Vector3(backgroundCenter.x, backgroundCenter.y, lineSize * 0.05F);
		backgroundObject.transform.localScale = new Vector3(backgroundSize.x, backgroundSize.y, 1);
		// `area` is the background rect when the background shows, otherwise just the text or
		// placeholder. The collider, icons and screen rect all follow it.
		if (IsBackgroundVisible()) {
			area = new Rect(backgroundCenter.x - backgroundSize.x * 0.5F, backgroundCenter.y - backgroundSize.y * 0.5F, backgroundSize.x, backgroundSize.y);
		} else {
			area = new Rect(center.x - size.x * 0.5F, center.y - size.y * 0.5F, size.x, size.y);
		}
		float side = k.data.IsRightToLeft(languageMode) ? -1 : 1;
		float areaCenterX = area.x + area.width * 0.5F;
		PlacePart(flagObject, areaCenterX - side * (area.width * 0.5F + (hasLink ? lineSize * 1.2F : 0) + lineSize * 0.6F), lineSize);
		PlacePart(linkObject, areaCenterX - side * (area.width * 0.5F + lineSize * 0.6F), lineSize);
		PlacePart(hintObject, areaCenterX + side * (area.width * 0.5F + lineSize * 0.6F), lineSize);
		if (shadowTextMesh) {
			// The shadow offset is scaled by a tenth of a line. Its y is negated, so a positive y
			// offset moves the shadow down.
			shadowTextMesh.transform.localPosition = new Vector3(shadowOffset.x * lineSize * 0.1F, -shadowOffset.y * lineSize * 0.1F, shadowOffset.z + lineSize * 0.01F);
		}
		UpdateCollider();
	}
	
	private void PlacePart (GameObject part, float x, float lineSize) {
		part.transform.localPosition = new Vector3(x, area.y + area.height * 0.5F, -lineSize * 0.05F);
		part.transform.localScale = new Vector3(lineSize, lineSize, 1);
	}
	
	// UpdateAlpha: the text's alpha by the camera's distance (fade distance) and by its activation fade
	private void UpdateAlpha () {
		float alpha = textColor.a;
		kCameraControl currentCamera = k.cameraManager.GetCurrentCamera();
		// Distance fading applies only when an inner or outer distance is set. The fade bands are
		// 20% of inner beyond it and 40% of outer inside it. For example, with inner 10, outer 50
		// and alpha 1: distance 11 gives 0.5, 40 gives 0.5, and 55 gives 0.
		if (currentCamera && (fadeDistance.inner > 0 || fadeDistance.outer > 0)) {
			float distance = Vector3.Distance(transform.position, currentCamera.transform.position);
			float fadeIn = fadeDistance.inner * 0.2F;
			float fadeOut = fadeDistance.outer * 0.4F;
			if ((fadeDistance.outer > 0 && distance > fadeDistance.outer) || (fadeDistance.inner > 0 && distance < fadeDistance.inner)) {
				alpha = 0;
			} else if (distance > fadeDistance.inner && distance < fadeDistance.inner + fadeIn && fadeDistance.inner > 0) {
				alpha = (alpha / fadeIn) * (distance - fadeDistance.inner);
			} else if (distance < fadeDistance.outer && distance > fadeDistance.outer - fadeOut && fadeDistance.outer > 0) {
				alpha = (alpha / fadeOut) * (fadeDistance.outer - distance);
			}
		}
		// The activation fade multiplies on top of the distance fade.
		alpha *= alphaFadeFactor;
		textMesh.color = new Color(textColor.r, textColor.g, textColor.b, alpha);
		if (shadowTextMesh) {
			shadowTextMesh.color = new Color(shadowColor.r, shadowColor.g, shadowColor.b, shadowColor.a * alpha);
		}
		// The background fades by the same ratio as the text. A zero text alpha gives 0 and avoids
		// the division.
		float backgroundAlpha = textColor.a > 0 ? backgroundColor.a * alpha / textColor.a : 0;
		SetPartColor(backgroundObject, new Color(backgroundColor.r, backgroundColor.g, backgroundColor.b, backgroundAlpha));
		SetPartColor(flagObject, new Color(1, 1, 1, alpha));
		SetPartColor(hintObject, new Color(1, 1, 1, alpha));
		SetPartColor(linkObject, new Color(1, 1, 1, alpha));
		// Below this threshold, UpdateEnabledState turns off the renderers and colliders, so a
		// faded text cannot be clicked.
		isFaded = alpha <= 0.001F;
	}
	
	private void UpdateEnabledState () {
		if (!backgroundObject) {
			return;
		}
		// The text renderer hides for the placeholder, but the collider depends only on visibility
		// and fading, so a hidden text game entry stays clickable.
		textRenderer.enabled = visible && hidden == TextHiddenState.Visible && !isFaded;
		if (shadowTextMesh) {
			shadowTextMesh.GetComponent<Renderer>().enabled = textRenderer.enabled;
		}
		textCollider.enabled = visible && !isFaded;
		backgroundObject.GetComponent<Renderer>().enabled = IsBackgroundVisible() && !isFaded;
		SetPartEnabled(flagObject, visible && IsTranslatable() && !isFaded);
		SetPartEnabled(hintObject, visible && HasHint() && !isFaded && IsHintShowingAtCurrentCamera());
		SetPartEnabled(linkObject, visible && hasLink && k.links.GetVisible() && !isFaded && kGlobals.relatedVisible);
	}
	
	private void UpdateBackgroundTexture () {
		if (!backgroundObject) {
			return;
		}
		Texture2D texture = backgroundTexture;
		if (selected == TextSelectedState.Normal) {
			texture = k.textManager.text3DResources.backgroundSelectedNormal;
		} else if (selected == TextSelectedState.Wrong) {
			texture = k.textManager.text3DResources.backgroundSelectedWrong;
		}
		backgroundObject.GetComponent<Renderer>().material.mainTexture = texture;
	}
	
	private bool IsHintShowingAtCurrentCamera () {
		bool returnValue = true;
		kCameraControl tempCamera = kService.cameraManager.GetCurrentCamera();
		// Animated cameras hide the hint icon unless hintShowWhenAnimated is set.
		if (tempCamera && tempCamera.HasFlag(CameraFlag.Animated) && !hintShowWhenAnimated) {
			returnValue = false;
		}
		return returnValue;
	}
	
	// DoFacing: the text (or its parent) turns its face to the current camera
	private void DoFacing () {
		kCameraControl currentCamera = k.cameraManager.GetCurrentCamera();
		if (facing && currentCamera) {
			// With facingParented, the parent turns instead, carrying the text and any siblings
			// with it.
			Transform facingTransform = (facingParented && transform.parent) ? transform.parent : transform;
			Vector3 direction = facingTransform.position - currentCamera.transform.position;
			// Flattening the direction keeps the text upright, turning it about the world Y axis
			// only.
			if (facingYAxisOnly) {
				direction.y = 0;
			}
			// If the camera stands exactly at the text, there is no direction to look along, so
			// the rotation is kept.
			if (direction != Vector3.zero) {
				facingTransform.rotation = Quaternion.LookRotation(direction);
			}
		}
	}
	
	private GameObject CreatePart (string partName, bool clickable) {
		GameObject part = GameObject.CreatePrimitive(PrimitiveType.Quad);
		part.name = partName + " (" + gameObject.name + ")";
		part.layer = gameObject.layer;
		// The quad primitive comes with its own collider. DestroyImmediate removes it within this
		// frame, before a BoxCollider is added for clickable parts. Renderers start disabled until
		// UpdateEnabledState decides.
		DestroyImmediate(part.GetComponent<Collider>());
		if (clickable) {
			part.AddComponent<BoxCollider>();
		}
		part.transform.parent = transform;
		part.transform.localRotation = Quaternion.identity;
		part.GetComponent<Renderer>().enabled = false;
		return part;
	}
	
	private void CreateShadow () {
		GameObject shadowObject = new GameObject("Text3D Shadow (" + gameObject.name + ")");
		shadowObject.layer = gameObject.layer;
		shadowObject.transform.parent = transform;
		shadowObject.transform.localRotation = Quaternion.identity;
		shadowObject.transform.localScale = Vector3.one;
		shadowObject.AddComponent<MeshRenderer>();
		shadowTextMesh = shadowObject.AddComponent<TextMesh>();
		shadowTextMesh.text = textMesh.text;
		shadowTextMesh.font = textMesh.font;
		shadowTextMesh.fontSize = textMesh.fontSize;
		shadowTextMesh.fontStyle = textMesh.fontStyle;
		shadowTextMesh.characterSize = textMesh.characterSize;
		shadowTextMesh.lineSpacing = textMesh.lineSpacing;
		shadowTextMesh.anchor = textMesh.anchor;
		shadowTextMesh.alignment = textMesh.alignment;
	}
	
	private void SetPartTexture (GameObject part, Texture2D texture) {
		if (part && texture) {
			part.GetComponent<Renderer>().material.mainTexture = texture;
		}
	}
	
	private void SetPartColor (GameObject part, Color color) {
		part.GetComponent<Renderer>().material.color = color;
	}
	
	private void SetPartEnabled (GameObject part, bool state) {
		// This needs a collider, so it is used only for the clickable icon parts.
		part.GetComponent<Renderer>().enabled = state;
		part.GetComponent<Collider>().enabled = state;
	}
	
	private void FadeOut () {
		// FadeOut starts from the current factor, so an interrupted fade-in fades back from where
		// it stands. Repeated calls while already fading out do not restart it.
		if (fadeState != GUIFadingState.FadingOut) {
			fadeProgress = 0;
			fadeAlphaFrom = alphaFadeFactor;
			fadeAlphaTo = 0;
			fadeState = GUIFadingState.FadingOut;
		}
	}
	
	private void FadeIn () {
		// FadeIn always starts from 0 and activates the GameObject at once so that LateUpdate can
		// run the fade.
		if (fadeState != GUIFadingState.FadingIn) {
			fadeProgress = 0;
			fadeAlphaFrom = 0;
			fadeAlphaTo = 1;
			fadeState = GUIFadingState.FadingIn;
			alphaFadeFactor = 0;
			gameObject.SetActive(true);
		}
	}
	
	private void UpdateFade () {
		if (fadeState == GUIFadingState.FadingIn || fadeState == GUIFadingState.FadingOut) {
			// Progress advances by the text manager's fadeSpeed per second; for example, a speed
			// of 2 fades in half a second. When the fade finishes, the factor returns to 1, so the
			// next immediate activation shows at full alpha.
			fadeProgress += Time.deltaTime * k.textManager.fadeSpeed;
			alphaFadeFactor = Mathf.Lerp(fadeAlphaFrom, fadeAlphaTo, fadeProgress);
			if (fadeProgress >= 1) {
				if (fadeState == GUIFadingState.FadingOut) {
					gameObject.SetActive(false);
				}
				fadeState = GUIFadingState.None;
				fadeProgress = 0;
				alphaFadeFactor = 1;
			}
		} else {
			alphaFadeFactor = 1;
		}
	}
	
	public override void OnDrawGizmos () {
		Gizmos.DrawIcon(transform.position, "Gizmo Text Object");
	}
	
	public override void Main () {
	}
}
