using System.Linq;
using UnityEngine;
using Xunit;

// The pit-stop car game (its timer is a kText2D) and the floor click of the shape-laying game (through
// k.input), played through clicks in the scene.
public class LogicGameTests : SceneTest
{
	/// <summary>
	/// Set by each Scene call; Click uses it to put the pointer on an object.
	/// </summary>
	static Camera camera;

	// The service scene with the input (the floor click asks it whether the pointer is free, which asks the popup menu) and the camera; woken by the test.
	static GameObject Scene()
	{
		kGlobals.sceneStarted = true;
		GameObject root = ServiceScene.Build(typeof(kData), typeof(kInput), typeof(kScreen), typeof(kCameraManager), typeof(kVirtualJoystick), typeof(kContrast),
			typeof(kZoom), typeof(kMenuButton), typeof(kPopupMenu), typeof(kTextManager), typeof(kGUIManager), typeof(kWindowManager), typeof(kPageManager), typeof(kSkinManager));
		GameObject go = Make("Game Camera", root.transform);
		go.transform.position = new Vector3(0, 0, -20);
		camera = go.AddComponent<Camera>();
		// The camera manager starts on this camera, the same one Click projects through.
		root.GetComponent<kCameraManager>().startCamera = go.AddComponent<kCameraFixed>();
		return root;
	}

	static GameObject Part(string name, Transform parent, Vector3 position, bool collider = false)
	{
		GameObject go = Make(name, parent);
		go.transform.position = position;
		go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse")) { color = Color.white };
		if (collider)
			go.AddComponent<BoxCollider>();
		return go;
	}

	/// <summary>
	/// These clips have a length but no curves; they only make the animations take that long.
	/// </summary>
	static void Clips(GameObject go, float length, params string[] names)
	{
		Animation animation = go.AddComponent<Animation>();
		foreach (string name in names)
			animation.AddClip(new AnimationClip { name = name, length = length }, name);
	}

	static AudioSource Sound(GameObject go)
	{
		AudioSource source = go.AddComponent<AudioSource>();
		// A 60 s clip keeps isPlaying true for the whole test unless the game stops it.
		source.clip = AudioClip.Create(go.name, 44100 * 60, 1, 44100, false, false, null, null);
		return source;
	}

	static void Click(GameObject target)
	{
		// The button goes down in one frame and up in the next, so the press and the release land
		// in different frames.
		Input.mousePosition = camera.WorldToScreenPoint(target.transform.position);
		Input.SetMouseButton(0, true);
		Frames(1);
		Input.SetMouseButton(0, false);
		Frames(1);
	}


	// The pit stop from start to evaluation. The car comes in; a click on each jack lever puts it under the car, which is
	// lifted; each wheel is unscrewed, the old wheel taken off, the new one put on and screwed (the drill sounds); a lever lets
	// the car down, a click on each lever takes it away and the car drives out. The clock ran past the warning time, so the timer is
	// red; 25-35 s give 4 of 5 points in the evaluation window, and the click icons have followed the parts to click. A click on
	// the ground (an object without a parent) as the car comes in and before the wheels are changed is ignored.
	[Fact]
	public void PitStopPlayedToEvaluation()
	{
		GameObject root = Scene();
		GameObject car = Make("car", root.transform);
		Clips(car, 2, "bejon");
		car.animation.AddClip(new AnimationClip { name = "kocsi_felemel", length = 0.4f }, "kocsi_felemel");
		foreach (string clip in new[] { "kocsi_nincs_kerek", "kocsi_letesz", "kimegy" })
			car.animation.AddClip(new AnimationClip { name = clip, length = 0.4f }, clip);
		// The game must stop this sound by the time the car is down, as asserted below.
		AudioSource pitSound = Sound(Make("cam07_pit_all", root.transform));
		pitSound.Play();

		LeverClass[] levers = new[] { -8f, 8f }.Select((x, i) =>
		{
			GameObject lever = Make("lever" + (i + 1), root.transform);
			Clips(lever, 0.3f, "start", "odatol", "felemel", "leereszt", "elvesz");
			Part("lever" + (i + 1) + " handle", lever.transform, new Vector3(x, -4, 0), true);
			// The icon starts at the origin, so finding it at the pivot proves that it followed
			// the lever.
			Make("click_icon_lever" + (i + 1) + "_pivot", root.transform).transform.position = new Vector3(x, -6, 0);
			Part("click_icon_lever" + (i + 1), root.transform, Vector3.zero);
			return new LeverClass { lever = lever };
		}).ToArray();

		string[] names = { "balElsoKerekek", "balHatsoKerekek", "jobbElsoKerekek", "jobbHatsoKerekek" };
		// Paired with names by index; each wheel's clips are its prefix plus "start", "levesz" and
		// so on.
		string[] prefixes = { "bE", "bH", "jE", "jH" };
		AudioSource[] drills = new AudioSource[4];
		WheelClass[] wheels = names.Select((name, i) =>
		{
			// Wheels stand at x = -6, -2, 2 and 6, with the old wheel at y 0, the new one at y 2
			// and the screw at y 4, so each click hits one part.
			float x = -6 + i * 4;
			GameObject wheel = Make(name, root.transform);
			Clips(wheel, 0.3f, prefixes[i] + "start", prefixes[i] + "start 1", prefixes[i] + "levesz", prefixes[i] + "feltesz", prefixes[i] + "finish");
			// Child 0 is the old wheel and child 1 the new one; the loop below relies on this
			// order.
			Part("kerek_white", wheel.transform, new Vector3(x, 0, 0));
			Part("kerek_yellow", wheel.transform, new Vector3(x, 2, 0));
			GameObject screw = Make(name + " csavar", root.transform);
			Clips(screw, 0.3f, "furas");
			Part("csavar", screw.transform, new Vector3(x, 4, 0));
			drills[i] = Sound(screw);
			screw.AddComponent<ParticleAndSoundPlayer>().sounds = new[] { drills[i] };
			Part("click_icon_wheel" + (i + 1), root.transform, Vector3.zero);
			return new WheelClass { wheel = wheel, screw = screw };
		}).ToArray();

		kText2D timer = Make("Timer", root.transform).AddComponent<kText2D>();
		WindowQuiz evaluation = Make("Evaluation", root.transform).AddComponent<WindowQuiz>();
		// It has no parent, so it is the ground whose clicks the game must ignore.
		GameObject ground = Part("ground", null, new Vector3(0, -10, 0), true);
		LogicCarGame game = Make("Pit Stop", root.transform).AddComponent<LogicCarGame>();
		game.car = car;
		game.levers = levers;
		game.wheels = wheels;
		game.timerText = timer;
		game.windowEvaluate = evaluation;
		game.timeToPlay = 40;
		root.SetActive(true);
		Frames(1);

		game.DoEnterLogic(true);
		// Clicked while the car is still coming in; this must change nothing.
		Click(ground);
		FramesUntil(() => game.carState == CarState.Down && game.carAnimationFinished);
		Assert.False(pitSound.isPlaying);
		Assert.Equal(GameObject.Find("click_icon_lever1_pivot").transform.position, GameObject.Find("click_icon_lever1").transform.position);

		foreach (LeverClass lever in levers)
			Click(lever.lever.transform.GetChild(0).gameObject);
		// Ready for the wheels: both levers are up, the lift is done, and every wheel is idle with
		// its screw clickable.
		FramesUntil(() => levers.All(l => l.leverState == LeverState.Up) && game.carAnimationFinished && wheels.All(w => w.animationFinished && w.screwIsClickable));
		Assert.Equal(wheels[0].screw.transform.GetChild(0).position, GameObject.Find("click_icon_wheel1").transform.position);
		Click(ground);
		Assert.DoesNotContain(Debug.messages, m => m.Key == LogType.Exception && m.Value.Contains(nameof(LogicCarGame)));

		for (int i = 0; i < 4; i++)
		{
			WheelClass wheel = wheels[i];
			GameObject screw = wheel.screw.transform.GetChild(0).gameObject, oldWheel = wheel.wheel.transform.GetChild(0).gameObject, newWheel = wheel.wheel.transform.GetChild(1).gameObject;
			// Each wheel follows a fixed order. A click out of turn (the old wheel before
			// unscrewing, or the new wheel before the old one is off) leaves the state as it is.
			Click(oldWheel);
			Assert.Equal(WheelState.Zero, wheel.wheelState);
			Click(screw);
			Assert.Equal(WheelState.LeCsavaroz, wheel.wheelState);
			Assert.True(drills[i].isPlaying);
			FramesUntil(() => wheel.animationFinished);
			Click(newWheel);
			Assert.Equal(WheelState.LeCsavaroz, wheel.wheelState);
			Click(oldWheel);
			Assert.Equal(WheelState.LeVesz, wheel.wheelState);
			FramesUntil(() => wheel.animationFinished);
			Click(newWheel);
			Assert.Equal(WheelState.FelTesz, wheel.wheelState);
			FramesUntil(() => wheel.animationFinished);
			Click(screw);
			Assert.Equal(WheelState.FelCsavaroz, wheel.wheelState);
			FramesUntil(() => wheel.animationFinished);
		}

		// 1050 frames of 0.02 s make 21 s, which puts the total game time between 25 and 35 s.
		Frames(1050);   // the mechanic stops for 21 s
		// One lever is enough to lower the car.
		Click(levers[0].lever.transform.GetChild(0).gameObject);
		Assert.Equal(CarState.Ready, game.carState);
		FramesUntil(() => game.carAnimationFinished && levers.All(l => l.animationFinished));
		foreach (LeverClass lever in levers)
			Click(lever.lever.transform.GetChild(0).gameObject);
		FramesUntil(() => evaluation.enabled);

		Assert.Equal(CarState.Go, game.carState);
		Assert.False(game.gameRunning);
		Assert.InRange(game.gameTime, 25, 35);
		// The order is current, wrong, right, max.
		Assert.Equal(new[] { 4, 1, 0, 5 }, new[] { evaluation.current, evaluation.wrong, evaluation.right, evaluation.max });
		Assert.Equal(QuizButtonState.Evaluate, evaluation.buttonState);
		Assert.Equal(game.FormatTime(game.gameTime), timer.GetText());
		Assert.StartsWith("0:", timer.GetText());
		Assert.True(timer.visible);
		Assert.True(game.timerTextWarningColor == timer.textColor);
	}

	// A press on a floor tile released on the spot within the delay lays the selected shape there; a press dragged farther
	// than the distance, or held too long, does not.
	[Theory]
	[InlineData(0, 1, true)]
	[InlineData(20, 1, false)]
	[InlineData(0, 30, false)]
	public void FloorClick(float moved, int frames, bool laid)
	{
		GameObject root = Scene();
		// The floor at x 3 has the only collider, so the press hits the floor and not the shape at
		// x -3.
		GameObject floor = Part("padlo", root.transform, new Vector3(3, 0, 0), true);
		floor.AddComponent<FloorHandlerAlakzatokKirakasa>();
		GameObject shape = Part("haromszog", root.transform, new Vector3(-3, 0, 0));
		LogicAlakzatokKirakasa logic = Make("Logic", root.transform).AddComponent<LogicAlakzatokKirakasa>();
		logic.selectedElement = shape;
		root.SetActive(true);
		Frames(1);
		logic.DoEnterLogic(true);

		// the engine sends OnMouseDown/OnMouseUp to the collider under the pointer
		Input.mousePosition = camera.WorldToScreenPoint(floor.transform.position);
		Input.SetMouseButton(0, true);
		Frames(frames);
		// The pointer moves before the release, so the release is judged at the new place.
		Input.mousePosition += new Vector3(moved, 0, 0);
		Input.SetMouseButton(0, false);
		Frames(1);

		// Laid means the shape was moved exactly onto the floor tile.
		Assert.Equal(laid, shape.transform.position == floor.transform.position);
		Assert.Equal(laid ? floor : null, logic.clickedFloor);
	}
}
