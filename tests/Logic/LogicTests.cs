using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// The scene logics (quizzes and games) played through clicks in the scene (rays from the
// current camera) and through their windows' buttons; the quizzes read their questions from Logic/Data/quiz.xml.
public class LogicTests : SceneTest
{
	/// <summary>
	/// CallerFilePath is filled in at compile time with this source file's path, so the data is
	/// found beside it whatever the working directory is.
	/// </summary>
	static string DataFile([CallerFilePath] string file = "")
	{
		return Path.Combine(Path.GetDirectoryName(file), "Data", "quiz.xml");
	}

	static string ResourcesFolder([CallerFilePath] string file = "")
	{
		// Two levels up from tests/Logic is the repository root, then src/Resources.
		return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), "..", "..", "src", "Resources"));
	}

	// The service scene (events, data, skin, cameras) with the game camera; the test builds its objects under it, then wakes it.
	static GameObject Scene()
	{
		// Set only once; later scenes keep the first value.
		if (Resources.folderPath == null)
			Resources.folderPath = ResourcesFolder();
		kGlobals.skinSize = 1;
		// The texts asserted below come from this file; each quiz picks its group by
		// xmlChildIndex.
		kData.language = new LanguageStruct { id = "hu", dataXML = kXML.Parse(File.ReadAllText(DataFile())) };
		GameObject root = ServiceScene.Build(typeof(kData), typeof(kCameraManager), typeof(kSkinManager));
		// Skin lookups resolve under this prefix in the Resources folder.
		root.GetComponent<kSkinManager>().currentSkin.prefix = "Skins/Flat/Flat";
		root.GetComponent<kCameraManager>().startCamera = Cam<kCameraFixed>(root, "Game Camera", new Vector3(0, 0, -10));
		return root;
	}

	static T Cam<T>(GameObject root, string name, Vector3 position) where T : kCameraControl
	{
		GameObject go = Make(name, root.transform);
		go.transform.position = position;
		go.AddComponent<Camera>();
		T cam = go.AddComponent<T>();
		// No fading, so camera switches are not held up by a fade.
		cam.fadingMethod = FadingMethod.None;
		return cam;
	}

	static GameObject Box(string name, Transform parent, float x, Color color)
	{
		GameObject go = Make(name, parent);
		go.transform.position = new Vector3(x, 0, 0);
		go.AddComponent<BoxCollider>();
		// The material is named after the object.
		go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse")) { name = name, color = color };
		return go;
	}

	static Vector3 OnScreen(Vector3 world)
	{
		// Projects through the current camera, so clicks stay on target after the quizzes switch
		// cameras.
		return k.cameraManager.GetCurrentCamera().camera.WorldToScreenPoint(world);
	}

	// A left click (down in one frame, up in the next) at the object's place on the screen.
	static void Click(Vector3 world)
	{
		Input.mousePosition = OnScreen(world);
		Input.SetMouseButton(0, true);
		Frames(1);
		Input.SetMouseButton(0, false);
		Frames(1);
	}

	static void Click(GameObject target) { Click(target.transform.position); }

	static void SameRGB(Color expected, Color actual)
	{
		// Only RGB is compared; alpha is left out.
		Assert.True(new Color(expected.r, expected.g, expected.b) == new Color(actual.r, actual.g, actual.b), "expected " + expected + ", got " + actual);
	}

	/// <summary>
	/// The order is current, wrong, right, max.
	/// </summary>
	static int[] Scores(WindowQuiz window) { return new[] { window.current, window.wrong, window.right, window.max }; }


	// A template event starts the painting quiz through the logic manager; the window shows the title, the question and the
	// answers (the right one flagged). A click paints the object with the brush (its alpha kept), the first colour is the solution
	// that showSolution brings back with its text; the right answer picked in the window is counted and the quiz is evaluated.
	// Started again on a question whose first answer is blank, the blank is left out and the right answer is still the one flagged.
	[Fact]
	public void PaintTheCubeQuiz()
	{
		GameObject root = Scene();
		WindowKockaKifestese window = Make("Window", root.transform).AddComponent<WindowKockaKifestese>();
		window.brushColors = new[] { new WindowKockaKifesteseBrushColor { name = "R", color = Color.red }, new WindowKockaKifesteseBrushColor { name = "B", color = Color.blue } };
		// Index 1 selects blue, so the first click paints blue.
		window.colorIndex = 1;
		// Half alpha shows that painting changes only the RGB.
		GameObject top = Box("teteje", root.transform, 0, new Color(1, 1, 1, 0.5f));
		GameObject side = Box("oldala", root.transform, 2, new Color(1, 1, 1, 0.5f));
		LogicKockaKifestese quiz = Make("Logic", root.transform).AddComponent<LogicKockaKifestese>();
		quiz.windowQuiz = window;
		quiz.objects = new[] { top, side };
		LogicControl control = quiz.gameObject.AddComponent<LogicControl>();
		control.logics = new Logic[] { quiz };
		TemplateEvent start = Make("Start", root.transform).AddComponent<TemplateEvent>();
		TemplateEventLogicControl startLogic = start.gameObject.AddComponent<TemplateEventLogicControl>();
		startLogic.actionType = TemplateEventLogicActionType.StartLogicByIndex;
		root.SetActive(true);
		Frames(1);

		start.StartEvent();
		Frames(1);
		Assert.True(quiz.isActive && window.enabled);
		Assert.Equal("Festés", window.title);
		Assert.Equal("Fesd ki a kockát! Milyen színű a teteje?", window.question);
		Assert.Equal(new[] { "Piros", "Kék" }, window.answers);
		Assert.Equal(new[] { false, true }, window.correctAnswers);

		Click(top);
		Assert.True(new Color(0, 0, 1, 0.5f) == top.renderer.material.color);
		// GUI.Click presses a button by its label; "R" is the red brush's name.
		GUI.Click("R");
		Click(top);
		Assert.True(new Color(1, 0, 0, 0.5f) == top.renderer.material.color);
		Assert.True(Color.blue == quiz.solutionColors[0]);
		// The side was never clicked, so it keeps its starting colour.
		Assert.True(new Color(1, 1, 1, 0.5f) == side.renderer.material.color);

		// Showing the solution repaints the top blue, keeps its alpha, and replaces the question
		// with the solution text.
		quiz.showSolution = true;
		Frames(1);
		Assert.True(new Color(0, 0, 1, 0.5f) == top.renderer.material.color);
		Assert.Equal("Teteje kék, oldala piros.", window.question);

		GUI.Click("Kék");
		Frames(2);
		Assert.Equal(QuizRating.Right, quiz.answerRating);
		// One question, answered right: current 1, wrong 0, right 1, max 1.
		Assert.Equal(new[] { 1, 0, 1, 1 }, Scores(window));
		Assert.Equal(QuizButtonState.Evaluate, window.buttonState);

		// Group 5 starts with a blank answer. The blank is dropped and the flags shift along with
		// the answers.
		quiz.xmlChildIndex = 5;
		start.StartEvent();
		Frames(1);
		Assert.Equal(new[] { "Kék", "Piros" }, window.answers);
		Assert.Equal(new[] { false, true }, window.correctAnswers);
	}

	// The coordinate quiz shows only the asked point, goes to its camera and offers the right answer with three different
	// wrong ones taken from the other questions; a wrong and a right answer are counted, Next goes on to the next point.
	// Started again on a group of only three questions, it shows the question with the two wrong answers there are.
	[Fact]
	public void CoordinateSystemQuiz()
	{
		GameObject root = Scene();
		kCameraFixed cameraA = Cam<kCameraFixed>(root, "kamera_a", new Vector3(0, 5, -10));
		kCameraFixed cameraB = Cam<kCameraFixed>(root, "kamera_b", new Vector3(5, 0, -10));
		Make("Camera Links", root.transform).AddComponent<CameraLinkManager>();
		WindowQuiz window = Make("Window", root.transform).AddComponent<WindowQuiz>();
		GameObject points = Make("Pontok", root.transform);
		GameObject pointA = Box("pont_A", points.transform, 0, Color.white);
		GameObject pointB = Box("pont_B", points.transform, 1, Color.white);
		LogicQuizKoordinataRendszer quiz = Make("Logic", root.transform).AddComponent<LogicQuizKoordinataRendszer>();
		// Group 4 of quiz.xml holds the points' questions.
		quiz.xmlChildIndex = 4;
		quiz.windowQuiz = window;
		quiz.objParent = points;
		// One camera per question: A goes to kamera_a, B to kamera_b.
		quiz.cameras = new[] { cameraA.camera, cameraB.camera };
		LogicControl control = quiz.gameObject.AddComponent<LogicControl>();
		control.logics = new Logic[] { quiz };
		root.SetActive(true);
		Frames(1);

		control.StartLogic(0);
		FramesUntil(() => k.cameraManager.GetCurrentCamera() == cameraA);
		Assert.Equal("Az A pont?", window.question);
		Assert.True(pointA.renderer.enabled);
		Assert.False(pointB.renderer.enabled);
		// The right answer comes first. Its three wrong companions are the other questions'
		// answers, and all of them differ.
		Assert.Equal("(1;2)", window.answers[0]);
		Assert.Equal(new[] { true, false, false, false }, window.correctAnswers);
		Assert.Equal(4, window.answers.Distinct().Count());
		Assert.Subset(new[] { "(1;2)", "(3;1)", "(0;4)", "(2;2)" }.ToHashSet(), window.answers.ToHashSet());

		// Index 2 is one of the wrong answers, since the right one is at 0.
		GUI.Click(window.answers[2]);
		Frames(2);
		Assert.Equal(QuizRating.Wrong, quiz.answerRating);
		// One wrong answer out of four questions: current 1, wrong 1, right 0, max 4.
		Assert.Equal(new[] { 1, 1, 0, 4 }, Scores(window));
		Assert.Equal(QuizButtonState.Next, window.buttonState);

		GUI.Click("Next");
		Frames(1);
		Assert.Equal("A B pont?", window.question);
		// Only the asked point stays visible.
		Assert.True(pointB.renderer.enabled && !pointA.renderer.enabled);
		FramesUntil(() => k.cameraManager.GetCurrentCamera() == cameraB);
		GUI.Click("(3;1)");
		Frames(1);
		Assert.Equal(new[] { 2, 1, 1, 4 }, Scores(window));

		// Group 6 has only three questions, so only two wrong answers exist.
		quiz.xmlChildIndex = 6;
		// Runs off the test thread with a 5 s bound, so a start that never returns fails the test
		// instead of stopping the run.
		Task restart = Task.Run(() => { control.StartLogic(0); Frames(2); });
		Assert.True(restart.Wait(TimeSpan.FromSeconds(5)), "the question of three points was not shown");
		Assert.Equal("Az A pont?", window.question);
		Assert.Equal(new[] { true, false, false }, window.correctAnswers);
		// Compared sorted, so the order does not matter here.
		Assert.Equal(new[] { "(0;4)", "(1;2)", "(3;1)" }, window.answers.OrderBy(a => a));
	}

	// The views quiz shows the question's picture; the right button stands at one of the four places, three wrong ones at
	// the others and the fifth is hidden. A click on the right one counts it, shows the answer, flashes it and ends the clicking.
	[Fact]
	public void ViewsQuiz()
	{
		Texture2D top = new Texture2D(2, 2) { name = "top" };
		// The question's picture must come out as the "top" texture, not simply the first one in
		// the array.
		LogicQuizNezetek quiz = ViewsQuizScene(1, new[] { new Texture2D(2, 2) { name = "side" }, top }, out WindowQuizNezetek window, out Transform[] places, out GameObject[] buttons);

		quiz.DoEnterLogic(true);
		Frames(1);
		Assert.Same(top, window.image);
		Assert.Equal("Melyik nézet? Felülnézet", window.question);
		GameObject[] shown = buttons.Where(b => b.activeSelf).ToArray();
		Assert.Equal(4, shown.Length);
		// gomb_felul, the first button, is the right answer to this question.
		Assert.Contains(buttons[0], shown);
		// The four shown buttons stand exactly on the four places, one each.
		Assert.Equal(places.Select(p => p.position.x).OrderBy(x => x), shown.Select(b => b.transform.position.x).OrderBy(x => x));

		Click(buttons[0]);
		Assert.Equal(QuizRating.Right, quiz.answerRating);
		Assert.Equal("Melyik nézet? Felülnézet\nEz a felülnézet.", window.question);
		Assert.Equal(new[] { 0 }, quiz.flashingIndexes);
		// No collider stays on, so a second answer cannot be clicked.
		Assert.DoesNotContain(buttons, b => b.collider.enabled);
	}

	// A views question whose button name matches none of the buttons still shows: three buttons stand at the places, the
	// others are hidden, and nothing throws.
	[Fact]
	public void ViewsQuizWithAnUnknownButton()
	{
		LogicQuizNezetek quiz = ViewsQuizScene(7, new[] { new Texture2D(2, 2) { name = "top" } }, out WindowQuizNezetek window, out Transform[] places, out GameObject[] buttons);

		quiz.DoEnterLogic(true);
		Frames(1);
		Assert.Equal("Melyik nézet? Alulnézet", window.question);
		Assert.DoesNotContain(Debug.messages, m => m.Key == LogType.Exception);
		GameObject[] shown = buttons.Where(b => b.activeSelf).ToArray();
		Assert.Equal(3, shown.Length);
		// Three distinct places out of the four are used.
		Assert.Equal(3, shown.Select(b => b.transform.position.x).Distinct().Count());
		Assert.Subset(places.Select(p => p.position.x).ToHashSet(), shown.Select(b => b.transform.position.x).ToHashSet());
	}

	// The views quiz's scene: the window, four places, five buttons and the quiz with its pictures, which asks the given group of the data.
	LogicQuizNezetek ViewsQuizScene(int group, Texture2D[] images, out WindowQuizNezetek window, out Transform[] places, out GameObject[] buttons)
	{
		GameObject root = Scene();
		window = Make("Window", root.transform).AddComponent<WindowQuizNezetek>();
		// The places are at x -3, -1, 1 and 3. The buttons all start at x 0, so a button found on
		// a place has been moved there.
		places = new[] { -3f, -1f, 1f, 3f }.Select(x => { Transform t = Make("hely", root.transform).transform; t.position = new Vector3(x, 1, 0); return t; }).ToArray();
		buttons = new[] { "gomb_felul", "gomb_oldal", "gomb_elol", "gomb_hatul", "gomb_alul" }.Select(n => Box(n, root.transform, 0, Color.white)).ToArray();
		LogicQuizNezetek quiz = Make("Logic", root.transform).AddComponent<LogicQuizNezetek>();
		quiz.xmlChildIndex = group;
		quiz.windowQuiz = window;
		quiz.images = images;
		quiz.positions = places;
		quiz.clickObjects = buttons.Select(b => new LogicQuizClickObjectData { click = b.collider, @object = b }).ToArray();
		root.SetActive(true);
		Frames(1);
		return quiz;
	}

	// The soap quiz. A wrong click flashes the listed material of the right object in rightColor and of the clicked one in
	// wrongColor, shows the answer, turns the colliders off and goes to the right object's camera. A queued question is clicked
	// level by level: each right level is switched off and adds its answer; the last one rates the question right.
	// An empty slot in an object's material list is skipped while it flashes.
	[Fact]
	public void SoapClickQuiz()
	{
		GameObject root = Scene();
		kCameraFixed soapCamera = Cam<kCameraFixed>(root, "Szappan Camera", new Vector3(0, 0, -5));
		WindowQuiz window = Make("Window", root.transform).AddComponent<WindowQuiz>();
		Material soap = new Material(Shader.Find("Diffuse")) { name = "Soap", color = Color.white };
		Material other = new Material(Shader.Find("Diffuse")) { name = "Other", color = new Color(0.5f, 0.5f, 0.5f) };
		LogicQuizClickObjectData Part(string name, float x)
		{
			GameObject go = Box(name, root.transform, x, Color.white);
			GameObject highlight = Make(name + " highlight", go.transform);
			highlight.AddComponent<MeshRenderer>().sharedMaterials = new[] { soap, other };
			return new LogicQuizClickObjectData { click = go.collider, @object = highlight };
		}
		LogicQuizClickSzappan quiz = Make("Logic", root.transform).AddComponent<LogicQuizClickSzappan>();
		quiz.xmlChildIndex = 2;
		quiz.windowQuiz = window;
		quiz.cameraSwitchDelay = 0.2f;
		quiz.clickObjects = new[] { Part("szappan", -1), Part("csap", 1) };
		// Only the soap has a camera, so a wrong answer goes to it.
		quiz.clickObjects[0].camera = soapCamera.camera;
		// This lists, per click object, the materials that flash. The soap's list starts with an
		// empty slot, which must be skipped.
		quiz.clickObjectsMaterials = new[] { new LogicQuizClickMaterials { materials = new[] { null, soap } }, new LogicQuizClickMaterials { materials = new[] { soap } } };
		GameObject soapObject = quiz.clickObjects[0].click.gameObject, tapObject = quiz.clickObjects[1].click.gameObject;
		Renderer soapHighlight = quiz.clickObjects[0].@object.renderer, tapHighlight = quiz.clickObjects[1].@object.renderer;
		root.SetActive(true);
		Frames(1);

		quiz.DoEnterLogic(true);
		Frames(1);
		Assert.Equal("Hol a szappan?", window.question);
		Assert.False(soapHighlight.enabled || tapHighlight.enabled);

		// A wrong click on the tap gives current 1, wrong 1, right 0, max 2.
		Click(tapObject);
		Assert.DoesNotContain(Debug.messages, m => m.Key == LogType.Exception);
		Assert.Equal(new[] { 1, 1, 0, 2 }, Scores(window));
		Assert.Equal("Hol a szappan?\nA tálcán.", window.question);
		Assert.True(soapHighlight.enabled && tapHighlight.enabled);
		// Slot 0 of each highlight is the soap material, the one listed to flash.
		SameRGB(quiz.rightColor, soapHighlight.materials[0].color);
		SameRGB(quiz.wrongColor, tapHighlight.materials[0].color);
		// The colliders stay off until Next.
		Assert.False(soapObject.collider.enabled || tapObject.collider.enabled);
		FramesUntil(() => k.cameraManager.GetCurrentCamera() == soapCamera);

		// Next moves on to the queued question, which is clicked level by level.
		GUI.Click("Next");
		Frames(1);
		Assert.Equal("Mutasd sorban!", window.question);
		Assert.True(soapObject.collider.enabled && tapObject.collider.enabled);
		Assert.False(soapHighlight.enabled || tapHighlight.enabled);
		// The tap is the first level. Its collider goes off, the soap's stays on, and the question
		// is still pending.
		Click(tapObject);
		Assert.Equal("Mutasd sorban!\nElőbb a csap,", window.question);
		Assert.True(soapObject.collider.enabled && !tapObject.collider.enabled);
		Assert.Equal(QuizRating.Pending, quiz.answerRating);
		Click(soapObject);
		Assert.Equal(QuizRating.Right, quiz.answerRating);
		Assert.Equal("Mutasd sorban!\nElőbb a csap,\naztán a szappan.", window.question);
		// Two questions: one wrong and one right.
		Assert.Equal(new[] { 2, 1, 1, 2 }, Scores(window));
		Frames(1);
		Assert.Equal(QuizButtonState.Evaluate, window.buttonState);
	}

	// The German map, with its parts named by the data (Bayern, Hessen) and the sea's collider left out.
	static LogicQuizClickTortTopoCsatakNemetorszagKozigazgatas GermanMap(GameObject root, out GameObject bayern, out GameObject hessen, out GameObject sea)
	{
		bayern = Box("Bayern", root.transform, -1, new Color(1, 1, 0, 0.3f));
		hessen = Box("Hessen", root.transform, 1, new Color(1, 1, 0, 0.3f));
		// The sea has a collider; the exclusion must keep it out of the clicks.
		sea = Box("Nordsee", root.transform, 4, Color.blue);
		LogicQuizClickTortTopoCsatakNemetorszagKozigazgatas map = Make("Logic", root.transform).AddComponent<LogicQuizClickTortTopoCsatakNemetorszagKozigazgatas>();
		// Group 3 names Bayern and Hessen.
		map.xmlChildIndex = 3;
		map.excludedColliders = new[] { sea.collider };
		return map;
	}

	// The German map (info): the parts come from the data; the part under the pointer is highlighted; a click shows its info, a click on
	// the other part fades the window out and shows the other's, a click beside the parts closes it. The sea is off meanwhile.
	[Fact]
	public void GermanMapInfo()
	{
		GameObject root = Scene();
		WindowQuizInfo info = Make("Info", root.transform).AddComponent<WindowQuizInfo>();
		var map = GermanMap(root, out GameObject bayern, out GameObject hessen, out GameObject sea);
		map.type = LogicQuizClickTortTopoCsatakGameType.Info;
		map.windowInfo = info;
		map.highlightColliderAlpha = 0.6f;
		map.defaultColliderAlpha = 0.1f;
		root.SetActive(true);
		Frames(1);
		// The click objects come from the data, in its order; the sea is not among them.
		Assert.Equal(new[] { bayern.collider, hessen.collider }, map.clickObjects.Select(c => c.click));

		map.DoEnterLogic(true);
		Assert.False(sea.collider.enabled);
		// The pointer moves with no click; hovering alone sets the highlight alpha.
		Input.mousePosition = OnScreen(bayern.transform.position);
		Frames(1);
		Assert.Equal(0.6f, bayern.renderer.material.color.a, 3);
		Assert.Equal(0.1f, hessen.renderer.material.color.a, 3);

		Click(bayern);
		Assert.True(info.enabled);
		Assert.Equal(0, map.infoId);
		Assert.Equal("Bajorország", info.title);
		Assert.Equal("Főváros: München", info.text);
		Click(hessen);
		// Right after the click, the window still shows Bayern's text while it fades out.
		Assert.Equal("Főváros: München", info.text);
		FramesUntil(() => info.enabled && info.text == "Főváros: Wiesbaden");
		Assert.Equal("Hessen", info.title);
		// A point above the parts, on none of them, closes the window.
		Click(new Vector3(0, 5, 0));
		FramesUntil(() => !info.enabled);

		map.DoExitLogic(true);
		// Leaving the logic gives the sea its collider back.
		Assert.True(sea.collider.enabled);
	}

	// The German map (game): a wrong click flashes the right part and the wrong one, shows the question with the answer between blank lines,
	// turns the colliders off and goes to the camera the question names; the next question is answered right.
	[Fact]
	public void GermanMapGame()
	{
		GameObject root = Scene();
		// Named after the part, because the question names this camera.
		kCameraFixed bayernCamera = Cam<kCameraFixed>(root, "Bayern Camera", new Vector3(-1, 0, -4));
		WindowQuiz window = Make("Window", root.transform).AddComponent<WindowQuiz>();
		var map = GermanMap(root, out GameObject bayern, out GameObject hessen, out GameObject sea);
		map.type = LogicQuizClickTortTopoCsatakGameType.Game;
		map.windowQuiz = window;
		// verticalSpace puts the blank lines around the question and the answer.
		map.verticalSpace = true;
		map.cameraSwitchDelay = 0.1f;
		root.SetActive(true);
		Frames(1);

		map.DoEnterLogic(true);
		Frames(1);
		Assert.Equal("Hol van Bajorország?", window.question);
		Click(hessen);
		Assert.Equal(QuizRating.Wrong, map.answerRating);
		Assert.Equal("\nHol van Bajorország?\nDélen.\n", window.question);
		// Index 0 is the right part (Bayern) and index 1 the wrong one that was clicked.
		Assert.Equal(new[] { 0, 1 }, map.flashingIndexes);
		Assert.False(bayern.collider.enabled || hessen.collider.enabled);
		FramesUntil(() => k.cameraManager.GetCurrentCamera() == bayernCamera);

		GUI.Click("Next");
		Frames(1);
		Assert.Equal("Hol van Hessen?", window.question);
		Click(hessen);
		// Two questions, one wrong and one right: current 2, wrong 1, right 1, max 2.
		Assert.Equal(new[] { 2, 1, 1, 2 }, Scores(window));
		Frames(1);
		Assert.Equal(QuizButtonState.Evaluate, window.buttonState);
	}

	// The letter finder's scene (cubes and sounds A, B, C; the game asks the letters of the order), entered until its game camera.
	static LogicBetuKeresoAlphabet LetterFinderScene(out WindowQuizBetuKereso window, params string[] order)
	{
		GameObject root = Scene();
		kCameraFixed menuCamera = Cam<kCameraFixed>(root, "Menu Camera", new Vector3(0, 10, -10));
		kCameraFixed gameCamera = Cam<kCameraFixed>(root, "Betuk Camera", new Vector3(0, 0, -8));
		window = Make("Window", root.transform).AddComponent<WindowQuizBetuKereso>();
		window.questionText = "Melyik betűt hallod?";
		window.evaluationText = "Ügyes!";
		GameDataManagerAlphabet gameData = Make("Game Data", root.transform).AddComponent<GameDataManagerAlphabet>();
		// Entry 0 is an empty set. The game uses entry 1, and the parents below are indexed the
		// same way.
		gameData.gameData = new[] { new GameDataAlphabet(), new GameDataAlphabet { order = order.Select(name => new LetterStruct { name = name }).ToArray() } };
		gameData.gameDataIndex = 1;
		GameObject cubes = Make("Kockak", root.transform), sounds = Make("Hangok", root.transform);
		foreach (var letter in new[] { ("A", -2f), ("B", 0f), ("C", 2f) })
		{
			Box(letter.Item1, cubes.transform, letter.Item2, Color.white);
			Make(letter.Item1, sounds.transform).AddComponent<AudioSource>();
		}
		LogicBetuKeresoAlphabet finder = Make("Logic", root.transform).AddComponent<LogicBetuKeresoAlphabet>();
		finder.gameDataManager = gameData;
		finder.windowQuizBetuKereso = window;
		finder.menuGameCamera = menuCamera.camera;
		finder.betukFeladatGameCamera = gameCamera.camera;
		finder.editor.update = true;
		// Index 0 is null, matching the unused data entry 0.
		finder.cubeObjectsParent = new GameObject[] { null, cubes };
		finder.soundObjectsParent = new GameObject[] { null, sounds };
		root.SetActive(true);
		Frames(1);

		finder.DoEnterLogic(true);
		FramesUntil(() => k.cameraManager.GetCurrentCamera() == gameCamera);
		return finder;
	}

	// The cube of the letter asked now.
	static GameObject Asked(LogicBetuKeresoAlphabet finder)
	{
		// The window plays the letters in random order; the letter asked now is the one whose
		// sound stands at questionIndex.
		return finder.letterStruct.First(l => l.sound == finder.windowQuizBetuKereso.randomCharacterSounds[finder.questionIndex]).cube;
	}

	// The letter finder goes to its game camera and plays a random letter. A click on another letter's cube turns it to the
	// selection colour and back after a second; a click on the letter's cube highlights it, hides it and its sound and plays the
	// next letter; after the last one the window evaluates.
	[Fact]
	public void LetterFinder()
	{
		LogicBetuKeresoAlphabet finder = LetterFinderScene(out WindowQuizBetuKereso window, "B", "A", "C");
		Assert.True(window.enabled);
		Assert.Equal("Melyik betűt hallod?", window.question);
		// The letter list follows the data order B, A, C.
		Assert.Equal(new[] { "B", "A", "C" }, finder.letterStruct.Select(l => l.cube.name));
		Assert.Equal(finder.letterStruct.Select(l => l.sound).OrderBy(s => s.name), window.randomCharacterSounds.OrderBy(s => s.name));
		// The count starts at question 1 of 3.
		Assert.Equal(new[] { 1, 0, 0, 3 }, Scores(window));

		GameObject wrong = finder.letterStruct.First(l => l.cube != Asked(finder)).cube;
		Click(wrong);
		// The wrong cube takes the selection colour, and questionIndex stays where it was.
		Assert.Equal(finder.selectionColor, wrong.renderer.material.color);
		FramesUntil(() => wrong.renderer.material.color == Color.white, 100);
		Assert.Equal(0, finder.questionIndex);

		for (int i = 0; i < 3; i++)
		{
			GameObject asked = Asked(finder);
			GameObject sound = window.randomCharacterSounds[i];
			Click(asked);
			FramesUntil(() => !asked.activeSelf && !sound.activeSelf, 100);
			if (i < 2)
			{
				FramesUntil(() => finder.questionIndex == i + 1, 100);
				// After the i-th right answer: current is i + 2 and right is i + 1.
				Assert.Equal(new[] { i + 2, 0, i + 1, 3 }, Scores(window));
			}
		}
		FramesUntil(() => window.buttonState == QuizButtonState.Evaluate, 100);
		Assert.Equal("Ügyes!", window.question);
	}

	// The asked cube is highlighted also after another cube's colour came back (that lerp ended at exactly 1).
	[Fact]
	public void LetterFinderHighlightsTheAskedCubeAfterAWrongOne()
	{
		LogicBetuKeresoAlphabet finder = LetterFinderScene(out _, "B", "A");
		GameObject wrong = finder.letterStruct.First(l => l.cube != Asked(finder)).cube;
		Click(wrong);
		FramesUntil(() => wrong.renderer.material.color == Color.white, 100);

		GameObject asked = Asked(finder);
		Click(asked);
		// The highlight must show even though the previous colour change has just ended.
		Assert.Equal(finder.highlightColor, asked.renderer.material.color);
	}

	// A new game after the evaluation, started again through the logic manager as the control button does, asks again: the window's
	// text follows its button state, and the letter found last (cube 0 of the one-letter set) has its colour back, so its click
	// counts. So does the next set's after a language change.
	[Fact]
	public void ANewLetterGameAsksAgain()
	{
		LogicBetuKeresoAlphabet finder = LetterFinderScene(out WindowQuizBetuKereso window, "A");
		LogicControl control = finder.gameObject.AddComponent<LogicControl>();
		control.logics = new Logic[] { finder };
		for (int game = 0; game < 3; game++)
		{
			GameObject asked = Asked(finder);
			Click(asked);
			FramesUntil(() => !asked.activeSelf && window.buttonState == QuizButtonState.Evaluate, 100);
			Assert.Equal("Ügyes!", window.question);

			// A language change comes between the second and the third game.
			if (game == 1)
				k.events.DoLanguageChanged("hu", "en");
			control.StartLogic(finder);
			// A restart puts the window back to Waiting and shows the question text again.
			Assert.Equal(QuizButtonState.Waiting, window.buttonState);
			Assert.Equal("Melyik betűt hallod?", window.question);
		}
	}

	// The shadow puzzle's layouts: the current layout's pieces (with the grid element all layouts share) are shown and the others'
	// hidden, the projection and the grid material follow it, the game camera gets the layout's field of view; the field takes the
	// layout's size: the cameras' size, the grid tiling, the scale, and the game camera is reset around the field and switched to.
	[Fact]
	public void ShadowPuzzleFieldAndLayouts()
	{
		GameObject root = Scene();
		// The layout sizes are 3 and 4.
		PuzzleLayoutData[] layouts = new[] { 3, 4 }.Select(size => { PuzzleLayoutData l = Make("layout", root.transform).AddComponent<PuzzleLayoutData>(); l.size = size; return l; }).ToArray();
		Renderer[] small = { Make("kocka", layouts[0].transform).AddComponent<MeshRenderer>(), Make("kocka", layouts[0].transform).AddComponent<MeshRenderer>() };
		Renderer[] big = { Make("kocka", layouts[1].transform).AddComponent<MeshRenderer>(), Make("henger", layouts[1].transform).AddComponent<MeshRenderer>() };
		PuzzlePiecesData pieces = Make("Pieces", root.transform).AddComponent<PuzzlePiecesData>();
		foreach (PuzzleLayoutData layout in layouts)
			layout.transform.parent = pieces.transform;
		pieces.layoutParents = layouts;
		Texture2D[] projections = { new Texture2D(2, 2), new Texture2D(2, 2) };
		pieces.layoutProjections = projections.Select(p => new LayoutProjection { projectionX = p }).ToArray();
		pieces.projectionPlaneX = Box("projection", root.transform, 10, Color.white);
		pieces.gridPlaneX = Box("grid plane", root.transform, 12, Color.white);
		// Indexed by size: size 3 uses grid3 and size 4 uses grid4.
		pieces.gridMaterialsBySize = Enumerable.Range(0, 5).Select(i => new Material(Shader.Find("Diffuse")) { name = "grid" + i }).ToArray();
		// Size 3 gives 40 and size 4 gives 50.
		pieces.gameCameraFOVBySize = new float[] { 10, 20, 30, 40, 50 };
		PuzzleFieldData field = Make("Field", root.transform).AddComponent<PuzzleFieldData>();
		Camera shadowCamera = Make("Shadow Camera", root.transform).AddComponent<Camera>();
		GameObject grid = Box("grid", root.transform, 20, Color.white);
		field.cameras = new[] { shadowCamera };
		field.gridObjects = new[] { grid };
		field.gridPuzzleElement = Make("grid element", field.transform).AddComponent<PuzzleElement>();
		Renderer gridElement = field.gridPuzzleElement.gameObject.AddComponent<MeshRenderer>();
		CameraControl gameCamera = Cam<CameraControl>(root, "Puzzle Camera", new Vector3(0, 5, -10));
		gameCamera.target = Make("Puzzle Target", root.transform).transform;
		ShadowPuzzleLogic logic = Make("Shadow Puzzle", root.transform).AddComponent<ShadowPuzzleLogic>();
		logic.field = field;
		logic.pieces = pieces;
		logic.gameCamera = gameCamera.camera;
		root.SetActive(true);

		FramesUntil(() => k.cameraManager.GetCurrentCamera() == gameCamera);
		Assert.True(small.All(r => r.enabled) && !big.Any(r => r.enabled));
		Assert.True(gridElement.enabled);
		Assert.Same(projections[0], pieces.projectionPlaneX.renderer.material.mainTexture);
		Assert.Same(pieces.gridMaterialsBySize[3], pieces.gridPlaneX.renderer.sharedMaterial);
		Assert.Equal(40, logic.desiredGameCameraFOV);
		// Pieces are grouped by name into classes, with the shared grid element last; the two
		// "kocka" pieces form one class.
		Assert.Equal(new[] { "kocka", "grid element" }, layouts[0].puzzleElementClasses.Select(c => c.name));
		Assert.Equal(2, layouts[0].puzzleElementClasses[0].puzzleElements.Length);
		Assert.Equal(3, field.size);
		// Worked numbers for size 3: an orthographic size of 1.5 (half the size), grid tiling of 3
		// by 3, a scale of 3, and the camera target at 1.5 on each axis.
		Assert.Equal(1.5f, shadowCamera.orthographicSize);
		Assert.Equal(new Vector2(3, 3), grid.renderer.material.GetTextureScale("_MainTex"));
		Assert.Equal(Vector3.one * 3, field.transform.localScale);
		Assert.Equal(Vector3.one * 1.5f, gameCamera.target.position);
		Assert.Equal(CameraModes.Controllable, gameCamera.cameraMode);

		pieces.currentLayoutIndex = 1;
		// Size 4 gives an orthographic size of 2.
		FramesUntil(() => field.size == 4 && shadowCamera.orthographicSize == 2);
		Assert.True(big.All(r => r.enabled) && !small.Any(r => r.enabled));
		Assert.Same(projections[1], pieces.projectionPlaneX.renderer.material.mainTexture);
		Assert.Same(pieces.gridMaterialsBySize[4], pieces.gridPlaneX.renderer.sharedMaterial);
		Assert.Equal(new[] { "kocka", "henger", "grid element" }, layouts[1].puzzleElementClasses.Select(c => c.name));
		// The layout is renamed by its index.
		Assert.Equal("layout1", layouts[1].name);
	}

	// The cameras that a button's event reaches (its own, its cases' and its linked events'), the translation ids of
	// the quizzes that it starts (each once), and whether a camera renders a layer (an animated layer change counts all its phases).
	[Fact]
	public void TemplateEventHelpers()
	{
		GameObject root = Scene();
		kCameraFixed animated = Cam<kCameraFixed>(root, "Animated Camera", new Vector3(0, 0, -20));
		Camera[] cameras = new[] { "a", "b", "c", "d" }.Select(n => Make("Camera " + n, root.transform).AddComponent<Camera>()).ToArray();
		TemplateEvent Event(string name, Camera camera)
		{
			TemplateEvent e = Make(name, root.transform).AddComponent<TemplateEvent>();
			e.gameObject.AddComponent<TemplateEventCamera>().cameraTo = camera;
			return e;
		}
		TemplateEvent button = Event("button", cameras[0]);
		TemplateEventCaseGlobalState cases = button.gameObject.AddComponent<TemplateEventCaseGlobalState>();
		cases.isEnabled = new[] { Event("enabled", cameras[1]) };
		cases.languageGlobalState = new[] { new TemplateEventGlobalStateCase { events = new[] { Event("hu", cameras[2]) } } };
		button.linkedEvents = new[] { Event("linked", cameras[3]) };
		LogicControl control = Make("Logics", root.transform).AddComponent<LogicControl>();
		// These quizzes read group 0 and group 1.
		control.logics = new[] { 0, 1 }.Select(i => { LogicQuiz q = Make("Quiz", root.transform).AddComponent<LogicQuiz>(); q.xmlChildIndex = i; return (Logic)q; }).ToArray();
		TemplateEventLogicControl queue = button.gameObject.AddComponent<TemplateEventLogicControl>();
		queue.actionType = TemplateEventLogicActionType.StartSpecificQueue;
		// Quiz 1 is queued twice, but its id must appear only once.
		queue.gameQueue = "1,0,1";
		TemplateEventLogicControl byIndex = button.linkedEvents[0].gameObject.AddComponent<TemplateEventLogicControl>();
		byIndex.actionType = TemplateEventLogicActionType.StartLogicByIndex;
		AnimationLayerChange layerChange = Make("Layer Change", root.transform).AddComponent<AnimationLayerChange>();
		layerChange.animatedCamera = animated;
		// The animated camera renders layer 5 in one phase and layer 6 in the other; both count.
		layerChange.phases = new[] { new AnimationLayerChangePhase { layerMask = 1 << 5 }, new AnimationLayerChangePhase { layerMask = 1 << 6 } };
		LanguageElementConnections connections = Make("Connections", root.transform).AddComponent<LanguageElementConnections>();
		root.SetActive(true);
		Frames(1);

		// The list holds the button's own camera, then the cases' cameras, then the linked event's
		// camera, in that order.
		Assert.Equal(cameras, connections.GetCamerasByButton(button));
		Assert.Equal(new[] { "nezetek", "nezetek.1", "kocka" }, connections.GetQuizIdsByButton(button));

		cameras[0].cullingMask = 1 << 3;
		Assert.True(connections.IsLayerRendered(cameras[0], 3));
		Assert.False(connections.IsLayerRendered(cameras[0], 5));
		Assert.True(connections.IsLayerRendered(animated.camera, 5) && connections.IsLayerRendered(animated.camera, 6));
		Assert.False(connections.IsLayerRendered(animated.camera, 3));
	}

	// The click rule the quizzes rest on: a press released within the drag threshold (the larger of 10 px and 2.5 % of the
	// screen's shorter side: 20 px on 1280x800) is a click in the frame of its release; moved farther it is a drag.
	[Theory]
	[InlineData(0, true)]
	[InlineData(19, true)]
	[InlineData(21, false)]
	public void ClickOrDrag(float moved, bool click)
	{
		// The threshold is max(10, 0.025 × shorter side), and 0.025 × 800 = 20 px, so 19 is a
		// click and 21 a drag.
		CommonClickHandler handler = new CommonClickHandler(10, 0.025f);
		Input.mousePosition = new Vector3(100, 100, 0);
		Input.SetMouseButton(0, true);
		handler.Update();
		// The press frame is never a click.
		Assert.False(handler.leftButton.click);
		Frames(1);
		Input.mousePosition = new Vector3(100, 100 + moved, 0);
		Input.SetMouseButton(0, false);
		handler.Update();
		Assert.Equal(click, handler.leftButton.click);
		// Reset clears the click flag.
		handler.Reset();
		Assert.False(handler.leftButton.click);
	}
}
