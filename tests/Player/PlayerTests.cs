using System;
using System.Linq;
using UnityEngine;
using Xunit;

// RenderPlayer from player/'s own first scene, with the server stand-in behind the example hosts: loading by URL and id, scene
// access, narration bundles and the self-update (player.md §1 jobs 2, 13, 20; app.md job 32).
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

	// Load by URL and id (job 2), back and forward (job 5): the app opens the 3D menu for a signed-in user; from its scene the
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

	// Related projects and the 3D menu (jobs 3, 4, 6): from the quiz the 3D menu opens as a related project, at the address that
	// the service names, and remembers the quiz as its starter; from the menu the quiz opens again.
	[Fact]
	public void OpensTheMenuAsARelatedProjectAndAProjectFromTheMenu()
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

		scene.renderPlayer.OpenSceneFrom3DMenu("MOZ", "math", "koordinatarendszer");
		TestHttpServer.FramesUntil(() => Ready("koordinatarendszer", 2));
		Assert.Equal(new[] { "MOZ", "math" }, new[] { scene.renderPlayer.GetCurrent3DMainCategory(), scene.renderPlayer.GetCurrent3DSubCategory() });
	}

	// Scene access (app.md job 32): the server's answer decides whether the quiz asked for from the 3D menu loads. Without a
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

	// Narration bundles (job 13): English has no narration bundle on the server, so the service's alternate language (Hungarian)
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

	// Self-update (job 20), as far as this machine allows: the Windows build reads the server's version file; a build between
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
		// The updater is binary, and the download manager's proxy way gives such a file as text only: it goes the direct way (HTTP_PROXY).
		RenderPlayer.downloadManager.useProxy = false;
		RenderPlayer.downloadManager.SetSecureProtocolForcing(false);

		updater.StartCoroutine(updater.CheckForUpdates());
		TestHttpServer.FramesUntil(() => RenderPlayerSelfUpdater.updateChecked && (!downloads || System.IO.File.Exists(file)));

		Assert.Equal(downloads, System.IO.File.Exists(file));
		if (downloads)
			Assert.StartsWith("GalvoDex updater placeholder", System.IO.File.ReadAllText(file));
	}

	// Quit and back (job 11): the Escape key in a running scene asks the player to quit. The GalvoDex app clears the scene and
	// shows its canvas again; the development player clears the scene; neither quits.
	[Theory]
	[InlineData(RenderPlayerMode.GalvoDex_Android)]
	[InlineData(RenderPlayerMode.Development_Android)]
	public void EscapeInAScene(RenderPlayerMode mode)
	{
		FirstScene scene = Started(mode);
		bool app = mode == RenderPlayerMode.GalvoDex_Android;
		if (app)
			FramesUntil(() => scene.renderPlayer.galvoDexFreeViewCanvas != null, 100);
		scene.renderPlayer.SendMessage("RunAsValdatroApp", "internals={\"bundleUrl\":\"" + Base + "MOZ/tool/3dmenu\"}");
		TestHttpServer.FramesUntil(() => Ready("3dmenu"));
		Assert.False(app && scene.renderPlayer.galvoDexFreeViewCanvas.gameObject.activeSelf);

		Input.SetKey(KeyCode.Escape, true);
		Frames(1);
		Input.SetKey(KeyCode.Escape, false);
		FramesUntil(() => GameObject.Find("3dmenu(Clone)") == null, 50);

		Assert.Equal(app, app && scene.renderPlayer.galvoDexFreeViewCanvas.gameObject.activeSelf);
		Assert.False(Application.isQuitRequested);
	}
}
