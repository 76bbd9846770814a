using System.IO;
using UnityEngine;
using Xunit;

// Project data loading (the service start-up): kDataSource with ServiceData,
// XMLData, DbInitData, LanguageData and ConfigData, initialized in order by kService. Downloads go through the
// player's kDownloadManager, so the scene holds the RenderPlayer object as the first scene does.
public class DataLoadingTests : SceneTest
{
	/// <summary>
	/// Globals saved at construction and put back in Dispose, since the constructor and the tests
	/// change them for the whole process.
	/// </summary>
	readonly string languageId = kGlobals.languageId, secondaryLanguageId = kGlobals.secondaryLanguageId;
	readonly RuntimePlatform platform = Application.platform;
	readonly NetworkReachability reachability = Application.internetReachability;

	public DataLoadingTests()
	{
		// Empty ids make the loading pick the service's default language, so the first language
		// change is announced from "" to "en".
		kGlobals.languageId = kGlobals.secondaryLanguageId = string.Empty;
	}

	public override void Dispose()
	{
		kGlobals.languageId = languageId; kGlobals.secondaryLanguageId = secondaryLanguageId;
		// Set by DataUrlsByPlatformAndBundle and ConnectivityChecks; restoring them keeps those
		// changes out of later tests.
		Application.platform = platform;
		Application.internetReachability = reachability;
		base.Dispose();
	}

	/// <summary>
	/// Returns the download manager so a test can turn off its https forcing before it downloads
	/// from the local http server.
	/// </summary>
	static kDownloadManager Player()
	{
		GameObject player = Make("RenderPlayer");
		kDownloadManager downloadManager = player.AddComponent<kDownloadManager>();
		player.AddComponent<RenderPlayer>();
		return downloadManager;
	}

	// service → data.xml → dbinit → languages → config, each waiting for the one before.
	static GameObject DataScene(DataAccessMode mode)
	{
		GameObject root = ServiceScene.Build(typeof(kData), typeof(kControl), typeof(kDataSource), typeof(ServiceData), typeof(XMLData),
			typeof(DbInitData), typeof(LanguageData), typeof(ConfigData));
		// Set while the root is still inactive, because the data source reads it when the scene
		// wakes on SetActive.
		root.GetComponent<kDataSource>().accessMode = mode;
		kAsset[] order = { root.GetComponent<ServiceData>(), root.GetComponent<XMLData>(), root.GetComponent<DbInitData>(), root.GetComponent<LanguageData>(), root.GetComponent<ConfigData>() };
		var processes = new InitializationProcess[order.Length];
		for (int i = 0; i < order.Length; i++)
			processes[i] = new InitializationProcess(order[i], i == 0 ? new kAsset[0] : new kAsset[] { order[i - 1] }, new kAsset[0]);
		// Assigned before activation, as kService reads the process list when it starts.
		root.GetComponent<kService>().initializationProcessData = processes;
		return root;
	}

	// External files in the player's data folder: the service starts when all is in, the data-loaded event comes once,
	// and the default language (the service's) is set.
	[Fact]
	public void ExternalProjectLoadsInOrder()
	{
		FrameworkData.CopyProject(Application.dataFolder);
		Player();
		GameObject root = DataScene(DataAccessMode.External);
		EventLog log = root.GetComponent<EventLog>();
		root.SetActive(true);

		TestHttpServer.FramesUntil(() => k.service.IsInitialized());

		Assert.Equal(1, log.Count("OnDataLoaded"));
		Assert.Equal(0, log.Count("OnDataLoadError"));
		Assert.Equal(DataLoadingState.Done, k.dataSource.GetLoadingState());
		// The languages keep the project's order (hu, then en), but the language chosen is the
		// service's default, "en".
		Assert.Equal(new[] { "hu", "en" }, new[] { kData.languages[0].id, kData.languages[1].id });
		Assert.Equal(new[] { "Magyar", "Kvíz", "Magyar szöveg" }, new[] { kData.languages[0].caption, kJson.JsonToString(kData.languages[0].dbinit["title"]), kData.languages[0].dataXML.children[0].children[0].attributes["text"] });
		Assert.Equal("en", kData.language.id);
		// The old id is "" because the constructor cleared the language globals.
		Assert.Equal(new object[] { "", "en" }, log.Last("OnLanguageChanged"));
		Assert.Equal("Quit", kJson.JsonToString(kData.language.service["windows"]["quit"]["title"]));
		Assert.Equal("Project text", kData.language.dataXML.children[0].children[0].attributes["text"]);
		Assert.Equal(8f, kData.config.narrationPhaseManager.narrations[0].languages[0].length);
		Assert.Equal("quiz1", k.data.GetSceneId());
	}

	// Internal mode: the packs in the scene are merged at wake, a pack added later in the next frame; the data comes
	// from the packs (the narration config found by its file name).
	[Fact]
	public void InternalPacksAreMergedAndLoaded()
	{
		Player();
		GameObject root = DataScene(DataAccessMode.Internal);
		InternalFileStruct files = Make("Project Data", root.transform).AddComponent<InternalData>().internalFiles;
		files.service = FrameworkData.Asset("service/js/service.js", "service");
		files.dbinit = FrameworkData.Asset("dbinit.js", "dbinit");
		Texture2D flag = new Texture2D(4, 4);
		files.languages = new[] { new InternalFileLanguageStruct { id = "hu", service = FrameworkData.Asset("languages/hu/service.js", "service"), dbinit = FrameworkData.Asset("languages/hu/dbinit.js", "dbinit"), dataXML = FrameworkData.Asset("languages/hu/data.xml", "data"), largeFlag = flag, smallFlag = flag } };
		InternalFileStruct narration = Make("Narration Data").AddComponent<InternalData>().internalFiles;
		narration.languages = new[] { new InternalFileLanguageStruct { id = "en", service = FrameworkData.Asset("languages/en/service.js", "service"), dbinit = FrameworkData.Asset("languages/en/dbinit.js", "dbinit") } };
		narration.config = new[] { FrameworkData.Asset("config/narrationPhaseManager.xml", "narrationPhaseManager") };
		root.SetActive(true);

		InternalData later = Make("Later Data").AddComponent<InternalData>();
		later.internalFiles.texts = new[] { new TextAsset("a note") { name = "note" } };
		// Added after activation, so this pack is merged in a later frame rather than at wake.
		k.dataSource.AddInternalData(later);
		TestHttpServer.FramesUntil(() => k.service.IsInitialized());

		Assert.Equal(new[] { "hu", "en" }, new[] { k.dataSource.internalFiles.languages[0].id, k.dataSource.internalFiles.languages[1].id });
		Assert.Equal("note", k.dataSource.internalFiles.texts[0].name);
		Assert.Equal(1, root.GetComponent<EventLog>().Count("OnDataLoaded"));
		Assert.Same(flag, kData.languages[0].flags.large);
		Assert.Equal("Magyar szöveg", kData.languages[0].dataXML.children[0].children[0].attributes["text"]);
		// The en pack gives no data.xml, so that language has none while hu has its own.
		Assert.Null(kData.languages[1].dataXML);
		Assert.Equal("Quit", kJson.JsonToString(kData.language.service["windows"]["quit"]["title"]));
		Assert.Equal(5f, kData.config.narrationPhaseManager.narrations[0].languages[0].phases[1].from);
	}

	// Data URLs: the player's data folder, the editor's External folder (with the project's folder), a bundle's
	// base URL, and a language's folder (lower case).
	[Fact]
	public void DataUrlsByPlatformAndBundle()
	{
		Player();
		GameObject root = DataScene(DataAccessMode.External);
		// In the editor this id becomes the "Project 12" folder under Data/External.
		root.GetComponent<kDataSource>().projectId = "12";
		root.SetActive(true);
		// Backslashes turned into slashes and the trailing slash dropped, so the folder matches
		// the URL form.
		string folder = Application.dataFolder.Replace('\\', '/').TrimEnd('/');

		Assert.Equal("file://" + folder + "/data.xml", k.dataSource.GetFileUrl("data.xml"));
		// Outside the editor the relative path is the file name itself.
		Assert.Equal("data.xml", k.dataSource.GetProjectRelativePath("data.xml"));
		Application.platform = RuntimePlatform.WindowsEditor;
		Assert.Equal("file://" + folder + "/Data/External/Project 12/data.xml", k.dataSource.GetFileUrl(k.dataSource.GetProjectRelativePath("data.xml")));

		k.dataSource.SetBundlePath("http://b.example/MOZ/tool/quiz/");
		Assert.Equal("http://b.example/MOZ/tool/quiz/service/js/service.js", k.dataSource.GetFileUrl("service/js/service.js"));
		// "HU" becomes the lower-case folder languages/hu under the bundle's base URL.
		Assert.Equal("http://b.example/MOZ/tool/quiz/languages/hu/data.xml", k.dataSource.GetFileUrl("data.xml", "HU"));
		// An absolute URL is returned unchanged, even with a bundle path set.
		Assert.Equal("http://c.example/x.png", k.dataSource.GetFileUrl("http://c.example/x.png"));
	}

	// The Galvodex base URL: the dbinit's settings, else the service's, always ending in a slash.
	[Fact]
	public void BaseUrlFromDbinitThenService()
	{
		Player();
		DataScene(DataAccessMode.External).SetActive(true);

		k.data.ParseService("{\"settings\":{\"baseUrl\":\"http://service.example\"}}");
		// A dbinit without a baseUrl falls back to the service's, with a slash added.
		kData.dbinit = LitJson.JsonMapper.ToObject("{\"settings\":{}}");
		Assert.Equal("http://service.example/", k.dataSource.GetBaseUrl());
		kData.dbinit = LitJson.JsonMapper.ToObject("{\"settings\":{\"baseUrl\":\"dbinit.example/api/\"}}");
		Assert.Equal("http://dbinit.example/api/", k.dataSource.GetBaseUrl());
	}

	// A missing service.js or a malformed data.xml stops the loading with the error event (with the URL), and the
	// data source turns itself off; the service does not start.
	[Theory]
	[InlineData("service/js/service.js", null, "/service/js/service.js", true)]
	[InlineData("data.xml", "<data><group>", "/data.xml", false)]
	public void LoadErrorsStopTheLoading(string file, string content, string urlEnd, bool hasError)
	{
		FrameworkData.CopyProject(Application.dataFolder);
		string path = Path.Combine(Application.dataFolder, file);
		// A null content deletes the file; any other content replaces it, here with unclosed XML.
		if (content == null) File.Delete(path); else File.WriteAllText(path, content);
		Player();
		GameObject root = DataScene(DataAccessMode.External);
		EventLog log = root.GetComponent<EventLog>();
		root.SetActive(true);

		TestHttpServer.FramesUntil(() => log.Count("OnDataLoadError") > 0);
		// Two more frames give the data source time to switch itself off after the event.
		Frames(2);

		object[] error = log.Last("OnDataLoadError");
		Assert.EndsWith(urlEnd, (string)error[0]);
		// Only the missing file carries an error text; the malformed XML downloads fine, so its
		// error text is empty.
		Assert.Equal(hasError, !string.IsNullOrEmpty((string)error[1]));
		Assert.Equal(DataLoadingState.Error, k.dataSource.GetLoadingState());
		Assert.False(k.dataSource.enabled);
		Assert.False(k.service.IsInitialized());
		Assert.Equal(0, log.Count("OnDataLoaded"));
	}

	// A download that never ends runs into the data source's timeout: the timeout event, and the data source is off.
	[Fact]
	public void LoadingTimesOut()
	{
		using (var server = new TestHttpServer(Application.dataFolder))
		{
			kDownloadManager downloadManager = Player();
			GameObject root = DataScene(DataAccessMode.External);
			EventLog log = root.GetComponent<EventLog>();
			root.SetActive(true);
			// Without this the server's http URL would be turned into https and fail, as
			// SecureProtocolIsForced shows.
			downloadManager.SetSecureProtocolForcing(false);
			// Under this path the download never ends, so only the timeout can stop the loading.
			k.dataSource.SetBundlePath(server.url + "hang");
			k.dataSource.downloadTimeout = 1;

			// The 200-frame limit bounds the wait if the timeout never fires.
			FramesUntil(() => log.Count("OnDataLoadTimeout") > 0, 200);

			Assert.Equal(DataLoadingState.Timeout, k.dataSource.GetLoadingState());
			Assert.False(k.dataSource.enabled);
			Assert.Equal(0, log.Count("OnDataLoaded"));
		}
	}

	// Connectivity: the device's reachability, and the Galvodex ping at the base URL.
	[Fact]
	public void ConnectivityChecks()
	{
		FrameworkData.CopyProject(Application.dataFolder); // the scene's own data loads without error
		string served = Path.Combine(Application.dataFolder, "served");
		// The ping file sits at Mobile/api/ping so that the base URL plus that path is served.
		Directory.CreateDirectory(Path.Combine(served, "Mobile", "api"));
		File.WriteAllText(Path.Combine(served, "Mobile", "api", "ping"), "ok");
		kDownloadManager downloadManager = Player();
		GameObject root = DataScene(DataAccessMode.External);
		root.SetActive(true);
		downloadManager.SetSecureProtocolForcing(false);

		Application.internetReachability = NetworkReachability.NotReachable;
		Assert.False(k.dataSource.HasInternetConnection());
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Assert.True(k.dataSource.HasInternetConnection());

		string url;
		using (var server = new TestHttpServer(served))
		{
			url = server.url;
			k.data.ParseService("{\"settings\":{\"baseUrl\":\"" + url + "\"}}");
			// An empty dbinit makes the base URL come from the service.
			kData.dbinit = LitJson.JsonMapper.ToObject("{}");
			k.dataSource.StartCoroutine(k.dataSource.TestGalvodexConnection());
			TestHttpServer.FramesUntil(() => downloadManager.downloads.Length > 0 && downloadManager.downloads[0].isDone);
			// One more frame so the data source records the ping's result after the download is
			// done.
			Frames(1);
			Assert.Equal(url + "Mobile/api/ping", downloadManager.downloads[0].url);
			Assert.True(k.dataSource.HasGalvodexConnection());
		}

		k.data.ParseService("{\"settings\":{\"baseUrl\":\"http://127.0.0.1:9/\"}}"); // nothing listens there
		k.dataSource.StartCoroutine(k.dataSource.TestGalvodexConnection());
		// The flag has to drop after a failed ping, not just stay at its earlier value.
		TestHttpServer.FramesUntil(() => !k.dataSource.HasGalvodexConnection());
	}
}
