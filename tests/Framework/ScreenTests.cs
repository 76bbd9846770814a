using UnityEngine;
using Xunit;

// kScreen: the virtual screen rect with its resize and orientation events, the resolution for the performance level,
// and the screen capture with its scaling.
public class ScreenTests : SceneTest
{
	/// <summary>
	/// Screen state, globals and the registered skin are restored in Dispose so the next test
	/// starts from the defaults.
	/// </summary>
	readonly int width = Screen.width, height = Screen.height;
	readonly float dpi = Screen.dpi;
	readonly ScreenOrientation orientation = Screen.orientation;
	readonly bool sceneStarted = kGlobals.sceneStarted;
	readonly float skinSize = kGlobals.skinSize;

	public override void Dispose()
	{
		Screen.SetResolution(width, height, false);
		Screen.dpi = dpi;
		Screen.orientation = orientation;
		kGlobals.sceneStarted = sceneStarted;
		kGlobals.skinSize = skinSize;
		// Removes the skin that Page registers.
		Resources.Register(kSkinManager.skin.prefix + kConstants.SKIN_GUI_SKIN, null);
		base.Dispose();
	}

	// A page as wide as the skin's "Page" style, shown by the page manager; the test waits until it has slid in.
	static kPage Page(GameObject root)
	{
		GUISkin skin = ScriptableObject.CreateInstance<GUISkin>();
		// The page takes this fixed width from the screen rect once it has slid in.
		skin.customStyles = new[] { new GUIStyle { name = "Page", fixedWidth = 300 } };
		Resources.Register(kSkinManager.skin.prefix + kConstants.SKIN_GUI_SKIN, skin);
		return Make("Info Page", root.transform).AddComponent<kPage>();
	}

	static GameObject Scene()
	{
		return ServiceScene.Build(typeof(kData), typeof(kControl), typeof(kScreen), typeof(kPerformance), typeof(kFPS),
			typeof(kSkinManager), typeof(kPageManager), typeof(kToolBar), typeof(kControlBar));
	}

	// The page (once slid in) and the bars take their strips; once the scene runs, a change of the rect or a device turn
	// is announced (and nothing while the rect stays).
	[Fact]
	public void VirtualScreenRectFollowsPageBarsAndOrientation()
	{
		Screen.SetResolution(1280, 800, true);
		GameObject root = Scene();
		kPage page = Page(root);
		root.SetActive(true);
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		kGlobals.sceneStarted = true;
		EventLog log = root.GetComponent<EventLog>();

		k.toolBar.rect = new Rect(0, 0, 1280, 40);
		k.controlBar.rect = new Rect(0, 740, 1280, 60);
		k.pageManager.ShowPage(page);
		// The extra frame lets kScreen update its rect after the page's width settles.
		FramesUntil(() => page.GetVisibleWidth() == 300, 100);
		Frames(1);

		// Height is bottom minus top: 740 - 36 = 704.
		Assert.Equal(new[] { 0, 984, 36, 740, 984, 704 }, new[] { kScreen.rect.left, kScreen.rect.right, kScreen.rect.top, kScreen.rect.bottom, kScreen.rect.width, kScreen.rect.height });
		// The resize event carries the rect, the screen's width and height, and false.
		Assert.Equal(new object[] { kScreen.rect, 1280, 800, false }, log.Last("OnScreenResize"));
		int resizes = log.Count("OnScreenResize");
		// Two more frames with the same rect must add no resize event.
		Frames(2);
		Assert.Equal(resizes, log.Count("OnScreenResize"));

		Screen.orientation = ScreenOrientation.Portrait;
		k.pageManager.HidePage();
		FramesUntil(() => !page.enabled, 100);
		Frames(1);

		Assert.Equal(new object[] { ScreenOrientation.LandscapeLeft, ScreenOrientation.Portrait }, log.Last("OnScreenOrientationChanged"));
		// With the page hidden the rect reaches the screen's full width again.
		Assert.Equal(1280, kScreen.rect.right);
	}

	// A right-to-left language puts the page on the left.
	[Fact]
	public void RightToLeftPageCoversTheLeftSide()
	{
		Screen.SetResolution(1280, 800, true);
		GameObject root = Scene();
		kPage page = Page(root);
		root.SetActive(true);
		kData.language = new LanguageStruct { id = "ar", textDirection = RTLNS.TextDirection.RightToLeft };

		k.pageManager.ShowPage(page);
		FramesUntil(() => page.GetVisibleWidth() == 300, 100);
		Frames(1);
		// The default language is put back before the asserts; the rect keeps what it took while
		// the page showed.
		kData.language = new LanguageStruct();

		// In right-to-left text the page's 300 pixels come off the left edge.
		Assert.Equal(300, kScreen.rect.left);
		Assert.Equal(1280, kScreen.rect.right);
	}

	// A low performance level lowers a large screen's resolution (1.5 for medium, then 2 more for low), the skin follows
	// the new size, and the original resolution comes back on reset.
	[Fact]
	public void LowPerformanceLowersResolution()
	{
		Screen.SetResolution(1920, 1080, true);
		kGlobals.skinSize = 1;
		GameObject root = Scene();
		root.SetActive(true);
		Frames(1);

		k.performance.SetLevel(PerformanceLevel.Low);
		// 1920 / 1.5 / 2 = 640 and 1080 / 1.5 / 2 = 360.
		Assert.Equal(new[] { 640, 360 }, new[] { Screen.width, Screen.height });
		Assert.True(k.screen.IsResolutionDivisorChanged());
		// The skin follows the new size a few frames later, not at once.
		FramesUntil(() => kGlobals.skinSize < 1, 20);
		// 360 / 768 ≈ 0.4688.
		Assert.Equal(360f / 768f, kGlobals.skinSize, 4);

		k.screen.StartCoroutine(k.screen.ResetResolution());
		// Checked right after StartCoroutine, so the original resolution comes back in the
		// coroutine's first step.
		Assert.Equal(new[] { 1920, 1080 }, new[] { Screen.width, Screen.height });
	}

	// Tablets by physical diagonal (inches = diagonal pixels / dpi; 7" or more is a tablet).
	[Theory]
	[InlineData(1920, 1080, 160f, true)]
	[InlineData(1920, 1080, 440f, false)]
	public void TabletByPhysicalSize(int w, int h, float screenDpi, bool tablet)
	{
		Screen.SetResolution(w, h, true);
		Screen.dpi = screenDpi;
		Scene().SetActive(true);

		Assert.Equal(tablet, k.screen.IsDeviceTablet());
	}

	// The screenshot event carries the captured texture (after the frame is drawn), opaque and scaled to the asked size.
	[Fact]
	public void ScreenshotEventCarriesTheScaledCapture()
	{
		Screen.SetResolution(320, 200, true);
		GameObject root = Scene();
		root.SetActive(true);
		EventLog log = root.GetComponent<EventLog>();

		k.screen.TakeScreenshot(64, 40);
		// The capture happens after the frame is drawn, so the test waits one frame.
		Frames(1);

		Texture2D shot = (Texture2D)log.Last("OnScreenshot")[0];
		Assert.Same(k.screen.GetScreenshotTexture(), shot);
		Assert.Equal(new[] { 64, 40 }, new[] { shot.width, shot.height });
		Assert.Equal(1f, shot.GetPixel(10, 10).a, 3);
	}

	// The 3x3 filter keeps a flat area's colour and mixes colours only across an edge.
	[Fact]
	public void ScaleTextureFiltersAcrossEdges()
	{
		GameObject root = Scene();
		root.SetActive(true);
		Texture2D source = new Texture2D(8, 8);
		for (int y = 0; y < 8; y++)
			for (int x = 0; x < 8; x++)
				source.SetPixel(x, y, x < 4 ? Color.red : Color.blue);

		// Each output pixel covers a 4x4 block; only the right one's filter reaches across the
		// red-blue edge at x = 4.
		Texture2D scaled = k.screen.ScaleTexture(source, 2, 2, false);

		Assert.Equal(new[] { 2, 2 }, new[] { scaled.width, scaled.height });
		Assert.Equal(1f, scaled.GetPixel(0, 0).r, 2);
		Assert.Equal(0f, scaled.GetPixel(0, 0).b, 2);
		Assert.True(scaled.GetPixel(1, 0).b > 0.5f && scaled.GetPixel(1, 0).r > 0f);
		// At the source's own size the same texture comes back, not a copy.
		Assert.Same(source, k.screen.ScaleTexture(source, 8, 8));
	}
}
