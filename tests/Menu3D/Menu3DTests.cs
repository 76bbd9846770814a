using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

// The RenderPlayer menu's search, the 3D menu's search, the search page and window, the 3D menu's wall.
public class Menu3DTests : SceneTest
{
	// Records the messages for the host.
	public class Receiver : MonoBehaviour
	{
		public readonly List<string> got = new List<string>();
		public void OnSendJsonMsgToTelriLia(object[] p) { got.Add((string)p[0]); }
	}

	// A small menu: three projects in English, two of them also in Hungarian, in two synthetic categories.
	static RenderPlayerMenuDataManager Menu()
	{
		GameObject root = Make("Menu");
		RenderPlayerMenuDataManager data = root.AddComponent<RenderPlayerMenuDataManager>();
		RenderPlayerMenuSyntheticCategoryData animals = Make("Animals", root.transform).AddComponent<RenderPlayerMenuSyntheticCategoryData>();
		RenderPlayerMenuSyntheticCategoryData earth = Make("Earth", root.transform).AddComponent<RenderPlayerMenuSyntheticCategoryData>();
		RenderPlayerMenuProjectData p3 = Project(root, "p3", 1, "House cat", "pet", null, null, animals);
		RenderPlayerMenuProjectData p1 = Project(root, "p1", 3, "Tiger in the forest", "predator cat", "Tigris az erdoben", "ragadozo macska", animals);
		RenderPlayerMenuProjectData p2 = Project(root, "p2", 5, "Volcano eruption", "mountain lava", "Vulkankitores", "hegy lava", earth);
		animals.projects = new[] { p3, p1 };
		earth.projects = new[] { p2 };
		data.source.languages = new[] { "hu", "en" };
		data.source.projects = new[] { p3, p1, p2 };
		data.source.syntheticCategories = new[] { animals, earth };
		return data;
	}

	static RenderPlayerMenuProjectData Project(GameObject root, string id, int priority, string en, string enKeywords, string hu, string huKeywords, RenderPlayerMenuSyntheticCategoryData category)
	{
		GameObject go = Make(id, root.transform);
		RenderPlayerMenuProjectData project = go.AddComponent<RenderPlayerMenuProjectData>();
		project.id = id;
		project.mainCategoryId = "MOZ";
		project.subCategoryId = "nature";
		project.priority = priority;
		project.image = new Texture2D(16, 9) { name = id };
		project.languages = hu == null ? new[] { "en" } : new[] { "hu", "en" };
		project.titles = Texts(go, "en", en, "hu", hu);
		project.keywords = Texts(go, "en", enKeywords, "hu", huKeywords);
		project.syntheticCategories = new[] { category };
		return project;
	}

	static RenderPlayerMenuProjectTextData[] Texts(GameObject go, params string[] languageTexts)
	{
		var texts = new List<RenderPlayerMenuProjectTextData>();
		for (int i = 0; i < languageTexts.Length; i += 2)
			if (languageTexts[i + 1] != null)
			{
				kText2D label = Make(languageTexts[i], go.transform).AddComponent<kText2D>();
				label.loadFromDataFile = false;
				label.text = languageTexts[i + 1];
				texts.Add(new RenderPlayerMenuProjectTextData { id = languageTexts[i], label = label });
			}
		return texts.ToArray();
	}

	// The 3D menu over the menu's projects: one scene per project, one category per synthetic category.
	// Records the project that the menu opens, where the player would load it.
	public class OpeningManager : Menu3DManager
	{
		public object[] opened;
		protected override void OpenScene(object[] @params) { opened = @params; }
	}

	static Menu3DManager Manager(RenderPlayerMenuDataManager data) { return Manager<Menu3DManager>(data); }

	static T Manager<T>(RenderPlayerMenuDataManager data) where T : Menu3DManager
	{
		T manager = Make("Menu3D").AddComponent<T>();
		manager.languages = data.source.languages.Select(id => new Menu3DManagerLanguageStruct { id = id }).ToArray();
		manager.categories = data.source.syntheticCategories.Select(c =>
		{
			Menu3DCategory category = Make(c.name, manager.transform).AddComponent<Menu3DCategory>();
			category.syntheticCategory = c;
			return category;
		}).ToArray();
		manager.scenes = data.source.projects.Select(p =>
		{
			Menu3DScene scene = Make(p.id, manager.transform).AddComponent<Menu3DScene>();
			scene.projectData = p;
			return scene;
		}).ToArray();
		return manager;
	}

	static string Ids(IEnumerable<RenderPlayerMenuProjectData> projects) { return string.Join(" ", projects.Select(p => p.id)); }

	// A synthetic category's object, told of the search's visibility update: records the results it then sees.
	public class VisibilityRecorder : MonoBehaviour
	{
		public RenderPlayerMenuSearch search;
		public string seen;
		public void UpdateProjectVisibility() { seen = Ids(search.searchResults); }
	}

	// The menu's search finds the projects of the current language by title, then by keyword, then by category,
	// each group by priority (5 first), leaving out the excluded ones; the queued synthetic category sees the merged results.
	[Theory]
	[InlineData("en", "cat", "p3 p1")]
	[InlineData("en", "animals", "p1 p3")]
	[InlineData("hu", "macska", "p1")]
	[InlineData("en", "volcano", "")]
	[InlineData("en", "cat volcano tiger", "")]
	public void MenuSearchFindsProjectsByTitleKeywordAndCategory(string languageId, string keyword, string expected)
	{
		RenderPlayerMenuSearch search = Make("Search", Menu().transform).AddComponent<RenderPlayerMenuSearch>();
		search.keyword = string.Empty;
		search.excludedProjectIds = new[] { "p2" };
		VisibilityRecorder category = Make("Animals").AddComponent<VisibilityRecorder>();
		category.search = search;
		search.UpdateSyntheticCategoryVisibility(category.gameObject);
		Frames(1);

		search.OnLanguageChanged(new object[] { "hu", languageId });
		search.keyword = keyword;
		Frames(1);

		Assert.Equal(new[] { "searchData_hu", "searchData_en" }, search.languageData.Select(d => d.name));
		Assert.Equal(expected, Ids(search.searchResults));
		Assert.Equal(expected, category.seen);
	}

	// The 3D menu's search finds the scenes that hold every known word of the query; the expanded index knows the words' prefixes.
	[Theory]
	[InlineData("en", "ca", "p3 p1")]
	[InlineData("en", "ca for", "p1")]
	[InlineData("en", "ca zebra", "p3 p1")]
	[InlineData("hu", "tigr", "p1")]
	[InlineData("en", "ca volcano tiger", "")]
	public void Menu3DSearchFindsScenesByEveryWordsPrefix(string languageId, string keyword, string expected)
	{
		Manager(Menu());
		Menu3DSearch search = Make("Search3D").AddComponent<Menu3DSearch>();
		Frames(1);
		foreach (Menu3DSearchData data in search.languageData)
			data.createSearchData = data.fullExpandSearchData = true;
		Frames(1);

		search.languageId = languageId;
		search.keyword = keyword;
		Frames(1);

		Assert.Equal(expected, string.Join(" ", search.searchResults.Select(s => s.id)));
	}

	// Expanding the 3D menu's index step by step, a batch each frame, also expands the last, short batch:
	// the Hungarian index has fewer words than one batch, and a prefix still finds its scene.
	[Fact]
	public void Menu3DSearchStepwiseExpansionExpandsTheLastBatch()
	{
		Manager(Menu());
		Menu3DSearch search = Make("Search3D").AddComponent<Menu3DSearch>();
		Frames(1);
		foreach (Menu3DSearchData data in search.languageData)
			data.createSearchData = data.expandSearchData = data.autoExpandSearchData = true;
		FramesUntil(() => search.languageData.All(d => !d.autoExpandSearchData));

		search.languageId = "hu";
		search.keyword = "tigr";
		Frames(1);

		Assert.Equal("p1", string.Join(" ", search.searchResults.Select(s => s.id)));
	}

	// The services of a project scene with the search page and window, set up by the skin's initialization.
	static GameObject Services(Menu3DSearchPage page)
	{
		Screen.width = 1280;
		Screen.height = 800;
		kGlobals.skinSize = 1;
		kGlobals.sceneStarted = true;
		kGlobals.languageId = "en";
		kData.language = new LanguageStruct { id = "en", service = JsonMapper.ToObject("{\"pages\":{\"search\":{\"title\":\"Search\"}}}"), dbinit = JsonMapper.ToObject("{}") };

		GameObject root = page.transform.root.gameObject;
		kService service = root.AddComponent<kService>();
		foreach (Type type in new[] { typeof(kEvents), typeof(kTemporary), typeof(kData), typeof(kControl), typeof(kScreen), typeof(kPageManager),
			typeof(kToolBar), typeof(kControlBar), typeof(kGUIManager), typeof(kWindowManager), typeof(kCameraManager), typeof(Receiver) })
			root.AddComponent(type);
		root.GetComponent<kData>().languageId = "en";
		kSkinManager skinManager = root.AddComponent<kSkinManager>();
		skinManager.currentSkin.prefix = "Skins/Flat/Flat";
		service.initializationProcessData = new[] { new InitializationProcess(skinManager, new kAsset[0], new kAsset[] { page }) };
		root.SetActive(true);
		FramesUntil(() => service.IsInitialized());
		return root;
	}

	// Typing into the search page searches the menu's projects and lists them; the host is asked for its keyboard;
	// the page's clear button empties the search. The search window searches the 3D menu's scenes as it is typed into.
	[Fact]
	public void SearchPageAndWindowSearchAsTyped()
	{
		OpeningManager manager = Manager<OpeningManager>(Menu());
		GameObject root = Make("Service");
		root.SetActive(false);
		RenderPlayerMenuSearch search = Make("Search", root.transform).AddComponent<RenderPlayerMenuSearch>();
		search.keyword = string.Empty;
		Menu3DSearch search3D = Make("Search3D", root.transform).AddComponent<Menu3DSearch>();
		search3D.languageId = "en";
		Menu3DSearchPage page = root.AddComponent<Menu3DSearchPage>();
		page.manager = manager;
		Services(page);

		page.CallShow();
		Frames(1);
		GUI.Type(string.Empty, "cat");
		FramesUntil(() => manager.projectScrollPositionDifferences.Count == 2);
		Assert.Equal("p3 p1", Ids(search.searchResults));
		Assert.Contains("\"show\": 1", root.GetComponent<Receiver>().got[0]);
		Assert.Contains("\"lang\": \"EN\"", root.GetComponent<Receiver>().got[0]);

		// A press and release on the first result row starts its project.
		Rect[] rows = (Rect[])typeof(Menu3DSearchPage).GetField("projectRects", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(page);
		FramesUntil(() => rows[0] != kConstants.NULLRECT);
		kGlobals.sceneStarted = kGlobals.mozabook = true;
		Event.Queue(new Event { type = EventType.MouseDown, button = 0, mousePosition = new Vector2(rows[0].x + rows[0].width / 2, rows[0].y + rows[0].height / 2) });
		Event.Queue(new Event { type = EventType.MouseUp, button = 0, mousePosition = new Vector2(rows[0].x + rows[0].width / 2, rows[0].y + rows[0].height / 2) });
		FramesUntil(() => manager.opened != null);
		Assert.Equal("p3", manager.opened[2]);

		GUI.Click(string.Empty);
		FramesUntil(() => search.searchResults.Length == 0);
		Assert.Equal(string.Empty, search.keyword);

		page.hide = true;
		FramesUntil(() => !page.enabled);
		Menu3DSearchWindow window = root.AddComponent<Menu3DSearchWindow>();
		window.manager = manager;
		window.Show();
		foreach (Menu3DSearchData data in search3D.languageData)
			data.fullExpandSearchData = data.createSearchData = true;
		GUI.Type(string.Empty, "ca");
		FramesUntil(() => search3D.searchResults.Length > 0);
		Assert.Equal("ca", search3D.keyword);
		Assert.Equal("p3 p1", string.Join(" ", search3D.searchResults.Select(s => s.id)));
	}

	// A closed square curve around the origin, its normals pointing in (a wall) or out (the camera's rail).
	static Menu3DCurve Square(string name, float half, float normal)
	{
		Menu3DCurve curve = Make(name).AddComponent<Menu3DCurve>();
		curve.data.curveSegmentPoints = new[] { new Vector3(-half, 0, half), new Vector3(half, 0, half), new Vector3(half, 0, -half), new Vector3(-half, 0, -half) };
		curve.data.curveSegmentNormals = curve.data.curveSegmentPoints.Select(p => p.normalized * normal).ToArray();
		return curve;
	}

	// A row lays its previews out along the wall's curve, a unit and a gap apart, from the preview nearest the menu camera;
	// the previews in the camera's view get their view depth (alternately in and out) and their filter display.
	[Fact]
	public void WallRowLaysPreviewsOutAlongCurve()
	{
		Menu3DManager manager = Manager(Menu());
		GameObject cameraObject = Make("Menu3DCamera");
		cameraObject.AddComponent<Camera>();
		Menu3DCamera menuCamera = cameraObject.AddComponent<Menu3DCamera>();
		menuCamera.railCurve = Square("Rail", 2, 1);
		menuCamera.railSegmentIndex = 0.5f;
		manager.menuCamera = menuCamera;
		manager.data.settings.imagePreviewPrototype = Preview("Prototype", null);
		ServiceScene.Build(typeof(kCameraManager)).SetActive(true);

		Menu3DWall wall = Make("Wall").AddComponent<Menu3DWall>();
		wall.curve = Square("WallCurve", 10, -1);
		wall.gapUnitSize = 4;
		Menu3DRow row = Make("Row", wall.transform).AddComponent<Menu3DRow>();
		row.SetWall(wall);
		row.manager = manager;
		row.viewDepth = 0.5f;
		row.viewDepthMaximum = 0;
		Menu3DImagePreview[] previews = Enumerable.Range(0, 6).Select(i => Preview("Preview" + i, row)).ToArray();
		previews[1].data = manager.scenes[1].projectData;
		row.SetRow();
		row.SetManager();
		Frames(1);

		row.update = true;
		Frames(1);
		row.update = false;
		FramesUntil(() => previews.All(p => p.imageBasePosition.curveSegmentIndex == (Array.IndexOf(previews, p) + 1) * 0.25f), 200);
		Frames(1);

		// preview 1 at index 0.5, the middle of the far side, half a unit nearer (the odd ones come in and shrink, the even ones go out and grow)
		Assert.True(Vector3.Distance(new Vector3(0, 0, 9.5f), previews[1].transform.position) < 0.001f);
		Assert.Equal(new[] { 1.15f, 0.85f, 1.15f, 0.85f, 1.15f }, previews.Take(5).Select(p => (float)Math.Round(p.imageBasePosition.transform.localScale.x, 3)));
		Assert.Equal(new[] { true, true, true, true, true, false }, previews.Select(p => p.filterDisplayAttached));
		Assert.Equal(0f, (float)manager.projectRailIndexDifferences["p1"]);
	}

	static Menu3DImagePreview Preview(string name, Menu3DRow row)
	{
		GameObject go = Make(name);
		Menu3DImagePreview preview = go.AddComponent<Menu3DImagePreview>();
		GameObject plane = Make("ImagePlane", go.transform);
		preview.imagePlane = plane.AddComponent<MeshRenderer>();
		preview.imagePlane.sharedMaterial = new Material(Shader.Find("Diffuse"));
		if (row)
		{
			preview.imageBasePosition = Make(name + "Base", row.transform).AddComponent<Menu3DImageBasePosition>();
			row.AddImageObject(preview);
			row.SetToBase(preview);
		}
		return preview;
	}

	// The wall's categories: the projects go into buckets by priority; the excluded ones do not count, and trimming keeps the best.
	// The preview links: a project's previews share its image; a new preview takes the first place left empty.
	[Fact]
	public void WallPriorityBucketsAndPreviewLinks()
	{
		RenderPlayerMenuDataManager data = Menu();
		Menu3DManager manager = Manager(data);
		manager.data.settings.excludedScenes = new[] { "p2" };
		RenderPlayerMenuSyntheticCategoryData mixed = Make("Mixed").AddComponent<RenderPlayerMenuSyntheticCategoryData>();
		mixed.projects = data.source.projects;
		Menu3DWallCategoryPriorityData category = new Menu3DWallCategoryPriorityData(mixed, new Menu3DWallScenePriorityData[0]);
		category.SetManager(manager);
		foreach (RenderPlayerMenuProjectData project in mixed.projects)
			category.AddPriorityData(project);

		Assert.Equal(6, category.priorityData.Length);
		Assert.Equal(2, category.GetSceneCount());
		category.TrimLowPriorityScenes(1);
		Assert.Equal(new RenderPlayerMenuProjectData[] { null, data.GetProject("p1"), null },
			new[] { 1, 3, 5 }.Select(i => category.priorityData[i].GetNextProject()));

		Menu3DProjectDataImagePreviewLinkManager links = Make("Links").AddComponent<Menu3DProjectDataImagePreviewLinkManager>();
		RenderPlayerMenuProjectData p1 = data.GetProject("p1");
		Menu3DImagePreview[] previews = Enumerable.Range(0, 4).Select(i => Preview("Preview" + i, null)).ToArray();
		foreach (Menu3DImagePreview preview in previews)
			preview.data = p1;
		links.AddProjectDataImagePreviewLink(p1, previews[0]);
		links.AddProjectDataImagePreviewLink(p1, previews[1]);
		UnityEngine.Object.DestroyImmediate(previews[0].gameObject);
		UnityEngine.Object.DestroyImmediate(previews[1].gameObject);
		links.AddProjectDataImagePreviewLink(p1, previews[2]);
		links.AddProjectDataImagePreviewLink(p1, previews[3]);
		links.UpdateImagePlane(previews[2]);

		Assert.Equal(new[] { previews[2], previews[3] }, links.GetProjectDataImagePreviewLinks(p1).previews);
		Assert.Same(p1.image, links.GetPreloadedImage(p1));
		Assert.Same(p1.image, previews[3].GetTexture());
	}
}
