using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using Xunit;

// The contrast and zoom strips, the corner menu buttons, the screenshot mode,
// the thumbnail and the event popup menu.
public class WindowsTests : SceneTest
{
	// Records the events that reach the services' object.
	public class Receiver : MonoBehaviour
	{
		public List<string> got = new List<string>();
		public void OnThumbnailShow(object[] p) { got.Add("show"); }
		public void OnThumbnailHide(object[] p) { got.Add("hide"); }
		public void OnSendJsonMsgToValdatroBook(object[] p) { got.Add((string)p[0]); }
	}

	// An event of the scene template that counts its starts.
	public class CountedEvent : TemplateEvent
	{
		public int started;
		public override void StartEvent(object[] _params) { started++; }
	}

	// The scene's services on one object, as a scene holds them; the skin's initialization brings up the bars and menus.
	static GameObject Services(Action<GameObject> build = null)
	{
		// The touch coordinates in these tests assume this 1280 × 800 screen.
		Screen.width = 1280;
		Screen.height = 800;
		kGlobals.skinSize = 1;
		kGlobals.sceneStarted = true;
		kGlobals.fullScreen = false;
		kData.language = new LanguageStruct { id = "hu", service = JsonMapper.ToObject("{}"),
			dbinit = kData.dbinit = JsonMapper.ToObject("{\"controlButtons\":{\"b1\":{\"text\":\"Terkep\"},\"b2\":{\"text\":\"Kviz\"}}}") };
		Resources.Register(kConstants.CONTRAST_MATERIAL, new Material(Shader.Find("Contrast")));

		GameObject root = Make("Service");
		// The object stays inactive while components are added, so none of them wakes before the
		// rest and the initialization data are in place. Activating it below starts them all
		// together.
		root.SetActive(false);
		kService service = root.AddComponent<kService>();
		foreach (Type type in new[] { typeof(kEvents), typeof(kTemporary), typeof(kData), typeof(kControl), typeof(kInput), typeof(kScreen), typeof(kPageManager),
			typeof(kToolBar), typeof(kControlBar), typeof(kGUIManager), typeof(kWindowManager), typeof(kCameraManager), typeof(kVirtualJoystick),
			typeof(kControlButtons), typeof(kMenuButtonBar), typeof(kPopupMenu), typeof(kContrastBar), typeof(kZoomBar), typeof(kContrast), typeof(kZoom), typeof(kMenuButton), typeof(Receiver) })
			root.AddComponent(type);
		// The test's own components are added before the skin manager, so they already exist when
		// initialization begins.
		if (build != null)
			build(root);
		kSkinManager skinManager = root.AddComponent<kSkinManager>();
		skinManager.currentSkin.prefix = "Skins/Flat/Flat";
		service.initializationProcessData = new[] { new InitializationProcess(skinManager, new kAsset[0], new kAsset[] { root.GetComponent<kControlButtons>(),
			root.GetComponent<kMenuButtonBar>(), root.GetComponent<kPopupMenu>(), root.GetComponent<kContrastBar>(), root.GetComponent<kZoomBar>() }) };
		root.SetActive(true);
		FramesUntil(() => service.IsInitialized());
		return root;
	}

	static Touch TouchAt(float x, float y, TouchPhase phase, float deltaY = 0)
	{
		// The delta time is the frame's own, so the move reads as happening within one frame.
		return new Touch { position = new Vector2(x, y), deltaPosition = new Vector2(0, deltaY), deltaTime = Time.deltaTime, phase = phase };
	}

	// A finger dragged up on the left strip (the top quarter of the screen above the control bar's 48 pixels) raises the
	// contrast and shows the bar.
	[Fact]
	public void ContrastStripDragRaisesContrast()
	{
		Services();
		Input.SetTouches(TouchAt(10, 700, TouchPhase.Began));
		Frames(1);
		Input.SetTouches(TouchAt(10, 740, TouchPhase.Moved, 40));
		Frames(1);

		// 752 is the 800-pixel height less the control bar's 48 pixels, so the strip is 188 pixels
		// tall. A 40-pixel drag adds 40 × 0.2 / 188 × 1.5 ≈ 0.0638, giving about 0.5638.
		float expected = 0.5f + 40 * (0.6f - 0.4f) / (752 * 0.25f) * 1.5f;
		Assert.Equal(expected, k.contrast.GetMaterial().GetFloat("_C"), 4);
		Assert.Equal(expected, kGlobals.contrast, 4);
		// The bar runs inverted over the 0.4 to 0.6 range, so 0.5638 reads as 1 − 0.1638 / 0.2 ≈
		// 0.181.
		Assert.Equal(1 - (expected - 0.4f) / 0.2f, k.contrastBar.value, 4);
		Assert.True(k.contrast.IsTouchOverBar());
		Assert.False(k.input.IsTouchFree());
	}

	// A drag on the right zoom strip (above the menu button) zooms the current camera; a drag in the middle does not.
	[Theory]
	[InlineData(1260, true)]
	[InlineData(640, false)]
	public void ZoomStripDragZoomsCamera(float x, bool zooms)
	{
		kCameraOrbit orbit = null;
		Services(root =>
		{
			GameObject cameraObject = Make("Camera", root.transform);
			cameraObject.AddComponent<Camera>();
			cameraObject.transform.position = new Vector3(0, 0, -10);
			orbit = cameraObject.AddComponent<kCameraOrbit>();
			orbit.target = Make("Target", root.transform).transform;
		});
		Frames(2);
		float distance = orbit.GetDesiredDistance();

		Input.SetTouches(TouchAt(x, 300, TouchPhase.Began));
		Frames(1);
		Input.SetTouches(TouchAt(x, 340, TouchPhase.Moved, 40));
		Frames(1);
		// An empty touch list lifts the finger and ends the drag.
		Input.SetTouches();
		Frames(1);

		// The middle of the screen must leave the distance unchanged, and the edge must change it.
		Assert.Equal(zooms, orbit.GetDesiredDistance() != distance);
	}

	// With the control bar hidden, a touch on the bottom-right menu button opens the popup menu there and hides the buttons;
	// choosing a button selects it.
	[Fact]
	public void CornerMenuButtonOpensPopupMenu()
	{
		Services();
		Frames(1);
		Assert.Equal("b1", k.controlButtons.GetCurrentButton().id);

		// The control bar is disabled so the touch falls to the corner menu button.
		k.controlBar.enabled = false;
		Input.SetTouches(TouchAt(1270, 10, TouchPhase.Began));
		Frames(1);
		Input.SetTouches();
		// The popup is measured only once the button bar has hidden.
		FramesUntil(() => !k.menuButtonBar.IsVisible());
		Rect menu = k.popupMenu.GetRect();
		// The menu's bottom-right corner sits on the screen's corner.
		Assert.Equal(new Vector2(1280, 800), new Vector2(menu.x + menu.width, menu.y + menu.height));

		GUI.Click("Kviz");
		FramesUntil(() => !k.popupMenu.enabled);
		Assert.Equal("b2", k.controlButtons.GetCurrentButton().id);
		Assert.True(k.menuButtonBar.IsVisible());
	}

	// The screenshot mode goes full screen and stops the time; the screenshot button hands the PNG, labelled with the
	// current control button, to the host (ValdatroBook), and the mode ends.
	[Fact]
	public void ScreenshotModeHandsPngToHost()
	{
		GameObject ui = Make("Screenshot UI");
		ui.AddComponent<UnityEngine.UI.CanvasScaler>();
		TakeScreenshotButton button = ui.AddComponent<TakeScreenshotButton>();
		button.canvasScaler = ui.GetComponent<UnityEngine.UI.CanvasScaler>();
		button.screenshotPanel = Make("Panel", ui.transform);
		GameObject crop = Make("Crop", ui.transform);
		crop.AddComponent<RectTransform>();
		button.screenshotCropInterfaceManager = crop.AddComponent<ScreenshotCropInterfaceManager>();
		button.screenshotCropInterfaceManager.rectTransform = crop.GetComponent<RectTransform>();
		GameObject root = Services(services =>
		{
			foreach (Type type in new[] { typeof(kTextManager), typeof(kScreenshotTool), typeof(ValdatroBookJsonInspector) })
				services.AddComponent(type);
			GameObject cameraObject = Make("Camera", services.transform);
			cameraObject.AddComponent<Camera>();
			cameraObject.AddComponent<kCameraFixed>();
		});

		k.textManager.SetScreenshotColors(ImageDropType.Screenshot);
		FramesUntil(() => kGlobals.screenshot);
		// Time is stopped for the whole screenshot mode.
		Assert.Equal(0, Time.timeScale);
		Assert.True(kGlobals.fullScreen && button.screenshotPanel.activeSelf && k.cameraManager.GetCurrentCamera().freezed);
		Assert.False(k.menuButtonBar.IsVisible());

		button.CallTakeScreenshot(0);
		FramesUntil(() => !kGlobals.screenshot);
		Assert.Equal(1, Time.timeScale);
		Assert.False(kGlobals.fullScreen);
		// The first message sent to the host carries the image drop.
		JsonData imageDrop = JsonMapper.ToObject(root.GetComponent<Receiver>().got[0])["ImageDrop"];
		Assert.Equal("Terkep", (string)imageDrop["label"]);
		byte[] png = Convert.FromBase64String((string)imageDrop["image"]);
		// A PNG always begins with these four signature bytes.
		Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png[..4]);
	}

	// The thumbnail fades in over its button, and showing the same button's thumbnail again fades it out.
	[Fact]
	public void ThumbnailShowsAndHidesWithEvents()
	{
		GameObject root = Services(services => services.AddComponent<kThumbnail>());
		kThumbnail thumbnail = root.GetComponent<kThumbnail>();
		Assert.False(thumbnail.enabled);
		ControlButtonStruct button = kControlButtons.buttons[0];

		thumbnail.Show(new ThumbnailStruct { image = new Texture2D(4, 4), parent = button, parentRect = new Rect(100, 0, 48, 48) });
		Frames(30);
		Assert.True(thumbnail.enabled);
		Assert.Same(button, thumbnail.GetThumbnail().parent);

		// The same parent as the visible thumbnail toggles it off instead of showing a second one.
		thumbnail.Show(new ThumbnailStruct { image = new Texture2D(4, 4), parent = button, parentRect = new Rect(100, 0, 48, 48) });
		FramesUntil(() => !thumbnail.enabled);
		// Exactly one show and one hide event reach the services' object, in that order.
		Assert.Equal(new[] { "show", "hide" }, root.GetComponent<Receiver>().got);
	}

	// The event popup menu lists the control buttons by their dbinit texts; a chosen item becomes the current
	// button, the others are hidden, and the items' enable and disable events start.
	[Fact]
	public void EventPopupMenuSelectsControlButton()
	{
		CountedEvent onEnable = null, onDisable = null;
		EventPopupMenu popup = null;
		Services(root =>
		{
			GameObject menuObject = Make("Popup", root.transform);
			onEnable = menuObject.AddComponent<CountedEvent>();
			onDisable = menuObject.AddComponent<CountedEvent>();
			popup = menuObject.AddComponent<EventPopupMenu>();
			popup.menu = new[] { new EventPopupMenuItem { menuItems = new[] {
				new EventPopupMenuItemData { id = "b2", onEnable = new TemplateEvent[] { onEnable } },
				new EventPopupMenuItemData { id = "b1", onDisable = new TemplateEvent[] { onDisable } } } } };
		});
		Frames(1);
		// The item's name is filled from the dbinit text after one frame.
		Assert.Equal("Kviz", popup.menu[0].menuItems[0].name);

		// On a screen narrower than the two icons the control bar scrolls; the menu still follows the current button.
		Screen.width = 80;
		Frames(2);
		Assert.DoesNotContain(Debug.messages, m => m.Key == LogType.Exception);
		Screen.width = 1280;
		Frames(1);

		popup.ToggleVisible();
		GUI.Click(string.Empty);
		Frames(1);

		Assert.Equal("b2", k.controlButtons.GetCurrentButton().id);
		Assert.True(popup.menu[0].menuItems[0].state);
		Assert.False(k.controlButtons.GetButton("b1").visible);
		// Each item's event starts exactly once: b2 is enabled and b1 is disabled.
		Assert.Equal(1, onEnable.started);
		Assert.Equal(1, onDisable.started);
	}
}
