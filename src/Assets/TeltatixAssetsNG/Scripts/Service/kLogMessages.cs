/**
* kLogMessages: the framework's log messages.
*/
public static class kLogMessages
{
	// Cameras
	public const string ERR_CAM_NOTARGET = "kCamera: the camera has no target";
	/// <summary>
	/// Unlike the other messages, this one starts with a space and has no class name, so it reads
	/// as "&lt;camera name&gt; camera: …" once a name is put in front.
	/// </summary>
	public const string ERR_CAM_TARGET_POSITION = " camera: no target position, the target is set in front of the camera";
	public const string ERR_CAM_FPS_NOCONTROLLER = "kCamera FPS: no CharacterController on the camera";
	/// <summary>
	/// The zoom warnings come in three matching sets, for distance, field of view and orthographic
	/// size. Each set covers a minimum above the current value, a maximum below it, and a minimum
	/// above the maximum.
	/// </summary>
	public const string WRN_ZOOM_MINIMUM_DISTANCE = "kCamera: the zoom minimum is greater than the distance";
	public const string WRN_ZOOM_MAXIMUM_DISTANCE = "kCamera: the zoom maximum is less than the distance";
	public const string WRN_ZOOM_MAX_GREATER_THAN_MIN = "kCamera: the zoom minimum is greater than the maximum";
	public const string WRN_ZOOM_FOV_MINIMUM_DISTANCE = "kCamera: the field of view minimum is greater than the field of view";
	public const string WRN_ZOOM_FOV_MAXIMUM_DISTANCE = "kCamera: the field of view maximum is less than the field of view";
	public const string WRN_ZOOM_FOV_MAX_GREATER_THAN_MIN = "kCamera: the field of view minimum is greater than the maximum";
	public const string WRN_ZOOM_ORTHO_MINIMUM_DISTANCE = "kCamera: the orthographic size minimum is greater than the size";
	public const string WRN_ZOOM_ORTHO_MAXIMUM_DISTANCE = "kCamera: the orthographic size maximum is less than the size";
	public const string WRN_ZOOM_ORTHO_MAX_GREATER_THAN_MIN = "kCamera: the orthographic size minimum is greater than the maximum";

	// Data
	public const string ERR_DATA_MISSING_BASEURL = "kDataSource: missing base URL";
	public const string ERR_DATA_MISSING_CATEGORY = "kDataSource: missing category";
	public const string ERR_DATA_MISSING_SUBCATEGORY = "kDataSource: missing subcategory";
	public const string ERR_DATA_MISSING_PROJECTNAME = "kDataSource: missing project name";
	public const string ERR_DATA_LOADTIMEOUT = "kDataSource: data loading timed out";
	/// <summary>
	/// The two service.js messages tell a file that failed to load apart from one that loaded but
	/// did not parse as JSON.
	/// </summary>
	public const string ERR_DATA_LOADERROR_SERVICE = "kData: service.js could not be loaded";
	public const string ERR_DATA_FORMATERROR_SERVICE = "kData: service.js is not valid JSON";
	public const string ERR_DATA_FORMATERROR_DATA_XML = "kData: data.xml is not valid XML";
	public const string ERR_DATA_MISSINGATTR_DATA_XML = "kData: missing attribute in data.xml";
	public const string ERR_DATA_MISSINGKEY_DBINIT_LANG = "kData: missing key in the language's dbinit";
	public const string ERR_DATA_MISSINGKEY_SERVICE_LANG = "kData: missing key in the language's service";

	// External files
	public const string ERR_EXTERNAL_FILEID_EXISTS = "kExternal: a file with this id is already loaded";
	public const string ERR_EXTERNAL_LOADERROR = "kExternal: the file could not be loaded";

	// Scenes
	public const string ERR_SCENE_CANNOT_LOAD = "kScenes: the scene cannot be loaded";

	// Texts and lines
	public const string ERR_TEXT2D_TEXT_CREATE_FAILED = "kText2D: the text object could not be created";
	public const string ERR_TEXT2D_BACKGROUND_CREATE_FAILED = "kText2D: the background object could not be created";
	public const string ERR_TEXT2D_FLAG_CREATE_FAILED = "kText2D: the flag object could not be created";
	public const string ERR_TEXT2D_HINT_CREATE_FAILED = "kText2D: the hint object could not be created";
	public const string ERR_TEXT2D_SELECTION_CREATE_FAILED = "kText2D: the selection object could not be created";
	public const string ERR_LINESYMBOL_CREATE_FAILED = "kLine: the line symbol could not be created";
	/// <summary>
	/// The prefix marks the level: WRN_ messages are warnings and ERR_ messages are errors. The two
	/// text data warnings tell a missing key apart from a missing attribute.
	/// </summary>
	public const string WRN_TEXT_DATA_MISSINGKEY = "kTextManager: missing key in the text data";
	public const string WRN_TEXT_DATA_MISSINGATTR = "kTextManager: missing attribute in the text data";
	public const string WRN_TEXTGAME_NO_GAME_ITEMS = "kTextGame: no game items";
}
