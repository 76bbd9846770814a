using System.Linq;
using UnityEngine;
using Xunit;

// The scene behaviours that stand on their own.
public class SceneBehaviourTests : SceneTest
{
	public override void Dispose()
	{
		// Tests here change play mode, platform and quality level. The defaults are put back
		// before the base reset.
		Application.isPlaying = true;
		Application.platform = RuntimePlatform.Android;
		QualitySettings.SetQualityLevel(5);
		base.Dispose();
	}

	// The icon spins 100°/s, fades in through the transparent material, then gets its own material back.
	[Fact]
	public void IconSpinsAndFades()
	{
		GameObject icon = GameObject.CreatePrimitive(PrimitiveType.Quad);
		icon.GetComponent<Renderer>().enabled = false;
		var handler = icon.AddComponent<AuschwitzIconHandler>();
		handler.transparentMaterial = new Material(Shader.Find("Transparent/Diffuse")) { name = "fade" };
		Material own = icon.GetComponent<Renderer>().sharedMaterial;

		icon.SendMessage("SetVisible", new object[] { true });
		// 50° at 100°/s is 0.5 s, or 0.02 s per frame over 25 frames. Alpha is halfway at that
		// point.
		Frames(25);

		Assert.Equal(50f, icon.transform.eulerAngles.y, 3);
		Assert.True(icon.GetComponent<Renderer>().enabled);
		// The fade runs on an instance of the transparent material.
		Assert.Equal("fade (Instance)", icon.GetComponent<Renderer>().sharedMaterial.name);
		Assert.Equal(0.5f, icon.GetComponent<Renderer>().sharedMaterial.color.a, 3);

		FramesUntil(() => handler.fadingState == IconHandlerFadingState.None);
		// After the fade the very same own material is back.
		Assert.Same(own, icon.GetComponent<Renderer>().sharedMaterial);

		handler.SetVisible(false);
		FramesUntil(() => handler.fadingState == IconHandlerFadingState.None);
		Assert.False(icon.GetComponent<Renderer>().enabled);
		Assert.False(icon.GetComponent<Collider>().enabled);
	}

	// The named soldiers under HastingsManagerObject (also "N_name") stand on the terrain below them, plus yModifier.
	[Fact]
	public void SoldiersStandOnTheTerrain()
	{
		GameObject terrain = Make("terrain");
		terrain.layer = 8;
		// The box spans y 1.5 to 2.5. The archer lands on 2.5 plus yModifier 0.1, which is 2.6.
		terrain.transform.position = new Vector3(0f, 2f, 0f);
		terrain.AddComponent<BoxCollider>().size = new Vector3(100f, 1f, 100f);
		GameObject manager = Make("HastingsManagerObject");
		// "3_archer" matches the name "archer" in its "N_name" form. "tree" is not listed and
		// stays at y 40.
		Transform archer = Make("3_archer", manager.transform).transform;
		Transform tree = Make("tree", manager.transform).transform;
		archer.position = new Vector3(5f, 40f, 5f);
		tree.position = new Vector3(-5f, 40f, 5f);
		GameObject animatorObject = Make("soldiers");
		animatorObject.SetActive(false);
		var animator = animatorObject.AddComponent<SoldierAnimatorHastingsiCsata>();
		animator.objectNames = new[] { "archer" };
		// The mask 1 << 8 is 256, which selects the terrain's layer 8.
		animator.terrainLayerMask = 1 << 8;
		animator.yModifier = 0.1f;
		animatorObject.SetActive(true);
		Frames(1);

		Assert.Equal(new Vector3(5f, 2.6f, 5f), archer.position);
		Assert.Equal(40f, tree.position.y);
	}

	// On a listed platform the behaviours and objects are enabled where the quality level matches the entry's filter.
	[Theory]
	[InlineData(RuntimePlatform.Android, 5, true)]
	[InlineData(RuntimePlatform.Android, 3, false)]
	[InlineData(RuntimePlatform.WindowsPlayer, 5, false)]   // not listed: left as it was
	public void PlatformAndQualityEnable(RuntimePlatform platform, int quality, bool expected)
	{
		Application.platform = platform;
		QualitySettings.SetQualityLevel(quality);
		GameObject extra = Make("extra");
		extra.SetActive(false);
		AudioSource behaviour = Make("music").AddComponent<AudioSource>();
		behaviour.enabled = false;
		GameObject filterObject = Make("filter");
		filterObject.SetActive(false);
		var filter = filterObject.AddComponent<PlatformDependentBehaviour>();
		filter.platforms = new[] { RuntimePlatform.IPhonePlayer, RuntimePlatform.Android };
		// Android's filter is high: quality 5 passes it and 3 does not.
		filter.qualityFilter = new[] { PlatformDependentBehaviourQuality.all, PlatformDependentBehaviourQuality.high };
		filter.effect = PlatformDependentBehaviourEffect.enable;
		filter.affectedBehaviours = new Behaviour[] { behaviour };
		filter.affectedGameObjects = new[] { extra };
		filter.isThisGameObjectAffected = false;
		filterObject.SetActive(true);
		Frames(1);

		Assert.Equal(expected, behaviour.enabled);
		Assert.Equal(expected, extra.activeSelf);
	}

	// The vegetation gets its legacy emitter and renderer, and the particles' equal energies are spread once.
	[Fact]
	public void ParticleVegetationSpreadsEnergies()
	{
		GameObject vegetation = Make("grass");
		vegetation.AddComponent<MeshFilter>();
		vegetation.AddComponent<ParticleVegetation>();
		Assert.NotNull(vegetation.GetComponent<ParticleRenderer>());
		// Four particles with the same energy of 5.
		vegetation.particleEmitter.particles = Enumerable.Repeat(new Particle { energy = 5f, startEnergy = 5f }, 4).ToArray();
		Frames(1);

		float[] energies = vegetation.particleEmitter.particles.Select(p => p.energy).ToArray();
		// The energies are spread within 0.001 to 5. The next frame must leave them unchanged.
		Assert.All(energies, e => Assert.InRange(e, 0.001f, 5f));
		Assert.NotEqual(energies[0], energies[1]);
		Frames(1);
		Assert.Equal(energies, vegetation.particleEmitter.particles.Select(p => p.energy));
	}

	// The quit screen clears the scene, shows its own camera and buttons, and a button opens its URL and quits.
	[Fact]
	public void QuitScreenClearsTheSceneAndQuits()
	{
		GameObject scene = Make("scene");
		Make("part", scene.transform);
		GameObject quitScreen = Make(kConstants.QUIT_SCREEN_OBJECT);
		quitScreen.AddComponent<Camera>().enabled = false;
		var cleaner = quitScreen.AddComponent<QuitScreenCleaner>();
		cleaner.visitusPath = "http://www.visit.example/";
		GameObject visitUs = Make("visit_us", quitScreen.transform);
		visitUs.SetActive(false);

		// The screen is found by name, so the object must be named kConstants.QUIT_SCREEN_OBJECT.
		GameObject.Find(kConstants.QUIT_SCREEN_OBJECT).SendMessage(kConstants.QUIT_SCREEN_DOQUITSCREEN);
		Assert.False(scene.activeSelf);
		Assert.True(quitScreen.GetComponent<Camera>().enabled);
		Assert.True(visitUs.activeSelf);
		Frames(10);
		// Compared with == null, which is true for a destroyed object.
		Assert.True(scene == null);
		Assert.False(Application.isQuitRequested);

		quitScreen.SendMessage("OnGuiTextureEvent", new object[] { GuiTextureEvent.OnMouseUpAsButton, visitUs });
		// The URL is seen through the message that OpenURL logs.
		Assert.Contains(Debug.messages, m => m.Value == "Application.OpenURL: http://www.visit.example/");
		Assert.True(Application.isQuitRequested);
	}

	// The construct finds its pivot and shapes among its children; without an order each index takes its own shape, and
	// the order picks the shapes when it is complete.
	[Fact]
	public void SomaConstructCollectsShapes()
	{
		GameObject construct = Make("construct");
		GameObject pivot = Make("pivot", construct.transform);
		SomaShapeData first = Make("shape1", construct.transform).AddComponent<SomaShapeData>();
		SomaShapeData second = Make("shape2", construct.transform).AddComponent<SomaShapeData>();
		var data = construct.AddComponent<SomaConstructData>();
		Frames(1);

		Assert.Same(pivot, data.pivot);
		Assert.Equal(new[] { first, second }, data.shapes);
		// Without an order, the order gets one entry per shape.
		Assert.Equal(2, data.order.Length);
		Assert.Same(first, data.GetShape(0));
		Assert.Same(second, data.GetShape(1));
		// With order { 1, 0 }, index 0 takes the second shape.
		data.order = new[] { 1, 0 };
		Assert.Same(second, data.GetShape(0));
		// An empty order falls back to the index itself, so index 1 gives the second shape.
		Assert.Same(second, data.GetShape(1, new int[0]));
	}

	// In the editor the project's layer names (8-31) are stored once.
	[Fact]
	public void LayerNamesAreStoredInTheEditor()
	{
		LayerMask.SetLayerName(8, "Terrain");
		LayerMask.SetLayerName(31, "Menu3D");
		try
		{
			Application.isPlaying = false;
			var data = Make("layers").AddComponent<LayersData>();

			Assert.True(data.initialized);
			// Layers 8 to 31 make 24 names. layers[0] is layer 8 and layers[23] is layer 31.
			Assert.Equal(24, data.layers.Length);
			Assert.Equal(new[] { "Terrain", "", "Menu3D" }, new[] { data.layers[0], data.layers[1], data.layers[23] });
		}
		finally
		{
			// Layer names are engine state, so they are cleared even when an assertion fails.
			LayerMask.SetLayerName(8, "");
			LayerMask.SetLayerName(31, "");
		}
	}

	// A snapshot keeps an object's transform, state and materials, and restores each part on its own.
	[Fact]
	public void SelectionSnapshotRestoresEachPart()
	{
		GameObject box = GameObject.CreatePrimitive(PrimitiveType.Quad);
		box.transform.localPosition = new Vector3(1f, 2f, 3f);
		Material original = box.GetComponent<Renderer>().sharedMaterial;
		var snapshots = Make("snapshots").AddComponent<SelectionSnapshots>();
		snapshots.snapshots = new[] { new SnapshotStruct { gameObject = box } };
		snapshots.CaptureSnapshot(0);

		box.transform.localPosition = Vector3.zero;
		box.SetActive(false);
		box.GetComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));

		// Only the transform is restored. The object stays inactive until the state is restored.
		snapshots.RestoreSnapshot(0, "transform");
		Assert.Equal(new Vector3(1f, 2f, 3f), box.transform.localPosition);
		Assert.False(box.activeSelf);
		snapshots.RestoreSnapshot(0, "state");
		Assert.True(box.activeSelf);
		// Materials keep the new one until their own restore.
		Assert.NotSame(original, box.GetComponent<Renderer>().sharedMaterial);
		snapshots.RestoreSnapshot(0, "materials");
		Assert.Same(original, box.GetComponent<Renderer>().sharedMaterial);
	}
}
