// The GalvoDex app canvas (Resources/RenderPlayer/Prefabs/galvoDexFreeViewCanvas) and the prefabs that the app loads from
// Resources, as the Unity scene holds them: the root with the app's components, the named objects that the
// scripts find, and the buttons joined to the methods that they call. Only what some line of the app looks up.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NativeEdit;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

#pragma warning disable SYSLIB0050 // Unity's serializer reads [Serializable] and [NonSerialized]

/// <summary>
/// Every name that the app's scripts look up is created here, and every button is wired here to a
/// method named by string. Renaming an object or a method on either side therefore breaks the link
/// without a compile error.
/// </summary>
public static class GalvoDexAppCanvas
{
	/// <summary>
	/// Prefix for every key that Build registers, so the keys read as
	/// "Prefabs/projectContainer_big", "Prefabs/Picker" and so on.
	/// </summary>
	public const string PrefabFolder = "Prefabs/";
	/// <summary>
	/// Resources path that CanvasRoot loads as a TextAsset into GalvoDexAppCountry.countryList.
	/// </summary>
	public const string CountryList = "RenderPlayer/Internal/countries";
	/// <summary>
	/// Thirteen codes, used as they stand. For each one, CanvasRoot makes "&lt;code&gt;Button",
	/// "&lt;code&gt;Text" and "&lt;code&gt;Image" in the category panel, and the button's click
	/// passes the code itself, for example "FAV" to CallCategoryPicker("FAV").
	/// </summary>
	public static readonly string[] Categories = { "ALL", "NEW", "FAV", "REC", "SUG", "FOL", "KEM", "BIO", "MAT", "FIZ", "TCH", "TOR", "VIZ" };
	/// <summary>
	/// Turned in this order into the SupportedLanguage entries of the manager, with only their id
	/// set.
	/// </summary>
	public static readonly string[] AppLanguages = { "EN", "HU", "AR" };

	// Registers the app's prefabs and builds the canvas (which player/ registers).
	public static GameObject Build()
	{
		// The prefabs are registered before the root is built. The big and 3dmenu tiles are 1000
		// by 640, and the two list tiles are 1000 by 220. The basic list tile passes share false
		// and so gets no ShareButton.
		Resources.Register(PrefabFolder + "projectContainer_big", ProjectContainer("projectContainer_big", new Vector2(1000f, 640f), true));
		Resources.Register(PrefabFolder + "projectContainer_list", ProjectContainer("projectContainer_list", new Vector2(1000f, 220f), true));
		Resources.Register(PrefabFolder + "projectContainer_list_basic", ProjectContainer("projectContainer_list_basic", new Vector2(1000f, 220f), false));
		Resources.Register(PrefabFolder + "projectContainer_3dmenu", ProjectContainer("projectContainer_3dmenu", new Vector2(1000f, 640f), true));
		Resources.Register(PrefabFolder + "projectContainer_list_text", ListText());
		Resources.Register(PrefabFolder + "CoruselImage", Prefab("CoruselImage", typeof(Image)));
		// The key and the prefab's own name both keep the literal "%id%" as written.
		Resources.Register(PrefabFolder + "language_%id%", LanguageItem());
		Resources.Register(PrefabFolder + "Picker", Picker());
		Resources.Register(PrefabFolder + "PickerPrefab", PickerItem());
		Resources.Register(PrefabFolder + "Toast_Prefab", Toast());
		Resources.Register(PrefabFolder + "DialogBox_Prefab", DialogBox());
		// The canvas comes last and is the only object returned. The prefabs are reachable only
		// through their registered keys.
		return CanvasRoot();
	}

	// The canvas root holds GalvoDexAppController and every component that the app fetches from it.
	static GameObject CanvasRoot()
	{
		// The root comes from CreateAsset, like the prefab roots in Prefab. Every child below
		// comes from Ui's plain new GameObject.
		GameObject root = GameObject.CreateAsset("galvoDexFreeViewCanvas");
		// A 1080 by 1920 frame. The sizes below are set against it: the scroll is 1080 by 1500,
		// the header background 1080 by 200, the details image 1080 by 600.
		root.AddComponent<RectTransform>().sizeDelta = new Vector2(1080f, 1920f);
		root.AddComponent<Canvas>();
		root.AddComponent<GalvoDexAndroidSortOrderBugFix>();
		// In the chained lines that follow, the local and the controller's field hold the same
		// component. Later wiring through either name, such as controller.login and login, reaches
		// the same object.
		var controller = root.AddComponent<GalvoDexAppController>();
		var utilities = controller.utilities = root.AddComponent<GalvoDexAndroidUtilities>();
		var manager = controller.manager = root.AddComponent<GalvoDexFreeViewManager>();
		var native = controller.nativePopUp = root.AddComponent<GalvoDexAppNative>();
		var language = controller.language = root.AddComponent<GalvoDexAppLang>();
		var panels = controller.panelController = root.AddComponent<GalvoDexAndroidPanelController>();
		var search = controller.search = root.AddComponent<GalvoDexAppSearch>();
		var category = controller.category = root.AddComponent<GalvoDexAppCategory>();
		var autoLogin = controller.autoLogin = root.AddComponent<GalvoDexAppAutoLogin>();
		var details = controller.details = root.AddComponent<GalvoDexAppDetails>();
		var clear = controller.clear = root.AddComponent<GalvoDexAndroidClear>();
		var views = controller.views = root.AddComponent<GalvoDexAppViews>();
		var options = controller.options = root.AddComponent<GalvoDexAppOptions>();
		var access = controller.appAccess = root.AddComponent<GalvoDexAppAccess>();
		// appAnimation and model are kept only on the controller. No later line of this method
		// wires them, so they get no local.
		controller.appAnimation = root.AddComponent<GalvoDexAppAnimation>();
		var login = controller.login = root.AddComponent<GalvoDexAppLogin>();
		controller.model = root.AddComponent<GalvoDexAppModel>();
		// These components are added without a kept reference. Among the lines here, only the
		// UnityDefaults pass at the end touches their fields.
		root.AddComponent<GalvoDexAppState>();
		var loadingScreen = root.AddComponent<GalvoDexAndroidLoadingScreen>();
		var registration = root.AddComponent<GalvoDexAppRegistration>();
		root.AddComponent<GalvoDexAppCountry>().countryList = Resources.Load<TextAsset>(CountryList);
		root.AddComponent<GalvoDexAppText>();
		root.AddComponent<GalvoDexAppLocationServices>();
		var dev = root.AddComponent<GalvoDexAppDev>();
		var prefabOnOff = root.AddComponent<GalvoDexAppPrefabOnOff>();

		// One entry per code in AppLanguages, in the same order, for example three entries EN, HU,
		// AR. UnityDefaults skips the elements of arrays, so the other fields of each entry stay
		// as constructed.
		manager.appSupportedLanguages = AppLanguages.Select(id => new SupportedLanguage { id = id }).ToArray();
		// Two servers built from their id. The eu server has an empty prefix, the us server the
		// prefix "us.", and both share the same postfix.
		options.serverArray = new[]
		{
			new Server("eu") { translateID = "options_eu_server", serverPrefix = string.Empty, serverPostfix = "example/" },
			new Server("us") { translateID = "options_us_server", serverPrefix = "us.", serverPostfix = "example/" }
		};

		// The scene list: the scroll view with the big and the list page holders, the slideshow on top of the big one.
		GameObject scroll = Ui(root, "Scroll", typeof(ScrollRect), typeof(CanvasGroup));
		scroll.GetComponent<RectTransform>().sizeDelta = new Vector2(1080f, 1500f);
		// The manager is given the scroll view itself, not its ScrollRect.
		manager.pageScroll = scroll;
		// The swipe: a drag on the list starts it, the scroll's moves find the tile nearest to its position, its end opens that tile.
		scroll.GetComponent<ScrollRect>().onValueChanged.AddDynamicPersistentListener(controller, "StoreProjectsDistances");
		EventTrigger swipe = scroll.AddComponent<EventTrigger>();
		// The indices 0 and 1 below are the BeginDrag and EndDrag entries, in the order they are
		// added. Adding another entry first would join these callbacks to the wrong event.
		// BeginDrag passes 0f to SetSwipeStartingPoint.
		swipe.triggers.Add(new EventTrigger.Entry { eventID = EventTriggerType.BeginDrag });
		swipe.triggers[0].callback.AddPersistentListener(controller, "SetSwipeStartingPoint", 0f);
		swipe.triggers.Add(new EventTrigger.Entry { eventID = EventTriggerType.EndDrag });
		swipe.triggers[1].callback.AddPersistentListener(controller, "OnSwipeHappened");
		// The holder of the big view. The slideshow is its first child, and the tiles are parented
		// next to it.
		GameObject pageHolder = Ui(scroll, "PageHolder", typeof(CanvasGroup), typeof(GalvoDexAndroidFade));
		GameObject slideshow = Ui(pageHolder, "Slideshow", typeof(Animation));
		controller.slideshow = slideshow.GetComponent<Animation>();
		controller.rawImageOne = Ui(slideshow, "SlideOne", typeof(RawImage)).GetComponent<RawImage>();
		controller.rawImageTwo = Ui(slideshow, "SlideTwo", typeof(RawImage)).GetComponent<RawImage>();
		controller.rawImageThree = Ui(slideshow, "SlideThree", typeof(RawImage)).GetComponent<RawImage>();
		// The shade fades with the scroll view as its target, with header set.
		var shadeFader = Ui(slideshow, "SlideshowShade", typeof(Image), typeof(GalvoDexUIScrollRectBasedTextFader)).GetComponent<GalvoDexUIScrollRectBasedTextFader>();
		shadeFader.targetUIElement = scroll;
		shadeFader.header = true;
		// Two new 16 by 10 textures are stored on the controller for the slideshow and the
		// advertisement image.
		controller.slideshowTexture = new Texture2D(16, 10);
		controller.advImage = new Texture2D(16, 10);
		// The list holder starts inactive, so the big holder is the one shown. This matches
		// activeView being views[0] below.
		GameObject listHolder = Ui(scroll, "PageHolder_list", typeof(CanvasGroup), typeof(GalvoDexAndroidFade));
		listHolder.SetActive(false);
		manager.pageHolder = pageHolder;
		manager.pageHolderGroup = pageHolder.GetComponent<CanvasGroup>();
		manager.pageState = Ui(root, "PageState", typeof(CanvasGroup));
		// The big holder already has Slideshow as child 0, and its firstIndex is 1. The list
		// holder has no child here, and its firstIndex is 0. Both views share the same withMore
		// and withoutMore positions.
		views.views = new[]
		{
			new View { viewName = "big", type = ViewType.big, prefab = pageHolder, fader = pageHolder.GetComponent<GalvoDexAndroidFade>(), firstIndex = 1, withMore = new Vector3(1400f, -60f, -60f), withoutMore = new Vector3(1500f, 0f, 0f) },
			new View { viewName = "list", type = ViewType.list, prefab = listHolder, fader = listHolder.GetComponent<GalvoDexAndroidFade>(), firstIndex = 0, withMore = new Vector3(1400f, -60f, -60f), withoutMore = new Vector3(1500f, 0f, 0f) }
		};
		// This must name the view whose holder was left active, which is the big one.
		views.activeView = views.views[0];
		// Both holders must carry GalvoDexAndroidFade, since Fades fetches it from each. Here they
		// get a 0.3 s fade.
		Fades(0.3f, pageHolder, listHolder);

		// The "More" buttons under the list, each in a holder that floats and fades with the scroll.
		GameObject footer = Ui(root, "Footer");
		// The footer resizer gets the manager and both More holders returned below.
		var footerResize = footer.AddComponent<GalvoDexAppFooterResize>();
		footerResize.manager = manager;
		// The out arguments write the button, the label text and the spinner straight into
		// controller and loadingScreen fields. The big holder is built first, then the list one.
		footerResize.bigMoreHolder = MoreHolder(footer, "BigMoreHolder", "BigMoreButton", "load_more_big", scroll, manager, out controller.bigMoreButton, out loadingScreen.bigLoadingMoreText, out loadingScreen.bigLoadingMoreCircle);
		footerResize.listMoreHolder = MoreHolder(footer, "ListMoreHolder", "ListMoreButton", "load_more_list", scroll, manager, out controller.listMoreButton, out loadingScreen.listLoadingMoreText, out loadingScreen.listLoadingMoreCircle);
		// The active More button starts as the big one, which matches the big view being active.
		controller.moreButton = controller.bigMoreButton;

		// The advertisement blocks (guest, user, premium).
		GameObject adv = Ui(root, "Advertisement");
		// Three blocks, each with a title label. Only the guest block stays active at start.
		controller.adv_guest = Ui(adv, "AdvGuest");
		Label(controller.adv_guest, "adv_guest_title");
		controller.adv_user = Ui(adv, "AdvUser");
		Label(controller.adv_user, "adv_user_title");
		controller.adv_premium = Ui(adv, "AdvPremium");
		Label(controller.adv_premium, "adv_premium_title");
		controller.adv_user.SetActive(false);
		controller.adv_premium.SetActive(false);

		// The header: title, menu, search and category icon, and the buttons that change the view.
		GameObject header = Ui(root, "Header", typeof(GalvoDexAppHeaderFloat));
		header.GetComponent<GalvoDexAppHeaderFloat>().timeToFade = 0.3f;
		GameObject headerBackground = Ui(header, "HBackground", typeof(CanvasGroup), typeof(Image), typeof(GalvoDexAppHeaderFader));
		headerBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(1080f, 200f);
		var headerFader = headerBackground.GetComponent<GalvoDexAppHeaderFader>();
		headerFader.appController = controller;
		headerFader.headerRectTransform = headerBackground.GetComponent<RectTransform>();
		// The header's CanvasGroup sits on HBackground, not on Header, and that is the group the
		// views component receives.
		views.headerCanvas = headerBackground.GetComponent<CanvasGroup>();
		Label(headerBackground, "header_title");
		GameObject headerScroll = Ui(header, "HeaderScroll", typeof(ScrollRect), typeof(GalvoDexAppHeaderScroll));
		// The header scroll holds its own Scrollbar child, which is handed to
		// GalvoDexAppHeaderScroll.
		headerScroll.GetComponent<GalvoDexAppHeaderScroll>().scrollbar = Ui(headerScroll, "Scrollbar", typeof(Scrollbar)).GetComponent<Scrollbar>();

		// The panels that the panel controller fades and floats in and out.
		GameObject sandwich = FadePanel(root, "SandwichMenu");
		GameObject about = FadePanel(root, "About");
		GameObject optionsPanel = FadePanel(root, "Options");
		GameObject languagePicker = FadePanel(root, "Language Picker");
		GameObject categoryPanel = FadePanel(root, "Categories");
		GameObject finder = FadePanel(root, "Finder");
		GameObject loginPanel = FadePanel(root, "Login");
		GameObject registerPanel = FadePanel(root, "Register");
		GameObject profile = FadePanel(root, "Profile");
		GameObject dialogPanel = FadePanel(root, "Dialog");
		GameObject sharePanel = FadePanel(root, "Share Panel");
		// The details sheet slides instead of fading. Its float component moves it from x 1500,
		// beyond the 1080 wide canvas, to x 0 from the right side.
		GameObject detailsSheet = Ui(root, "DetailsSheet");
		var sheetFloat = detailsSheet.AddComponent<GalvoDexAndroidFloat>();
		sheetFloat.timeToFade = 0.3f;
		sheetFloat.isLeftSide = false;
		sheetFloat.startPosition = 1500f;
		sheetFloat.visiblePosition = 0f;
		// The starting local position matches startPosition 1500, so the sheet begins hidden off
		// the right edge.
		detailsSheet.transform.localPosition = new Vector3(1500f, 0f, 0f);
		detailsSheet.SetActive(false);
		// Unlike the other panels, the category panel is switched back on. It is still transparent
		// and does not block raycasts.
		categoryPanel.SetActive(true);
		// Eleven fade panels in this order, each using its own GalvoDexAndroidFade as fader,
		// followed by the details sheet as the twelfth, floating panel. PanelTransition buttons
		// pass one of these same GameObjects as their argument.
		panels.panels = new[] { sandwich, about, optionsPanel, languagePicker, categoryPanel, finder, loginPanel, registerPanel, profile, dialogPanel, sharePanel }
			.Select(p => new Panel(p, AnimationType.fade, DirectionType.left, 0.3f) { fader = p.GetComponent<GalvoDexAndroidFade>() })
			.Concat(new[] { new Panel(detailsSheet, AnimationType.@float, DirectionType.right, 0.3f) { floater = sheetFloat } }).ToArray();
		// Shadows exist only for the sandwich menu and About. Each starts inactive and transparent
		// with a 0.3 s fade.
		panels.sandwichShadow = Shadow(root, "SandwichShadow");
		panels.aboutShadow = Shadow(root, "AboutShadow");

		// The header buttons pass the panel to open as the argument of PanelTransition.
		Join(Clickable(headerBackground, "SandwichButton"), panels, "PanelTransition", sandwich);
		GameObject searchIcon = Clickable(headerBackground, "HSearchImage");
		Join(searchIcon, panels, "PanelTransition", finder);
		GameObject categoryIcon = Clickable(headerBackground, "CategoryIcon");
		Join(categoryIcon, panels, "PanelTransition", categoryPanel);
		Join(Clickable(headerBackground, "ViewToggle"), views, "ChangeViewToggle");
		Join(Clickable(headerBackground, "ScrollTopButton"), utilities, "JumpToScrollTop");
		// The icon that opens the finder is also the search component's searchButton. The cancel
		// button sits beside it and calls PageCancelSearch.
		search.searchButton = searchIcon;
		search.cancelSearchButton = Clickable(headerBackground, "CancelSearchButton");
		Join(search.cancelSearchButton, search, "PageCancelSearch");

		// The sandwich menu.
		controller.login.loginButton = autoLogin.loginButton = Clickable(sandwich, "LoginButton");
		Join(controller.login.loginButton, panels, "PanelTransition", loginPanel);
		Label(controller.login.loginButton, "sandwich_login");
		login.profileButton = autoLogin.profileButton = Clickable(sandwich, "ProfileButton");
		Join(login.profileButton, panels, "PanelTransition", profile);
		// The profile button starts hidden, while the login button stays visible.
		login.profileButton.SetActive(false);
		// The sandwich RegisterButton and the login form's CreateAccountButton both enter
		// registration through RegistrationPanelEntry.
		Join(Labelled(sandwich, "RegisterButton", "sandwich_register"), registration, "RegistrationPanelEntry");
		Join(Labelled(sandwich, "PremiumButton", "sandwich_premium"), utilities, "OpenGalvodexShop");
		Join(Labelled(sandwich, "RateButton", "sandwich_rate"), utilities, "RateUsPlatformDependent");
		Join(Labelled(sandwich, "ShareAppButton", "sandwich_share"), utilities, "ShareApp");
		// The website button passes its address string as the argument of LinkOpenerOut.
		Join(Labelled(sandwich, "WebsiteButton", "sandwich_mozaik"), utilities, "LinkOpenerOut", "http://www.galvodex.example/");
		Join(Labelled(sandwich, "AboutButton", "sandwich_about"), panels, "PanelTransition", about);
		Join(Labelled(sandwich, "SettingsButton", "sandwich_settings"), panels, "PanelTransition", optionsPanel);
		Join(Labelled(sandwich, "ExitButton", "sandwich_exit"), utilities, "QuitApplicationWithPopup");

		// About: version and feedback.
		utilities.about_version = Label(about, "about_version");
		utilities.about_version.alignment = TextAnchor.MiddleRight;
		utilities.about_version.gameObject.AddComponent<GalvoDexAppTextRightAlignedDummy>();
		Join(Labelled(about, "FeedbackButton", "about_send_feedback"), controller, "CallStaticSendFeedback");
		// The back button passes its own panel, About, to PanelTransition. LoginBackButton below
		// does the same with the Login panel.
		Join(Labelled(about, "AboutBackButton", "about_go_back"), panels, "PanelTransition", about);

		// The categories: a button, a text and an image for each.
		category.panel = categoryPanel;
		// For "BIO", for example: a BIOButton that calls CallCategoryPicker("BIO"), a BIOText
		// label with a text item, and a BIOImage with a sprite over a new 4 by 4 texture, pivot in
		// its centre.
		foreach (string code in Categories)
		{
			GameObject button = Clickable(categoryPanel, code + "Button");
			Join(button, category, "CallCategoryPicker", code);
			Text text = Label(button, code + "Text");
			GalvoDexAppTextItem textItem = text.gameObject.AddComponent<GalvoDexAppTextItem>();
			// Serialized builds the element and fills its empty fields at depth 1 before its
			// textGroup is set to Category.
			textItem.element = Serialized<GalvoDexAppTextElement>();
			textItem.element.textGroup = TextGroup.Category;
			Ui(button, code + "Image", typeof(Image)).GetComponent<Image>().sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0f, 0f, 4f, 4f), new Vector2(0.5f, 0.5f));
		}

		// Search.
		search.searchInputField = clear.searchField = Field(finder, "SearchField");
		// The placeholder label is a child of the field, named by its language id.
		Label(search.searchInputField.gameObject, "search_placeholder");
		Join(Clickable(finder, "SearchButton"), search, "Search");
		Join(Clickable(finder, "ClearSearchButton"), clear, "ClearSearch");

		// Log in.
		GameObject loginForm = Ui(loginPanel, "LoginForm");
		// Each login field is shared with the clear component, so both read and empty the same
		// InputField.
		login.llogin = clear.loginUsername = Field(loginForm, "LLogin");
		Label(login.llogin.gameObject, "login_placeholder");
		login.lpassword = clear.loginPassword = Field(loginForm, "LPassword");
		login.lpassword.contentType = InputField.ContentType.Password;
		Label(login.lpassword.gameObject, "password_placeholder");
		// The eye's Image goes to the clear component. The click passes the password InputField to
		// PasswordToggle.
		GameObject eye = Clickable(loginForm, "Eye");
		clear.loginEye = eye.GetComponent<Image>();
		Join(eye, utilities, "PasswordToggle", login.lpassword);
		// The error panel is kept by the clear component. The GameObject of its text is also
		// login's loginErrorText, and the panel starts hidden.
		GameObject loginError = clear.errorPanel = Ui(loginForm, "LoginErrorPanel");
		clear.errorPanelText = Label(loginError, "login_error");
		login.loginErrorText = clear.errorPanelText.gameObject;
		loginError.SetActive(false);
		Join(Labelled(loginForm, "LoginButton", "login_button_text"), login, "CallLogin");
		Join(Labelled(loginForm, "CreateAccountButton", "create_account"), registration, "RegistrationPanelEntry");
		Join(Clickable(loginForm, "LoginBackButton"), panels, "PanelTransition", loginPanel);

		// Register: the age question, the parent notice and the form.
		registration.agePanel = Ui(registerPanel, "AgePanel");
		Label(registration.agePanel, "register_prepanel_age");
		// The two age buttons call Over16Button and Under16. AgeBackButton calls AgePanelBack.
		Join(Labelled(registration.agePanel, "Over16", "register_prepanel_over16"), registration, "Over16Button");
		Join(Labelled(registration.agePanel, "Under16", "register_prepanel_under16"), registration, "Under16");
		Join(Clickable(registration.agePanel, "AgeBackButton"), registration, "AgePanelBack");
		registration.parentPanel = Ui(registerPanel, "ParentPanel");
		Join(Clickable(registration.parentPanel, "ParentBackButton"), registration, "ParentPanelBack");
		GameObject form = registration.registrationPanel = Ui(registerPanel, "RegistrationPanel");
		InputField email = clear.registerEmail = Field(form, "REmail");
		Label(email.gameObject, "register_email_placeholder");
		InputField password = clear.registerPassword = Field(form, "RPassword");
		password.contentType = InputField.ContentType.Password;
		Label(password.gameObject, "register_password_placeholder");
		// The register eye works like the login one: its Image goes to the clear component, and
		// the click passes the password field.
		GameObject passwordEye = Clickable(form, "RPasswordEye");
		clear.registerPasswordEye = passwordEye.GetComponent<Image>();
		Join(passwordEye, utilities, "PasswordToggle", password);
		InputField name = clear.registerUsername = Field(form, "RName");
		Label(name.gameObject, "register_name_placeholder");
		GameObject countryButton = Clickable(form, "CountryButton");
		Join(countryButton, registration, "CountryPicker");
		Label(countryButton, "RCountryInput");
		// Toggle objects get a Button as well because Join fetches the Button to attach the click.
		// Each passes its option name to Checkbox.
		Join(Ui(form, "NewsletterToggle", typeof(Toggle), typeof(Button)), registration, "Checkbox", "newsletter");
		Join(Ui(form, "ProfilingToggle", typeof(Toggle), typeof(Button)), registration, "Checkbox", "profiling");
		registration.notificationPanel = Ui(form, "RegisterNotification", typeof(Image));
		Label(registration.notificationPanel, "register_password_info");
		GameObject registerError = clear.registerErrorPanel = Ui(form, "RegisterErrorPanel");
		clear.registerErrorText = Label(registerError, "register_error");
		// The create button calls RegisterWrapper. The back and test buttons call RegistrationBack
		// and TestModeToggle.
		Join(Labelled(form, "CreateButton", "register_create"), registration, "RegisterWrapper");
		Join(Clickable(form, "RegistrationBackButton"), registration, "RegistrationBack");
		Join(Clickable(form, "TestToggleButton"), registration, "TestModeToggle");

		// Profile.
		Label(profile, "ProfileFullName");
		Ui(profile, "ProfileImage", typeof(Image));
		GameObject dataHolder = Ui(profile, "DataHolder");
		// Five data labels, then four caption labels, all under DataHolder.
		foreach (string data in new[] { "usernameData", "emailData", "countryData", "typeData", "typeDataDate" })
			Label(dataHolder, data);
		foreach (string caption in new[] { "profile_username", "profile_email", "profile_country", "profile_account_type" })
			Label(dataHolder, caption);
		// The premium button here calls the same shop method as the sandwich PremiumButton.
		Join(Labelled(profile, "Buy Premium Button", "profile_buy_premium"), utilities, "OpenGalvodexShop");
		Join(Labelled(profile, "AccountButton", "profile_account"), utilities, "OpenGalvodexUserAccountSettings");
		Join(Labelled(profile, "LogoutButton", "profile_logout"), login, "CallLogout");

		// Options: the toggles, deleting favourites and recent, the server and the language picker.
		OptionToggle(optionsPanel, "StayLoggedInToggle", "isStayLoggedIn", true, controller);
		OptionToggle(optionsPanel, "SaveEnergyToggle", "isSaveEnergy", false, controller);
		// Both delete buttons share SetOption and differ only in the string they pass.
		Join(Labelled(optionsPanel, "DeleteFavoritesButton", "options_delete_favorites"), options, "SetOption", "deleteFavorites");
		Join(Labelled(optionsPanel, "DeleteRecentButton", "options_delete_recent"), options, "SetOption", "deleteRecent");
		// ServerButton calls CallServerPicker, and LanguageButton opens the Language Picker panel.
		Join(Labelled(optionsPanel, "ServerButton", "options_choose_server"), options, "CallServerPicker");
		Join(Labelled(optionsPanel, "LanguageButton", "options_language"), panels, "PanelTransition", languagePicker);
		// The picker holder is created empty here.
		Ui(languagePicker, "Language Picker Holder");

		// The access dialog (Dialog panel).
		GalvoDexAppDialog dialog = access.dialog = dialogPanel.AddComponent<GalvoDexAppDialog>();
		dialog.appController = controller;
		Label(dialogPanel, "dialog_warning");
		Label(dialogPanel, "dialog_text");
		// ButtonA and OneButton both answer "yes", and ButtonB answers "no", through the same
		// ProcessAnswer.
		Join(Labelled(dialogPanel, "ButtonA", "dialog_a"), access, "ProcessAnswer", "yes");
		Join(Labelled(dialogPanel, "ButtonB", "dialog_b"), access, "ProcessAnswer", "no");
		Join(Labelled(dialogPanel, "OneButton", "one_button"), access, "ProcessAnswer", "yes");
		Ui(dialogPanel, "OneButtonSeperator");

		// The details sheet.
		details.title = Label(detailsSheet, "DetailsTitle");
		details.description = Label(detailsSheet, "DetailsDescription");
		details.mainImage = Ui(detailsSheet, "DetailsMainImage", typeof(Image)).GetComponent<Image>();
		details.mainImage.rectTransform.sizeDelta = new Vector2(1080f, 600f);
		// Play and played both call PlayFromDetails. The details component keeps their Images.
		details.play = Clickable(detailsSheet, "DetailsPlay").GetComponent<Image>();
		Join(details.play.gameObject, details, "PlayFromDetails");
		details.played = Clickable(detailsSheet, "DetailsPlayed").GetComponent<Image>();
		Join(details.played.gameObject, details, "PlayFromDetails");
		Join(Clickable(detailsSheet, "DetailsBackButton"), details, "CallDetailsBack");
		Join(Labelled(detailsSheet, "AllCategoryButton", "details_all_category"), details, "SuggestedCategoryCall");
		GameObject extras = Ui(detailsSheet, "Extras", typeof(ScrollRect));
		details.extraScroll = extras.GetComponent<ScrollRect>();
		details.extrasHolder = Ui(extras, "ExtrasHolder").GetComponent<RectTransform>();
		// Extra returns the extra's GameObject. Only the Free and VR extras keep it. For Free, the
		// icon and caption are discarded, while the other extras keep only their icon and caption.
		details.extraFree = Extra(details.extrasHolder.gameObject, "ExtraFree", "details_extras_free", out _, out _);
		details.extraVR = Extra(details.extrasHolder.gameObject, "ExtraVR", "details_extras_vr", out details.vr, out details.vrText);
		Extra(details.extrasHolder.gameObject, "ExtraAnimNar", "details_extras_animnarr", out details.animAndNar, out details.animAndNarText);
		Extra(details.extrasHolder.gameObject, "ExtraExercise", "details_extras_exercises", out details.exercise, out details.exerciseText);
		Extra(details.extrasHolder.gameObject, "ExtraWalk", "details_extras_walk", out details.walk, out details.walkText);
		Extra(details.extrasHolder.gameObject, "ExtraGame", "details_extras_game", out details.game, out details.gameText);
		// The carousel area holds the screenshot scroll with its holder, the share and favourite
		// buttons, and their captions.
		GameObject coruselArea = Ui(detailsSheet, "CoruselArea");
		GameObject coruselScroll = Ui(coruselArea, "CoruselScroll", typeof(ScrollRect));
		details.coruselScroll = coruselScroll.GetComponent<ScrollRect>();
		details.coruselHolder = Ui(coruselScroll, "CoruselHolder");
		// The sprite shown behind screenshots while they load is built over a new 4 by 4 texture.
		details.screenshotLoadingBackground = Sprite.Create(new Texture2D(4, 4), new Rect(0f, 0f, 4f, 4f), new Vector2(0.5f, 0.5f));
		GameObject shareImage = Clickable(coruselArea, "ShareImage");
		// The share button is joined to a dummy component added to itself, not to the details
		// component.
		details.shareDummy = shareImage.AddComponent<GalvoDexAppDetailsShareDummy>();
		Join(shareImage, details.shareDummy, "ShareDetails");
		Label(coruselArea, "details_share");
		GameObject favorite = Clickable(coruselArea, "FavoriteImage");
		details.favoriteImage = favorite.GetComponent<Image>();
		Join(favorite, details, "Favorites");
		Label(coruselArea, "details_favorite");
		GameObject relateds = Ui(detailsSheet, "Relateds", typeof(ScrollRect));
		details.relatedsScroll = relateds.GetComponent<ScrollRect>();
		details.relatedsHolder = Ui(relateds, "RelatedsHolder");
		Label(detailsSheet, "details_similiar");

		// Pickers open under "Panels"; the country picker is ready in the canvas.
		GameObject pickerParent = Ui(root, "Panels");
		// Unlike the registered Picker prefab, this country picker already sits in the canvas, has
		// isDestroy set to false, and is the object handed to GalvoDexAppPrefabOnOff.
		GameObject countryPicker = Ui(pickerParent, "PickerCountry", typeof(CanvasGroup), typeof(GalvoDexAppPickerPanel));
		countryPicker.GetComponent<GalvoDexAppPickerPanel>().isDestroy = false;
		Label(countryPicker, "register_country_pick");
		// The same Picker Scroll and PickerHolder shape as the Picker prefab.
		Ui(Ui(countryPicker, "Picker Scroll", typeof(ScrollRect)), "PickerHolder");
		// A tap on the picker's Fader calls FaderTurnOff on its own picker panel.
		Join(Clickable(countryPicker, "Fader"), countryPicker.GetComponent<GalvoDexAppPickerPanel>(), "FaderTurnOff");
		prefabOnOff.prefab = countryPicker;

		// The loading panel (spinner, then an error with a reload button) and the loading screen of the start.
		GameObject loading = Ui(root, "LoadingPanel", typeof(Image), typeof(CanvasGroup), typeof(GalvoDexAppLoadingPanel));
		Ui(loading, "LoadingCircle", typeof(GalvoDexAndroidLoading));
		GameObject loadingError = Ui(loading, "LoadingError");
		Label(loadingError, "loading_error");
		// Reload calls TryToLoad on the loading panel's own component.
		Join(Labelled(loadingError, "ReloadButton", "loading_reload"), loading.GetComponent<GalvoDexAppLoadingPanel>(), "TryToLoad");
		// The start screen has a 0.3 s fade. Its fail text and restart button start hidden.
		GameObject screen = Ui(root, "LoadingScreen", typeof(CanvasGroup), typeof(GalvoDexAndroidFade));
		screen.GetComponent<GalvoDexAndroidFade>().timeToFade = 0.3f;
		loadingScreen.thisCanvas = screen.GetComponent<CanvasGroup>();
		loadingScreen.thisFade = screen.GetComponent<GalvoDexAndroidFade>();
		loadingScreen.thisBg = Ui(screen, "LoadingBackground", typeof(Image));
		loadingScreen.loadingProgress = Ui(screen, "LoadingProgress", typeof(GalvoDexAndroidLoading));
		loadingScreen.loadingFail = Ui(screen, "LoadingFail");
		Label(loadingScreen.loadingFail, "reload");
		loadingScreen.thisRestart = Clickable(screen, "RestartButton");
		loadingScreen.loadingFail.SetActive(false);
		loadingScreen.thisRestart.SetActive(false);

		// Developer helpers.
		GameObject devPanel = Ui(root, "DevPanel");
		Join(Clickable(devPanel, "DeletePlayerPrefsButton"), dev, "DeletePlayerPrefs");
		Join(Clickable(devPanel, "ClearFavButton"), dev, "ClearFavDev");
		Join(Clickable(devPanel, "ClearErrorButton"), dev, "ClearError");
		Join(Clickable(devPanel, "SlideshowButton"), dev, "AnimatToggle");

		// Unity gives the serialized fields that the inspector left empty their empty values.
		foreach (Component c in root.GetComponentsInChildren<Component>(true)) UnityDefaults(c, 0);
		return root;
	}

	// A scene tile: title, description, thumbnail, play/played, favourite, badges; a tap opens its details.
	static GameObject ProjectContainer(string name, Vector2 size, bool share)
	{
		// The root's Button takes the tile tap, and it calls CallDetailsSetup. NativeShare is
		// added to the root and handed to the project.
		GameObject root = Prefab(name, typeof(Canvas), typeof(Button), typeof(GalvoDexAppProject), typeof(GalvoDexAppScrollItem), typeof(NativeShare));
		root.GetComponent<RectTransform>().sizeDelta = size;
		var project = root.GetComponent<GalvoDexAppProject>();
		project.natShare = root.GetComponent<NativeShare>();
		Join(root, project, "CallDetailsSetup");
		project.title = Label(root, "Title");
		project.title.gameObject.AddComponent<TitleScript>();
		// Text widths follow the tile width: 1000 wide tiles give 900 wide titles and
		// descriptions.
		project.title.rectTransform.sizeDelta = new Vector2(size.x - 100f, 60f);
		project.title.fontSize = 40;
		project.description = Label(root, "Description");
		project.description.rectTransform.sizeDelta = new Vector2(size.x - 100f, 100f);
		project.description.fontSize = 30;
		GameObject thumbnail = Ui(root, "Thumbnail", typeof(Image), typeof(GalvoDexUISceneThumbnail));
		project.mainImage = thumbnail.GetComponent<Image>();
		// The thumbnail keeps the full width and is 200 shorter than the tile: 640 gives 440 and
		// 220 gives 20.
		project.mainImage.rectTransform.sizeDelta = new Vector2(size.x, size.y - 200f);
		// The play button's Button calls Play. The play and played images sit inside it, and
		// played starts hidden.
		GameObject playButton = Ui(root, "PlayButton", typeof(Button));
		Join(playButton, project, "Play");
		project.play = Ui(playButton, "Play", typeof(Image));
		project.played = Ui(playButton, "Played", typeof(Image));
		project.played.SetActive(false);
		GameObject favorite = Ui(root, "FavoriteButton", typeof(Button));
		Join(favorite, project, "Favorites");
		project.favImage = Ui(favorite, "FavImage", typeof(Image)).GetComponent<Image>();
		// The buy button and the gift, suggested, free-left and free-reset markers all start
		// hidden.
		project.buy = Ui(root, "Buy", typeof(Button));
		Join(project.buy, project, "BuyAction");
		project.buy.SetActive(false);
		project.giftImage = Ui(root, "Gift", typeof(Image));
		project.giftImage.SetActive(false);
		project.suggestedImage = Ui(root, "Suggested", typeof(Image));
		project.suggestedImage.SetActive(false);
		project.freeLeft = Ui(root, "FreeLeft");
		project.freeLeft.SetActive(false);
		project.freeReset = Ui(root, "FreeReset");
		project.freeReset.SetActive(false);
		project.center = Ui(root, "Center");
		// Only tiles built with share true get the ShareButton, which calls SetShare.
		if (share)
			Join(Clickable(root, "ShareButton"), project, "SetShare");
		// The same pass of empty values as the canvas, over this tile's components.
		foreach (Component c in root.GetComponentsInChildren<Component>(true)) UnityDefaults(c, 0);
		return root;
	}

	// The "no search result" line of the list.
	static GameObject ListText()
	{
		// The root has only a RectTransform. The text child is 1000 by 100.
		GameObject root = Prefab("projectContainer_list_text");
		Label(root, "text_Text").rectTransform.sizeDelta = new Vector2(1000f, 100f);
		return root;
	}

	// A language of the picker: flag and caption; a tap switches to it.
	static GameObject LanguageItem()
	{
		// The root carries the Button that Join needs, and a tap calls ChangeToId on the item's
		// own component.
		GameObject root = Prefab("language_%id%", typeof(Image), typeof(Button), typeof(GalvoDexAppLanguagePickerItem));
		var item = root.GetComponent<GalvoDexAppLanguagePickerItem>();
		item.flagImage = Ui(root, "Flag", typeof(Image)).GetComponent<Image>();
		item.text = Label(root, "Caption");
		Join(root, item, "ChangeToId");
		return root;
	}

	/// <summary>
	/// The picker starts fully transparent. A tap on its Fader calls FaderTurnOff.
	/// </summary>
	static GameObject Picker()
	{
		GameObject root = Prefab("Picker", typeof(CanvasGroup), typeof(GalvoDexAppPickerPanel));
		root.GetComponent<CanvasGroup>().alpha = 0f;
		Join(Clickable(root, "Fader"), root.GetComponent<GalvoDexAppPickerPanel>(), "FaderTurnOff");
		Label(root, "picker_what_to");
		Ui(Ui(root, "Picker Scroll", typeof(ScrollRect)), "PickerHolder");
		return root;
	}

	/// <summary>
	/// A tap on the item calls PickerCallback on its own component.
	/// </summary>
	static GameObject PickerItem()
	{
		GameObject root = Prefab("PickerPrefab", typeof(Button), typeof(GalvoDexAppPickerItem));
		Join(root, root.GetComponent<GalvoDexAppPickerItem>(), "PickerCallback");
		Label(root, "picker_text");
		return root;
	}

	/// <summary>
	/// The toast starts fully transparent, with two body images and a 900 by 100 text.
	/// </summary>
	static GameObject Toast()
	{
		GameObject root = Prefab("Toast_Prefab", typeof(CanvasGroup));
		root.GetComponent<CanvasGroup>().alpha = 0f;
		Ui(root, "Toast Body Elipsis", typeof(Image));
		Ui(root, "Toast Body Rounded", typeof(Image));
		Label(root, "Toast Text").rectTransform.sizeDelta = new Vector2(900f, 100f);
		return root;
	}

	// The dialog box: title, question and a row of buttons made from the hidden DialogButton.
	static GameObject DialogBox()
	{
		// The box starts fully transparent.
		GameObject root = Prefab("DialogBox_Prefab", typeof(CanvasGroup));
		root.GetComponent<CanvasGroup>().alpha = 0f;
		Label(root, "Title");
		Label(root, "Description");
		GameObject row = Ui(root, "Buttons", typeof(HorizontalLayoutGroup));
		row.GetComponent<RectTransform>().sizeDelta = new Vector2(800f, 120f);
		// The single DialogButton is built inactive, with SendCallback joined.
		GameObject button = Ui(row, "DialogButton", typeof(Button), typeof(GalvoDexAppDialogBoxButton));
		Join(button, button.GetComponent<GalvoDexAppDialogBoxButton>(), "SendCallback");
		Label(button, "button_label");
		button.SetActive(false);
		foreach (Component c in root.GetComponentsInChildren<Component>(true)) UnityDefaults(c, 0);
		return root;
	}

	/// <summary>
	/// Builds one More holder. It fades in 0.3 s and follows the scroll through
	/// GalvoDexUIHeaderFooterFader. Its button calls the manager's LoadMore. The outs return the
	/// button, the GameObject of the label text and the spinner, which starts hidden.
	/// </summary>
	static GameObject MoreHolder(GameObject parent, string name, string buttonName, string labelId, GameObject scroll, GalvoDexFreeViewManager manager, out GameObject button, out GameObject text, out GameObject circle)
	{
		GameObject holder = Ui(parent, name, typeof(CanvasGroup), typeof(GalvoDexAndroidFade), typeof(GalvoDexUIHeaderFooterFader));
		holder.GetComponent<GalvoDexAndroidFade>().timeToFade = 0.3f;
		holder.GetComponent<GalvoDexUIHeaderFooterFader>().targetUIElement = scroll;
		Ui(holder, "MoreBackground", typeof(Image));
		button = Ui(holder, buttonName, typeof(Button));
		Join(button, manager, "LoadMore");
		GameObject label = Ui(button, "Label");
		text = Label(label, labelId).gameObject;
		circle = Ui(label, "LoadingMoreCircle", typeof(GalvoDexAndroidLoading));
		circle.SetActive(false);
		return holder;
	}

	// An extra of the details sheet: its icon ("Image") and its caption, the second child.
	static GameObject Extra(GameObject parent, string name, string captionId, out Image image, out Text text)
	{
		// Image is created before the caption, so the caption lands as the second child.
		GameObject extra = Ui(parent, name);
		image = Ui(extra, "Image", typeof(Image)).GetComponent<Image>();
		text = Label(extra, captionId);
		return extra;
	}

	// An option switch; its knob stands on the side of the option's default, and a click sets the other value.
	static void OptionToggle(GameObject parent, string name, string option, bool on, GalvoDexAppController controller)
	{
		GameObject root = Ui(parent, name, typeof(Button), typeof(GalvoDexAppToggle));
		var toggle = root.GetComponent<GalvoDexAppToggle>();
		toggle.appController = controller;
		toggle.optionToChange = option;
		toggle.@base = Ui(root, "Base");
		toggle.baseColor = Ui(toggle.@base, "BaseColor", typeof(Image));
		toggle.knob = Ui(root, "Knob");
		// With on the knob sits at x +30, without it at x -30. For example, the stay-logged-in
		// toggle starts at +30.
		toggle.knob.transform.localPosition = new Vector3(on ? 30f : -30f, 0f, 0f);
		toggle.knobColor = Ui(toggle.knob, "KnobColor", typeof(Image));
		// The knob and base each get an on colour and an off colour.
		toggle.knobOnColor = new Color32(255, 255, 255, 255);
		toggle.knobOffColor = new Color32(240, 240, 240, 255);
		toggle.baseOnColor = new Color32(30, 214, 96, 255);
		toggle.baseOffColor = new Color32(164, 164, 164, 255);
		toggle.value = true;
		// A click calls ToggleAnimation on the toggle's own component.
		Join(root, toggle, "ToggleAnimation");
	}

	static GameObject FadePanel(GameObject parent, string name)
	{
		// The panel starts inactive, with alpha 0, not blocking raycasts, and with a 0.5 s fade.
		GameObject panel = Ui(parent, name, typeof(CanvasGroup), typeof(GalvoDexAndroidFade));
		panel.GetComponent<GalvoDexAndroidFade>().timeToFade = 0.5f;
		panel.GetComponent<CanvasGroup>().alpha = 0f;
		panel.GetComponent<CanvasGroup>().blocksRaycasts = false;
		panel.SetActive(false);
		return panel;
	}

	static GameObject Shadow(GameObject parent, string name)
	{
		// The shadow starts inactive with alpha 0 and a 0.3 s fade. Its raycast blocking is left
		// as it is.
		GameObject shadow = Ui(parent, name, typeof(Image), typeof(CanvasGroup), typeof(GalvoDexAndroidFade));
		shadow.GetComponent<GalvoDexAndroidFade>().timeToFade = 0.3f;
		shadow.GetComponent<CanvasGroup>().alpha = 0f;
		shadow.SetActive(false);
		return shadow;
	}

	static void Fades(float time, params GameObject[] objects)
	{
		// Each object passed in must carry GalvoDexAndroidFade.
		foreach (GameObject go in objects) go.GetComponent<GalvoDexAndroidFade>().timeToFade = time;
	}

	static GameObject Prefab(string name, params Type[] components)
	{
		// The RectTransform is added before the listed components, which are then added in the
		// order given.
		GameObject root = GameObject.CreateAsset(name);
		root.AddComponent<RectTransform>();
		foreach (Type t in components) root.AddComponent(t);
		return root;
	}

	static GameObject Ui(GameObject parent, string name, params Type[] components)
	{
		var go = new GameObject(name);
		go.AddComponent<RectTransform>();
		// Parenting with worldPositionStays false keeps the new object's local transform as
		// created. The components come after parenting.
		go.transform.SetParent(parent.transform, false);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	// A text element named by its language id (GalvoDexAppLang fills those it finds).
	static Text Label(GameObject parent, string name)
	{
		// Every label starts 900 by 80 at font size 40. ProjectContainer and some callers resize
		// it afterwards.
		Text text = Ui(parent, name, typeof(Text)).GetComponent<Text>();
		text.rectTransform.sizeDelta = new Vector2(900f, 80f);
		text.fontSize = 40;
		return text;
	}

	/// <summary>
	/// Image plus Button. Join needs the Button, and callers such as the eye buttons and
	/// details.play take the Image.
	/// </summary>
	static GameObject Clickable(GameObject parent, string name) { return Ui(parent, name, typeof(Image), typeof(Button)); }

	static GameObject Labelled(GameObject parent, string name, string labelId)
	{
		// The caption is a child of the button, named by the language id passed in.
		GameObject button = Clickable(parent, name);
		Label(button, labelId);
		return button;
	}

	static InputField Field(GameObject parent, string name)
	{
		GameObject field = Ui(parent, name, typeof(InputField), typeof(NativeEditBox));
		return field.GetComponent<InputField>();
	}

	// Joins the button's onClick to a method of the target, as the inspector does.
	static void Join(GameObject button, UnityEngine.Object target, string method, object argument = null)
	{
		// The button must carry a Button component. Methods with no parameter are joined with the
		// default argument, null.
		button.GetComponent<Button>().onClick.AddPersistentListener(target, method, argument);
	}

	// Unity's deserialization: a serialized field that holds nothing gets its empty value (empty string, empty array or
	// list, a new instance of a [Serializable] class of the project).
	static void UnityDefaults(object obj, int depth)
	{
		// Returns on null, on any type outside the app's assembly, and past depth 7. Root
		// components start at 0, so the deepest object still filled sits at depth 7.
		if (obj == null || depth > 7 || obj.GetType().Assembly != typeof(GalvoDexAppController).Assembly) return;
		// Walks from the most derived type up to MonoBehaviour. With DeclaredOnly, each public
		// instance field is read once, at the type that declares it.
		for (Type t = obj.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
			{
				// Fields marked NonSerialized, readonly fields and constants are left as they are.
				if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) continue;
				object value = f.GetValue(obj);
				Type type = f.FieldType;
				if (value == null)
				{
					// A null string becomes "". A null array or List<T> of a serializable element
					// type becomes empty. A null field of a Serializable, non-Unity class from the
					// app's assembly gets a new instance, whose own fields are filled one level
					// deeper. Other nulls stay null.
					if (type == typeof(string)) f.SetValue(obj, string.Empty);
					else if (type.IsArray && Serializable(type.GetElementType())) f.SetValue(obj, Array.CreateInstance(type.GetElementType(), 0));
					else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && Serializable(type.GetGenericArguments()[0])) f.SetValue(obj, Activator.CreateInstance(type));
					else if (type.IsClass && type.IsSerializable && type.Assembly == obj.GetType().Assembly && !typeof(UnityEngine.Object).IsAssignableFrom(type))
					{
						value = Serialized(type);
						f.SetValue(obj, value);
						UnityDefaults(value, depth + 1);
					}
				}
				else if (!(value is UnityEngine.Object) && !(value is string) && type.IsClass && !type.IsArray)
					UnityDefaults(value, depth + 1);
			}
	}

	static bool Serializable(Type t)
	{
		// True for primitives, enums, strings, any Unity object, any value type, or a type marked
		// Serializable.
		return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(UnityEngine.Object).IsAssignableFrom(t) || t.IsValueType || t.IsSerializable;
	}

	/// <summary>
	/// The new value is filled at depth 1, the depth a field of a root component would get.
	/// </summary>
	static T Serialized<T>() { var value = (T)Serialized(typeof(T)); UnityDefaults(value, 1); return value; }

	// An instance as Unity's deserializer makes it: by its parameterless constructor if it has one, else without one.
	static object Serialized(Type type)
	{
		// Looks for a public or non-public parameterless constructor. Without one,
		// GetUninitializedObject creates the object without running any constructor or field
		// initializer.
		ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
		return ctor != null ? ctor.Invoke(null) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
	}
}
