/*
 * Holds the framework's fixed values in one static class: strings matched against data and
 * settings, path pieces joined by concatenation, Unity resource and object names, and numeric
 * limits. Most members are compile-time consts, which C# copies into every caller when it builds,
 * while the Rect and the arrays are static readonly because C# allows neither as a const.
 * DIRECTORY_SERVICE_MODIFIED alone is a plain static field, so any code can reassign it and later
 * reads see the new value. Changing a string here changes every file name, key or lookup built
 * from it, so saved values or assets named after the old string stop matching.
 */
using UnityEngine;

/**
* kConstants: the framework's constants: file and folder names, URL paths, PlayerPrefs keys, resource paths, object names, sizes.
*/
public static class kConstants
{
	// Strings
	public const string STRING_EMPTY = "";
	public const string STRING_TRIPLE_DOTS = "...";
	public const string ENABLED = "Enabled";
	public const string DISABLED = "Disabled";
	/// <summary>
	/// A Rect is a struct, so it cannot be a const; it is static readonly instead and holds a
	/// zero-size rectangle at the origin.
	/// </summary>
	public static readonly Rect NULLRECT = new Rect(0, 0, 0, 0);

	// Protocols
	public const string PROTOCOL_FILE = "file://";
	/// <summary>
	/// Each protocol prefix already ends with "//", so a host is appended directly after it with no
	/// further slash.
	/// </summary>
	public const string PROTOCOL_HTTP = "http://";
	public const string PROTOCOL_HTTPS = "https://";

	// Data source defaults
	public const string DEFAULT_BASEURL = "http://www.galvodex.example/";
	public const string DEFAULT_CATEGORY = "category";
	public const string DEFAULT_SUBCATEGORY = "subcategory";
	public const string DEFAULT_PROJECTNAME = "project";

	// Data folders and files (relative to the data root: <root>/data.xml, <root>/languages/<id>/…, <root>/config/…, <root>/service/js/service.js)
	public const string DIRECTORY_EXTERNAL = "External";
	public const string DIRECTORY_EXTERNAL_PROJECT_PREFIX = "Project";
	public const string DIRECTORY_EXTERNAL_LANGUAGES = "languages";
	public const string DIRECTORY_EXTERNAL_CONFIG = "config";
	public const string DIRECTORY_SERVICE_RELATIVE = "service";
	/// <summary>
	/// A static field, not a const, that starts out equal to DIRECTORY_SERVICE_RELATIVE; it can be
	/// reassigned at runtime, while DIRECTORY_SERVICE_RELATIVE always stays "service".
	/// </summary>
	public static string DIRECTORY_SERVICE_MODIFIED = DIRECTORY_SERVICE_RELATIVE;
	public const string DIRECTORY_SERVICE_JS = "js";
	public const string FILENAME_SERVICE = "service.js";
	public const string FILENAME_DBINIT = "dbinit.js";
	public const string FILENAME_DATA_XML = "data.xml";
	public const string FILENAME_CONFIG_NARRATION_PHASE_MANAGER = "narrationPhaseManager.xml";

	// Narration phase manager config (XML attributes and values)
	public const string CONFIG_NARRATION_PHASE_MANAGER_LANGUAGE_ID_ATTRIBUTE = "id";
	public const string CONFIG_NARRATION_PHASE_MANAGER_NARRATION_LENGTH_ATTRIBUTE = "length";
	public const string CONFIG_NARRATION_PHASE_MANAGER_FROM_ATTRIBUTE = "from";
	public const string CONFIG_NARRATION_PHASE_MANAGER_SKIP_ATTRIBUTE = "skip";
	public const string CONFIG_NARRATION_PHASE_MANAGER_TYPE_ATTRIBUTE = "type";
	public const string CONFIG_NARRATION_PHASE_MANAGER_TYPE_BEGIN = "begin";
	public const string CONFIG_NARRATION_PHASE_MANAGER_TYPE_END = "end";
	public const string CONFIG_NARRATION_PHASE_MANAGER_TYPE_STRETCH = "stretch";

	// Bundles: <bundleUrl>/bundles/android[/narrations]/<name>[_narr_<lang>].a3d
	public const string BUNDLE_SUB_DIR = "/bundles";
	public const string BUNDLE_DIRECTORY_ANDROID = "/android";
	public const string BUNDLE_EXT_ANDROID = ".a3d";
	public const string BUNDLE_LANGNARRS_DIR = "/narrations";
	public const string BUNDLE_LANGNARRS = "_narr_";
	public const string RENDERPLAYER_VERSION_ID = "m3dplayer_version";

	// GalvoDex API (paths after the base URL, which ends with "/")
	public const string INTERNET_CHECK_URL = "Mobile/api/ping";
	/// <summary>
	/// These paths have no leading slash: joined to the base, the ping path becomes
	/// &lt;base&gt;Mobile/api/ping, and a leading slash would double the separator.
	/// </summary>
	public const string GALVODEX_SCENE_ACCESS_API_URL = "Mobile/api/access";
	public const string GALVODEX_LOG_OPEN_EVENT_URL = "Mobile/api/log";
	public const int GALVODEX_LOG_OPEN_EVENT_RETRY_COUNT = 3;
	public const string GALVODEX_USER_LOGIN_URL = "user/login";
	public const string GALVODEX_USER_REGISTRATION_URL = "user/register";
	/// <summary>
	/// An array cannot be a const, so this is static readonly; readonly fixes only the reference,
	/// and the two entries can still be written through the array.
	/// </summary>
	public static readonly string[] GALVODEX_API_URL_EXCLUSIONS = new string[] { "http://localhost", "http://bundles.example" };
	public const string GALVODEX_REMAINING_SCENE_NUMBER = "%REMAINING_SCENE_NUMBER%";
	public const string GALVODEX_LIMIT_RESET_DATE = "%LIMIT_RESET_DATE%";

	// PlayerPrefs keys
	public const string PLAYERPREFS_PROXY_SERVER = "ProxyServer";
	/// <summary>
	/// Keys into Unity's PlayerPrefs, whose values persist between runs; after a key is renamed,
	/// values saved under the old key are no longer read.
	/// </summary>
	public const string PLAYERPREFS_PROXY_USERNAME = "ProxyUsername";
	public const string PLAYERPREFS_PROXY_PASSWORD = "ProxyPassword";
	public const string VR_WARNING_ACCEPTED = "VRWarningAccepted";

	// Languages
	public const string LANGUAGE_DEFAULT = "en";
	public const string LANGUAGE_DEFAULT_CAPTION = "English";
	public const string TEXT_DIRECTION_LTR = "ltr";
	public const string TEXT_DIRECTION_RTL = "rtl";

	// Resources
	public const string JSONDATACONVERTER_PASSED_MOZABOOKJSON_TEMPLATE = "JsonDataConverter/passedValdatroBookJsonTemplate";
	/// <summary>
	/// Resource paths are relative to a Resources folder and carry no file extension, the form that
	/// Unity's Resources.Load takes.
	/// </summary>
	public const string JSONDATACONVERTER_PASSED_MOZABOOKJSON_SERVICE_TEMPLATE = "JsonDataConverter/passedValdatroBookJsonServiceTemplate";
	public const string LOADER_PREFAB = "RenderPlayerLoadingScene/Prefabs/RenderPlayerLoadingProgress";
	public const string VR_UI_PREFAB = "Prefabs/VR/VR UI";
	public const string CONTRAST_MATERIAL = "Materials/Contrast";
	public const string CAMERA_FADER_SOLID_TEXTURE = "Textures/Camera Fader Solid";
	public const string LINE_PREFAB_CONE = "Prefabs/Line/Line Cone";
	public const string LINE_PREFAB_DISC = "Prefabs/Line/Line Disc";
	public const string LINE_PREFAB_SPHERE = "Prefabs/Line/Line Sphere";
	public const string TEXT2D_PREFAB_TEXT = "Prefabs/Text2D/Text2D Text";
	public const string TEXT2D_PREFAB_BACKGROUND = "Prefabs/Text2D/Text2D Background";
	public const string TEXT2D_PREFAB_FLAG = "Prefabs/Text2D/Text2D Flag";
	public const string TEXT2D_PREFAB_HINT = "Prefabs/Text2D/Text2D Hint";
	public const string TEXT2D_PREFAB_LINK = "Prefabs/Text2D/Text2D Link";
	public const string TEXT2D_PREFAB_SELECTION = "Prefabs/Text2D/Text2D Selection";

	// Skin resources: folder, then <skin prefix><name>
	public const string SKIN_TEXTURES_TEXT2D = "Skins/Text2D";
	public const string SKIN_TEXTURES_TEXT3D = "Skins/Text3D";
	public const string SKIN_GUI_SUBMENU_ICONS = "Skins/Submenu Icons";
	public const string SKIN_GUI = "Skins/GUI";
	public const string SKIN_GUI_LANGUAGE_ICONS = "Skins/Language Icons";
	public const string SKIN_GUI_SKIN = " GUISkin";
	public const string SKIN_LANGUAGE_ICON = " Language Icon";
	public const string TEXT2D_BG_COLORED = " Text2D Background Colored";
	public const string TEXT2D_BG_GREY = " Text2D Background Grey";
	public const string TEXT2D_BG_SELECTED_NORMAL = " Text2D Background Selected Normal";
	public const string TEXT2D_BG_SELECTED_WRONG = " Text2D Background Selected Wrong";
	public const string TEXT2D_HINT = " Text2D Hint";
	public const string TEXT2D_LINK = " Text2D Link";
	public const string TEXT3D_BG_COLORED = " Text3D Background Colored";
	public const string TEXT3D_BG_GREY = " Text3D Background Grey";
	public const string TEXT3D_BG_SELECTED_NORMAL = " Text3D Background Selected Normal";
	public const string TEXT3D_BG_SELECTED_WRONG = " Text3D Background Selected Wrong";
	public const string TEXT3D_HINT = " Text3D Hint";
	public const string TEXT3D_LINK = " Text3D Link";
	public const string SMI_IMAGE_PREFIX = " Submenu Icon";
	public const string SMI_DEFAULT_ICON_ID = "Default";

	// Object names
	public const string LOADER_OBJECT = "RenderPlayerLoader";
	public const string LOADER_OBJECT_OBJECT = "Object";
	public const string LOADER_CAMERA_OBJECT = "Loader Camera";
	public const string FADER_CAMERA_OBJ = "Fader Camera";
	public const string TEMPORARY_TARGET_OBJECT = "Temporary Target";
	public const string OBJECT_HACK_DISAPPEARING_SPACES = "Hack Disappearing Spaces";
	public const string QUIT_SCREEN_OBJECT = "QuitScreen";
	public const string QUIT_SCREEN_DOQUITSCREEN = "DoQuitScreen";
	/// <summary>
	/// The LINE_OBJECT_ and TEXT2D_OBJECT_ names equal the last segment of the matching prefab
	/// paths above, for example "Prefabs/Line/Line Cone" and "Line Cone".
	/// </summary>
	public const string LINE_OBJECT_CONE = "Line Cone";
	public const string LINE_OBJECT_DISC = "Line Disc";
	public const string LINE_OBJECT_SPHERE = "Line Sphere";
	public const string TEXT2D_OBJECT_TEXT = "Text2D Text";
	public const string TEXT2D_OBJECT_BACKGROUND = "Text2D Background";
	public const string TEXT2D_OBJECT_FLAG = "Text2D Flag";
	public const string TEXT2D_OBJECT_HINT = "Text2D Hint";
	public const string TEXT2D_OBJECT_LINK = "Text2D Link";
	public const string TEXT2D_OBJECT_SELECTION = "Text2D Selection";

	// Shaders and image effects
	public const string SHADER_LINE = "Particles/Alpha Blended";
	public const string PERFORMANCE_SSAO_EFFECT = "SSAOEffect";
	/// <summary>
	/// PERFORMANCE_SSAO_EFFECT repeats the first entry of this list as a constant of its own, and
	/// both hold the same string.
	/// </summary>
	public static readonly string[] PERFORMANCE_IMAGE_EFFECTS = new string[] { "SSAOEffect", "BloomAndLensFlares", "AntialiasingAsPostEffect", "Vignetting" };

	// Texts
	public const string TEXTMODE_COMMON = "common";
	public const string TEXTMODE_EXTRAVISIBLE = "extravisible";
	public const string TEXTMODE_EXTRAHIDDEN = "extrahidden";
	/// <summary>
	/// HTML_TAGS and HTML_UNITY_TAGS are paired by index and each holds seven entries:
	/// &lt;strong&gt; pairs with &lt;b&gt;, &lt;em&gt; with &lt;i&gt;, and all three break forms
	/// with "\n". Traced pair by pair, "&lt;strong&gt;A&lt;/strong&gt;&lt;br/&gt;B" becomes
	/// "&lt;b&gt;A&lt;/b&gt;\nB". A new tag needs its match at the same index in the other array.
	/// </summary>
	public static readonly string[] HTML_TAGS = new string[] { "<strong>", "</strong>", "<em>", "</em>", "<br>", "<br/>", "<br />" };
	public static readonly string[] HTML_UNITY_TAGS = new string[] { "<b>", "</b>", "<i>", "</i>", "\n", "\n", "\n" };
	public const int TEXT2D_BG_BORDER_LEFT = 10;
	public const int TEXT2D_BG_BORDER_RIGHT = 10;
	public const int TEXT2D_BG_BORDER_TOP = 10;
	public const int TEXT2D_BG_BORDER_BOTTOM = 10;
	public const float TEXT2D_EDGE_DISTANCE_THRESHOLD = 50;
	public const float TEXT2D_SCREENSHOT_FADE_MINIMUM_ALPHA_THRESHOLD = 0.1f;
	public const float TEXTGAME_HIDDEN_TEXT_WIDTH = 80;
	public const float TEXTGAME_HIDDEN_TEXT_HEIGHT = 24;
	public const int TEXTGAME_MAXQUESTION = 10;

	// Window dialogs: ids (keys of the language service's "windows"), text keys and button ids
	public const string WDIALOG_QUITWINDOW = "quit";
	public const string WDIALOG_BACK_TO_MENU3D_WINDOW = "backToMenu3D";
	public const string WDIALOG_NAVIGATE_TO_MENU3D_WINDOW = "navigateToMenu3D";
	public const string WDIALOG_OPEN_RELATED = "openRelated";
	public const string WDIALOG_LOAD_FAILED_WINDOW = "loadFailed";
	public const string WDIALOG_NARRATION_LOADING_WINDOW = "narrationLoading";
	public const string WDIALOG_ACCESS_FORBIDDEN = "accessForbidden";
	public const string WDIALOG_UNKNOWN_ERROR_CONTACT = "unknownErrorContact";
	public const string WDIALOG_BIG_SCREEN = "bigScreen";
	public const string WDIALOG_BIG_SCREEN_BOOK_LICENCE = "bigScreenBookLicence";
	public const string WDIALOG_BIG_SCREEN_STUDENT = "bigScreenStudent";
	public const string WDIALOG_BIG_SCREEN_FREE_USER = "bigScreenFreeUser";
	public const string WDIALOG_GALVODEX_FREE_LIMIT_REACHED = "galvodexFreeLimitReached";
	public const string WDIALOG_GALVODEX_OPEN_PREMIUM = "galvodexOpenPremium";
	public const string WDIALOG_GALVODEX_REGISTER_ACCOUNT = "galvodexRegisterAccount";
	public const string WDIALOG_TITLEMSG = "title";
	public const string WDIALOG_DIALOGMSG = "message";
	public const string WDIALOG_YESBUTTON = "yes";
	public const string WDIALOG_NOBUTTON = "no";
	public const string WDIALOG_CANCELBUTTON = "cancel";

	// GUI
	public const int GUI_DEPTH_POPUPMENU = -10;
	public const int GUI_DEPTH_THUMBNAIL = -20;
	public const int THUMBNAIL_WIDTH = 160;
	public const int THUMBNAIL_HEIGHT = 120;

	// Cameras
	public const float CAMERA_FADER_DEPTH = 100;
	public const float CAMERA_FADER_MAX_ALPHA = 1;
	public const float MAX_FADER_RENDER_CAMERA_DEPTH = 100;
	public const float CAMERA_FPS_Y_MODIFIER = 1;
	public const float CAMERA_VR_FOV_ORBIT = 60;
	public const float CAMERA_VR_FOV_WALKING = 60;

	// Performance and screen
	public const float FPS_LOW_DESKTOP = 20;
	public const float FPS_LOW_MOBILE = 15;
	public const float FPS_LOW_PERCENT = 25;
	public const int PERFORMANCE_AA_DISABLE_MIN_WIDTH = 2560;
	public const int PERFORMANCE_AA_DISABLE_MIN_HEIGHT = 1440;
	/// <summary>
	/// Computed at compile time: 1920 * 1080 = 2,073,600 and 1280 * 720 = 921,600 pixels, both well
	/// inside the int range.
	/// </summary>
	public const int QUALIY_SETTINGS_MEDIUM_PIXEL_COUNT = 1920 * 1080;
	public const int QUALIY_SETTINGS_LOW_PIXEL_COUNT = 1280 * 720;
	/// <summary>
	/// Applied to both sides of a 1920 by 1080 screen, the medium divisor of 1.5 gives 1280 by 720
	/// and the low divisor of 2 gives 960 by 540.
	/// </summary>
	public const float PERFORMANCE_MEDIUM_RESOLUTION_DIVISOR = 1.5f;
	public const float PERFORMANCE_LOW_RESOLUTION_DIVISOR = 2;
	public const float TABLET_MINIMUM_PHYSICAL_SCREEN_SIZE = 7;
}
