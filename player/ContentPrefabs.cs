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
		// The human heart (BIO/emberi_test/sziv), outside the MOZ category, so the app asks for its access first: the project's services only.
		Resources.Register(Folder + "sziv", ProjectScene("sziv"));
	}

	// The 3D menu (MOZ/tool/3dmenu): its manager with the menu's project (the quiz) and its scene; a wall whose row holds the
	// project's preview on the wall's curve, where the menu editor left it; the menu camera on its rail in front of the wall.
	static GameObject Menu3DScene()
	{
		GameObject root = ProjectScene(Menu3D);
		Menu3DCamera menuCamera = SceneCamera<Menu3DCamera>(root);
		menuCamera.railCurve = Curve(FirstScene.Child(root, "Rail"), 2, 1);
		menuCamera.railSegmentIndex = 0.5f;

		GameObject menu = FirstScene.Child(root, "Menu3D");
		Menu3DManager manager = menu.AddComponent<Menu3DManager>();
		manager.menuCamera = menuCamera;
		manager.languages = new[] { new Menu3DManagerLanguageStruct { id = "en" }, new Menu3DManagerLanguageStruct { id = "hu" } };

		GameObject projectObject = FirstScene.Child(menu, Quiz);
		RenderPlayerMenuProjectData project = projectObject.AddComponent<RenderPlayerMenuProjectData>();
		project.id = Quiz;
		project.mainCategoryId = "MOZ";
		project.subCategoryId = "math";
		project.languages = new[] { "en", "hu" };
		project.image = new Texture2D(16, 9) { name = Quiz };
		kText2D title = FirstScene.Child(projectObject, "Title").AddComponent<kText2D>();
		title.loadFromDataFile = false;
		title.text = "Coordinate system";
		project.titles = new[] { new RenderPlayerMenuProjectTextData { id = "en", label = title } };
		Menu3DScene scene = FirstScene.Child(menu, "Scene " + Quiz).AddComponent<Menu3DScene>();
		scene.projectData = project;
		manager.scenes = new[] { scene };

		GameObject wallObject = FirstScene.Child(menu, "Wall");
		Menu3DWall wall = wallObject.AddComponent<Menu3DWall>();
		wall.curve = Curve(wallObject, 10, -1);
		Menu3DRow row = FirstScene.Child(wallObject, "Row").AddComponent<Menu3DRow>();
		row.wall = wall;
		row.manager = manager;
		// The preview prototype (an asset) that the walls' previews are made from; the row's preview is one, set on its base.
		manager.data.settings.imagePreviewPrototype = ImagePreview(GameObject.CreateAsset("Image Preview"));
		Menu3DImagePreview preview = ImagePreview(FirstScene.Child(row.gameObject, "Preview " + Quiz));
		preview.data = project;
		preview.imageBasePosition = FirstScene.Child(row.gameObject, "Base " + Quiz).AddComponent<Menu3DImageBasePosition>();
		preview.imageBasePosition.curveSegmentIndex = preview.imageBasePosition.railSegmentIndex = 0.5f;
		row.SetToBase(preview);
		row.imageObjects = new Menu3DImageBase[] { preview };
		row.imageObjectBasePositions = new[] { preview.imageBasePosition };
		return root;
	}

	// A preview of the 3D menu: its image plane under it.
	static Menu3DImagePreview ImagePreview(GameObject go)
	{
		Menu3DImagePreview preview = go.AddComponent<Menu3DImagePreview>();
		preview.imagePlane = FirstScene.Child(go, "ImagePlane").AddComponent<MeshRenderer>();
		preview.imagePlane.sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
		return preview;
	}

	// A closed square curve around the scene's centre, its normals pointing out (the camera's rail) or in (a wall).
	static Menu3DCurve Curve(GameObject go, float half, float normal)
	{
		Menu3DCurve curve = go.AddComponent<Menu3DCurve>();
		curve.data.curveSegmentPoints = new[] { new Vector3(-half, 0, half), new Vector3(half, 0, half), new Vector3(half, 0, -half), new Vector3(-half, 0, -half) };
		curve.data.curveSegmentNormals = Array.ConvertAll(curve.data.curveSegmentPoints, p => p.normalized * normal);
		return curve;
	}

	// A quiz (MOZ/math/koordinatarendszer): its logic under the scene's logic manager, with its window and its link to the cameras.
	// The questions are the first group of the language's data.xml; a label shows the first one; each shows its point (pont_A,
	// pont_B) and switches to its camera (Main, Side). The control button "quiz" (dbinit.js) starts it: the event popup menu's
	// item starts its template event.
	static GameObject QuizScene()
	{
		GameObject root = ProjectScene(Quiz);
		kCameraOrbit orbit = SceneCamera<kCameraOrbit>(root);
		orbit.target = FirstScene.Child(orbit.transform.parent.gameObject, "Target").transform;
		FirstScene.Child(root, "Question").AddComponent<kText2D>();

		GameObject logic = FirstScene.Child(root, "Logic");
		LogicQuizKoordinataRendszer quiz = logic.AddComponent<LogicQuizKoordinataRendszer>();
		quiz.windowQuiz = logic.AddComponent<WindowQuiz>();
		logic.AddComponent<LogicControl>().logics = new Logic[] { quiz };
		logic.AddComponent<CameraLinkManager>();
		quiz.cameras = new[] { orbit.camera, SceneCamera<kCameraFixed>(root, "Side Camera", 10f).camera };
		quiz.objParent = FirstScene.Child(root, "Points");
		FirstScene.Child(quiz.objParent, "pont_A").AddComponent<MeshRenderer>().transform.localPosition = new Vector3(2f, 3f, 0f);
		FirstScene.Child(quiz.objParent, "pont_B").AddComponent<MeshRenderer>().transform.localPosition = new Vector3(-1f, 4f, 0f);

		GameObject events = FirstScene.Child(root, "Template Events");
		events.AddComponent<TemplateEventManager>();
		TemplateEvent start = FirstScene.Child(events, "Quiz").AddComponent<TemplateEvent>();
		start.gameObject.AddComponent<TemplateEventLogicControl>();
		EventPopupMenu popup = FirstScene.Child(root, "Event Popup Menu").AddComponent<EventPopupMenu>();
		popup.menu = new[] { new EventPopupMenuItem { menuItems = new[] { new EventPopupMenuItemData { id = "quiz", onEnable = new[] { start } } } } };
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
		typeof(kSkinManager), typeof(kGUIManager), typeof(kPageManager), typeof(kInfoPage), typeof(kExportPage), typeof(kWindowManager), typeof(kWindowDialogManager),
		typeof(kTextManager), typeof(kTextHint), typeof(kTextGame), typeof(kTextGameWindow), typeof(kLinks), typeof(kToolBar), typeof(kControlBar),
		typeof(kControlButtons), typeof(kSubmenu), typeof(kPopupMenu), typeof(kMenuButton), typeof(kMenuButtonBar), typeof(kZoom), typeof(kZoomBar),
		typeof(kContrast), typeof(kContrastBar), typeof(kVirtualJoystick), typeof(kAnaglyph), typeof(kVR), typeof(kScreenshotTool), typeof(kAudioListener),
		typeof(kLoader), typeof(kLog), typeof(kSystemInfo), typeof(kTestMode), typeof(kWatermark), typeof(kPlatform),
	};

	// The service and the camera manager of a project scene. The data comes first (service → data.xml → dbinit → languages → config),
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
		service.GetComponent<kTextManager>().backgroundRectOffset = new RectOffset();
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

		FirstScene.Child(root, "Cameras").AddComponent<kCameraManager>();
		return root;
	}

	// A camera of the scene under the camera manager (with the GUILayer that every Unity camera has) and the scene's camera
	// control; the scene starts with the first.
	static T SceneCamera<T>(GameObject root, string name = "Main Camera", float x = 0f) where T : kCameraControl
	{
		kCameraManager cameraManager = root.transform.Find("Cameras").GetComponent<kCameraManager>();
		GameObject camera = FirstScene.Child(cameraManager.gameObject, name);
		camera.transform.localPosition = new Vector3(x, 2f, -10f);
		camera.transform.localRotation = Quaternion.LookRotation(-camera.transform.localPosition);
		camera.AddComponent<Camera>();
		camera.AddComponent<GUILayer>();
		T control = camera.AddComponent<T>();
		if (!cameraManager.startCamera)
			cameraManager.startCamera = control;
		return control;
	}

	static InitializationProcess Process(kAsset target, params kAsset[] waitFor)
	{
		return new InitializationProcess(target, waitFor, new kAsset[0]);
	}
}
