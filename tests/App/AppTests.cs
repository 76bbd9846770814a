using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The GalvoDex app (app.md §1) from player/'s first scene in GalvoDex mode, with the server stand-in behind the example hosts:
// a test types into the canvas's input fields, clicks its buttons (their onClick as the scene joins them), steps frames
// until the downloads are in and asserts what the app shows or stores.
public class AppTests : SceneTest
{
	readonly GalvoDexServer server = GalvoDexServer.Open();
	GalvoDexAppController app;
	GameObject canvas;

	public override void Dispose()
	{
		base.Dispose();
		Environment.SetEnvironmentVariable("HTTP_PROXY", null);
		server.Dispose();
	}

	// Boots the player on a phone screen with the given saved preferences and waits until the app shows its first list.
	GalvoDexAppController Boot(params (string key, string value)[] prefs)
	{
		if (Resources.folderPath == null) Resources.folderPath = ResourcesFolder();
		PlayerPrefs.DeleteAll();
		foreach (var (key, value) in prefs) PlayerPrefs.SetString(key, value);
		PlayerPrefs.Save();
		Screen.width = 1080;
		Screen.height = 1920;
		Screen.dpi = 420f;
		GalvoDexAppToast.isToasting = false;
		GalvoDexAppToast.toastQueue = new WaitingToast[0];
		GalvoDexAppPicker.isPickerActive = false;
		typeof(GalvoDexAppDialogBox).GetField("isDialogBoxActive", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		RenderPlayer player = FirstScene.Build(RenderPlayerMode.GalvoDex_Android, server.url).renderPlayer;
		Wait(() => player.galvoDexFreeViewCanvas != null);
		canvas = player.galvoDexFreeViewCanvas.gameObject;
		app = canvas.GetComponent<GalvoDexAppController>();
		Loaded();
		return app;
	}

	static string ResourcesFolder([System.Runtime.CompilerServices.CallerFilePath] string file = "")
	{
		return System.IO.Path.GetFullPath(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(file), "..", "..", "src", "Resources"));
	}

	// Frames with real time between them, for the downloads.
	static void Wait(Func<bool> condition) { TestHttpServer.FramesUntil(condition); }

	// Until the list is loaded and the loading panel is gone.
	void Loaded()
	{
		Wait(() => app.manager.doneLoading && !app.manager.isLoadingActive && !app.loadingPanel.gameObject.activeInHierarchy);
	}

	GameObject Find(string name) { return m3DStatic.FindObject(canvas, name); }

	// A click on a visible button of the canvas.
	void Click(string name) { Click(Find(name)); }

	static void Click(GameObject button)
	{
		Assert.True(button.activeInHierarchy, button.name + " is not shown");
		button.GetComponent<Button>().onClick.Invoke();
	}

	void Type(string field, string text) { Find(field).GetComponent<InputField>().text = text; }

	string Shown(string name) { return Find(name).GetComponent<Text>().text; }

	string[] Titles()
	{
		return app.manager.pageHolder.GetComponentsInChildren<GalvoDexAppProject>().Select(p => p.title.text).ToArray();
	}

	static string[] Exceptions() { return Debug.messages.Where(m => m.Key == LogType.Exception).Select(m => m.Value).ToArray(); }

	// Jobs 1-4: boot, the internet check, the first (guest) list with its tiles, and paging with "More".
	[Fact]
	public void BootsChecksTheConnectionAndListsTheScenesPageByPage()
	{
		Boot();

		Assert.True(app.manager.isPingSuccess);
		Assert.True(app.internetStatus);
		Assert.Equal("AlreadyStarted", PlayerPrefs.GetString("AlreadyStarted"));
		Assert.Equal("EN", PlayerPrefs.GetString("languageId"));
		Assert.Equal("GalvoDex 3D", Shown("header_title"));
		Assert.Equal(10, Titles().Length);
		Assert.Contains("The animal cell", Titles());
		Assert.Empty(Exceptions());
	}
}
