/*
 * Runs kWindowDialogManager on a service object whose dialog texts come from language service
 * JSON. Each test shows one dialog, clicks a button by its caption and checks what follows: a quit
 * request, a plain close, a single URL caught from the log, or the messages that Receiver records.
 * The second test changes the language while a dialog is open, then hides and reshows the dialog
 * during its fade. Each test builds the object inactive, adds the components, activates it and
 * waits for them to wake, and only then calls Initialize.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using Xunit;

// Every dialog of kWindowDialogManager shows the texts of the language service, and each button does what
// the manager decides; the buttons are clicked through the GUI by their captions.
public class WindowDialogTests : SceneTest
{
	// Records the events and messages that reach the services' object.
	public class Receiver : MonoBehaviour
	{
		/// <summary>
		/// Each handler appends its name and, where given, the first parameter, in call order; the
		/// theory compares this list with its outcome split at the bar.
		/// </summary>
		public List<string> got = new List<string>();
		public void OnExecuteMenu3D() { got.Add("OnExecuteMenu3D"); }
		public void OnExecuteRelated(object[] p) { got.Add("OnExecuteRelated " + ((RelatedStruct)p[0]).id); }
		public void OnOpenRelatedDialogClosed(object[] p) { got.Add("OnOpenRelatedDialogClosed " + p[0]); }
	}

	/// <summary>
	/// Every dialog id gets the same set of texts, so any of them can be shown.
	/// </summary>
	static readonly string[] dialogIds = { "quit", "backToMenu3D", "navigateToMenu3D", "openRelated", "loadFailed", "accessForbidden", "unknownErrorContact",
		"bigScreen", "bigScreenBookLicence", "bigScreenStudent", "bigScreenFreeUser", "galvodexFreeLimitReached", "galvodexOpenPremium", "galvodexRegisterAccount" };

	/// <summary>
	/// The outcome column reads as follows. "quit" means a quit request and "closed" means no quit.
	/// "url" plus an address means exactly that one URL was opened. Anything else is the Receiver
	/// list.
	/// </summary>
	[Theory]
	[InlineData("quit", "Igen", "quit")]
	[InlineData("quit", "Nem", "closed")]
	[InlineData("backToMenu3D", "Igen", "OnExecuteMenu3D")]
	[InlineData("navigateToMenu3D", "Igen", "OnExecuteMenu3D")]
	[InlineData("openRelated", "Igen", "OnExecuteRelated r7|OnOpenRelatedDialogClosed r7")]
	[InlineData("openRelated", "Nem", "OnOpenRelatedDialogClosed r7")]
	[InlineData("loadFailed", "Nem", "quit")]
	[InlineData("accessForbidden", "Igen", "quit")]
	[InlineData("unknownErrorContact", "Igen", "url mailto:info@galvodex.example?subject=3D%3A%20Sejt%20-%20Error%20code%3A%20%23001130")]
	[InlineData("bigScreen", "Mégse", "closed")]
	[InlineData("bigScreenBookLicence", "Mégse", "closed")]
	[InlineData("bigScreenStudent", "Mégse", "quit")]
	[InlineData("bigScreenFreeUser", "Nem", "quit")]
	[InlineData("galvodexFreeLimitReached", "Igen", "url http://shop.example/premium")]
	[InlineData("galvodexOpenPremium", "Igen", "url http://shop.example/premium")]
	[InlineData("galvodexRegisterAccount", "Nem", "url " + "http://www.galvodex.example/user/register")]
	public void DialogButtonsDoWhatTheManagerDecides(string dialogId, string caption, string outcome)
	{
		kGlobals.telrilia = true;
		kGlobals.skinSize = 1;
		JsonData windows = new JsonData();
		foreach (string id in dialogIds)
			windows[id] = JsonMapper.ToObject("{\"title\":\"T " + id + "\",\"message\":\"M " + id + " %REMAINING_SCENE_NUMBER% %LIMIT_RESET_DATE%\",\"yes\":\"Igen\",\"no\":\"Nem\",\"cancel\":\"Mégse\"}");
		// The dbinit title shows up in the expected subject of the contact dialog's mail URL.
		kData.language = new LanguageStruct { id = "hu", service = new JsonData(), dbinit = JsonMapper.ToObject("{\"title\":\"Sejt\"}") };
		kData.language.service["windows"] = windows;
		kData.dbinit = new JsonData();
		// The email address and base URL from which the contact and register dialogs build their
		// addresses.
		kData.service = JsonMapper.ToObject("{\"links\":{\"email\":\"info@galvodex.example\"},\"settings\":{\"baseUrl\":\"http://www.galvodex.example/\"}}");
		var urls = new List<string>();
		// Captures each opened URL from its log line; 21 is the length of the prefix.
		Application.RegisterLogCallback((text, trace, type) => { if (text.StartsWith("Application.OpenURL: ")) urls.Add(text.Substring(21)); });

		GameObject root = Make("Service");
		// Kept inactive until every component is added, so they all wake together.
		root.SetActive(false);
		root.AddComponent<kService>();
		foreach (System.Type type in new[] { typeof(kEvents), typeof(kData), typeof(kControl), typeof(kUtils), typeof(kControlButtons), typeof(kWindowManager), typeof(Receiver) })
			root.AddComponent(type);
		root.AddComponent<kDataSource>();
		root.AddComponent<kSkinManager>().currentSkin.prefix = "Skins/Flat/Flat";
		kWindowDialogManager manager = root.AddComponent<kWindowDialogManager>();
		root.SetActive(true);
		// Two frames let the components wake before Initialize builds the dialogs.
		Frames(2);
		manager.Initialize();

		switch (dialogId)
		{
			case "quit": manager.ShowQuitWindowDialog(); break;
			case "backToMenu3D": manager.ShowBackToMenu3DWindowDialog(); break;
			case "navigateToMenu3D": manager.ShowNavigateToMenu3DDialog(); break;
			case "openRelated": manager.ShowOpenRelatedDialog(new RelatedStruct { id = "r7", category = "a/b" }); break;
			case "loadFailed": manager.ShowLoadFailedDialog(); break;
			case "accessForbidden": manager.ShowAccessForbiddenDialog(); break;
			case "unknownErrorContact": manager.ShowUnknownErrorContactDialog(); break;
			case "bigScreen": manager.ShowBigScreenDialog(); break;
			case "bigScreenBookLicence": manager.ShowBigScreenBookLicenceDialog(); break;
			case "bigScreenStudent": manager.ShowBigScreenStudentDialog(); break;
			case "bigScreenFreeUser": manager.ShowBigScreenFreeUserDialog(); break;
			// Only this dialog gets a date, and only the premium dialog gets a count of 3; the
			// message check below expects exactly these substitutions.
			case "galvodexFreeLimitReached": manager.ShowGalvodexFreeLimitReachedDialog("2030-01-01", "http://shop.example/premium"); break;
			case "galvodexOpenPremium": manager.ShowGalvodexOpenPremiumContentDialog(new object[] { "scene" }, 3, "http://shop.example/premium", SceneOpenMode.Default); break;
			case "galvodexRegisterAccount": manager.ShowGalvodexRegisterNewAccountDialog(new object[] { "scene" }, SceneOpenMode.Default); break;
		}
		kWindowDialog dialog = manager.GetWindowDialog(dialogId);
		Assert.True(dialog.enabled);
		// The shown dialog is the only active window.
		Assert.Equal(new kCustomWindow[] { dialog }, k.windowManager.GetActiveWindows());
		Assert.Equal("M " + dialogId + (dialogId == "galvodexOpenPremium" ? " 3 " : " %REMAINING_SCENE_NUMBER% ")
			+ (dialogId == "galvodexFreeLimitReached" ? "2030-01-01" : "%LIMIT_RESET_DATE%"), dialog.GetDialogMsg());

		GUI.Click(caption);
		// Thirty frames allow for the button's action and the closing fade.
		Frames(30);

		if (outcome == "quit")
			Assert.True(Application.isQuitRequested);
		else if (outcome == "closed")
			Assert.False(Application.isQuitRequested);
		else if (outcome.StartsWith("url "))
			Assert.Equal(new[] { outcome.Substring(4) }, urls);
		else
			Assert.Equal(outcome.Split('|'), root.GetComponent<Receiver>().got);
		// The click closes the dialog, except when it quits and for the error contact dialog,
		// which stays enabled after its button.
		if (outcome != "quit" && dialogId != "unknownErrorContact")
			Assert.False(dialog.enabled);
	}

	// The dialog's texts follow the language: a language change sets them anew from the new language's service data.
	// Shown again while it is still fading out after Hide, it stays shown.
	[Fact]
	public void DialogTextsFollowTheLanguage()
	{
		// This language defines only the quit dialog, with a yes caption.
		kData.language = new LanguageStruct { id = "hu", service = JsonMapper.ToObject("{\"windows\":{\"quit\":{\"title\":\"Kilépés\",\"message\":\"Kilép?\",\"yes\":\"Igen\"}}}") };
		GameObject root = Make("Service");
		root.SetActive(false);
		root.AddComponent<kService>();
		root.AddComponent<kEvents>();
		root.AddComponent<kData>();
		root.AddComponent<kWindowManager>();
		root.AddComponent<kSkinManager>().currentSkin.prefix = "Skins/Flat/Flat";
		kWindowDialogManager manager = root.AddComponent<kWindowDialogManager>();
		root.SetActive(true);
		Frames(1);
		manager.Initialize();
		manager.ShowQuitWindowDialog();
		Assert.Equal("Kilép?", manager.GetWindowDialog("quit").GetDialogMsg());

		kData.language = new LanguageStruct { id = "en", service = JsonMapper.ToObject("{\"windows\":{\"quit\":{\"title\":\"Quit\",\"message\":\"Quit now?\",\"yes\":\"Yes\"}}}") };
		k.events.DoLanguageChanged("hu", "en");
		// The language event rewrites the message at once, without waiting a frame.
		Assert.Equal("Quit now?", manager.GetWindowDialog("quit").GetDialogMsg());

		kWindowDialog dialog = manager.GetWindowDialog("quit");
		Frames(2);
		dialog.Hide();
		Frames(2);
		// Calling Show during the fade-out after Hide keeps the dialog shown once the fade
		// settles.
		dialog.Show();
		Frames(30);
		Assert.True(dialog.enabled);

		// The caption is now the new language's yes.
		GUI.Click("Yes");
		Frames(1);
		Assert.True(Application.isQuitRequested);
	}
}
