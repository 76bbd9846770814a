using UnityEngine;
using Xunit;

// kPerformance (levels and the automatic downgrade) and kScenes.
public class SystemTests : SceneTest
{
	/// <summary>
	/// Captured at construction because the tests change these process-wide values; Dispose puts
	/// them back for the next test.
	/// </summary>
	readonly int width = Screen.width, height = Screen.height;
	readonly int maximumLOD = Shader.globalMaximumLOD;
	readonly LitJson.JsonData service = kData.service;

	public override void Dispose()
	{
		Screen.SetResolution(width, height, false);
		Shader.globalMaximumLOD = maximumLOD;
		kData.service = service;
		// Cleared so that later tests do not record loads into this test's list.
		Application.levelLoader = null;
		base.Dispose();
	}

	/// <summary>
	/// The scene starts with the detail that High must restore: soft shadows, refractive water and
	/// deferred lighting.
	/// </summary>
	static GameObject Scene(out Light light, out Water water, out Camera cam)
	{
		GameObject root = ServiceScene.Build(typeof(kData), typeof(kControl), typeof(kScreen), typeof(kPerformance), typeof(kFPS),
			typeof(kSkinManager), typeof(kPageManager), typeof(kToolBar), typeof(kControlBar));
		light = Make("Sun", root.transform).AddComponent<Light>();
		light.shadows = LightShadows.Soft;
		water = Make("Lake", root.transform).AddComponent<Water>();
		water.m_WaterMode = Water.WaterMode.Refractive;
		cam = Make("Camera", root.transform).AddComponent<Camera>();
		cam.renderingPath = RenderingPath.DeferredLighting;
		return root;
	}

	// Each level sets water, shadows, rendering path and shader LOD; High brings back what the scene had. The control
	// and the receivers learn the level.
	[Fact]
	public void LevelsSetTheSceneDetail()
	{
		GameObject root = Scene(out Light light, out Water water, out Camera cam);
		root.SetActive(true);
		Frames(1);

		k.performance.SetLevel(PerformanceLevel.Low);
		// Low means simple water, no shadows, forward rendering and shader LOD 200.
		Assert.Equal(new object[] { Water.WaterMode.Simple, LightShadows.None, RenderingPath.Forward, 200 }, new object[] { water.m_WaterMode, light.shadows, cam.renderingPath, Shader.globalMaximumLOD });
		Assert.Equal(PerformanceLevel.Low, k.control.performanceLevel);
		Assert.Equal(new object[] { PerformanceLevel.Low }, root.GetComponent<EventLog>().Last("OnPerformanceLevelChanged"));

		k.performance.SetLevel(PerformanceLevel.Medium);
		// Medium keeps the scene's soft shadows; only the water and the LOD drop.
		Assert.Equal(new object[] { Water.WaterMode.Reflective, LightShadows.Soft, 300 }, new object[] { water.m_WaterMode, light.shadows, Shader.globalMaximumLOD });

		// High gives back the values the scene had before Low, so the service must remember them
		// before its first downgrade.
		k.performance.SetLevel(PerformanceLevel.High);
		Assert.Equal(new object[] { Water.WaterMode.Refractive, LightShadows.Soft, RenderingPath.DeferredLighting, 400 }, new object[] { water.m_WaterMode, light.shadows, cam.renderingPath, Shader.globalMaximumLOD });
	}

	// A settings control asks the control for a level; the performance service applies it.
	[Fact]
	public void ControlSettingAppliesTheLevel()
	{
		GameObject root = Scene(out Light light, out Water water, out Camera cam);
		root.SetActive(true);

		k.control.SetPerformanceLevel(PerformanceLevel.Low, SenderType.Setting);

		Assert.Equal(PerformanceLevel.Low, k.performance.GetLevel());
		Assert.Equal(LightShadows.None, light.shadows);
	}

	// When the service is ready: a processor that the service's performanceLimitation lists gets its level at once.
	[Fact]
	public void ListedProcessorGetsItsLevelWhenReady()
	{
		// Backslashes are escaped before quotes. In the other order, the backslash just added
		// before each quote would be doubled.
		kData.service = LitJson.JsonMapper.ToObject("{\"performanceLimitation\":{\"Low\":[\"" + SystemInfo.processorType.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"]}}");
		GameObject root = Scene(out Light light, out Water water, out Camera cam);
		root.SetActive(true);

		// The level is read one frame after OnReady.
		FramesUntil(() => root.GetComponent<EventLog>().Count("OnReady") > 0, 10);
		Frames(1);

		Assert.Equal(PerformanceLevel.Low, k.performance.GetLevel());
	}

	// Otherwise, a frame rate under the scene's low FPS, measured after the wait, steps High down to Medium once.
	[Fact]
	public void LowFrameRateStepsDownToMedium()
	{
		// With no service data, no processor list can set the level, so only the frame rate
		// decides.
		kData.service = null;
		GameObject root = Scene(out Light light, out Water water, out Camera cam);
		kPerformance performance = root.GetComponent<kPerformance>();
		// The limit sits 10 above the rate the fixed frame length gives (a 0.02 s frame gives 50
		// FPS and a limit of 60), so every measurement is low.
		performance.androidSettings.lowFPS = 1f / Time.frameLength + 10;
		performance.waitBeforeFPSCheck = 0.1f;
		// A 0.1 s wait plus 0.5 s of averaging keeps the first check well inside the 100-frame
		// budget below.
		performance.waitForAverageFPS = 0.5f;
		root.SetActive(true);

		FramesUntil(() => performance.GetLevel() != PerformanceLevel.High, 100);
		// Fifty more frames show that the downgrade happens once: the level stays at Medium and
		// does not go on to Low.
		Frames(50);

		Assert.Equal(PerformanceLevel.Medium, performance.GetLevel());
		Assert.Equal(new object[] { Water.WaterMode.Reflective, 300 }, new object[] { water.m_WaterMode, Shader.globalMaximumLOD });
	}

	// kScenes loads scenes by index or name through the host, and reloads the current one.
	[Fact]
	public void ScenesLoadAndReset()
	{
		var loads = new System.Collections.Generic.List<string>();
		// Each load is recorded as "index:name". A load by index leaves the name empty; a load by
		// name gives index -1.
		Application.levelLoader = (index, name) => loads.Add(index + ":" + name);
		kScenes scenes = Make("Scenes").AddComponent<kScenes>();

		scenes.LoadScene(2);
		Assert.Equal(2, scenes.GetCurrentSceneIndex());
		// The reset reloads by index, which is why "2:" appears twice.
		scenes.ResetScene();
		scenes.LoadScene("Quiz");

		Assert.Equal("Quiz", scenes.GetCurrentSceneName());
		Assert.Equal(new[] { "2:", "2:", "-1:Quiz" }, loads);
	}
}
