using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The GalvoDex app from player/'s first scene in GalvoDex mode, with the server stand-in behind the example hosts:
// a test types into the canvas's input fields, clicks its buttons (their onClick as the scene joins them), steps frames
// until the downloads are in and asserts what the app shows or stores.
public class AppTests : SceneTest
{
	readonly GalvoDexServer server = GalvoDexServer.Open();
	GalvoDexAppController app;
	GameObject canvas;

	public override void Dispose()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
		base.Dispose();
		Environment.SetEnvironmentVariable("HTTP_PROXY", null);
		server.Dispose();
	}

	// Boots the player (in a cleared scene) on a phone screen with the given saved preferences and waits until the app shows
	// its first list.
	GalvoDexAppController Boot(params (string key, string value)[] prefs)
	{
		EngineLoop.Reset();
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
		Listed();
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

	// A text as shown (fitted texts end with a space).
	string Shown(string name) { return Find(name).GetComponent<Text>().text.TrimEnd(); }

	string[] Titles()
	{
		return app.manager.pageHolder.GetComponentsInChildren<GalvoDexAppProject>().Select(p => p.title.text).ToArray();
	}

	// Until the list is loaded, the loading panel is gone and every tile shows its title.
	void Listed()
	{
		Loaded();
		Wait(() => !Titles().Contains(""));
	}

	static string[] Exceptions() { return Debug.messages.Where(m => m.Key == LogType.Exception).Select(m => string.Join(" / ", m.Value.Split('\n').Take(3))).Distinct().ToArray(); }

	GalvoDexAppProject Tile(string title)
	{
		return app.manager.pageHolder.GetComponentsInChildren<GalvoDexAppProject>().First(p => p.container.title == title);
	}

	static GameObject Child(Component parent, string name) { return m3DStatic.FindObject(parent.gameObject, name); }

	static string[] Logged(string prefix)
	{
		return Debug.messages.Where(m => m.Value.StartsWith(prefix)).Select(m => m.Value.Substring(prefix.Length)).ToArray();
	}

	bool PanelShown(string name) { return app.panelController.IsPanelActive(name) && (Find(name).GetComponent<CanvasGroup>() == null || Find(name).GetComponent<CanvasGroup>().alpha == 1f); }

	void Open(string panelButton, string panel)
	{
		Click(panelButton);
		Wait(() => PanelShown(panel));
	}

	// Until a toast with this text is on the screen.
	static void Toasted(string text)
	{
		Wait(() => GameObject.Find("Toast_Prefab(Clone)") != null && m3DStatic.FindObject(GameObject.Find("Toast_Prefab(Clone)"), "Toast Text").GetComponent<Text>().text == text);
	}

	static void NoExceptions()
	{
		if (Exceptions().Length > 0) Assert.Fail(string.Join("\n", Exceptions()));
	}

	static Color32 Colour(Graphic graphic) { return graphic.color; }

	// Boot, the internet check, the first (guest) list with its tiles, paging with "More", and the view toggle.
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
		Assert.Equal("Organelles of the animal cell", Tile("The animal cell").description.text);
		Assert.NotNull(Tile("The animal cell").mainImage.sprite);
		Assert.True(Tile("The animal cell").giftImage.activeSelf);

		Click("BigMoreButton");
		Wait(() => Titles().Length == 13 && !Titles().Contains(""));
		Assert.Contains("Dinosaurs", Titles());
		Assert.False(Find("BigMoreButton").activeSelf);

		Click("ViewToggle");
		Wait(() => app.views.activeView.type == ViewType.list);
		Listed();
		Assert.Same(Find("PageHolder_list"), app.manager.pageHolder);
		Assert.Equal(10, Titles().Length);
		NoExceptions();
	}

	// A saved language the app does not carry starts the app in the default language, English.
	[Fact]
	public void StartsInEnglishForASavedLanguageTheAppLacks()
	{
		Boot(("languageId", "DE"));

		Assert.Equal("EN", app.manager.languageId);
		Assert.Equal("All scenes", Shown("ALLText"));
		NoExceptions();
	}

	// A category shows its scenes in the list view, recoloured and mirrored in the app state.
	[Fact]
	public void FiltersByCategory()
	{
		Boot();

		Open("CategoryIcon", "Categories");
		Click("BIOButton");
		Wait(() => app.category.currentCategory == CatType.BIO && app.views.activeView.type == ViewType.list);
		Listed();

		Assert.Equal(new[] { "Dinosaurs", "The animal cell", "The human heart" }, Titles().OrderBy(t => t).ToArray());
		Assert.Equal(new Color32(0, 135, 237, 255), Colour(Find("BIOText").GetComponent<Text>()));
		Assert.Same(Find("BIOImage").GetComponent<Image>().sprite, Find("CategoryIcon").GetComponent<Image>().sprite);
		Frames(1);
		object state = typeof(GalvoDexAppState).GetField("currentState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(canvas.GetComponent<GalvoDexAppState>());
		Assert.Equal("BIO", ((State)state).activeCategory);
		Assert.Equal(ViewType.list, ((State)state).activeView);
		NoExceptions();
	}

	// A search lists the matching scenes with a toast and a green search icon; a search without a match says so;
	// "More" after the view toggle reloaded the results adds the search's next page.
	[Fact]
	public void SearchesScenes()
	{
		Boot();

		Open("HSearchImage", "Finder");
		Type("SearchField", "heart");
		Click("SearchButton");
		Toasted("Results for heart");
		Wait(() => app.manager.searchText == "heart");
		Listed();
		Assert.Equal(new[] { "The human heart" }, Titles());
		Assert.Equal(new Color32(30, 214, 96, 255), Colour(Find("HSearchImage").GetComponent<Image>()));
		Frames(2);
		Assert.True(Find("CancelSearchButton").activeSelf);

		Open("HSearchImage", "Finder");
		Type("SearchField", "zzz");
		Click("SearchButton");
		Wait(() => app.manager.searchText == "zzz");
		Listed();
		Assert.Empty(Titles());
		Assert.Equal("No scene matches the search", m3DStatic.FindObject(app.manager.pageHolder, "text_Text").GetComponent<Text>().text.Trim());

		Open("HSearchImage", "Finder");
		Type("SearchField", "the");
		Click("SearchButton");
		Wait(() => app.manager.searchText == "the");
		Listed();
		Click("ViewToggle");
		Wait(() => app.views.activeView.type == ViewType.big);
		Listed();
		Click("BigMoreButton");
		Wait(() => Titles().Length > 10 && !Titles().Contains(""));
		Frames(30);
		Assert.Equal(11, Titles().Length);
		Assert.Contains("Dinosaurs", Titles());
		NoExceptions();
	}

	// A star marks a favourite; a free scene opens without asking and is recently played;
	// back from the scene the app asks for a rating; the favourites and recently played lists come from the detail API.
	[Fact]
	public void KeepsFavouritesAndRecentlyPlayedScenes()
	{
		Boot();
		app.playHowManyBeforePopUp = 1;

		Click(Child(Tile("The animal cell"), "FavoriteButton"));
		Assert.Equal("sejt#100001", PlayerPrefs.GetString("Favorites"));
		Assert.Equal(new Color32(252, 154, 38, 255), Colour(Tile("The animal cell").favImage));

		Click(Child(Tile("The animal cell"), "PlayButton"));
		Wait(() => !canvas.activeSelf);
		Assert.Contains("http://www.galvodex.example//elnono3D/BIO/sejtbiologia/sejt", Logged(""));
		Assert.Equal("sejt#100001", PlayerPrefs.GetString("Played"));

		RenderPlayer.renderPlayer.OnExternalApplicationQuit(new object[] { ApplicationQuitEvent.EscapeKeyCode });
		Wait(() => canvas.activeSelf);
		Assert.Equal("rate", app.nativePopUp.openDialog);
		Assert.Equal("Rate GalvoDex", app.nativePopUp.dialogTexts[0]);
		app.nativePopUp.NativeDialogCallback("neutral");
		Assert.True(app.laterSelected);
		Assert.Equal(1, PlayerPrefs.GetInt("AskRateAgain"));

		Open("CategoryIcon", "Categories");
		Click("FAVButton");
		Wait(() => app.category.currentCategory == CatType.FAV);
		Listed();
		Assert.Equal(new[] { "The animal cell" }, Titles());
		Open("CategoryIcon", "Categories");
		Click("RECButton");
		Wait(() => app.category.currentCategory == CatType.REC);
		Listed();
		Assert.Equal(new[] { "The animal cell" }, Titles());
		Assert.False(Child(Tile("The animal cell"), "Play").activeSelf);
		Assert.True(Child(Tile("The animal cell"), "Played").activeSelf);
		NoExceptions();
	}

	// Recently played keeps a scene played twice and lists the scenes after one the server no longer has.
	[Fact]
	public void RecentlyPlayedKeepsRepeatsAndSkipsUnknownScenes()
	{
		Boot(("Played", "sejt#100001 vulkan#100003 sejt#100001 gone#999999 naprendszer#100004"));

		Open("CategoryIcon", "Categories");
		Click("RECButton");
		Wait(() => app.category.currentCategory == CatType.REC);
		Listed();
		Assert.Equal(new[] { "The animal cell", "The Solar System", "Volcano" }, Titles().OrderBy(t => t).ToArray());
		Assert.Contains("sejt#100001", PlayerPrefs.GetString("Played"));
		NoExceptions();
	}

	// A tap on a tile opens its details: texts, extras from dbinit.txt, screenshots, related scenes; Back closes it.
	// A scene without dbinit.txt shows no screenshots, not the last scene's.
	[Fact]
	public void ShowsTheDetailsSheet()
	{
		Boot();

		Click(Tile("The animal cell").gameObject);
		Wait(() => PanelShown("DetailsSheet") && Find("DetailsSheet").transform.localPosition.x == 0f && app.details.relatedsGameObjects.Length == 2);
		Wait(() => app.details.screenshotImages.All(i => i.loaded) && app.details.relatedsGameObjects.All(r => r.GetComponent<GalvoDexAppProject>().title.text != ""));

		Assert.Equal("The animal cell", app.details.title.text);
		Assert.Equal("Organelles of the animal cell", app.details.description.text);
		Assert.Equal(new Color32(45, 209, 252, 255), Colour(app.details.walk));
		Assert.Equal(new Color32(45, 209, 252, 255), Colour(app.details.exercise));
		Assert.Equal(new Color32(164, 164, 164, 255), Colour(app.details.game));
		Assert.True(app.details.extraFree.activeSelf);
		Assert.Equal(2, app.details.screenshotImages.Length);
		Assert.Equal(new[] { "Dinosaurs", "The human heart" }, app.details.relatedsGameObjects.Select(r => r.GetComponent<GalvoDexAppProject>().title.text).OrderBy(t => t).ToArray());
		Assert.True(app.details.play.gameObject.activeSelf);
		Assert.False(app.details.played.gameObject.activeSelf);

		Click("FavoriteImage");
		Assert.Equal("sejt#100001", PlayerPrefs.GetString("Favorites"));
		Click("DetailsBackButton");
		Wait(() => !Find("DetailsSheet").activeSelf);
		Assert.Equal(new Color32(252, 154, 38, 255), Colour(Tile("The animal cell").favImage));

		Click(Tile("Volcano").gameObject);
		Wait(() => PanelShown("DetailsSheet") && app.details.title.text == "Volcano" && !app.loadingPanel.gameObject.activeInHierarchy);
		Assert.False(app.details.coruselHolder.activeSelf);
		NoExceptions();
	}

	// A guest is asked to log in; after the login the weekly limit is offered and "open" loads the scene
	// (its ready event comes, the server logs the open); at the limit the app offers the shop.
	[Fact]
	public void ChecksSceneAccessBeforePlaying()
	{
		Boot();

		Click(Child(Tile("The human heart"), "PlayButton"));
		Wait(() => PanelShown("Dialog"));
		Assert.Equal("Log in", Shown("dialog_warning"));
		Click("ButtonA");
		Wait(() => PanelShown("Login"));

		Type("LLogin", "student@galvodex.example");
		Type("LPassword", "student1");
		Click(m3DStatic.FindObject(Find("LoginForm"), "LoginButton"));
		Wait(() => PanelShown("Dialog"));
		Assert.StartsWith("You can open 3 more premium scenes", Shown("dialog_text"));
		Click("ButtonB");
		Wait(() => RenderPlayer.renderPlayer.googleAnalytics.hits.Contains("event Test BundleLoaded sziv 1") && server.accounts.BySession(app.manager.sessionId).opened.Count == 1);
		Assert.False(canvas.activeSelf);
		Assert.Equal("sziv(Clone)", k.service.transform.root.name);

		RenderPlayer.renderPlayer.OnExternalApplicationQuit(new object[] { ApplicationQuitEvent.EscapeKeyCode });
		Wait(() => canvas.activeSelf);
		for (int i = 0; i < 2; i++) server.accounts.LogOpen("{\"session_id\":\"" + app.manager.sessionId + "\",\"scene_id\":\"sziv\"}");
		Listed();
		Click(Child(Tile("The human heart"), "PlayButton"));
		Wait(() => PanelShown("Dialog"));
		Assert.Equal("Weekly limit reached", Shown("dialog_warning"));
		Click("OneButton");
		Wait(() => Logged("Application.OpenURL: ").Length > 0);
		Assert.Contains("shop.php?cmd=software_details&type=galvodex#galvodex-premium", Logged("Application.OpenURL: ")[0]);
		NoExceptions();
	}

	// The access answer's reason picks the dialog (as the first commit has it): "force" offers the scene with the weekly limit
	// even when none is left; "session" with none left reaches the limit.
	[Theory]
	[InlineData("force", "SessionFree")]
	[InlineData("session", "SessionLimitReached")]
	public void TheAccessReasonPicksTheDialog(string reason, string dialog)
	{
		Boot();
		var access = new GalvoDexSceneAccessDataStruct { valid = true, accessReason = reason, limitRemaining = 0, limitResetDate = "2030-01-07" };
		typeof(GalvoDexAppAccess).GetField("galvoDexSceneAccessData", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(app.appAccess, access);

		app.appAccess.StartCoroutine(app.appAccess.EvaluateAccess(Tile("The human heart").container));
		Wait(() => PanelShown("Dialog"));
		Assert.Equal(dialog, app.appAccess.dialog.currentDialog);
	}

	void LogIn(string user, string password)
	{
		Open("SandwichButton", "SandwichMenu");
		Click("LoginButton");
		Wait(() => PanelShown("Login"));
		Type("LLogin", user);
		Type("LPassword", password);
		Click(m3DStatic.FindObject(Find("LoginForm"), "LoginButton"));
		Wait(() => !app.login.isLoginRunning);
	}

	// A wrong password shows login_error; a user who has not accepted the legal notice gets it opened and,
	// back in the app and still not accepted, stays a guest; the right one logs in (profile, ads, saved login, toast, reloaded
	// list); logging out clears them.
	[Fact]
	public void LogsInAndOut()
	{
		Boot();

		LogIn("student@galvodex.example", "wrong");
		Assert.Equal("Wrong e-mail or password", Shown("login_error"));
		Assert.True(Find("LoginErrorPanel").activeSelf);
		Assert.Equal(SubscriptionType.authenticating, app.manager.galvodexLoginInfo.subscriptionType);

		Type("LLogin", "newcomer@galvodex.example");
		Type("LPassword", "newcomer1");
		Click(m3DStatic.FindObject(Find("LoginForm"), "LoginButton"));
		Wait(() => Logged("Application.OpenURL: ").Contains("http://www.galvodex.example/legal.php?user=newcomer"));
		Assert.True(app.panelController.IsPanelActive("Login"));
		EngineLoop.SendApplicationMessage("OnApplicationFocus", true);
		Wait(() => !app.panelController.IsPanelActive("Login"));
		Assert.True(app.login.loginButton.activeSelf);
		Assert.False(PlayerPrefs.HasKey("username"));

		LogIn("student@galvodex.example", "student1");
		Toasted("You are logged in");
		Listed();
		Wait(() => Shown("usernameData") != "");
		Assert.Equal("Student", Shown("ProfileFullName"));
		Assert.Equal("student@galvodex.example", Shown("usernameData"));
		Assert.Equal("Free user", Shown("typeData"));
		Assert.True(app.adv_user.activeSelf);
		Assert.False(app.adv_guest.activeSelf);
		Assert.True(app.login.profileButton.activeSelf);
		Assert.Equal("student1", PlayerPrefs.GetString("password"));

		Open("SandwichButton", "SandwichMenu");
		Click("ProfileButton");
		Wait(() => PanelShown("Profile"));
		Click("LogoutButton");
		Wait(() => app.adv_guest.activeSelf && app.manager.galvodexLoginInfo.subscriptionType == SubscriptionType.authenticating);
		Toasted("You are logged out");
		Assert.False(PlayerPrefs.HasKey("username"));
		Assert.True(app.login.loginButton.activeSelf);
		Assert.Null(server.accounts.BySession(app.manager.galvodexLoginInfo.loginToken));
		NoExceptions();
	}

	// A saved login logs in at start; a free user's first list is the suggestions with the free scenes; a premium
	// user (made so by the test) gets the 3D menu tile among the suggestions.
	[Fact]
	public void LogsInAutomaticallyAtStart()
	{
		Boot(("isStayLoggedIn", "true"), ("username", "student@galvodex.example"), ("password", "student1"), ("Favorites", "sejt#100001"));

		Assert.Equal(SubscriptionType.freeUser, app.manager.galvodexLoginInfo.subscriptionType);
		Assert.Equal("_javasolt", app.manager.searchText);
		Assert.Equal("sejt#100001", app.autoLogin.favorites);
		Listed();
		Assert.Contains("The Solar System", Titles());
		Assert.True(app.adv_user.activeSelf);

		server.accounts.SetPremium("student@galvodex.example", true);
		Boot(("isStayLoggedIn", "true"), ("username", "student@galvodex.example"), ("password", "student1"));
		Assert.Equal(SubscriptionType.premiumUser, app.manager.galvodexLoginInfo.subscriptionType);
		Assert.True(app.adv_premium.activeSelf);
		Open("CategoryIcon", "Categories");
		Click("SUGButton");
		Wait(() => app.category.currentCategory == CatType.SUG);
		Listed();
		Wait(() => app.manager.pageHolder.GetComponentsInChildren<GalvoDexAppProject>().Any(p => p.isSpecial));
		Assert.Equal("3D menu", app.manager.pageHolder.GetComponentsInChildren<GalvoDexAppProject>().First(p => p.isSpecial).title.text.TrimEnd());
		NoExceptions();
	}

	// A premium user's suggestions load even when the server lacks the 3D menu scene.
	[Fact]
	public void SuggestionsLoadWithoutThe3DMenuScene()
	{
		server.accounts.SetPremium("student@galvodex.example", true);
		server.content.projects.Remove("3dmenu");
		Boot(("isStayLoggedIn", "true"), ("username", "student@galvodex.example"), ("password", "student1"));

		Open("CategoryIcon", "Categories");
		Click("SUGButton");
		Wait(() => app.category.currentCategory == CatType.SUG);
		Listed();
		Frames(50);
		Assert.Contains("The Solar System", Titles());
		NoExceptions();
	}

	// The age question, a too short password (red notice, nothing sent), then a registration that logs the new user in.
	[Fact]
	public void RegistersANewAccount()
	{
		Boot();

		Open("SandwichButton", "SandwichMenu");
		Click("RegisterButton");
		Wait(() => PanelShown("Register"));
		Click("Over16");
		Type("REmail", "new@galvodex.example");
		Type("RPassword", "short");
		Type("RName", "New Student");
		Click("CreateButton");
		Assert.Equal(new Color32(195, 0, 1, 255), Colour(app.GetComponent<GalvoDexAppRegistration>().notificationPanel.GetComponent<Image>()));
		Assert.Null(server.accounts.Login("new@galvodex.example", "short"));

		Click("CountryButton");
		Wait(() => Find("PickerCountry").activeInHierarchy);
		Click(Find("PickerCountry").GetComponentsInChildren<GalvoDexAppPickerItem>().First(i => Child(i, "picker_text").GetComponent<Text>().text == "Hungary").gameObject);
		Wait(() => Shown("RCountryInput") == "Hungary");
		Type("RPassword", "secret123");
		Click("CreateButton");
		Wait(() => app.manager.galvodexLoginInfo.subscriptionType == SubscriptionType.freeUser);
		Wait(() => Shown("ProfileFullName") == "New Student");
		Assert.Contains("\"country_code\":\"HU\"", server.accounts.Auth("new@galvodex.example", "secret123", out _));
		NoExceptions();
	}

	// The language picker switches the texts and the list; a right-to-left language turns the layout.
	[Fact]
	public void SwitchesLanguages()
	{
		Boot();

		Open("SandwichButton", "SandwichMenu");
		Click("SettingsButton");
		Wait(() => PanelShown("Options"));
		Click("LanguageButton");
		Wait(() => PanelShown("Language Picker"));
		Assert.Equal(new[] { "language_EN", "language_HU", "language_AR" }, Find("Language Picker Holder").GetComponentsInChildren<GalvoDexAppLanguagePickerItem>().Select(i => i.name).ToArray());

		Click("language_HU");
		Wait(() => app.manager.languageId == "HU");
		Listed();
		Assert.Equal("HU", PlayerPrefs.GetString("languageId"));
		Assert.Equal("Összes jelenet", Shown("ALLText"));
		Assert.Contains("Az állati sejt", Titles());
		Assert.Equal(new Color32(0, 91, 158, 26), Colour(Find("language_HU").GetComponent<Image>()));
		Assert.Equal(new Color32(0, 0, 0, 0), Colour(Find("language_EN").GetComponent<Image>()));

		Click("language_AR");
		Wait(() => app.language.isRTL);
		Listed();
		Assert.Equal(TextAnchor.UpperRight, Find("login_error").GetComponent<Text>().alignment);
		Assert.NotEqual("GalvoDex 3D", Shown("header_title"));
		Assert.NotEmpty(Shown("header_title"));
		NoExceptions();
	}

	void OpenOptions()
	{
		Open("SandwichButton", "SandwichMenu");
		Click("SettingsButton");
		Wait(() => PanelShown("Options"));
	}

	// The option toggles, deleting favourites and recent (toasts one after the other) and the
	// server picker, which moves the app to another server.
	[Fact]
	public void ChangesTheOptions()
	{
		Boot(("Favorites", "sejt#100001"), ("Played", "sejt#100001"));
		OpenOptions();

		Click("SaveEnergyToggle");
		Assert.Equal("true", PlayerPrefs.GetString("isSaveEnergy"));
		Toasted("Energy saving is on");
		Wait(() => Application.targetFrameRate == 25);
		Wait(() => Find("KnobColor").GetComponent<Image>().color == (Color)new Color32(255, 255, 255, 255));
		Assert.Equal(new Color32(30, 214, 96, 255), Colour(Find("BaseColor").GetComponent<Image>()));
		Click("StayLoggedInToggle");
		Assert.Equal("false", PlayerPrefs.GetString("isStayLoggedIn"));
		Assert.False(app.options.isStayLoggedIn);

		Click("DeleteFavoritesButton");
		Click("DeleteRecentButton");
		Assert.Equal("", PlayerPrefs.GetString("Favorites"));
		Assert.Equal("", PlayerPrefs.GetString("Played"));
		Toasted("Favourites deleted");
		Toasted("Recently played deleted");

		Click("ServerButton");
		Wait(() => GameObject.Find("Picker(Clone)") != null && GameObject.Find("Picker(Clone)").GetComponent<CanvasGroup>().alpha == 1f);
		GalvoDexAppPickerItem[] items = GameObject.Find("Picker(Clone)").GetComponentsInChildren<GalvoDexAppPickerItem>();
		Assert.Equal(new[] { "Europe", "United States" }, items.Select(i => Child(i, "picker_text").GetComponent<Text>().text).ToArray());
		Assert.Equal(new Color32(0, 175, 99, 255), Colour(Child(items[0], "picker_text").GetComponent<Text>()));
		Click(items[1].gameObject);
		Wait(() => GameObject.Find("Picker(Clone)") == null);
		Assert.Equal("us", PlayerPrefs.GetString("ServerID"));
		Assert.Equal("http://www.us.galvodex.example/", app.manager.CreateUrl());
		NoExceptions();
	}

	// A toast with a search word that waits behind another toast shows the word when its turn comes.
	[Fact]
	public void AQueuedToastKeepsItsText()
	{
		Boot();
		Wait(() => !GalvoDexAppToast.isToasting);

		app.utilities.PopToast("login_toast", 3);
		app.utilities.PopToast("search_results", 1, "%REPLACE heart");
		Toasted("You are logged in");
		Toasted("Results for heart");
	}

	// Panels open from the menu, the Back key walks back, a guest asking for the profile gets the login,
	// and Back on the list asks whether to quit; "Yes" quits.
	[Fact]
	public void NavigatesPanelsWithTheBackKey()
	{
		Boot();

		Open("SandwichButton", "SandwichMenu");
		Click("SettingsButton");
		Wait(() => PanelShown("Options"));
		Press(KeyCode.Escape);
		Wait(() => PanelShown("SandwichMenu") && !Find("Options").activeSelf);
		Press(KeyCode.Escape);
		Wait(() => !app.panelController.IsPanelActive() && !Find("SandwichMenu").activeSelf);

		app.panelController.PanelTransitionByName("Profile");
		Wait(() => PanelShown("Login"));
		Press(KeyCode.Escape);
		Wait(() => !Find("Login").activeSelf);

		Press(KeyCode.Escape);
		Wait(() => GameObject.Find("DialogBox") != null && GameObject.Find("DialogBox").GetComponent<CanvasGroup>().alpha == 1f);
		Assert.Equal("Quit", m3DStatic.FindObject(GameObject.Find("DialogBox"), "Title").GetComponent<Text>().text.TrimEnd());
		GalvoDexAppDialogBoxButton[] buttons = GameObject.Find("DialogBox").GetComponentsInChildren<GalvoDexAppDialogBoxButton>();
		Assert.Equal(new[] { "Yes", "No" }, buttons.Select(b => b.thisButton.name.TrimEnd()).ToArray());
		Click(buttons[0].gameObject);
		Assert.True(Application.isQuitRequested);
		NoExceptions();
	}

	// Sharing, rating, the shop and feedback go to the OS (the share sheet and the opened URLs are logged).
	[Fact]
	public void OpensShareRateAndShopLinks()
	{
		Boot();

		Click(Child(Tile("Volcano"), "ShareButton"));
		Open("SandwichButton", "SandwichMenu");
		Click("ShareAppButton");
		Click("RateButton");
		Click("PremiumButton");
		Click("AboutButton");
		Wait(() => PanelShown("About"));
		Click("FeedbackButton");

		Assert.Equal(new[] { "http://www.galvodex.example/EN/vulkan-100003", "https://play.google.com/store/apps/details?id=YOUR_APP_ID" }, Logged("NativeShareOnPlatforms.Share: "));
		Assert.Equal(new[] { "https://play.google.com/store/apps/details?id=YOUR_APP_ID",
			"http://www.galvodex.example/EN/shop.php?PHPSESSID=" + app.manager.sessionId + "&SID=" + app.manager.sessionId + "&cmd=software_details&type=galvodex#galvodex-premium",
			"mailto:feedback@viewer.example?subject=3D viewer feedback" }, Logged("Application.OpenURL: "));
		Assert.True(app.refreshLogin);
		NoExceptions();
	}

	// The loading screen of the start fades out once the first list is in and every tile is ready; the loading
	// panel shows an error after ten seconds and tries again; the developer helpers clear the error, the favourites and the
	// saved preferences.
	[Fact]
	public void ShowsLoadingStatesAndDeveloperHelpers()
	{
		Boot();
		Wait(() => !Find("LoadingScreen").activeSelf);

		app.loadingPanel.LoadingPanelInFade();
		Frames(650);
		Assert.True(Find("LoadingError").activeSelf);
		Click("ReloadButton");
		Assert.False(Find("LoadingError").activeSelf);
		app.loadingPanel.LoadingPanelOutFade();
		Wait(() => !app.loadingPanel.gameObject.activeSelf);

		app.manager.error = true;
		app.autoLogin.favorites = "sejt#100001";
		Click("ClearErrorButton");
		Click("ClearFavButton");
		Click("SlideshowButton");
		Click("DeletePlayerPrefsButton");
		Assert.False(app.manager.error);
		Assert.Equal("", app.autoLogin.favorites);
		Assert.False(Find("Slideshow").activeSelf);
		Assert.False(PlayerPrefs.HasKey("AlreadyStarted"));
		NoExceptions();
	}

	// A list loaded after the app has run for more than half a minute is no loading error.
	[Fact]
	public void ALoadAfterHalfAMinuteIsNoError()
	{
		Boot();
		Frames(1600);

		Open("CategoryIcon", "Categories");
		Click("BIOButton");
		Wait(() => app.category.currentCategory == CatType.BIO);
		Listed();
		Assert.False(app.manager.error);
	}

	// Swiping opens the nearest tile; the scroll position fades the footer and moves the header
	// scrollbar; a tile far from the screen's centre turns its canvas off; the canvas keeps its sort order.
	[Fact]
	public void FollowsTheScrollAndSwipes()
	{
		Boot();
		Assert.Equal(0, canvas.GetComponent<Canvas>().sortingOrder);

		ScrollRect scroll = Find("Scroll").GetComponent<ScrollRect>();
		scroll.verticalNormalizedPosition = 0.5f;
		GalvoDexAppProject far = Tile("The cube");
		far.transform.localPosition = new Vector3(0f, -5000f, 0f);
		Frames(3);
		Assert.Equal(0.5f, Find("BigMoreHolder").GetComponent<CanvasGroup>().alpha, 3);
		Assert.Equal(0.5f, Find("Scrollbar").GetComponent<Scrollbar>().value, 3);
		Assert.False(far.GetComponent<Canvas>().enabled);
		Assert.True(Tile("Volcano").GetComponent<Canvas>().enabled);

		// A drag on the list (the scroll's EventTrigger and its value change): the tile nearest to the scroll's position opens.
		GalvoDexAppProject swiped = Tile("Volcano");
		swiped.transform.position = new Vector3(0f, 0.5f, 0f);
		EventTrigger drag = scroll.GetComponent<EventTrigger>();
		drag.OnBeginDrag(null);
		scroll.onValueChanged.Invoke(new Vector2(0f, scroll.verticalNormalizedPosition));
		Assert.Same(swiped, app.closestProject);
		drag.OnEndDrag(null);
		Wait(() => PanelShown("DetailsSheet") && !app.details.detailsSetupRunning);
		Assert.Equal(app.closestProject.container.title, app.details.title.text);
		NoExceptions();
	}

	// The eye shows and hides the password (and keeps the field focused, so Back does not close the panel); opening
	// the login clears its form; Clear empties the search; the scroll-top button scrolls the list up.
	[Fact]
	public void TogglesThePasswordAndClearsForms()
	{
		Boot();

		Open("SandwichButton", "SandwichMenu");
		Click("LoginButton");
		Wait(() => PanelShown("Login"));
		Click("Eye");
		Assert.Equal(InputField.ContentType.Standard, Find("LPassword").GetComponent<InputField>().contentType);
		Click("Eye");
		Assert.Equal(InputField.ContentType.Password, Find("LPassword").GetComponent<InputField>().contentType);
		Type("LLogin", "someone");
		Type("LPassword", "secret");
		Press(KeyCode.Escape);
		Assert.True(PanelShown("Login"));
		Click("LoginBackButton");
		Wait(() => !Find("Login").activeSelf);
		Open("SandwichButton", "SandwichMenu");
		Click("LoginButton");
		Wait(() => PanelShown("Login"));
		Assert.Equal("", Find("LLogin").GetComponent<InputField>().text);
		Assert.Equal("", Find("LPassword").GetComponent<InputField>().text);
		Click("LoginBackButton");
		Wait(() => !Find("Login").activeSelf);

		Open("HSearchImage", "Finder");
		Type("SearchField", "cell");
		Click("ClearSearchButton");
		Assert.Equal("", Find("SearchField").GetComponent<InputField>().text);
		Press(KeyCode.Escape);
		Wait(() => !Find("Finder").activeSelf);

		Find("Scroll").GetComponent<ScrollRect>().verticalNormalizedPosition = 0.2f;
		Click("ScrollTopButton");
		Wait(() => Find("Scroll").GetComponent<ScrollRect>().verticalNormalizedPosition == 1f);
		NoExceptions();
	}
}
