using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// RenderPlayer from player/'s own first scene, with the server stand-in behind the example hosts: loading by URL and id, scene
// access, narration bundles and the self-update; the 3D menu, the loading screen,
// quit and back, the host bridge, account and proxy, the monitor selector and the internet test; the quiz
// started by its control button and a project scene's text services.
public class PlayerTests : SceneTest
{
	const string Base = "http://www.galvodex.example/elnono3D/";
	readonly RuntimePlatform platform = Application.platform;
	GalvoDexServer server;

	public override void Dispose()
	{
		Application.platform = platform;
		Environment.SetEnvironmentVariable("HTTP_PROXY", null);
		server?.Dispose();
		base.Dispose();
	}

	FirstScene Started(RenderPlayerMode mode)
	{
		server = GalvoDexServer.Open();
		return FirstScene.Build(mode, server.url);
	}

	// The scene's ready event reached the player (its analytics hit) the given number of times.
	static bool Ready(string sceneId, int times = 1)
	{
		return RenderPlayer.renderPlayer.googleAnalytics.hits.Count(h => h == "event Test BundleLoaded " + sceneId + " 1") >= times;
	}

	// Load by URL and id, back and forward: the app opens the 3D menu for a signed-in user; from its scene the
	// quiz is asked for by URL and id. Each bundle comes from the server through the proxy setting, its prefab is instantiated,
	// its services initialize and the ready event reaches the player (analytics hit). Back and forward walk the history.
	[Fact]
	public void LoadsBundlesByUrlAndIdFromTheServer()
	{
		FirstScene scene = Started(RenderPlayerMode.GalvoDex_Android);
		string session = server.accounts.Login("student@galvodex.example", "student1");
		server.accounts.SetPremium("student@galvodex.example", true);
		scene.renderPlayer.SendMessage("RunAsValdatroApp", "internals={\"bundleUrl\":\"" + Base + "MOZ/tool/3dmenu\",\"webSessionID\":\"" + session + "\",\"globals\":{\"language\":\"EN\"}}");
		TestHttpServer.FramesUntil(() => Ready("3dmenu"));
		Assert.Equal("3dmenu(Clone)", k.service.transform.root.name);
		Assert.True(k.service.IsInitialized());

		k.service.SendMessageToRenderPlayer("LoadBundle", new object[] { Base + "MOZ/math/koordinatarendszer", "koordinatarendszer", "" });
		TestHttpServer.FramesUntil(() => Ready("koordinatarendszer"));

		Assert.Null(GameObject.Find("3dmenu(Clone)"));
		Assert.Equal("koordinatarendszer(Clone)", k.service.transform.root.name);
		Assert.Equal("koordinatarendszer", kData.sceneId);
		Assert.Equal("Where is the point (2, 3)?", kData.language.dataXML.children[0].children[0].attributes["text"]);
		string[] history = { Base + "MOZ/tool/3dmenu", Base + "MOZ/math/koordinatarendszer" };
		Assert.Equal(history, scene.renderPlayer.bundleUrlHistory);

		scene.renderPlayer.LoadPreviousBundle();
		TestHttpServer.FramesUntil(() => Ready("3dmenu", 2));
		Assert.Equal("3dmenu(Clone)", k.service.transform.root.name);
		scene.renderPlayer.LoadNextBundle();
		TestHttpServer.FramesUntil(() => Ready("koordinatarendszer", 2));
		Assert.Equal("koordinatarendszer(Clone)", k.service.transform.root.name);
		Assert.Equal(history, scene.renderPlayer.bundleUrlHistory);
	}

	// Related projects and the 3D menu: from the quiz the 3D menu opens as a related project, at the address that
	// the service names, and remembers the quiz as its starter.
	[Fact]
	public void OpensTheMenuAsARelatedProject()
	{
		FirstScene scene = Started(RenderPlayerMode.GalvoDex_Android);
		string session = server.accounts.Login("student@galvodex.example", "student1");
		server.accounts.SetPremium("student@galvodex.example", true);
		scene.renderPlayer.SendMessage("RunAsValdatroApp", "internals={\"bundleUrl\":\"" + Base + "MOZ/math/koordinatarendszer\",\"webSessionID\":\"" + session + "\"}");
		TestHttpServer.FramesUntil(() => Ready("koordinatarendszer"));

		k.events.DoExecuteRelated(new RelatedStruct { id = "3dmenu", category = "MOZ/tool" });
		TestHttpServer.FramesUntil(() => Ready("3dmenu"));
		Assert.Equal(Base + "MOZ/tool/3dmenu", k.dataSource.GetBundlePath());
		Assert.Equal("koordinatarendszer", kJson.JsonToString(kData.dbinit["settings"]["starterId"]));
	}

	// Scene access: the server's answer decides whether the quiz asked for from the 3D menu loads. Without a
	// session the register dialog comes and the quiz does not load; a signed-in user is offered the weekly limit: "Open it"
	// loads the quiz, and its open is counted. (A premium user's scene loads at once: back and forward above.)
	[Theory]
	[InlineData(false, "galvodexRegisterAccount")]
	[InlineData(true, "galvodexOpenPremium")]
	public void TheAccessAnswerDecidesWhetherTheQuizLoads(bool signedIn, string dialogId)
	{
		FirstScene scene = Started(RenderPlayerMode.GalvoDex_Android);
		string session = signedIn ? server.accounts.Login("student@galvodex.example", "student1") : "";
		scene.renderPlayer.SendMessage("RunAsValdatroApp", "internals={\"bundleUrl\":\"" + Base + "MOZ/tool/3dmenu\",\"webSessionID\":\"" + session + "\",\"globals\":{\"language\":\"EN\"}}");
		TestHttpServer.FramesUntil(() => Ready("3dmenu"));

		k.service.SendMessageToRenderPlayer("CheckAccessAndLoadBundle", new object[] { Base + "MOZ/math/koordinatarendszer", "koordinatarendszer", "" });
		TestHttpServer.FramesUntil(() => k.windowDialogManager.GetWindowDialog(dialogId) && k.windowDialogManager.GetWindowDialog(dialogId).enabled);
		if (!signedIn)
		{
			Frames(100);
			Assert.Equal("3dmenu(Clone)", k.service.transform.root.name);
			return;
		}
		Assert.Contains(" 3 ", k.windowDialogManager.GetWindowDialog(dialogId).GetDialogMsg());
		GUI.Click("Open it");
		TestHttpServer.FramesUntil(() => Ready("koordinatarendszer"));
		Assert.Single(server.accounts.BySession(session).opened);
	}

	// Scene access stays in force in ValdatroBook mode: a non-free scene that the host opens without a session is refused by the
	// server's open-event log as in GalvoDex mode (the access-forbidden dialog, time stops).
	[Fact]
	public void ValdatroBookModeStillChecksTheAccess()
	{
		FirstScene scene = Started(RenderPlayerMode.ValdatroBook_Windows);
		scene.renderPlayer.SendMessage("RunAsValdatroApp", "internals={\"bundleUrl\":\"" + Base + "MOZ/math/koordinatarendszer\"}");
		TestHttpServer.FramesUntil(() => Time.timeScale == 0f);

		Assert.True(k.windowDialogManager.GetWindowDialog(kConstants.WDIALOG_ACCESS_FORBIDDEN).enabled);
	}

	// Narration bundles: English has no narration bundle on the server, so the service's alternate language (Hungarian)
	// is loaded, and its audio joins the project's data.
	[Fact]
	public void AMissingNarrationFallsBackToTheAlternateLanguage()
	{
		FirstScene scene = Started(RenderPlayerMode.GalvoDex_Android);
		string session = server.accounts.Login("student@galvodex.example", "student1");
		scene.renderPlayer.SendMessage("RunAsValdatroApp", "internals={\"bundleUrl\":\"" + Base + "MOZ/math/koordinatarendszer\",\"webSessionID\":\"" + session + "\"}");
		TestHttpServer.FramesUntil(() => Ready("koordinatarendszer"));

		scene.renderPlayer.SendMessage("LoadNarration", new object[] { "en", true });
		TestHttpServer.FramesUntil(() => k.dataSource.GetInternalLanguageFiles("hu") != null);

		Assert.Equal("narration1", k.dataSource.GetInternalLanguageFiles("hu").audio[0].name);
		Assert.Null(k.dataSource.GetInternalLanguageFiles("en"));
	}

	// Self-update, as far as this machine allows: the Windows build reads the server's version file; a build between
	// the minimum and the latest version downloads the updater into the data folder (starting it is Windows' part), the latest does not.
	[Theory]
	[InlineData("110", true)]
	[InlineData("120", false)]
	public void TheSelfUpdaterDownloadsTheUpdaterForAnOlderBuild(string build, bool downloads)
	{
		FirstScene scene = Started(RenderPlayerMode.GalvoDex_Windows);
		scene.renderPlayer.buildNumber = build;
		string file = Application.dataPath + "/updater.exe";
		System.IO.File.Delete(file);
		RenderPlayerSelfUpdater updater = scene.renderPlayer.GetComponent<RenderPlayerSelfUpdater>();
		updater.InitSelfUpdateWithBaseUrl("http://www.galvodex.example/");
		RenderPlayerSelfUpdater.updateChecked = false;

		updater.StartCoroutine(updater.CheckForUpdates());
		TestHttpServer.FramesUntil(() => RenderPlayerSelfUpdater.updateChecked && (!downloads || System.IO.File.Exists(file)));

		Assert.Equal(downloads, System.IO.File.Exists(file));
		if (downloads)
			Assert.StartsWith("GalvoDex updater placeholder", System.IO.File.ReadAllText(file));
	}

	// Quit and back: the Escape key in a running scene asks the player to quit. The GalvoDex app clears the scene and
	// shows its canvas again; the development player clears the scene; the Chinese app goes to the background (a device call) and
	// ValdatroBook on Windows stays; none quits.
	[Theory]
	[InlineData(RenderPlayerMode.GalvoDex_Android, true)]
	[InlineData(RenderPlayerMode.Development_Android, true)]
	[InlineData(RenderPlayerMode.GalvoDex_Android_Chinese, false)]
	[InlineData(RenderPlayerMode.ValdatroBook_Windows, false)]
	public void EscapeInAScene(RenderPlayerMode mode, bool clears)
	{
		FirstScene scene = Started(mode);
		bool app = mode == RenderPlayerMode.GalvoDex_Android;
		if (app)
			FramesUntil(() => scene.renderPlayer.galvoDexFreeViewCanvas != null, 100);
		scene.renderPlayer.SendMessage("RunAsValdatroApp", "internals={\"bundleUrl\":\"" + Base + "MOZ/tool/3dmenu\"}");
		TestHttpServer.FramesUntil(() => Ready("3dmenu"));
		Assert.False(app && scene.renderPlayer.galvoDexFreeViewCanvas.gameObject.activeSelf);

		Press(KeyCode.Escape);
		EngineLoop.Run(50, () => GameObject.Find("3dmenu(Clone)") == null);

		Assert.Equal(clears, GameObject.Find("3dmenu(Clone)") == null);
		Assert.Equal(app, app && scene.renderPlayer.galvoDexFreeViewCanvas.gameObject.activeSelf);
		Assert.False(Application.isQuitRequested);
	}

	// Quit: the toolbar's exit brings the quit dialog in the Chinese app and in an app that a host opened (on the command
	// line); the dialog's Yes, or Escape in an app that a host opened, quits.
	[Theory]
	[InlineData(RenderPlayerMode.GalvoDex_Android_Chinese, false)]
	[InlineData(RenderPlayerMode.GalvoDex_Ios, true)]
	public void TheExitAsksAndQuits(RenderPlayerMode mode, bool hostOpened)
	{
		FirstScene scene = Started(mode);
		typeof(RenderPlayerExternalCommunication).GetField("externalOpening", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
			.SetValue(scene.renderPlayer.externalCommunication, hostOpened);
		scene.renderPlayer.SendMessage("RunAsValdatroApp", Host("MOZ/tool/3dmenu"));
		TestHttpServer.FramesUntil(() => Ready("3dmenu"));

		k.events.DoExternalApplicationQuit(ApplicationQuitEvent.ToolBarExitButton);
		FramesUntil(() => Dialog(kConstants.WDIALOG_QUITWINDOW));
		Assert.False(Application.isQuitRequested);

		if (hostOpened)
			Press(KeyCode.Escape);
		else
			GUI.Click("Yes");
		FramesUntil(() => Application.isQuitRequested, 10);
	}

	// Back to the 3D menu: with returnToMenu3D, Escape in a project started from the menu opens the menu again; Escape
	// in the menu clears it, and the development browser goes back to its main list.
	[Fact]
	public void EscapeReturnsToTheMenu()
	{
		FirstScene scene = Started(RenderPlayerMode.Development_Android);
		scene.renderPlayer.returnToMenu3D = true;
		scene.renderPlayer.SendMessage("RunAsValdatroApp", Host("MOZ/tool/3dmenu"));
		TestHttpServer.FramesUntil(() => Ready("3dmenu"));
		Menu3DManager menu = UnityEngine.Object.FindObjectOfType<Menu3DManager>();
		menu.StartScene(menu.scenes[0].projectData);
		TestHttpServer.FramesUntil(() => Ready("koordinatarendszer"));
		Assert.Equal(new[] { "MOZ", "math" }, new[] { scene.renderPlayer.GetCurrent3DMainCategory(), scene.renderPlayer.GetCurrent3DSubCategory() });
		scene.renderPlayer.directory = "MOZ/tool/";

		Press(KeyCode.Escape);
		TestHttpServer.FramesUntil(() => Ready("3dmenu", 2));
		Assert.Equal("MOZ/tool/", scene.renderPlayer.directory);

		Press(KeyCode.Escape);
		FramesUntil(() => GameObject.Find("3dmenu(Clone)") == null, 50);
		Assert.Equal(string.Empty, scene.renderPlayer.directory);
	}

	// The internet test: a project that brings its data inside checks the internet once it is loaded; with no answer the
	// player goes offline.
	[Fact]
	public void AProjectWithItsDataInsideFindsNoInternet()
	{
		FirstScene scene = Started(RenderPlayerMode.Development_Android);
		((GameObject)Resources.Load(ContentPrefabs.Folder + ContentPrefabs.Menu3D)).transform.Find("Service").GetComponent<kDataSource>().accessMode = DataAccessMode.Internal;
		scene.renderPlayer.SendMessage("RunAsValdatroApp", Host("MOZ/tool/3dmenu"));
		TestHttpServer.FramesUntil(() => scene.renderPlayer.GetComponent<RenderPlayerBundleWWW>()?.GetDownload()?.url.Contains(".a3d") == true
			&& scene.renderPlayer.GetComponent<RenderPlayerBundleWWW>().GetDownload().isDone);
		Assert.False(scene.renderPlayer.GetOfflineModeOn());

		server.Dispose();
		TestHttpServer.FramesUntil(() => scene.renderPlayer.GetOfflineModeOn());
	}

	static string Host(string project, string session = "")
	{
		return "internals={\"bundleUrl\":\"" + Base + project + "\",\"webSessionID\":\"" + session + "\",\"globals\":{\"language\":\"EN\"}}";
	}

	static bool Dialog(string id)
	{
		return k.windowDialogManager && k.windowDialogManager.GetWindowDialog(id) && k.windowDialogManager.GetWindowDialog(id).enabled;
	}

	// The 3D menu and a scene from it: in the quiz, the navigate dialog's Yes fades the scene out to the player's
	// loader camera and opens the 3D menu. There the menu camera stands on its rail, and the wall's row shows the quiz's preview in its view.
	[Fact]
	public void TheMenuOpensFromTheDialog()
	{
		FirstScene scene = Started(RenderPlayerMode.GalvoDex_Android);
		string session = server.accounts.Login("student@galvodex.example", "student1");
		server.accounts.SetPremium("student@galvodex.example", true);
		scene.renderPlayer.SendMessage("RunAsValdatroApp", Host("MOZ/math/koordinatarendszer", session));
		TestHttpServer.FramesUntil(() => Ready("koordinatarendszer"));

		k.windowDialogManager.StartCoroutine(k.galvoDexSceneAccessManager.RequestOpen3DMenu(new object[1]));
		TestHttpServer.FramesUntil(() => Dialog("navigateToMenu3D"));
		GUI.Click("Yes");
		FramesUntil(() => AudioListener.volume == 0f);
		Assert.Equal(kConstants.LOADER_CAMERA_OBJECT, k.cameraManager.GetCurrentCamera().name);
		TestHttpServer.FramesUntil(() => Ready("3dmenu"));
		Assert.Same(scene.renderPlayer.transform, scene.renderPlayer.transform.Find(kConstants.LOADER_OBJECT).parent);

		Menu3DManager menu = UnityEngine.Object.FindObjectOfType<Menu3DManager>();
		Frames(2);
		Assert.Same(menu.menuCamera, k.cameraManager.GetCurrentCamera());
		Assert.Equal(menu.menuCamera.railCurve.GetPoint(0.5f), menu.menuCamera.transform.position);
		Menu3DImagePreview preview = UnityEngine.Object.FindObjectOfType<Menu3DImagePreview>();
		Assert.True(preview.filterDisplayAttached);
		Assert.Equal(0f, (float)menu.projectRailIndexDifferences["koordinatarendszer"]);
		// The preview lies on the wall's curve (moved along its facing by its view depth); a row update (as the menu editor
		// does) lays it out again, a unit of the menu's preview prototype and a gap along the wall's first side, on the curve.
		Menu3DRow row = preview.GetComponentInParent<Menu3DRow>();
		Menu3DImageBasePosition place = preview.imageBasePosition;
		Assert.Equal(Math.Abs(place.GetViewDepth()), Vector3.Distance(row.wall.curve.GetPoint(0.5f), preview.transform.position), 3);
		row.update = true;
		Frames(1);
		row.update = false;
		FramesUntil(() => Math.Abs(place.curveSegmentIndex - (1f + row.wall.GetGapUnitSize()) / 20f) < 1e-5f);
		Assert.Equal(Math.Abs(place.GetViewDepth()), Vector3.Distance(row.wall.curve.GetPoint(place.curveSegmentIndex), preview.transform.position), 3);
	}

	// The quiz from the 3D menu: the menu opens the quiz; a click on its control button opens the event popup menu,
	// whose item starts the button's template event, which starts the quiz.
	// Each question shows its point and switches to its camera; a wrong and a right answer picked in the window are counted.
	[Fact]
	public void TheQuizStartsFromItsControlButton()
	{
		FirstScene scene = Started(RenderPlayerMode.GalvoDex_Android);
		string session = server.accounts.Login("student@galvodex.example", "student1");
		server.accounts.SetPremium("student@galvodex.example", true);
		scene.renderPlayer.SendMessage("RunAsValdatroApp", Host("MOZ/tool/3dmenu", session));
		TestHttpServer.FramesUntil(() => Ready("3dmenu"));
		Menu3DManager menu = UnityEngine.Object.FindObjectOfType<Menu3DManager>();
		menu.StartScene(menu.scenes[0].projectData);
		TestHttpServer.FramesUntil(() => Ready("koordinatarendszer"));
		WindowQuiz window = UnityEngine.Object.FindObjectOfType<WindowQuiz>();
		EventPopupMenu popup = UnityEngine.Object.FindObjectOfType<EventPopupMenu>();
		Renderer[] points = { GameObject.Find("pont_A").renderer, GameObject.Find("pont_B").renderer };
		FramesUntil(() => popup.initialized);
		Assert.Equal("Quiz", popup.menu[0].menuItems[0].name);

		GUI.Click("Quiz");
		Frames(1);
		GUI.Click(string.Empty);
		FramesUntil(() => window.enabled && k.cameraManager.GetCurrentCamera().name == "Side Camera");
		Assert.Equal("Where is the point (2, 3)?", window.question);
		Assert.Equal(new[] { "A", "B", "C", "D" }, window.answers.OrderBy(a => a));
		Assert.Equal(new[] { true, false }, points.Select(p => p.enabled));
		GUI.Click("B");
		Frames(2);
		Assert.Equal(new[] { 1, 1, 0, 4 }, new[] { window.current, window.wrong, window.right, window.max });

		GUI.Click("Next");
		FramesUntil(() => k.cameraManager.GetCurrentCamera().name == "Main Camera");
		Assert.Equal("Where is the point (-1, 4)?", window.question);
		Assert.Equal(new[] { false, true }, points.Select(p => p.enabled));
		GUI.Click("B");
		Frames(2);
		Assert.Equal(new[] { 2, 1, 1, 4 }, new[] { window.current, window.wrong, window.right, window.max });
	}

	// Text services of a project scene: the quiz's prefab gets a 2D label and a pointer line to it. Once
	// the camera's texts and lines are on (the camera manager's part), a tap on the label selects it (the scene camera's GUILayer
	// finds it), Ctrl+C copies it (no info or export page is shown) and the line ends at the label's background.
	[Fact]
	public void TheSceneTextsAreTappedCopiedAndPointedAt()
	{
		FirstScene scene = Started(RenderPlayerMode.GalvoDex_Android);
		Transform quiz = ((GameObject)Resources.Load(ContentPrefabs.Folder + ContentPrefabs.Quiz)).transform;
		kText2D label = Make("Label", quiz).AddComponent<kText2D>();
		label.transform.position = new Vector3(1f, 1f, 0f);
		label.loadFromDataFile = false;
		label.text = "Origin";
		kLine line = Make("Origin Point", quiz).AddComponent<kLine>();
		line.@base.@object = label.gameObject;
		label.lines = new[] { line };
		scene.renderPlayer.SendMessage("RunAsValdatroApp", Host("MOZ/math/koordinatarendszer"));
		TestHttpServer.FramesUntil(() => Ready("koordinatarendszer"));
		kCameraControl camera = k.cameraManager.GetCurrentCamera();
		FramesUntil(() => label.gameObject.activeSelf);

		Vector2 at = camera.camera.WorldToScreenPoint(label.transform.position);
		foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Ended })
		{
			Input.SetTouches(new Touch { fingerId = 0, position = at, phase = phase });
			Frames(1);
		}
		Input.SetTouches();
		FramesUntil(() => k.textManager.GetSelectedText2D() && k.textManager.GetSelectedText2D().name == "Label");
		Event.Queue(new Event { type = EventType.KeyDown, keyCode = KeyCode.C, control = true });
		Frames(1);
		Assert.Equal("Origin", GUIUtility.systemCopyBuffer);
		Assert.True(GameObject.Find("Origin Point").GetComponent<kLine>().@base.offset < 0f);
	}

	// The loading screen: the project comes up behind the skin's (Flat) loader, set up for its category with the
	// quiz's own logo; the loader's progress bar fills while the bundle downloads and initializes, and the scene's services wait
	// until it is full. The ready scene logs the load's two timings.
	[Fact]
	public void TheLoadingScreenShowsTheProgressAndLogsItsTimes()
	{
		FirstScene scene = Started(RenderPlayerMode.GalvoDex_Android);
		RenderPlayer.loadingProgress.showProgress = true;
		scene.renderPlayer.SendMessage("RunAsValdatroApp", Host("MOZ/math/koordinatarendszer"));
		var fills = new List<float>();
		TestHttpServer.FramesUntil(() =>
		{
			GameObject loader = GameObject.Find(kConstants.LOADER_OBJECT);
			if (loader)
				fills.Add(loader.GetComponent<RenderPlayerLoadingProgressData>().progressBarImage.fillAmount);
			return Ready("koordinatarendszer");
		});

		LoaderObjectManager manager = UnityEngine.Object.FindObjectOfType<LoaderObjectManager>();
		RenderPlayerLoadingProgressData data = manager.loaderGameObject.GetComponent<RenderPlayerLoadingProgressData>();
		Assert.Equal(LoaderObjectType.Flat, manager.type);
		Assert.Equal(new[] { "MOZ", "math", "koordinatarendszer" }, new[] { data.mainCategoryId, data.subCategoryId, data.projectId });
		Assert.Equal("koordinatarendszer", data.categoryIconImage.sprite.name);
		float[] rising = fills.Skip(fills.IndexOf(fills.Min())).ToArray();
		Assert.True(rising[0] < 0.1f && rising.Last() == 1f, "progress " + string.Join(" ", rising));
		Assert.Equal(rising.OrderBy(f => f), rising);
		foreach (string phase in new[] { "WWW Load", "Bundle Load" })
			Assert.Single(scene.renderPlayer.googleAnalytics.hits, h => h.StartsWith("timing TestBundleLoadingTime ") && h.EndsWith(" " + phase + " koordinatarendszer"));
	}

	// The draw tool: each load shows the player's draw tool; the user has not drawn, so a drag up
	// on the left contrast strip of the quiz that a signed-in user opened raises the contrast.
	[Fact]
	public void TheContrastStripWorksWhileTheDrawToolIsShown()
	{
		FirstScene scene = Started(RenderPlayerMode.GalvoDex_Android);
		scene.renderPlayer.SendMessage("RunAsValdatroApp", Host("MOZ/math/koordinatarendszer", server.accounts.Login("student@galvodex.example", "student1")));
		TestHttpServer.FramesUntil(() => Ready("koordinatarendszer"));
		float contrast = k.contrast.contrast;

		Input.SetTouches(new Touch { position = new Vector2(10, Screen.height - 100), phase = TouchPhase.Began });
		Frames(1);
		Input.SetTouches(new Touch { position = new Vector2(10, Screen.height - 60), deltaPosition = new Vector2(0, 40), phase = TouchPhase.Moved });
		Frames(1);
		Input.SetTouches();
		Assert.True(k.contrast.contrast > contrast);
	}

	// VR mode: the host's vr setting starts VR mode in the quiz that a signed-in user opens: the
	// scene goes full screen and the VR warning comes first.
	[Fact]
	public void TheHostsVRSettingStartsVRMode()
	{
		FirstScene scene = Started(RenderPlayerMode.GalvoDex_Android);
		scene.renderPlayer.SendMessage("RunAsValdatroApp", Host("MOZ/math/koordinatarendszer", server.accounts.Login("student@galvodex.example", "student1")).Replace("\"EN\"", "\"EN\",\"vr\":true"));
		TestHttpServer.FramesUntil(() => Ready("koordinatarendszer"));

		CanvasGroup warning = GameObject.Find("VrWarningUI").GetComponent<CanvasGroup>();
		FramesUntil(() => warning.alpha == 1, 100);
		Assert.True(kGlobals.fullScreen);
	}

	// Cancel, clear and reload: Escape while the quiz loads cancels the load and the app canvas comes back. Reloading opens
	// the quiz; the clear before it removes what was left at the root, but keeps the player's own objects.
	[Fact]
	public void EscapeCancelsTheLoadAndReloadOpensTheProject()
	{
		FirstScene scene = Started(RenderPlayerMode.GalvoDex_Android);
		FramesUntil(() => scene.renderPlayer.galvoDexFreeViewCanvas != null, 100);
		scene.renderPlayer.SendMessage("RunAsValdatroApp", Host("MOZ/math/koordinatarendszer"));
		FramesUntil(() => scene.renderPlayer.GetComponent<RenderPlayerBundleWWW>() != null);
		Assert.True(scene.renderPlayer.loadingInProgress);

		Press(KeyCode.Escape);
		Assert.False(scene.renderPlayer.loadingInProgress);
		Assert.Null(scene.renderPlayer.GetComponent<RenderPlayerBundleWWW>());
		Assert.True(scene.renderPlayer.galvoDexFreeViewCanvas.gameObject.activeSelf);

		new GameObject("Left at the root");
		scene.renderPlayer.ReloadScene();
		TestHttpServer.FramesUntil(() => Ready("koordinatarendszer"));
		Assert.Null(GameObject.Find("Left at the root"));
		Assert.All(scene.roots, root => Assert.True(root));
	}

	public class HostMessages : MonoBehaviour
	{
		public readonly List<string> got = new List<string>(), toHost = new List<string>();
		public void ShowPage(object[] p) { got.Add((string)p[0]); }
		public void OnSendJsonMsgToValdatroBook(object[] p) { toHost.Add((string)p[0]); }
	}

	// The host bridge: each function of the host's request reaches the running scene as an event with its parameters as
	// JSON; in mozaBook mode the player tells the host when it loses and regains the focus.
	[Fact]
	public void TheHostsRequestReachesTheSceneAndTheFocusReachesTheHost()
	{
		FirstScene scene = Started(RenderPlayerMode.GalvoDex_Android);
		scene.renderPlayer.SendMessage("RunAsValdatroApp", Host("MOZ/tool/3dmenu"));
		TestHttpServer.FramesUntil(() => Ready("3dmenu"));
		HostMessages messages = k.service.transform.root.gameObject.AddComponent<HostMessages>();

		scene.renderPlayer.SendMessage("ExecuteValdatroBookRequest", "{\"ShowPage\":{\"id\":\"search\"}}");
		Assert.Equal("{\"id\":\"search\"}", messages.got.Single());

		scene.renderPlayer.SetMozabookMode(true);
		EngineLoop.SendApplicationMessage("OnApplicationFocus", false);
		EngineLoop.SendApplicationMessage("OnApplicationFocus", true);
		Assert.Equal(new[] { "{\"OnActivate\":{\"activate\":\"false\"}}", "{\"OnActivate\":{\"activate\":\"true\"}}" }, messages.toHost);
	}

	// The host's settings: the host's JSON opens the quiz in its language, with its volume, skin and skin size, and its
	// dictionary ("HU") as the second language. The quiz's label has the Hungarian translation: it shows its flag where the
	// language differs from it. A language that the project lacks leaves the project's default.
	[Theory]
	[InlineData("hu", "hu", "Hol van a (2, 3) pont?", false)]
	[InlineData("de", "en", "Where is the point (2, 3)?", true)]
	public void TheHostsSettingsReachTheScene(string language, string shown, string label, bool flag)
	{
		FirstScene scene = Started(RenderPlayerMode.GalvoDex_Android);
		scene.renderPlayer.SendMessage("RunAsValdatroApp", "internals={\"bundleUrl\":\"" + Base + "MOZ/math/koordinatarendszer\",\"globals\":{\"language\":\"" + language
			+ "\",\"dictionary\":\"HU\",\"volume\":5,\"skin\":\"Flat\",\"guiscale\":150},\"locals\":{\"initButton\":\"b2\"}}");
		TestHttpServer.FramesUntil(() => Ready("koordinatarendszer"));

		kText2D text = k.service.transform.root.Find("Question").GetComponent<kText2D>();
		Assert.Equal(new[] { shown, label, "Flat" }, new[] { kGlobals.languageId, text.GetText(), kGlobals.skinId });
		Assert.Equal(new[] { 0.5f, 1.5f }, new[] { kGlobals.volume, kGlobals.skinSize });
		Assert.Equal(new object[] { "hu", flag }, new object[] { kData.secondaryLanguage.id, text.IsTranslatable() });
	}

	// Account, session and proxy: the proxy setting sends the downloads to the stand-in, over plain http; the special account
	// goes with the next download only; the session postfix goes with the project's bundle and the scene's data files.
	[Fact]
	public void ProxySpecialAccountAndSessionGoWithTheDownloads()
	{
		FirstScene scene = FirstScene.Build(RenderPlayerMode.GalvoDex_Android);
		server = GalvoDexServer.Open();
		scene.renderPlayer.SetProxySettings("{\"server\":\"" + server.url + "\"}");
		scene.renderPlayer.SetSpecialAccount(new object[] { "teacher", "secret" });

		DownloadStruct first = RenderPlayer.downloadManager.CreateDownload(Base + "MOZ/tool/3dmenu/dbinit.js");
		DownloadStruct second = RenderPlayer.downloadManager.CreateDownload(Base + "MOZ/math/koordinatarendszer/dbinit.js");
		Assert.Equal(Base + "MOZ/tool/3dmenu/dbinit.js?loginname=teacher&password=secret", first.url);
		Assert.Equal(Base + "MOZ/math/koordinatarendszer/dbinit.js", second.url);
		TestHttpServer.FramesUntil(() => first.isDone && second.isDone);
		Assert.Contains("\"3dmenu\"", first.text);

		FirstScene.UseServer(server.url);
		scene.renderPlayer.SetUrlSessionPostFix("?PHPSESSID=s1&SID=s1");
		scene.renderPlayer.SendMessage("RunAsValdatroApp", Host("MOZ/math/koordinatarendszer"));
		TestHttpServer.FramesUntil(() => Ready("koordinatarendszer"));
		Assert.EndsWith("/koordinatarendszer.a3d?PHPSESSID=s1&SID=s1", scene.renderPlayer.GetComponent<RenderPlayerBundleWWW>().url);
		Assert.Equal("?PHPSESSID=s1&SID=s1", k.dataSource.GetBundleUrlPostFix());
	}

	// The monitor selector: on a big screen that the host reported, a free user's scene brings the big-screen dialog;
	// losing the focus turns the saved full-screen mode off.
	[Fact]
	public void TheMonitorSelector()
	{
		FirstScene scene = Started(RenderPlayerMode.GalvoDex_Android);
		scene.renderPlayer.SendMessage("FoundBigScreen");
		scene.renderPlayer.SendMessage("RunAsValdatroApp", Host("MOZ/tool/3dmenu"));
		TestHttpServer.FramesUntil(() => Dialog("bigScreenFreeUser"));

		PlayerPrefs.SetInt("Screenmanager Is Fullscreen mode", 1);
		EngineLoop.SendApplicationMessage("OnApplicationFocus", false);
		Assert.Equal(0, PlayerPrefs.GetInt("Screenmanager Is Fullscreen mode"));
	}
}
