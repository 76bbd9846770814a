// The player's first scene as Unity would load it: the RenderPlayer object and what its Awake/Start look up,
// and the prefabs that Resources.Load is asked for. The program and the tests build the same scene.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FirstScene
{
	public const string AppCanvasPath = "RenderPlayer/Prefabs/galvoDexFreeViewCanvas";
	public const string DrawToolPath = "Prefabs/Draw Tool/DrawToolLoader";
	public const string InternalFolder = "RenderPlayer/Internal";
	public static readonly string[] InternalLanguages = { "EN", "HU", "AR" };

	public RenderPlayer renderPlayer;
	public GameObject[] roots = new GameObject[0];

	// Builds and wakes the scene in the given mode; with a server address (http://127.0.0.1:PORT), the example hosts are reached through it.
	public static FirstScene Build(RenderPlayerMode mode, string server = null)
	{
		RegisterPrefabs();
		Application.platform = PlatformOf(mode);

		var scene = new FirstScene();
		GameObject player = scene.Root("RenderPlayer");
		player.AddComponent<Camera>().enabled = false;
		RenderPlayer renderPlayer = scene.renderPlayer = player.AddComponent<RenderPlayer>();
		player.AddComponent<kDownloadManager>();
		player.AddComponent<RenderPlayerSelfUpdater>();
		player.AddComponent<RenderPlayerOfflineBundleManager>();
		player.AddComponent<RenderPlayerProjectFilter>();
		player.AddComponent<RenderPlayerMonitorSelector>();
		renderPlayer.externalCommunication = player.AddComponent<RenderPlayerExternalCommunication>();

		renderPlayer.playerMode = mode;
		renderPlayer.useGUIServerLoader = RenderPlayerModeGroup.GetModes(RenderPlayerModeGroups.Development).Contains(mode);
		renderPlayer.versionNumberPrefix = "1";
		renderPlayer.versionNumber = "35";
		renderPlayer.buildNumber = "110";
		renderPlayer.versionID = renderPlayer.versionNumberPrefix + "." + renderPlayer.versionNumber + " (" + renderPlayer.buildNumber + ")";
		renderPlayer.galvoDexOpenUrl = "http://www.lexicon-portal.example/lexikon.php?cmd=getlist&let=7";
		renderPlayer.galvoDexOpenUrlLangTemplate = "http://www.lexicon-portal.example/LANGUAGETEMPLATE/lexikon.php?cmd=getlist&let=7";

		scene.Root("RenderPlayerDevGUI").AddComponent<RenderPlayerDevGUI>();
		// Under the player, which receives the scenes' events (OnReady, the camera changes) for its children.
		Child(player, "RenderPlayerLoadingProgress").AddComponent<RenderPlayerLoadingProgress>();
		Child(player, "RENDERPLAYER_MANAGER");
		renderPlayer.googleAnalytics = scene.Root("GAv3").AddComponent<GoogleAnalyticsV3>();
		scene.Root("EventSystem").AddComponent<EventSystem>();
		scene.Root("GalvodexAppCenterDummy").AddComponent<GalvodexAppCenterDummy>();

		InternalData internalData = scene.Root("InternalDataService").AddComponent<InternalData>();
		internalData.internalFiles.service = Text(InternalFolder + "/service");
		internalData.internalFiles.languages = InternalLanguages.Select(id => new InternalFileLanguageStruct { id = id, service = Text(InternalFolder + "/languages/" + id.ToLowerInvariant() + "/service") }).ToArray();
		renderPlayer.internalDataService = internalData;
		renderPlayer.serviceJson = internalData.internalFiles.service;

		GameObject loadFailed = scene.Root("RenderPlayerBundleLoadFailed");
		RenderPlayerBundleLoadFailed loadFailedDisplay = renderPlayer.bundleLoadFailedDisplay = loadFailed.AddComponent<RenderPlayerBundleLoadFailed>();
		loadFailed.AddComponent<Canvas>();
		loadFailedDisplay.errorText = Child(loadFailed, "ErrorText").AddComponent<Text>();
		loadFailedDisplay.detailsText = Child(loadFailed, "DetailsText").AddComponent<Text>();

		renderPlayer.keepTheseObjects = scene.roots;

		// Unity wakes the scene's objects together; here the player comes last, since its Awake looks the others up.
		foreach (GameObject root in scene.roots.Where(r => r != player && r != loadFailed))
			root.SetActive(true);
		player.SetActive(true);

		if (server != null)
			UseServer(server);
		return scene;
	}

	// The settings that point the code's URLs at the stand-in server: the project's own proxy setting for kDownloadManager,
	// and HTTP_PROXY for direct WWW requests.
	public static void UseServer(string server)
	{
		Environment.SetEnvironmentVariable("HTTP_PROXY", server);
		RenderPlayer.renderPlayer.SetProxySettings("{\"server\":\"" + server + "\"}");
	}

	GameObject Root(string name)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		roots = roots.Concat(new[] { go }).ToArray();
		return go;
	}

	static TextAsset Text(string path)
	{
		return Resources.Load<TextAsset>(path);
	}

	static RuntimePlatform PlatformOf(RenderPlayerMode mode)
	{
		if (RenderPlayerModeGroup.GetModes(RenderPlayerModeGroups.Ios).Contains(mode)) return RuntimePlatform.IPhonePlayer;
		if (RenderPlayerModeGroup.GetModes(RenderPlayerModeGroups.Windows).Contains(mode)) return RuntimePlatform.WindowsPlayer;
		if (RenderPlayerModeGroup.GetModes(RenderPlayerModeGroups.Mac).Contains(mode)) return RuntimePlatform.OSXPlayer;
		return RuntimePlatform.Android;
	}

	// The prefabs that the scene's code loads from Resources, and the content prefabs that the bundle files name.
	public static void RegisterPrefabs()
	{
		foreach (string type in new[] { "", "Flat", "Default" })
			foreach (string logo in type == "" ? new[] { "" } : new[] { "", "Logo" })
			{
				string path = kConstants.LOADER_PREFAB + type + logo;
				Resources.Register(path, LoaderPrefab(path.Substring(path.LastIndexOf('/') + 1)));
			}

		GameObject drawTool = GameObject.CreateAsset("DrawToolLoader");
		drawTool.AddComponent<kDrawTool>();
		Resources.Register(DrawToolPath, drawTool);

		Resources.Register(kConstants.CONTRAST_MATERIAL, new Material(Shader.Find("Hidden/Contrast")) { name = "Contrast" });

		// The framework's own prefabs and assets: the 2D text parts, the line ends, the VR interface, the auto walk icon.
		foreach (string part in new[] { "Text", "Background", "Flag", "Hint", "Link", "Selection" })
			Resources.Register("Prefabs/Text2D/Text2D " + part, Prefab("Text2D " + part, part == "Text" ? typeof(GUIText) : typeof(GUITexture)));
		foreach (string path in new[] { kConstants.LINE_PREFAB_CONE, kConstants.LINE_PREFAB_DISC, kConstants.LINE_PREFAB_SPHERE })
			Resources.Register(path, Prefab(path.Substring(path.LastIndexOf('/') + 1), typeof(MeshRenderer)));
		GameObject vrUI = GameObject.CreateAsset("VR UI");
		foreach (string part in new[] { "VrHelpUI", "VrWarningUI" })
			Child(vrUI, part).AddComponent<CanvasGroup>();
		Resources.Register(kConstants.VR_UI_PREFAB, vrUI);
		Resources.Register("Prefabs/Auto Walk Icon/Auto Walk Icon", Prefab("Auto Walk Icon", typeof(MeshRenderer)));
		Resources.Register("Materials/Auto Walk Icon Enabled", new Material(Shader.Find("Unlit/Transparent")) { name = "Auto Walk Icon Enabled" });
		Resources.Register("Materials/Auto Walk Icon Disabled", new Material(Shader.Find("Unlit/Transparent")) { name = "Auto Walk Icon Disabled" });

		Resources.Register(AppCanvasPath, AppCanvas());

		ContentPrefabs.Register();
	}

	static GameObject Prefab(string name, Type component)
	{
		GameObject prefab = GameObject.CreateAsset(name);
		prefab.AddComponent(component);
		if (component == typeof(MeshRenderer))
			prefab.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Transparent"));
		return prefab;
	}

	// The loader: its progress bar and category icon on a canvas, the "Object" that the camera looks at, and the loader camera.
	static GameObject LoaderPrefab(string name)
	{
		GameObject root = GameObject.CreateAsset(name);
		root.AddComponent<LoaderObject>();
		RenderPlayerLoadingProgressData data = root.AddComponent<RenderPlayerLoadingProgressData>();

		GameObject canvas = Child(root, "Canvas");
		data.canvas = canvas.AddComponent<Canvas>();
		data.progressBarImage = Child(canvas, "ProgressBar").AddComponent<Image>();
		data.categoryIconImage = Child(canvas, "CategoryIcon").AddComponent<Image>();
		// The served projects' logo data (the quiz has its own logo) and a blank placeholder sprite per category type.
		data.serializedData = ScriptableObject.CreateInstance<SerializableRenderPlayerMenuProjectLogoData>();
		data.serializedData.projects = new[]
		{
			new RenderPlayerMenuProjectLogoStruct { mainCategoryId = "MOZ", subCategoryId = "tool", projectId = ContentPrefabs.Menu3D, categoryType = RenderPlayerMenuSyntheticCategoryType.None },
			new RenderPlayerMenuProjectLogoStruct { mainCategoryId = "MOZ", subCategoryId = "math", projectId = ContentPrefabs.Quiz, categoryType = RenderPlayerMenuSyntheticCategoryType.Custom },
		};
		data.logoData = new[]
		{
			new RenderPlayerLoadingProgressLogoData { categoryType = RenderPlayerMenuSyntheticCategoryType.None, sprite = Blank("None") },
			new RenderPlayerLoadingProgressLogoData { categoryType = RenderPlayerMenuSyntheticCategoryType.Custom, sprite = Blank(ContentPrefabs.Quiz) },
		};

		Child(root, kConstants.LOADER_OBJECT_OBJECT);
		GameObject camera = Child(root, kConstants.LOADER_CAMERA_OBJECT);
		camera.AddComponent<Camera>();
		data.cameraControl = camera.AddComponent<kCameraFixed>();
		camera.transform.localPosition = new Vector3(0f, 0f, -10f);
		return root;
	}

	// A blank placeholder sprite (a Custom logo is named by its project).
	static Sprite Blank(string name)
	{
		Sprite sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0f, 0f, 4f, 4f), new Vector2(0.5f, 0.5f));
		sprite.name = name;
		return sprite;
	}

	// The GalvoDex app canvas and the prefabs that the app loads (player/AppCanvas.cs).
	static GameObject AppCanvas()
	{
		return GalvoDexAppCanvas.Build();
	}

	internal static GameObject Child(GameObject parent, string name)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}
}
