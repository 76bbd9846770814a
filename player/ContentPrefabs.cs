// The project scenes that the bundles carry: a bundle file's text is the Resources path under which its prefab is registered here.
// Each prefab holds what its scene would hold: kService with its services, the cameras under the camera manager, and the scene's own objects.
using System;
using UnityEngine;

public static class ContentPrefabs
{
	public const string Folder = "Bundles/";
	public const string Menu3D = "3dmenu";
	public const string Quiz = "koordinatarendszer";

	public static void Register()
	{
		Resources.Register(Folder + Menu3D, Menu3DScene());
		Resources.Register(Folder + Quiz, QuizScene());
		Resources.Register(Folder + Quiz + kConstants.BUNDLE_LANGNARRS + "hu", Narration(Quiz, "hu"));
	}

	// The 3D menu (MOZ/tool/3dmenu): the service and the camera so far; the menu's own objects (Menu3DManager and its wall) are its place to fill.
	static GameObject Menu3DScene()
	{
		return ProjectScene(Menu3D);
	}

	// A quiz (MOZ/math/koordinatarendszer). Its logic comes with the issue "Scene logics": the "Logic" object is its place.
	static GameObject QuizScene()
	{
		GameObject root = ProjectScene(Quiz);
		FirstScene.Child(root, "Logic");
		return root;
	}

	// A narration bundle: the narration audio of one language, packed as the project's InternalData.
	static GameObject Narration(string id, string languageId)
	{
		GameObject root = GameObject.CreateAsset(id + kConstants.BUNDLE_LANGNARRS + languageId);
		InternalData data = root.AddComponent<InternalData>();
		AudioClip narration = AudioClip.Create("narration1", 4 * 44100, 1, 44100, false, false, null, null);
		data.internalFiles.languages = new[] { new InternalFileLanguageStruct { id = languageId, audio = new[] { narration } } };
		return root;
	}

	// The services of a project scene, on its "Service" object (the k.* fields; the player's download manager and draw tool are the first scene's).
	static readonly Type[] Services =
	{
		typeof(kService), typeof(kGlobals), typeof(kUtils), typeof(kEvents), typeof(kData), typeof(kControl), typeof(kDataSource),
		typeof(ServiceData), typeof(XMLData), typeof(DbInitData), typeof(LanguageData), typeof(ConfigData), typeof(JsonDataConverter),
		typeof(ValdatroBookJsonInspector), typeof(GalvoDexSceneAccessManager), typeof(kScreen), typeof(kInput), typeof(kPerformance), typeof(kFPS),
		typeof(kSkinManager), typeof(kGUIManager), typeof(kPageManager), typeof(kWindowManager), typeof(kWindowDialogManager),
		typeof(kTextManager), typeof(kTextHint), typeof(kTextGame), typeof(kTextGameWindow), typeof(kLinks), typeof(kToolBar), typeof(kControlBar),
		typeof(kControlButtons), typeof(kSubmenu), typeof(kPopupMenu), typeof(kMenuButton), typeof(kMenuButtonBar), typeof(kZoom), typeof(kZoomBar),
		typeof(kContrast), typeof(kContrastBar), typeof(kVirtualJoystick), typeof(kAnaglyph), typeof(kScreenshotTool), typeof(kAudioListener),
		typeof(kLoader), typeof(kLog), typeof(kSystemInfo), typeof(kTestMode), typeof(kWatermark), typeof(kPlatform),
	};

	// The service and the cameras of a project scene. The data comes first (service → data.xml → dbinit → languages → config),
	// then the services that wait for it; the player starts the initialization (startAction Wait).
	static GameObject ProjectScene(string id)
	{
		GameObject root = GameObject.CreateAsset(id);

		GameObject service = FirstScene.Child(root, "Service");
		foreach (Type type in Services)
			service.AddComponent(type);
		service.GetComponent<kService>().startAction = ServiceStartAction.Wait;
		service.GetComponent<kDataSource>().accessMode = DataAccessMode.External;
		service.GetComponent<kSkinManager>().currentSkin.prefix = "Skins/Flat/Flat";
		service.GetComponent<kTestMode>().enabled = false;
		FirstScene.Child(service, "Temporary").AddComponent<kTemporary>();
		GameObject arrow = FirstScene.Child(service, "Click Arrow");
		FirstScene.Child(arrow, "Arrow").AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Transparent"));
		arrow.AddComponent<kFpsClickArrow>();

		kAsset config = service.GetComponent<ConfigData>(), skin = service.GetComponent<kSkinManager>(), language = service.GetComponent<LanguageData>();
		service.GetComponent<kService>().initializationProcessData = new[]
		{
			Process(service.GetComponent<ServiceData>()),
			Process(service.GetComponent<XMLData>(), service.GetComponent<ServiceData>()),
			Process(service.GetComponent<DbInitData>(), service.GetComponent<XMLData>()),
			Process(language, service.GetComponent<DbInitData>()),
			Process(config, language),
			Process(skin, config),
			Process(service.GetComponent<kTextManager>(), skin),
			Process(service.GetComponent<kWindowDialogManager>(), skin),
			Process(service.GetComponent<kLinks>(), skin),
			Process(service.GetComponent<kControlButtons>(), skin),
			Process(service.GetComponent<kPopupMenu>(), skin),
			Process(service.GetComponent<kMenuButtonBar>(), skin),
			Process(service.GetComponent<kZoomBar>(), skin),
			Process(service.GetComponent<kContrastBar>(), skin),
		};

		GameObject cameras = FirstScene.Child(root, "Cameras");
		kCameraManager cameraManager = cameras.AddComponent<kCameraManager>();
		GameObject target = FirstScene.Child(cameras, "Target");
		GameObject camera = FirstScene.Child(cameras, "Main Camera");
		camera.transform.localPosition = new Vector3(0f, 2f, -10f);
		camera.transform.localRotation = Quaternion.LookRotation(-camera.transform.localPosition);
		camera.AddComponent<Camera>();
		kCameraOrbit orbit = camera.AddComponent<kCameraOrbit>();
		orbit.target = target.transform;
		cameraManager.startCamera = orbit;
		return root;
	}

	static InitializationProcess Process(kAsset target, params kAsset[] waitFor)
	{
		return new InitializationProcess(target, waitFor, new kAsset[0]);
	}
}
