/*
 * Builds one scene of the k services around a single camera and places 2D and 3D texts that read
 * their words from two small language sets. It then drives them by taps, key events, mode changes
 * and camera switches. The constructor registers the text prefabs, loads both languages and sets
 * the globals. Each test adds its own texts and then calls Start, which wakes the scene, runs the
 * service initialization with the skin and links ahead of the text manager, and waits for the
 * texts to fade in. Helpers turn world positions into screen points and feed one-finger touches,
 * one frame per phase.
 */
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

// 2D/3D texts, pointer lines, the hint popup, the text game and links, in a scene of the k services.
public class TextTests : SceneTest
{
	/// <summary>
	/// The order of the three elements sets xmlChildIndex: 0 is heart, 1 is lung, 2 is liver. Only
	/// the first has a hint, and only the liver's translation id has a link in DBINIT.
	/// </summary>
	const string XML_EN = "<data><texts><text text=\"Heart\" hint=\"Pumps blood\" translation_id=\"t_heart\"/><text text=\"Lung\" translation_id=\"t_lung\"/><text text=\"Liver\" translation_id=\"t_liver\"/></texts></data>";
	/// <summary>
	/// The same three elements with the same translation ids, so a text keeps its id across the
	/// language switch.
	/// </summary>
	const string XML_DE = "<data><texts><text text=\"Herz\" hint=\"Pumpt Blut\" translation_id=\"t_heart\"/><text text=\"Lunge\" translation_id=\"t_lung\"/><text text=\"Leber\" translation_id=\"t_liver\"/></texts></data>";
	/// <summary>
	/// After JSON parsing, the kidney text holds a backslash followed by n rather than a line
	/// break, and its hint uses a strong tag; the first test checks that these come out as a
	/// newline and a b tag.
	/// </summary>
	const string DBINIT = "{\"texts\":{\"organs\":{\"kidney\":{\"text\":\"Kidney\\\\nleft\",\"hint\":\"Filters <strong>blood</strong>\"}}},\"links\":{\"t_liver\":[{\"id\":\"liver\",\"type\":\"WebPage\",\"url\":\"http://www.galvodex.example/liver\"}]}}";

	/// <summary>
	/// The parent of every test object; it stays inactive until Start, or the test itself,
	/// activates it.
	/// </summary>
	readonly GameObject scene;
	readonly GameObject service;
	readonly Camera cam;

	// The scene as a project scene holds it (built inactive, then woken at once): the services on one object, the camera that
	// looks along +z, the texts added by each test; the host registers the text prefabs; the data service has loaded the languages.
	public TextTests()
	{
		// Text2D parts are loaded by name: the text part needs a GUIText, the other parts a
		// GUITexture.
		foreach (string part in new[] { "Text", "Background", "Flag", "Hint", "Link", "Selection" })
			Resources.Register("Prefabs/Text2D/Text2D " + part, Prefab(part == "Text" ? typeof(GUIText) : typeof(GUITexture)));
		Resources.Register(kConstants.LINE_PREFAB_CONE, Prefab(typeof(MeshRenderer)));
		Resources.Register(kConstants.LINE_PREFAB_DISC, Prefab(typeof(MeshRenderer)));

		// Both languages parse the same DBINIT, so JSON texts and links are identical in either
		// language.
		kData.language = Language("en", XML_EN);
		kData.secondaryLanguage = Language("de", XML_DE);
		kData.dbinit = kData.language.dbinit;
		// The globals the text components read: the scene has started, and texts, links and
		// related items are on.
		kGlobals.sceneStarted = kGlobals.texts = kGlobals.linksVisible = kGlobals.relatedVisible = true;
		kGlobals.telrilia = false;
		kGlobals.skinSize = 1;
		kGlobals.fontSize = 100;
		// The virtual screen spans the whole real screen.
		kScreen.rect = new VirtualScreenRect(0, Screen.width, 0, Screen.height);

		scene = Make("Scene");
		// Kept inactive so every component below is configured before any of them wakes.
		scene.SetActive(false);
		service = Make("Service", scene.transform);
		service.AddComponent<kService>();
		foreach (System.Type type in new[] { typeof(kEvents), typeof(kTemporary), typeof(kData), typeof(kControl), typeof(kSkinManager), typeof(kInput), typeof(kLinks),
			typeof(kTextManager), typeof(kTextGame), typeof(kTextGameWindow), typeof(kTextHint), typeof(kGUIManager), typeof(kWindowManager), typeof(kPageManager),
			typeof(kInfoPage), typeof(kExportPage), typeof(kVirtualJoystick), typeof(kPopupMenu), typeof(kMenuButtonBar), typeof(kMenuButton), typeof(kCameraManager) })
			service.AddComponent(type);
		// Wait keeps the service from initializing by itself; Start calls Initialize once the
		// process list is set.
		service.GetComponent<kService>().startAction = ServiceStartAction.Wait;
		service.GetComponent<kTextManager>().backgroundRectOffset = new RectOffset();
		service.GetComponent<kData>().languageId = "en";
		service.GetComponent<kData>().secondaryLanguageId = "de";
		service.GetComponent<kSkinManager>().currentSkin.prefix = "Skins/Flat/Flat";
		GameObject camObject = Make("Camera", scene.transform);
		cam = camObject.AddComponent<Camera>();
		camObject.AddComponent<GUILayer>();
		camObject.AddComponent<kCameraFixed>();
	}

	static GameObject Prefab(System.Type component)
	{
		// Creates a prefab asset that carries only the given component, which is enough for the
		// part to be instantiated.
		GameObject prefab = GameObject.CreateAsset("prefab");
		prefab.AddComponent(component);
		return prefab;
	}

	static LanguageStruct Language(string id, string xml)
	{
		// DBINIT is parsed anew on each call, so the two languages never share one JsonData.
		return new LanguageStruct { id = id, dataXML = kXML.Parse(xml), dbinit = JsonMapper.ToObject(DBINIT) };
	}

	kText3D Text3D(string name, Vector3 position, int xmlChild)
	{
		// Parented to the scene object so that it wakes together with the scene.
		GameObject go = Make(name, scene.transform);
		go.transform.position = position;
		go.AddComponent<MeshRenderer>();
		// A centred anchor puts the middle of the text on its position, so ScreenPoint hits the
		// text.
		go.AddComponent<TextMesh>().anchor = TextAnchor.MiddleCenter;
		kText3D text = go.AddComponent<kText3D>();
		// An index into the texts element of the language XML.
		text.xmlChildIndex = xmlChild;
		return text;
	}

	kText2D Text2D(string name, Vector3 position, int xmlChild)
	{
		GameObject go = Make(name, scene.transform);
		go.transform.position = position;
		kText2D text = go.AddComponent<kText2D>();
		text.xmlChildIndex = xmlChild;
		return text;
	}

	// Start: the scene wakes up; then the service initializes the skin, the links and the texts; the camera manager shows its camera's texts
	void Start()
	{
		kService services = service.GetComponent<kService>();
		// The text manager's entry names the skin manager and the links in its second array, which
		// orders the run as skin, links, then texts.
		services.initializationProcessData = new[] {
			new InitializationProcess(service.GetComponent<kSkinManager>(), new kAsset[0], new kAsset[0]),
			new InitializationProcess(service.GetComponent<kLinks>(), new kAsset[0], new kAsset[0]),
			new InitializationProcess(service.GetComponent<kTextManager>(), new kAsset[] { service.GetComponent<kSkinManager>(), service.GetComponent<kLinks>() }, new kAsset[0]) };
		scene.SetActive(true);
		// One frame lets every component wake before initialization begins.
		Frames(1);
		services.Initialize();
		FramesUntil(() => services.IsInitialized());
		// Fade speed times frame time is the alpha step per frame; with a speed of 2 and 0.02 s
		// frames that is 1 / 0.04 = 25 frames, plus one so the last step lands.
		Frames(Mathf.CeilToInt(1 / (k.textManager.fadeSpeed * Time.deltaTime)) + 1);   // the shown texts fade in
	}

	Vector2 ScreenPoint(GameObject go)
	{
		// Projects the object's world position to pixels through the test camera.
		return cam.WorldToScreenPoint(go.transform.position);
	}

	static void Touch(Vector2 at, TouchPhase phase)
	{
		// Uses finger 0 only; the touch lasts one frame and is then cleared, so the next frame
		// sees no touch.
		Input.SetTouches(new Touch { fingerId = 0, position = at, phase = phase });
		Frames(1);
		Input.SetTouches();
	}

	static void Tap(Vector2 at)
	{
		// Takes two frames, Began then Ended at the same point.
		Touch(at, TouchPhase.Began);
		Touch(at, TouchPhase.Ended);
	}

	// Texts take their text and hint from the language data, again when the language changes, and the texts that
	// a new camera shows when the camera changes
	[Fact]
	public void TextsAreFilledFromTheLanguageDataAndFollowTheLanguageAndTheCamera()
	{
		kText3D heart = Text3D("heart", new Vector3(0, 0, 10), 0);
		kText3D kidney = Text3D("kidney", new Vector3(0, 3, 10), 0);
		// Reads from JSON group organs, entry kidney, instead of an XML child.
		kidney.dataType = DataType.Json;
		kidney.jsonDataGroupId = "organs";
		kidney.jsonDataId = "kidney";
		kText2D lung = Text2D("lung", new Vector3(0, -3, 10), 1);
		kText3D liver = Text3D("liver", new Vector3(0, 0, 10), 2);
		// Layer 9 is rendered only by the other camera, so liver shows only after the switch.
		liver.gameObject.layer = 9;
		GameObject other = Make("other", scene.transform);
		other.AddComponent<Camera>().cullingMask = 1 << 9;
		other.AddComponent<kCameraFixed>().fadingMethod = FadingMethod.None;
		cam.cullingMask = 1 << 0;
		Start();

		Assert.Equal(new[] { "Heart", "Pumps blood", "t_heart" }, new[] { heart.GetText(), heart.hint, heart.GetTranslationId() });
		Assert.Equal(new[] { "Kidney\nleft", "Filters <b>blood</b>" }, new[] { kidney.GetText(), kidney.hint });
		Assert.Equal("Lung", lung.GetGUITextComponent().text);

		// The language is replaced without the change event, so texts already shown keep English
		// while texts first shown by the camera switch read German.
		kData.language = Language("de", XML_DE);
		k.cameraManager.Switch("other", FadingMethod.None);
		FramesUntil(() => k.cameraManager.GetCurrentCamera().name == "other");
		Assert.Equal(new[] { "Leber", "Heart" }, new[] { liver.GetText(), heart.GetText() });

		// The event makes the shown texts reload, both 3D and 2D.
		k.events.DoLanguageChanged("en", "de");
		Frames(1);
		Assert.Equal("Herz", heart.GetText());
		Assert.Equal("Lunge", lung.GetText());
	}

	[Fact]
	public void TapSelectsATextItsFlagTranslatesItAndDoubleTapHidesItInExtraMode()
	{
		// The two texts are eight units apart, so a tap on one cannot hit the other.
		kText3D heart = Text3D("heart", new Vector3(-4, 0, 10), 0);
		kText3D lung = Text3D("lung", new Vector3(4, 0, 10), 1);
		kText2D label = Text2D("label", new Vector3(0, -3, 10), 2);
		Start();

		Tap(ScreenPoint(heart.gameObject));
		FramesUntil(() => k.textManager.GetSelectedText3D() == heart);
		Assert.Equal(TextSelectedState.Normal, heart.GetSelectedState());

		// Selecting a 2D text clears the 3D selection.
		Tap(ScreenPoint(label.gameObject));
		FramesUntil(() => k.textManager.GetSelectedText2D() == label);
		Assert.Equal(TextSelectedState.None, heart.GetSelectedState());

		// The flag icon switches only that text to the secondary language.
		Tap(ScreenPoint(heart.GetFlagObject()));
		FramesUntil(() => heart.GetLanguageMode() == TextLanguageMode.Secondary);
		Assert.Equal("Herz", heart.GetText());

		// In ExtraVisible mode, two taps in a row hide the text.
		k.textManager.textMode = TextMode.ExtraVisible;
		Frames(1);
		Tap(ScreenPoint(lung.gameObject));
		Tap(ScreenPoint(lung.gameObject));
		Frames(1);
		Assert.Equal(TextHiddenState.Hidden, lung.GetHiddenState());
	}

	[Fact]
	public void TextModesHideShowAndPlayTheTextGame()
	{
		kText3D heart = Text3D("heart", new Vector3(0, 0, 10), 0);
		Start();

		// Setting the mode on the text manager also sets kControl's text mode.
		k.textManager.textMode = TextMode.ExtraHidden;
		Frames(1);
		Assert.Equal(TextHiddenState.Hidden, heart.GetHiddenState());
		Assert.Equal(TextMode.ExtraHidden, k.control.textMode);

		k.textManager.textMode = TextMode.Game;
		Frames(1);
		Assert.True(k.textGame.isPlaying && k.textGameWindow.enabled);

		// Common mode stops the game and shows the hidden text again.
		k.textManager.textMode = TextMode.Common;
		Frames(1);
		Assert.False(k.textGame.isPlaying);
		Assert.Equal(TextHiddenState.Visible, heart.GetHiddenState());
	}

	[Fact]
	public void CtrlCCopiesTheSelectedText()
	{
		kText3D heart = Text3D("heart", new Vector3(0, 0, 10), 0);
		Start();
		Tap(ScreenPoint(heart.gameObject));
		FramesUntil(() => k.textManager.GetSelectedText3D() == heart);

		// A key event queued for the GUI pass; Ctrl+C puts the selected text's string on the
		// system clipboard.
		Event.Queue(new Event { type = EventType.KeyDown, keyCode = KeyCode.C, control = true });
		Frames(1);

		Assert.Equal("Heart", GUIUtility.systemCopyBuffer);
	}

	// The line from a point to a 2D text ends at the text's background; its end symbols grow with the camera distance
	[Fact]
	public void PointerLineRunsFromItsPointToTheTextBackground()
	{
		kText2D label = Text2D("label", new Vector3(2, 2, 10), 0);
		GameObject point = Make("point", scene.transform);
		point.transform.position = new Vector3(0, 0, 10);
		kLine line = point.AddComponent<kLine>();
		// The base end is tied to the label, while the peak end stays at the point object.
		line.@base.@object = label.gameObject;
		line.peak.symbol = LineEndSymbol.Cone;
		line.@base.symbol = LineEndSymbol.Disc;
		label.lines = new[] { line };
		Start();
		Frames(2);

		// End symbols are created as children named after the prefab constant and the owning
		// object; their parents are the end transforms that the line moves.
		Transform peakEnd = GameObject.Find(kConstants.LINE_OBJECT_CONE + " (point)").transform.parent;
		Transform baseEnd = GameObject.Find(kConstants.LINE_OBJECT_DISC + " (point)").transform.parent;
		Assert.Equal(point.transform.position, peakEnd.position);
		// Symbol scale grows with camera distance: 10 units away times a factor of 0.1 gives 1 on
		// each axis.
		Assert.Equal(Vector3.one * (10 * 0.1f), peakEnd.localScale);
		Assert.True(line.@base.offset < 0f);
		// A negative base offset pulls the base end back toward the point, so its distance is the
		// distance to the label plus the offset, to three places.
		Assert.Equal(Vector3.Distance(label.transform.position, point.transform.position) + line.@base.offset, Vector3.Distance(baseEnd.position, point.transform.position), 3);
	}

	// The camera manager shows the texts on the layers that its camera renders: the first camera's once the scene is
	// ready, the second camera's (and no others) after a switch; a shown 3D text takes a tap
	[Fact]
	public void TextsShowOnlyOnTheLayersTheCurrentCameraRenders()
	{
		kText3D first = Text3D("first", new Vector3(0, 0, 10), 0);
		kText3D second = Text3D("second", new Vector3(0, 2, 10), 1);
		second.gameObject.layer = 9;
		Camera secondCamera = Make("Second Camera", scene.transform).AddComponent<Camera>();
		secondCamera.cullingMask = 1 << 9;
		secondCamera.gameObject.AddComponent<kCameraFixed>();
		cam.cullingMask = 1 << 0;
		Start();

		// Right after Start, only the first camera's layer-0 text is active.
		Assert.True(first.gameObject.activeSelf);
		Assert.False(second.gameObject.activeSelf);

		// With no fading, the switch takes effect at once, with no frames in between.
		k.cameraManager.Switch("Second Camera", FadingMethod.None);
		Assert.False(first.gameObject.activeSelf);
		Assert.True(second.gameObject.activeSelf);

		// The tap point comes from the second camera, since it is now the current one.
		Tap(secondCamera.WorldToScreenPoint(second.transform.position));
		FramesUntil(() => k.textManager.GetSelectedText3D() == second);
	}

	[Fact]
	public void ScreenshotModeHidesTextsAndRestoresThem()
	{
		kText3D heart = Text3D("heart", new Vector3(0, 0, 10), 0);
		kText2D lung = Text2D("lung", new Vector3(0, 2, 10), 1);
		// Hidden before start; restoring the colours must leave it hidden rather than showing
		// every text.
		lung.visible = false;
		Start();

		// Quiz screenshot colours hide the texts and their renderers.
		k.textManager.SetScreenshotColors(ImageDropType.Quiz);
		Frames(1);
		Assert.False(heart.visible || heart.GetComponent<Renderer>().enabled);

		k.textManager.SetOriginalColors(ImageDropType.Quiz);
		Frames(1);
		Assert.True(heart.visible && heart.GetComponent<Renderer>().enabled);
		Assert.False(lung.visible);
	}

	[Fact]
	public void RelativeFontSizeScalesAllTexts()
	{
		kText3D heart = Text3D("heart", new Vector3(0, 0, 10), 0);
		kText2D lung = Text2D("lung", new Vector3(0, 2, 10), 1);
		Start();

		// At 150 percent, character size 1 becomes 1.5, the 2D font size becomes 30, and the
		// global font size records 150.
		k.textManager.SetRelativeFontSize(150);

		Assert.Equal(1.5f, heart.GetTextMesh().characterSize, 3);
		Assert.Equal(30, lung.GetGUITextComponent().fontSize);
		Assert.Equal(150f, kGlobals.fontSize);
	}

	// A 2D label stands at the screen point of its 3D point, and fades out beyond its fade distance
	[Fact]
	public void Text2DLabelFollowsItsPointAndFadesWithDistance()
	{
		kText2D lung = Text2D("lung", new Vector3(1, 1, 10), 1);
		// Beyond an outer distance of 20 units, the label is fully transparent.
		lung.fadeDistance.outer = 20;
		Start();
		Frames(1);

		Vector3 viewport = cam.WorldToViewportPoint(lung.transform.position);
		Vector3 at = lung.GetGUITextComponent().transform.position;
		// The GUIText position is in viewport units, so it equals the viewport point of the 3D
		// position.
		Assert.Equal(viewport.x, at.x, 3);
		Assert.Equal(viewport.y, at.y, 3);
		Assert.True(lung.GetGUITextComponent().material.color.a > 0.9f);

		// Moved farther along z, past the outer fade distance.
		lung.transform.position = new Vector3(1, 1, 30);
		Frames(1);
		Assert.Equal(0f, lung.GetGUITextComponent().material.color.a);
	}

	[Fact]
	public void GlobalSettingsOverrideTheirChildren()
	{
		GameObject settings = Make("settings", scene.transform);
		kText3DGlobalSettings text3DSettings = settings.AddComponent<kText3DGlobalSettings>();
		// Each setting applies only when its overrideProperty flag is set.
		text3DSettings.textColor.overrideProperty = true;
		text3DSettings.textColor.textColor = Color.red;
		text3DSettings.characterSize.overrideProperty = true;
		text3DSettings.characterSize.characterSize = 0.25f;
		kText2DGlobalSettings text2DSettings = settings.AddComponent<kText2DGlobalSettings>();
		text2DSettings.xmlParentIndex.overrideProperty = true;
		text2DSettings.xmlParentIndex.xmlParentIndex = 3;
		kLineGlobalSettings lineSettings = settings.AddComponent<kLineGlobalSettings>();
		lineSettings.peakColor.overrideProperty = true;
		lineSettings.peakColor.color = Color.green;
		kText3D heart = Text3D("heart", Vector3.zero, 0);
		heart.transform.parent = settings.transform;
		kText3D own = Text3D("own", Vector3.zero, 1);
		own.transform.parent = settings.transform;
		// This text opts out of the global settings and keeps its own white colour.
		own.ignoreGlobalSettings = true;
		kText2D lung = Text2D("lung", Vector3.zero, 1);
		lung.transform.parent = settings.transform;
		kLine line = Make("line", settings.transform).AddComponent<kLine>();
		// The scene is only activated here, with no Start; the global settings take effect as the
		// children wake.
		scene.SetActive(true);

		Assert.Equal(Color.red, heart.textColor);
		Assert.Equal(0.25f, heart.GetTextMesh().characterSize);
		Assert.Equal(Color.white, own.textColor);
		Assert.Equal(3, lung.xmlParentIndex);
		Assert.Equal(Color.green, line.peak.color);
	}

	[Fact]
	public void HintIconOpensTheHintPopupWhichClosesAfterItsUptime()
	{
		kText3D heart = Text3D("heart", new Vector3(0, 0, 10), 0);
		// The popup closes by itself one second after it opens.
		heart.hintUptime = 1;
		kText2D label = Text2D("label", new Vector3(0, -3, 10), 0);
		Start();

		Tap(ScreenPoint(heart.GetHintObject()));
		FramesUntil(() => k.textHint.enabled);
		Assert.Equal("Pumps blood", k.textHint.GetHint().textNowrap);
		Assert.Same(heart, k.textHint.GetHint().parent);

		// Waits up to 300 frames for the one-second uptime to run out; the hint is cleared when
		// the popup closes.
		FramesUntil(() => !k.textHint.enabled, 300);
		Assert.Null(k.textHint.GetHint());

		// 2D hint icons are GUI elements, so the tap goes to the centre of their screen rectangle.
		Rect icon = label.GetGUIHintComponent().GetScreenRect();
		Tap(new Vector2(icon.x + icon.width * 0.5f, icon.y + icon.height * 0.5f));
		FramesUntil(() => k.textHint.enabled);
		Assert.Same(label, k.textHint.GetHint().parent);
	}

	// Tap a hidden text, press the answer that names it; a wrong answer marks the text
	[Fact]
	public void TextGameMatchesAnswersToTexts()
	{
		kText3D heart = Text3D("heart", new Vector3(-4, 0, 10), 0);
		kText3D lung = Text3D("lung", new Vector3(4, 0, 10), 1);
		Start();
		// Game mode hides both texts and offers one answer button per hidden text.
		k.textManager.textMode = TextMode.Game;
		Frames(2);
		Assert.Equal(TextHiddenState.Hidden, heart.GetHiddenState());
		Assert.Equal(2, k.textGameWindow.GetButtonsCount());

		Tap(ScreenPoint(heart.gameObject));
		FramesUntil(() => k.textGame.HasSelectedItem());
		// A wrong caption marks the selected text Wrong but leaves it hidden.
		GUI.Click("Lung");
		Frames(1);
		Assert.Equal(TextSelectedState.Wrong, heart.GetSelectedState());

		// The right caption reveals the text and removes its button, leaving one.
		GUI.Click("Heart");
		Frames(1);
		Assert.Equal(TextHiddenState.Visible, heart.GetHiddenState());
		Assert.Equal(1, k.textGameWindow.GetButtonsCount());
	}

	[Fact]
	public void LinkIconOfALinkedTextOpensItsWebPage()
	{
		kText3D liver = Text3D("liver", new Vector3(0, 0, 10), 2);
		Start();
		// The liver's translation id has a link in DBINIT, so its link icon shows.
		Assert.True(liver.GetLinkObject().GetComponent<Renderer>().enabled);

		Tap(ScreenPoint(liver.GetLinkObject()));
		// The opening of the page is observed through its log message.
		FramesUntil(() => Debug.messages.Any(m => m.Value == "Application.OpenURL: http://www.galvodex.example/liver"));
	}

	[Fact]
	public void TextTexturesComeFromTheCurrentSkin()
	{
		kText3D heart = Text3D("heart", new Vector3(0, 0, 10), 0);
		Start();

		TextResourcesStruct text3D = k.textManager.text3DResources;
		// Texture names join the last part of the skin prefix with the name of the part.
		Assert.Equal("Flat Text3D Background Grey", text3D.backgroundGrey.name);
		Assert.Equal("Flat Text2D Background Selected Wrong", k.textManager.text2DResources.backgroundSelectedWrong.name);
		Assert.Equal("Flat Text3D Link", text3D.GetLinkTexture().name);
		// The hint icon's material uses the same texture object that the manager holds.
		Assert.Same(text3D.hintTexture, heart.GetHintObject().GetComponent<Renderer>().material.mainTexture);
	}

	[Fact]
	public void HacksFixTextSpacingAndAddTheHiddenSpaceText()
	{
		kText3D heart = Text3D("heart", new Vector3(0, 0, 10), 0);
		heart.GetTextMesh().lineSpacing = 0.65f;
		heart.backgroundSettings.offsetXY = new Vector2(0.1f, 0.2f);
		// kHacks is added before Start so that it takes part in the startup.
		service.AddComponent<kHacks>();
		Start();

		// A line spacing of 0.65 is reset to 1, and the background's vertical offset is reset to
		// 0.
		Assert.Equal(1f, heart.GetTextMesh().lineSpacing);
		Assert.Equal(0f, heart.backgroundSettings.offsetXY.y);
		// The hack text is a transparent dot placed on the service object.
		GUIText hack = GameObject.Find(kConstants.OBJECT_HACK_DISAPPEARING_SPACES + " (Service)").GetComponent<GUIText>();
		Assert.Equal(".", hack.text);
		Assert.Equal(0f, hack.material.color.a);
	}
}
