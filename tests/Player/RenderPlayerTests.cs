using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// RenderPlayer from player/'s first scene, with the server stand-in behind the example hosts.
public class RenderPlayerTests : SceneTest
{
	readonly GalvoDexServer server = GalvoDexServer.Open();

	/// <summary>
	/// The base reset runs first and the server is closed after it.
	/// </summary>
	public override void Dispose()
	{
		base.Dispose();
		server.Dispose();
	}

	RenderPlayer Boot(RenderPlayerMode mode)
	{
		// Set only when still unset, so later tests keep the first value.
		if (Resources.folderPath == null)
			Resources.folderPath = ResourcesFolder();
		// Cleared so that a wait on sceneStarted passes only once the scene booted here has
		// started.
		kGlobals.sceneStarted = false;
		return FirstScene.Build(mode, server.url).renderPlayer;
	}

	/// <summary>
	/// CallerFilePath gives this file's path. From tests/Player it goes two levels up, then into
	/// src/Resources.
	/// </summary>
	static string ResourcesFolder([System.Runtime.CompilerServices.CallerFilePath] string file = "")
	{
		return System.IO.Path.GetFullPath(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(file), "..", "..", "src", "Resources"));
	}

	// Frames with real time between them, for the downloads.
	static void Wait(Func<bool> condition)
	{
		// With 3000 rounds of at least 2 ms sleep each, the wait gives up after about 6 s or more.
		for (int i = 0; i < 3000 && !condition(); i++)
		{
			EngineLoop.Run(1);
			Thread.Sleep(2);
		}
		Assert.True(condition(), "condition not reached");
	}

	static string Open(string bundleUrl)
	{
		// The bundle URL is pasted in unescaped, so it must hold no quote or backslash.
		return "internals={\"bundleUrl\":\"" + bundleUrl + "\",\"webSessionID\":\"s1\",\"globals\":{\"language\":\"hu\"}}";
	}

	// Boot; a second later, with nothing opened from outside, the GalvoDex app canvas comes up and stays on scene clears.
	[Fact]
	public void BootsAndOpensTheAppCanvasWhenNothingOpenedThePlayer()
	{
		RenderPlayer player = Boot(RenderPlayerMode.GalvoDex_Android);

		Assert.Same(player, RenderPlayer.renderPlayer);
		Assert.NotNull(RenderPlayer.offlineBundleManager);
		Assert.NotNull(RenderPlayer.projectFilter);
		Assert.Same(player.transform, player.sceneStateManager.transform.parent);
		Assert.NotEmpty(PlayerPrefs.GetString("RENDERPLAYER_APPLICATION_OPEN_TIMESTAMP"));

		// The canvas comes up only after real time has passed, so this polls instead of counting
		// frames.
		Wait(() => player.galvoDexFreeViewCanvas != null);
		Assert.Contains(player.galvoDexFreeViewCanvas.gameObject, player.keepTheseObjects);
	}

	// A project without a bundle on the server: the load fails with errorNotFound and the panel tells it in the language.
	[Fact]
	public void AMissingBundleShowsNotFound()
	{
		RenderPlayer player = Boot(RenderPlayerMode.GalvoDex_Android);

		player.RunAsValdatroApp(Open("http://www.galvodex.example/elnono3D/MOZ/math/missing"));
		Wait(() => player.bundleLoadFailedDisplay.gameObject.activeSelf);

		Assert.False(player.loadingInProgress);
		Assert.False(player.bundleRun);
		Assert.Equal("errorNotFound", player.bundleLoadFailedDisplay.errorId);
		Assert.Equal("A projekt nem található.", player.bundleLoadFailedDisplay.GetErrorText("errorNotFound", "hu"));
	}

	// The development browser lists main categories, sub categories and projects from the server, and a click opens a project.
	[Fact]
	public void TheDevelopmentBrowserOpensAProject()
	{
		RenderPlayer player = Boot(RenderPlayerMode.Development_Android);

		Wait(() => RenderPlayer.devGUI.levelUpdated);
		string[] path = { "MOZ", "tool" };
		// Levels count from 1. Clicking path[level - 1] should put the menu at that level: "MOZ"
		// gives 1, "tool" gives 2.
		for (int level = 1; level <= path.Length; level++)
		{
			Assert.Contains(path[level - 1], RenderPlayer.devGUI.menuList.Select(m => m.menuText));
			GUI.Click(path[level - 1]);
			Wait(() => RenderPlayer.devGUI.GetMenuLevel() == level && RenderPlayer.devGUI.levelUpdated);
		}
		Assert.Equal("MOZ/tool/", player.directory);

		GUI.Click("3dmenu");
		Wait(() => kGlobals.sceneStarted);
		Assert.Equal("3dmenu", player.GetCurrentBundleId());
		Assert.Equal(new[] { "http://bundles.example/m3d/WEB_NG/MOZ/tool/3dmenu" }, player.bundleUrlHistory);
	}

	// The thumbnails of a project list load into that list also when the level changes while they load.
	[Fact]
	public void TheThumbnailsLoadIntoTheirListWhenTheLevelChanges()
	{
		Boot(RenderPlayerMode.Development_Android);
		Wait(() => RenderPlayer.devGUI.levelUpdated);
		GUI.Click("MOZ");
		Wait(() => RenderPlayer.devGUI.GetMenuLevel() == 1 && RenderPlayer.devGUI.levelUpdated);
		GUI.Click("tool");
		// No time between the frames: the list's thumbnail is still on its way when the level changes.
		for (var clock = System.Diagnostics.Stopwatch.StartNew(); !(RenderPlayer.devGUI.GetMenuLevel() == 2 && RenderPlayer.devGUI.levelUpdated) && clock.ElapsedMilliseconds < 5000; )
			EngineLoop.Run(1);
		// The project item is taken before the level changes, so its isLoaded can still be checked
		// after it leaves the menu.
		LoaderMenuItem project = RenderPlayer.devGUI.menuList[0];
		Assert.False(project.isLoaded);

		// Goes back one level while the thumbnail is still loading.
		GUI.Click("Vissza (cd..)");
		Wait(() => RenderPlayer.devGUI.GetMenuLevel() == 1 && RenderPlayer.devGUI.levelUpdated && project.isLoaded);
		Assert.Equal("3dmenu", project.menuText);
		// A thumbnail that arrives late must not log an exception.
		Assert.DoesNotContain(Debug.messages, m => m.Key == LogType.Exception);
	}

	// The site lock stays in force: a project from a host that is not allowed marks the player hijacked (logged with the load),
	// and the frame rate is cut down.
	[Fact]
	public void TheSiteLockMarksAProjectFromAnotherHost()
	{
		RenderPlayer player = Boot(RenderPlayerMode.GalvoDex_Android);
		// The site lock is added after boot, so it checks the project opened below.
		kSiteLock siteLock = player.gameObject.AddComponent<kSiteLock>();

		// The free 3D menu: a premium scene opened without a session is refused by the server's open-event log (time stops).
		string menu3D = "http://www.galvodex.example/elnono3D/MOZ/tool/3dmenu";
		player.RunAsValdatroApp(Open(menu3D));
		Wait(() => kGlobals.sceneStarted);

		Assert.True(siteLock.hijacked);
		// The hit reads "event Test UnallowedBundleUrl", then the URL, then 1.
		Assert.Contains("event Test UnallowedBundleUrl " + menu3D + " 1", player.googleAnalytics.hits);
		// The cut frame rate is accepted anywhere from 4 to 7, and it may take frames to settle.
		Wait(() => Application.targetFrameRate >= 4 && Application.targetFrameRate < 8);
	}
}
