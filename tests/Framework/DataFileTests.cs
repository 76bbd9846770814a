/*
 * These tests check the conversion between the host's JSON and the service's settings in both
 * directions, using the JsonDataConverter from a small service scene. They also check the text
 * parsers for the narration config, bundle version files and offline bundle entries. Each
 * converter test first calls Converter, which sets the resource folder and activates a fresh
 * scene. The fields capture the kGlobals values when the fixture is built, and Dispose writes them
 * back, because one test overwrites those globals.
 */
using LitJson;
using UnityEngine;
using Xunit;

// The host JSON ↔ service conversion (JsonDataConverter) and the small data-file parsers (among them
// the narration config).
public class DataFileTests : SceneTest
{
	/// <summary>
	/// Field initializers run when the fixture is constructed, before the test body, so they hold
	/// the globals as they were before any test changed them.
	/// </summary>
	readonly string languageId = kGlobals.languageId, secondaryLanguageId = kGlobals.secondaryLanguageId, skinId = kGlobals.skinId;
	readonly float volume = kGlobals.volume, fontSize = kGlobals.fontSize, skinSize = kGlobals.skinSize, contrast = kGlobals.contrast;
	readonly JoystickHorizontalAlign joystickAlign = kGlobals.joystickAlign;

	public override void Dispose()
	{
		// Every captured global is restored here, so the values set in ServiceStateBecomesHostJson
		// do not carry over into later tests that share kGlobals.
		kGlobals.languageId = languageId; kGlobals.secondaryLanguageId = secondaryLanguageId; kGlobals.skinId = skinId;
		kGlobals.volume = volume; kGlobals.fontSize = fontSize; kGlobals.skinSize = skinSize; kGlobals.contrast = contrast;
		kGlobals.joystickAlign = joystickAlign;
		base.Dispose();
	}

	// The converter's templates are in src/Resources (found from this file too, for builds whose output is outside the tree).
	static string ResourcesFolder([System.Runtime.CompilerServices.CallerFilePath] string file = "")
	{
		// The compiler fills in the caller's source path. For this file, the folder is
		// tests/Framework, two levels up is the tree root, and then src/Resources. GetFullPath
		// removes the ".." segments.
		return System.IO.Path.GetFullPath(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(file), "..", "..", "src", "Resources"));
	}

	static JsonDataConverter Converter()
	{
		// The folder is set only when none is set yet, so a path already chosen elsewhere is kept.
		if (Resources.folderPath == null)
			Resources.folderPath = ResourcesFolder();
		// kSkinManager and kControlButtons are built in the same scene, so k.controlButtons, which
		// ServiceStateBecomesHostJson sets, belongs to this scene.
		GameObject root = ServiceScene.Build(typeof(kSkinManager), typeof(kControlButtons), typeof(JsonDataConverter));
		root.SetActive(true);
		// The converter is taken through k after activation, not from the root object.
		return k.jsonDataConverter;
	}

	// The host's globals/locals/additional become the service's settings and controls (volume 0-10 → 0-1, guiscale % →
	// skin size, navigator align → joystick side, "undefined" dictionary → the language); what the host leaves out is left out.
	[Fact]
	public void HostJsonBecomesServiceSettings()
	{
		JsonDataConverter converter = Converter();
		// Worked values: volume 5 becomes 0.5, guiscale 150 becomes skin size 1.5, and
		// navigatorAlign 2 becomes "right". The "undefined" dictionary becomes secondary language
		// "hu". Skin "flat_hd" becomes "flat", the only skin the service lists. The base URL loses
		// its trailing slash.
		JsonData host = JsonMapper.ToObject("{\"bundleUrl\":\"http://b.example/MOZ/tool/quiz\",\"globals\":{\"volume\":5,\"available_langs\":[\"hu\",\"en\"],\"language\":\"hu\",\"dictionary\":\"undefined\",\"fontSize\":120,\"navigatorAlign\":2,\"dragDropEnabled\":true,\"baseUrl\":\"http://www.galvodex.example/\",\"skin\":\"flat_hd\",\"guiscale\":150,\"related\":true,\"screenshot\":false},\"locals\":{\"initButton\":\"b2\",\"contrast\":0.3},\"additional\":{\"starterScene\":\"s1\"}}");
		// The service text is given as a script assignment here and as plain JSON in the next
		// test, so the converter must accept both forms.
		string service = "var service = {\"settings\":{\"fontSizes\":[80,100,120]},\"skins\":{\"flat\":{}}};";

		JsonData result = converter.ParseValdatroBookJsonIntoService(host, service);
		JsonData settings = result["settings"];

		Assert.Equal("http://b.example/MOZ/tool/quiz", (string)result["bundleUrl"]);
		// The last argument compares to 3 decimal places.
		Assert.Equal(0.5, (double)settings["volume"], 3);
		Assert.Equal("[\"hu\",\"en\"]", JsonMapper.ToJson(settings["allowedLanguages"]));
		Assert.Equal(new[] { "hu", "hu", "right", "http://www.galvodex.example", "flat", "b2", "s1" },
			new[] { (string)settings["language"], (string)settings["secondaryLanguage"], (string)settings["joystickAlign"], (string)settings["baseUrl"], (string)settings["skin"], (string)settings["startButton"], (string)settings["starterId"] });
		Assert.Equal(120, kJson.JsonToInt(settings["fontSize"]));
		Assert.Equal(1.5f, kJson.JsonToFloat(settings["skinSize"]), 3);
		Assert.Equal(0.3f, kJson.JsonToFloat(settings["contrast"]), 3);
		Assert.True((bool)settings["dragDrop"] && (bool)result["controls"]["related"] && !(bool)result["controls"]["screenshot"]);
		// Keys the host does not send must be absent, not filled with defaults.
		foreach (string key in new[] { "music", "vr", "exercise", "starterCategoryId" })
			Assert.False(kJson.JsonContainsKey(settings, key), key);
		Assert.False(kJson.JsonContainsKey(result["controls"], "menu3D"));
	}

	// A font size that the service does not offer falls back to 100; no bundle URL gives no result.
	[Fact]
	public void UnofferedFontSizeAndMissingBundleUrl()
	{
		JsonDataConverter converter = Converter();
		string service = "{\"settings\":{\"fontSizes\":[80,100,120]}}";

		// A fontSize of 90 is not in [80,100,120], so it becomes 100 rather than the nearer 80.
		JsonData result = converter.ParseValdatroBookJsonIntoService(JsonMapper.ToObject("{\"bundleUrl\":\"u\",\"globals\":{\"fontSize\":90}}"), service);

		Assert.Equal(100, kJson.JsonToInt(result["settings"]["fontSize"]));
		// Without bundleUrl the converter gives a result that kJson.JsonToString turns into an
		// empty string.
		Assert.Equal("", kJson.JsonToString(converter.ParseValdatroBookJsonIntoService(JsonMapper.ToObject("{\"globals\":{}}"), service)));
	}

	// The running state goes back to the host: the dbinit's settings first, then the service's, then the globals;
	// the current control button is the init button.
	[Fact]
	public void ServiceStateBecomesHostJson()
	{
		JsonDataConverter converter = Converter();
		// These globals are the values the converter reads back. Dispose restores them afterwards.
		kGlobals.languageId = "hu"; kGlobals.secondaryLanguageId = "en"; kGlobals.volume = 0.5f; kGlobals.fontSize = 120;
		kGlobals.joystickAlign = JoystickHorizontalAlign.Center; kGlobals.skinId = "flat_hd"; kGlobals.skinSize = 1.5f; kGlobals.contrast = 0.25f;
		k.controlButtons.SetCurrentButton(new ControlButtonStruct { id = "b2" });
		JsonData dbinit = JsonMapper.ToObject("{\"settings\":{\"allowedLanguages\":[\"hu\"],\"exercise\":false},\"controls\":{\"menu3D\":false}}");
		JsonData service = JsonMapper.ToObject("{\"settings\":{\"baseUrl\":\"http://b.example/\"},\"controls\":{\"related\":true}}");

		JsonData result = converter.ParseServiceStateIntoValdatroBookJson(service, dbinit, true);
		JsonData globals = result["globals"];

		// On this path the base URL keeps its trailing slash, unlike the host-to-service path.
		// Skin "flat_hd" still becomes "flat".
		Assert.Equal(new[] { "hu", "en", "http://b.example/", "flat", "b2" }, new[] { (string)globals["language"], (string)globals["dictionary"], (string)globals["baseUrl"], (string)globals["skin"], (string)result["locals"]["initButton"] });
		// Worked values: volume 0.5 becomes 5, Center becomes 1, and skin size 1.5 becomes
		// guiscale 150.
		Assert.Equal(new[] { 5, 120, 1, 150 }, new[] { (int)globals["volume"], (int)globals["fontSize"], (int)globals["navigatorAlign"], (int)globals["guiscale"] });
		Assert.Equal("[\"hu\"]", JsonMapper.ToJson(globals["available_langs"]));
		// The keys come from different sources: exerciseEnabled from the dbinit settings, related
		// from the service controls, and menu3D from the dbinit controls.
		Assert.True(!(bool)globals["exerciseEnabled"] && (bool)globals["related"] && !(bool)globals["menu3D"]);
		Assert.Equal(0.25, (double)result["locals"]["contrast"], 3);

		// Both helpers change the result object in place. The key is removed first, then set again
		// to a new value.
		converter.RemoveInitButtonFromValdatroJson(result);
		Assert.False(kJson.JsonContainsKey(result["locals"], "initButton"));
		converter.SetInitButton(result, "b3");
		Assert.Equal("b3", (string)result["locals"]["initButton"]);
	}

	// The narration config: narration → language (id, length) → phases (from, skip, type). Its dot decimals read
	// the same under a culture that writes a decimal comma.
	[Fact]
	public void NarrationConfigIsParsed()
	{
		ConfigStruct config = new ConfigStruct();

		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		// de-DE writes decimals with a comma, so a culture-dependent parse would misread "12.5"
		// and "4.5".
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try
		{
			// The third phase has no skip attribute, so it reads as false. The second language has
			// no attributes at all, so its id stays null.
			config.AddConfig(ConfigType.NarrationPhaseManager, "<config><narration><language id=\"hu\" length=\"12.5\"><phase from=\"0\" skip=\"0\" type=\"begin\"/><phase from=\"4.5\" skip=\"1\" type=\"stretch\"/><phase from=\"10\" type=\"end\"/></language><language id=\"en\"/></narration></config>");
		}
		finally
		{
			// Restoring the culture in finally keeps de-DE from leaking into other tests even if
			// AddConfig throws.
			System.Globalization.CultureInfo.CurrentCulture = culture;
		}

		NarrationPhaseManagerConfigLanguageStruct hu = config.narrationPhaseManager.narrations[0].languages[0];
		Assert.Equal("hu", hu.id);
		// 12.5 is exactly representable as a float, so exact equality is sound here.
		Assert.Equal(12.5f, hu.length);
		Assert.Equal(new[] { 0f, 4.5f, 10f }, new[] { hu.phases[0].from, hu.phases[1].from, hu.phases[2].from });
		Assert.Equal(new[] { false, true, false }, new[] { hu.phases[0].skip, hu.phases[1].skip, hu.phases[2].skip });
		Assert.Equal(new[] { NarrationPhaseManagerPhaseType.Begin, NarrationPhaseManagerPhaseType.Stretch, NarrationPhaseManagerPhaseType.End }, new[] { hu.phases[0].type, hu.phases[1].type, hu.phases[2].type });
		Assert.Null(config.narrationPhaseManager.narrations[0].languages[1].id);
	}

	// Bundle version files: the JSON form (round trip through ToJson) or the old "version\ncrc" text; anything else is no version.
	[Fact]
	public void BundleVersionFilesAreParsed()
	{
		RenderPlayerBundleVersionData written = new RenderPlayerBundleVersionData(7, 123456u, new System.DateTime(2020, 5, 1, 12, 0, 0));

		RenderPlayerBundleVersionData json = RenderPlayerBundleVersionData.ParseRenderPlayerBundleVersionData(written.ToJson());
		// The text form is version then crc on separate CRLF-ended lines: 12 and 3456.
		RenderPlayerBundleVersionData text = RenderPlayerBundleVersionData.ParseRenderPlayerBundleVersionData("12\r\n3456\r\n");

		Assert.True(json.IsJson());
		// The JSON form reports kService.ASSETS_VERSION as mainAssetVersion, while the text form
		// reports "Not available".
		Assert.Equal(new object[] { 7, 123456u, written.timeStamp, kService.ASSETS_VERSION }, new object[] { json.version, json.crc, json.timeStamp, json.mainAssetVersion });
		Assert.False(text.IsJson());
		Assert.Equal(new object[] { 12, 3456u, "Not available" }, new object[] { text.version, text.crc, text.mainAssetVersion });
		Assert.Null(RenderPlayerBundleVersionData.ParseRenderPlayerBundleVersionData("not a version"));
	}

	// An offline bundle entry is parseable only with its own keys and a full bundle version.
	[Theory]
	[InlineData("{\"bundleID\":\"a\",\"mainCategory\":\"m\",\"subCategory\":\"s\",\"mainBundle\":true,\"bundleInfo\":{\"version\":1,\"crc\":2,\"timeStamp\":\"x\",\"mainAssetVersion\":\"NG\",\"unityEditorVersion\":\"4\"}}", true)]
	[InlineData("{\"bundleID\":\"a\",\"mainCategory\":\"m\",\"subCategory\":\"s\",\"mainBundle\":true,\"bundleInfo\":{\"version\":1,\"crc\":2}}", false)]
	[InlineData("{\"version\":1,\"crc\":2,\"timeStamp\":\"x\",\"mainAssetVersion\":\"NG\",\"unityEditorVersion\":\"4\"}", false)]
	public void OfflineBundleEntryParseability(string json, bool parseable)
	{
		// Case one has every entry key and a full bundleInfo. Case two's bundleInfo lacks
		// timeStamp, mainAssetVersion and unityEditorVersion. Case three is a bare bundle info
		// without the entry's own keys.
		Assert.Equal(parseable, RenderPlayerOfflineBundleStruct.IsParseable(json));
	}
}
