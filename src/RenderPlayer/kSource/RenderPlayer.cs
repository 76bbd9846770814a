/*
 * Hosts and manages downloadable content bundles in a Unity scene, and exposes itself and its
 * helper managers through static fields. Load requests (related scenes, history steps, the 3D
 * menu) either start a loader fade-out and park a pending message, or run their Do* coroutine at
 * once; OnCameraChanged replays the parked message when the loader camera becomes active. The Do*
 * coroutines build a JSON payload from the service and dbinit data, splice a bundleUrl key in
 * front of it, and pass it to LoadBundleFromValdatroBook. After a successful load,
 * EndSuccessfullBundleLoadProcess updates the navigation history, appends dbinit overrides,
 * configures the data source and service, and inserts an initialization delay before dbinit.
 * ClearRunningScene is the shared teardown: it unloads bundles and destroys every root object that
 * is not listed in keepTheseObjects.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Text;
using System.Threading;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public partial class RenderPlayer : MonoBehaviour
{
    /// <summary>
    /// Shared handles for other code; renderPlayer is assigned in Awake, and devGUI and
    /// downloadManager are found there by type.
    /// </summary>
    public static RenderPlayer renderPlayer;
    public static RenderPlayerDevGUI devGUI;
    public static RenderPlayerOfflineBundleManager offlineBundleManager;
    public static RenderPlayerLoadingProgress loadingProgress;
    public static RenderPlayerProjectFilter projectFilter;
    public static kDownloadManager downloadManager;
    public static RenderPlayerAssetBundleLoader assetBundleLoader;

    /// <summary>
    /// Selects the platform behaviour; IsInModeGroup, the quit handling and the error display all
    /// branch on this value.
    /// </summary>
    [HideInInspector]
    public RenderPlayerMode playerMode = RenderPlayerMode.Unset;
    [HideInInspector]
    public string versionID = string.Empty;
    public string scriptVersion = string.Empty;
    public string versionNumberPrefix = string.Empty;
    public string versionNumber = string.Empty;
    public string buildNumber = string.Empty;
    public bool useGUIServerLoader = false;
    public bool ignoreStartupHelp = false;

    /// <summary>
    /// When set, Awake disables external communication and the GUI server loader and shows the
    /// failure display with loadFailedTestErrorId, so the error screen can be checked without a
    /// real failure.
    /// </summary>
    public bool loadFailedTestOn = false;
    public string loadFailedTestErrorId = "errorUnknown";

    public bool debugMessages = false;
    public bool debugJsonConversion = false;

    [Space(10)]
    public bool returnToMenu3D = false;
    /// <summary>
    /// DoExternalExecuteMenu3D joins these two into the category "MOZ/tool" and opens
    /// menu3DProjectID under it.
    /// </summary>
    public string menu3DMainCategory = "MOZ";
    public string menu3DSubCategory = "tool";
    public string menu3DProjectID = "3dmenu";
    public string foldgombProjectID = "foldgomb";
    /// <summary>
    /// IsBundleTool checks the current subcategory against these values: an exact entry in
    /// toolCategoryIDs, or any subcategory whose lowercase form contains toolCategoryIDPart.
    /// </summary>
    public string toolCategoryIDPart = "tool";
    public string[] toolCategoryIDs = new string[] { "tool", "msTools" };
    /// <summary>
    /// Receives mainBundleName just before a new load replaces it, so it names the project that was
    /// open before the current one; the quit logic and the starterId override compare it with
    /// menu3DProjectID.
    /// </summary>
    private string previousProjectID = string.Empty;

    private string currentMainCategory = string.Empty;
    private string currentSubCategory = string.Empty;
    /// <summary>
    /// Set after each successful load when the bundle is a tool; Update keeps calling
    /// TurnOffIconsInMenu3D until that method succeeds and clears the flag.
    /// </summary>
    private bool needMenu3DIconHack = false;

    [Space(10)]
    public ServiceStartAction startAction = ServiceStartAction.Wait;
    public ServiceQuitAction quitAction = ServiceQuitAction.ExternalApplicationQuitEvent;
    public ValdatroBookCommunicationMode valdatroBookCommunicationMode = ValdatroBookCommunicationMode.InternalService;
    public RuntimePlatform[] externalDataAccessModes = new RuntimePlatform[] {  };

    [Space(10)]
    public bool useBundleCaching = true;
    /// <summary>
    /// Awake converts this to bytes for the Unity cache limit; the default 150 gives 157,286,400
    /// bytes.
    /// </summary>
    public int bundleCacheSizeInMB = 150;

    [Space(10)]
    public bool forceGalvoDexStandAloneOpenResolution = false;
    public int galvoDexStandAloneResWidth = 980;
    public int galvoDexStandAloneResHeight = 610;

    private bool guiServerLoaderEnabled = false;
    private string bundleLoadFailedErrorId = string.Empty;

    [Space(10)]
    public TextAsset[] dbInitOverrides = new TextAsset[0];
    public TextAsset serviceJson = null;

    [Space(10)]
    public GameObject startupHelpPrefab = null;
    private string[] startupHelpExclusions = new string[] { "christmas_2017" };

    public string galvoDexFreeViewCanvasResourcePath = "RenderPlayer/Prefabs/galvoDexFreeViewCanvas";
    public GalvoDexFreeViewManager galvoDexFreeViewCanvas = null;
    private GameObject virtualCameraMenu = null;
    public RenderPlayerBundleLoadFailed bundleLoadFailedDisplay = null;
    public RenderPlayerExternalCommunication externalCommunication = null;
    public InternalData internalDataService = null;
    public GameObject[] keepTheseObjects = new GameObject[] { };
    public AssetBundleContainer[] customBundleLoading = new AssetBundleContainer[] { };
    /// <summary>
    /// Grows through AddBundleWWW and is reset to empty by ClearRunningScene; the narration,
    /// version and timestamp lookups search it.
    /// </summary>
    private RenderPlayerBundleWWW[] bundles = new RenderPlayerBundleWWW[0];
    private GameObject bundleGameObject = null;

    [HideInInspector]
    public bool loadingInProgress = false;
    private string platformSpecificBundleExtension = string.Empty;
    [HideInInspector]
    public string platformDir = string.Empty;
    private string mainBundleName = string.Empty;
    private string currentLang = string.Empty;
    [HideInInspector]
    public bool bundleRun = false;
    [HideInInspector]
    public string directory = string.Empty;

    [Space(10)]
    public string galvoDexOpenUrl = string.Empty;
    public string galvoDexOpenUrlLangTemplate = string.Empty;
    public bool useLanguageTemplate = true;
    public float galvoDexMultiAppTestInSeconds = 1f;
    /// <summary>
    /// Time.realtimeSinceStartup of the last multi-instance check, used by
    /// OpenTimeStampChangedHandle.
    /// </summary>
    private float galvoDexMultiAppTestDelta = 0f;

    private string openTimeStamp = string.Empty;
    private string bundleUrl = string.Empty;
    /// <summary>
    /// Query suffix passed on to the data source and to each asset bundle container URL;
    /// HasUrlSessionIdInPostFix looks for a PHPSESSID key in it.
    /// </summary>
    private string urlSessionPostFix = string.Empty;
    private string sessionID;
    private string lastSession = null;
    /// <summary>
    /// PlayerPrefs key for the launch tick count; IsOpenTimeStampChanged reports true once another
    /// launch has overwritten the value this instance wrote.
    /// </summary>
    private string APP_OPEN_TIMESTAMP = "RENDERPLAYER_APPLICATION_OPEN_TIMESTAMP";
    [HideInInspector]
    public string FILE_PREFIX = "file://";

    [HideInInspector]
    public bool ignoreCachedBundleLoading = false;

    private string bundleDir = kConstants.BUNDLE_SUB_DIR;

    [HideInInspector]
    public bool localDriveModeOn = false;
    [HideInInspector]
    public string localDriveModePath = string.Empty;

    [HideInInspector]
    public bool offlineModeOn = false;

    private RenderPlayerServiceInitializationDelay serviceDelay = null;

    /// <summary>
    /// Method name and arguments to replay on this object once the loader camera is active; a
    /// request sets it when a fade-out is started, and OnCameraChanged sends it and clears it.
    /// </summary>
    private GameObjectReSendMessageStruct pendingMessage;

    private bool hasErrorId = false;
    /// <summary>
    /// Payload that ReloadScene feeds back into LoadBundleFromValdatroBook.
    /// </summary>
    private string lastValdatroBookJson = string.Empty;
    private string lastBundleUrl = string.Empty;
    /// <summary>
    /// Visited bundle URLs, each optionally followed by "#" and a Base64 init-button payload;
    /// bundleUrlHistoryId indexes the current entry, and goingBackInHistory tells the next
    /// UpdateBundleUrlHistory to step back instead of appending.
    /// </summary>
    public string[] bundleUrlHistory = new string[0];
    private int bundleUrlHistoryId = 0;
    private bool goingBackInHistory = false;

    private string langId = String.Empty;
    private string fallbackLangId = String.Empty;

    /// <summary>
    /// IsExternalDataMode returns the negation of this flag, so external data access is the
    /// default; ClearRunningScene resets it to false.
    /// </summary>
    private bool forceInternalDataMode = false;

    private kDrawTool drawToolLoader;

    /// <summary>
    /// True only when the API flag is set, the player is outside the Development mode group, and
    /// mozabook mode is off.
    /// </summary>
    public virtual bool GetUsingGalvodexApi()
    { return useGalvodexApi && !IsInModeGroup(RenderPlayerModeGroups.Development) && !GetMozabookMode(); }

    private bool useGalvodexApi = true;

    private bool kioskMode = false;

    private string baseUrlFromParams = string.Empty;
    private string sceneId = string.Empty;

    public virtual bool GetKioskMode()
    { return kioskMode; }

    public virtual void SetKioskMode(bool _kioskMode)
    { kioskMode = _kioskMode; }

    /// <summary>
    /// Downloads a fixed public page to probe connectivity; any download error switches the player
    /// to offline mode. Because IsExternalDataMode is the negation of forceInternalDataMode, the
    /// probe runs only while internal data mode is forced.
    /// </summary>
    public virtual IEnumerator TestInternet()
    {
        if (!IsExternalDataMode())
        {
            DownloadStruct test;
            test = downloadManager.CreateDownload("http://www.google.com");
            yield return StartCoroutine(test.WaitForDownload());

            if (!String.IsNullOrEmpty(test.error))
            {
                // Printed only when debugMessages is on, through WriteLog.
                WriteLog("Nincs internet elérés offline mód, online módhoz újra kell indítani a programot!");
                offlineModeOn = true;
                // Clearing levelUpdated lets the dev GUI rebuild its level list for the offline
                // state.
                devGUI.levelUpdated = false;
            }
        }
    }

    public GoogleAnalyticsV3 googleAnalytics = null;
    private bool hijacked = false;

    [HideInInspector]
    public SceneStateManager sceneStateManager;

    private string specialAccountUsername = string.Empty;
    private string specialAccountPassword = string.Empty;
    private bool hasSceneState = false;
    private RenderPlayerBundleWWW mainBundle;

    /// <summary>
    /// Runs only in play mode; registers the singleton, finds the helper managers, and applies the
    /// global cache, sleep and path settings before Start reads them.
    /// </summary>
    public virtual void Awake()
    {
        if (Application.isPlaying)
        {
            renderPlayer = this;

            if (googleAnalytics == null)
            {
                googleAnalytics = GameObject.FindObjectOfType<GoogleAnalyticsV3>();
            }

            // After one second, if an Android GalvoDex mode still has no bundle running or
            // loading, the coroutine falls back to ThereWasNoExternalOpen.
            StartCoroutine(GalvodexAndroidNoRunningReturnToWebsite(true));

            if (sceneStateManager == null)
            {
                // A child of this object, so the root-object sweep in ClearRunningScene does not
                // remove it on its own.
                GameObject _tgo = new GameObject("sceneStateManager");
                _tgo.transform.parent = transform;
                sceneStateManager = (SceneStateManager)_tgo.AddComponent(typeof(SceneStateManager));
            }

            UpdateOpenTimeStamp();

            devGUI = (RenderPlayerDevGUI)GameObject.FindObjectOfType(typeof(RenderPlayerDevGUI));
            downloadManager = (kDownloadManager)GameObject.FindObjectOfType(typeof(kDownloadManager));

            try
            {
                // If the prefab is missing or has no kDrawTool, the exception is caught and
                // drawToolLoader stays null; every later use checks it first.
                drawToolLoader = (kDrawTool)((GameObject)((UnityEngine.Object)Instantiate((GameObject)Resources.Load("Prefabs/Draw Tool/DrawToolLoader", typeof(GameObject))))).GetComponent(typeof(kDrawTool));
                drawToolLoader.transform.parent = this.transform;
            }
            catch (Exception e)
            {
            }

            // Keeps the device screen on for as long as the player runs.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            ignoreCachedBundleLoading = !useBundleCaching;

            // The product is computed in int before the cast, so the setting has to stay at or
            // below 2047 MB to give a positive size.
            Caching.maximumAvailableDiskSpace = (long)(bundleCacheSizeInMB * 1024 * 1024);

            localDriveModePath = Application.persistentDataPath;
            // Trailing slashes are trimmed so later code can join the path with "/" without
            // doubling it.
            localDriveModePath = localDriveModePath.TrimEnd(new char[] { "/"[0] });

            WriteLog("VERSION: " + versionID);
            WriteLog("localDriveModePath: " + localDriveModePath);

            // The Android extension and directory are used for every player mode, and every bundle
            // and narration URL built here uses them.
            platformSpecificBundleExtension = kConstants.BUNDLE_EXT_ANDROID;
            platformDir = kConstants.BUNDLE_DIRECTORY_ANDROID;

            // Copies the release-mode base URL into the active development URL and shares it with
            // external communication; DoExecuteRelated later compares bundleUrl with it.
            devGUI.developmentBundleBaseUrl = devGUI.developmentBundleBaseUrlReleaseMode;
            externalCommunication.SetDevelopmentBundleBaseUrl(devGUI.developmentBundleBaseUrl);

            if (loadFailedTestOn)
            {
                externalCommunication.enabled = false;
                useGUIServerLoader = false;
                BundleLoadFailedDisplay(true, loadFailedTestErrorId);
            }
        }
    }

    /// <summary>
    /// Copies the inspector loader choice, loads the offline bundle list, and turns on this
    /// object's camera when the GUI server loader is in use.
    /// </summary>
    public virtual void Start()
    {
        if (Application.isPlaying)
        {
            guiServerLoaderEnabled = useGUIServerLoader;

            offlineBundleManager.LoadOfflineBundleList();

            if (useGUIServerLoader)
            {
                this.GetComponent<Camera>().enabled = true;
            }

            // Development modes turn off the download manager's secure protocol forcing.
            if (IsInModeGroup(RenderPlayerModeGroups.Development) && downloadManager != null)
            {
                downloadManager.SetSecureProtocolForcing(false);
            }
        }
    }

    /// <summary>
    /// Tells the host through OnUnityExit, writes the resolution prefs, and tears down the scene.
    /// ClearRunningScene yields only at its end, so all of its teardown runs at once here and only
    /// the unused-asset unload is deferred.
    /// </summary>
    public virtual void OnApplicationQuit()
    {
        if (externalCommunication)
            externalCommunication.OnSendJsonMsgToValdatroBook(new string[] { "{\"OnUnityExit\":{}}" });

        SetResolutionSettingsBeforeClose();
        StartCoroutine(ClearRunningScene());

        if (downloadManager)
            downloadManager.DeleteDownloadedFiles();
    }

    /// <summary>
    /// params[0] must be an ApplicationQuitEvent; how each event is handled depends on playerMode.
    /// An empty or null array is only logged.
    /// </summary>
    public virtual void OnExternalApplicationQuit(object[] @params)
    {
        if (@params != null && @params.Length > 0)
        {
            ApplicationQuitEvent @event = (ApplicationQuitEvent)@params[0];

            if (playerMode == RenderPlayerMode.GalvoDex_Android_Chinese)
            {
                // In the Chinese Android mode, Escape sends the app to the background, the toolbar
                // exit asks for confirmation, and only a Yes in the dialog quits.
                if (@event == ApplicationQuitEvent.EscapeKeyCode)
                    SentAppToBackGround();
                else if (@event == ApplicationQuitEvent.ToolBarExitButton)
                {
                    if(k.windowDialogManager)
                        k.windowDialogManager.ShowQuitWindowDialog();
                }
                else if (@event == ApplicationQuitEvent.QuitDialogWindowYes)
                    Application.Quit();
            }
            else if (playerMode == RenderPlayerMode.GalvoDex_Ios || playerMode == RenderPlayerMode.GalvoDex_Android)
            {
                // A mobile GalvoDex session started by an outside link quits like an app; a
                // session started from the free-view canvas returns to that canvas in portrait
                // instead of quitting.
                if (externalCommunication.WasExternalOpening())
                {
                    if (@event == ApplicationQuitEvent.ToolBarExitButton && k.windowDialogManager)
                        k.windowDialogManager.ShowQuitWindowDialog();

                    else if (@event == ApplicationQuitEvent.EscapeKeyCode || @event == ApplicationQuitEvent.QuitDialogWindowYes)
                        Application.Quit();

                }
                else
                {
                    if (@event == ApplicationQuitEvent.ToolBarExitButton || @event == ApplicationQuitEvent.EscapeKeyCode)
                    {
                        Screen.orientation = ScreenOrientation.Portrait;
                        StartCoroutine(ClearRunningScene());
                        galvoDexFreeViewCanvas.gameObject.SetActive(true);
                        galvoDexFreeViewCanvas.GetComponent<GalvoDexFreeViewManager>().OnExit3D();

                        if (virtualCameraMenu)
                            virtualCameraMenu.SetActive(false);
                    }
                }
            }
            else
            {
                // Desktop and development modes other than ValdatroBook_Windows never quit here;
                // they clear the scene or return to the 3D menu.
                if (playerMode != RenderPlayerMode.ValdatroBook_Windows)
                {
                    if (returnToMenu3D)
                    {
                        // Example: mainBundleName "chem" and previousProjectID "3dmenu" mean the
                        // project was opened from the menu, so the menu is reopened. Leaving the
                        // menu itself resets the dev menu, and both names are cleared so the next
                        // load does not count as coming from the menu.
                        if (mainBundleName != menu3DProjectID && previousProjectID == menu3DProjectID)
                            OnExternalExecuteMenu3D(new object[] { });
                        else
                        {
                            if (mainBundleName == menu3DProjectID)
                            {
                                devGUI.SetDevelopmentMenuToMain();
                                kService.fromMenu3D = false;
                            }

                            previousProjectID = string.Empty;
                            mainBundleName = string.Empty;
                            StartCoroutine(ClearRunningScene());
                        }
                    }
                    else
                    {
                        StartCoroutine(ClearRunningScene());
                    }
                }
            }
        }
        else
            Debug.Log("FIGYELEM: OnExternalApplicationQuit(event : ApplicationQuitEvent) helytelen paraméterezés");
    }

    /// <summary>
    /// params[0] is a RelatedStruct whose category must have two "/"-separated parts, for example
    /// "MOZ/tool" gives DoFadeOut("MOZ", "tool", id). With a loader present, DoExecuteRelated is
    /// parked for replay after the fade-out; without one it runs at once.
    /// </summary>
    public virtual void OnExecuteRelated(object[] @params)
    {
        RelatedStruct rs = (RelatedStruct)@params[0];
        LoaderObjectManager loaderObjectManager;

        loaderObjectManager = (LoaderObjectManager)GameObject.FindObjectOfType(typeof(LoaderObjectManager));
        if (loaderObjectManager)
        {
            string[] splitCategory = rs.category.Split(new char[] { "/"[0] });
            loaderObjectManager.DoFadeOut(splitCategory[0], splitCategory[1], rs.id);
            pendingMessage = new GameObjectReSendMessageStruct("DoExecuteRelated", @params);
        }
        else
        {
            StartCoroutine(DoExecuteRelated(@params));
        }
    }

    /// <summary>
    /// params[0] is the related scene and the optional params[1] an init button id. In development
    /// modes the scene is loaded from the test server; otherwise a payload is built and loaded.
    /// </summary>
    public virtual IEnumerator DoExecuteRelated(object[] @params)
    {
        RelatedStruct rs = (RelatedStruct)@params[0];
        string ssi = string.Empty;

        if (@params.Length > 1)
            ssi = (string)@params[1];

        // Waiting for the end of the frame lets the current frame's rendering and events finish
        // before the scene is replaced.
        yield return new WaitForEndOfFrame();

        if (IsInModeGroup(RenderPlayerModeGroups.Development))
        {
            directory = rs.category + "/";
            StartCoroutine(LoadFromTestServer(rs.id));
        }
        else
        {
            string newBundleUrl = string.Empty;

            // The dbinit setting takes precedence over the service setting; a relative value gets
            // the data source base URL in front of it.
            if (kJson.JsonContainsKey(kData.dbinit, "settings/relatedImgAddress"))
                newBundleUrl = kJson.JsonToString(kData.dbinit["settings"]["relatedImgAddress"]);
            else if (kJson.JsonContainsKey(kData.service, "settings/relatedImgAddress"))
                newBundleUrl = kJson.JsonToString(kData.service["settings"]["relatedImgAddress"]);

            string dataSourceBaseUrl = k.dataSource.GetBaseUrl();

            if (!kUtils.HasProtocol(newBundleUrl))
                newBundleUrl = dataSourceBaseUrl + newBundleUrl;

            // A bundle already served from the development base URL keeps related scenes on that
            // server and ignores the configured address.
            if (bundleUrl.StartsWith(devGUI.developmentBundleBaseUrl))
                newBundleUrl = devGUI.developmentBundleBaseUrl.TrimEnd(new char[] { "/"[0] });

            JsonData jsonValdatroBook = k.jsonDataConverter.ParseServiceStateIntoValdatroBookJson(kData.service, kData.dbinit, false);

            // Without an init id the init button is removed from the payload, so the related scene
            // opens at its default start.
            if (kUtils.StringEmpty(ssi))
                k.jsonDataConverter.RemoveInitButtonFromValdatroJson(jsonValdatroBook);
            else
                k.jsonDataConverter.SetInitButton(jsonValdatroBook, ssi);

            string valdatroJson = JsonMapper.ToJson(jsonValdatroBook);
            // Drops the opening brace of the serialized object and prepends a bundleUrl key,
            // giving for example {"bundleUrl":"base/MOZ/tool/x", followed by the original keys.
            valdatroJson = "{\"bundleUrl\":\"" + newBundleUrl + "/" + rs.category + "/" + rs.id + "\"," + valdatroJson.Substring(1, valdatroJson.Length - 1);

            Debug.Log(valdatroJson);

            StartCoroutine(LoadBundleFromValdatroBook(valdatroJson));
        }

        devGUI.levelUpdated = false;
    }

    /// <summary>
    /// params are bundle URL, bundle id and an optional Base64 init payload. Outside mozabook, when
    /// the access manager uses the API, it decides whether the load goes ahead; otherwise
    /// LoadBundle runs directly.
    /// </summary>
    public virtual void CheckAccessAndLoadBundle(object[] @params)
    {
        if (!kGlobals.mozabook && k.galvoDexSceneAccessManager.GetUsingGalvodexApi())
        {
            StartCoroutine(k.galvoDexSceneAccessManager.RequestOpenBundle(@params));
        }
        else
        {
            LoadBundle(@params);
        }
    }

    /// <summary>
    /// Finds the path segment equal to bundleId and uses the two segments before it as the
    /// categories for the fade-out, for example ".../MOZ/tool/x" with id "x" gives ("MOZ", "tool").
    /// If the id is missing or sits in the first two segments, both stay empty.
    /// </summary>
    public virtual void LoadBundle(object[] @params)
    {
        string bundleUrl = (string)@params[0];
        string bundleId = (string)@params[1];

        LoaderObjectManager loaderObjectManager;

        loaderObjectManager = (LoaderObjectManager)GameObject.FindObjectOfType(typeof(LoaderObjectManager));

        if (loaderObjectManager)
        {
            string splitCategory_1 = string.Empty;
            string splitCategory_2 = string.Empty;
            string[] splitCategory = bundleUrl.Split(new char[] { "/"[0] });

            for (int sc = 0; sc < splitCategory.get_length(); sc++)
                if (kUtils.StringsEqual(splitCategory[sc], bundleId))
                    if (sc >= 2)
                    {
                        splitCategory_1 = splitCategory[sc - 2];
                        splitCategory_2 = splitCategory[sc - 1];
                    }


            loaderObjectManager.DoFadeOut(splitCategory_1, splitCategory_2, bundleId);
            // DoLoadBundle is parked until the loader camera is active; OnCameraChanged then sends
            // it with these same params.
            pendingMessage = new GameObjectReSendMessageStruct("DoLoadBundle", @params);
        }
        else
        {
            StartCoroutine(DoLoadBundle(@params));
        }
    }

    public virtual void SetSessionID(string _sessionID)
    {
        sessionID = _sessionID;
    }

    public virtual string GetSessionID()
    {
        return sessionID;
    }

    public virtual void SetSpecialAccount(object[] @params)
    {
        specialAccountUsername = (string)@params[0];
        specialAccountPassword = (string)@params[1];
    }

    public virtual string[] GetSpecialAccount()
    {
        return new string[] { specialAccountUsername, specialAccountPassword };
    }

    /// <summary>
    /// True when either the username or the password is non-empty.
    /// </summary>
    public virtual bool HasSpecialAccount()
    {
        return !(kUtils.StringEmpty(specialAccountUsername) && kUtils.StringEmpty(specialAccountPassword));
    }

    /// <summary>
    /// params[2] is a Base64 JSON payload of the form {"locals":{"initButton":"b3"}}, the format
    /// AddCurrentButtonToHistory writes, and decodes here to "b3". If the payload is not valid
    /// JSON, the exception is caught and no init button is set.
    /// </summary>
    public virtual IEnumerator DoLoadBundle(object[] @params)
    {
        string _bundleUrl = (string)@params[0];
        string _bundleId = (string)@params[1];
        string _initButtonEncoded = (string)@params[2];
        string _initButtonDecoded = string.Empty;

        if (!string.IsNullOrEmpty(_initButtonEncoded))
        {
            _initButtonEncoded = kConverter.DecodeBase64(_initButtonEncoded);
            JsonData _localsData = null;

            try
            {
                _localsData = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(_initButtonEncoded));
            }
            catch (Exception e)
            {
            }

            if (_localsData != null && kJson.JsonContainsKey(_localsData, "locals/initButton"))
                _initButtonDecoded = kJson.JsonToString(_localsData["locals"]["initButton"]);
        }

        yield return new WaitForEndOfFrame();

        // Development mode rebuilds the "main/sub/" directory from the two segments before the
        // bundle id and loads from the test server.
        if (IsInModeGroup(RenderPlayerModeGroups.Development))
        {
            string[] _splitCategory = _bundleUrl.Split(new char[] { "/"[0] });

            for (int _sc = 0; _sc < _splitCategory.get_length(); _sc++)
                if (kUtils.StringsEqual(_splitCategory[_sc], _bundleId))
                    if (_sc >= 2)
                        directory = _splitCategory[_sc - 2] + "/" + _splitCategory[_sc - 1] + "/";

            StartCoroutine(LoadFromTestServer(_bundleId));
        }
        else
        {
            JsonData jsonValdatroBook = k.jsonDataConverter.ParseServiceStateIntoValdatroBookJson(kData.service, kData.dbinit, false);

            if (string.IsNullOrEmpty(_initButtonDecoded))
                k.jsonDataConverter.RemoveInitButtonFromValdatroJson(jsonValdatroBook);
            else
                k.jsonDataConverter.SetInitButton(jsonValdatroBook, _initButtonDecoded);

            string _valdatroJson = JsonMapper.ToJson(jsonValdatroBook);
            // Same splice as in DoExecuteRelated, but the bundleUrl value is the caller's URL
            // exactly as given.
            _valdatroJson = "{\"bundleUrl\":\"" + _bundleUrl + "\"," + _valdatroJson.Substring(1, _valdatroJson.Length - 1);

            Debug.Log(_valdatroJson);

            StartCoroutine(LoadBundleFromValdatroBook(_valdatroJson));
        }

        devGUI.levelUpdated = false;
    }

    /// <summary>
    /// Reads the entry before the current one; the text before the first "#" is the URL, its last
    /// path segment is the bundle id, and the last "#" part, if any, is the init payload.
    /// goingBackInHistory makes the next history update decrement the index instead of appending.
    /// </summary>
    public virtual void LoadPreviousBundle()
    {
        if (bundleUrlHistoryId > 0)
        {
            string[] bundleUrlHistoryData = bundleUrlHistory[bundleUrlHistoryId - 1].Split(new char[] { "#"[0] });
            string _bundleUrl = bundleUrlHistoryData[0];
            string[] splitCategory = _bundleUrl.Split(new char[] { "/"[0] });
            string _bundleId = splitCategory[splitCategory.get_length() - 1];
            string _initSceneId = string.Empty;

            if (bundleUrlHistoryData.get_length() > 1)
                _initSceneId = bundleUrlHistoryData[bundleUrlHistoryData.get_length() - 1];

            object[] @params = new string[] { _bundleUrl, _bundleId, _initSceneId };

            goingBackInHistory = true;
            CheckAccessAndLoadBundle(@params);
        }
    }

    /// <summary>
    /// Reads the entry after the current one. No flag is set; UpdateBundleUrlHistory advances the
    /// index because the loaded URL matches that next entry.
    /// </summary>
    public virtual void LoadNextBundle()
    {
        if (bundleUrlHistoryId < bundleUrlHistory.get_length() - 1)
        {
            string[] bundleUrlHistoryData = bundleUrlHistory[bundleUrlHistoryId + 1].Split(new char[] { "#"[0] });
            string _bundleUrl = bundleUrlHistoryData[0];
            string[] splitCategory = _bundleUrl.Split(new char[] { "/"[0] });
            string _bundleId = splitCategory[splitCategory.get_length() - 1];
            string _initSceneId = string.Empty;

            if (bundleUrlHistoryData.get_length() > 1)
                _initSceneId = bundleUrlHistoryData[bundleUrlHistoryData.get_length() - 1];

            object[] @params = new string[] { _bundleUrl, _bundleId, _initSceneId };

            CheckAccessAndLoadBundle(@params);
        }
    }

    /// <summary>
    /// Waits five frames so the toolbar exists, then reports the history length and the current
    /// index.
    /// </summary>
    public virtual IEnumerator RequestForBundleHistory()
    {
        yield return StartCoroutine(kUtils.WaitFrames(5));

        k.toolBar.SetBundleHistory(bundleUrlHistory.get_length(), bundleUrlHistoryId);
    }

    /// <summary>
    /// On the ready event, logs a load event for the current scene id with the analytics component;
    /// a hijack flag adds a second event and is then reset.
    /// </summary>
    public virtual void OnReady(object[] @params)
    {
        if (googleAnalytics)
        {
            googleAnalytics.LogEvent("Test", "BundleLoaded", sceneId, 1);

            if (hijacked)
                googleAnalytics.LogEvent("Test", "UnallowedBundleUrl", bundleUrl, 1);

            hijacked = false;
        }
    }

    /// <summary>
    /// params[1] is the camera being switched to; only a switch to the loader camera releases the
    /// parked message.
    /// </summary>
    public virtual void OnCameraChanged(object[] @params)
    {
        kCameraControl currentSceneCam = (kCameraControl)@params[0];
        kCameraControl newSceneCam = (kCameraControl)@params[1];
        CameraChangeMethod method = (CameraChangeMethod)@params[2];
        FlyingStruct flyingStruct = (FlyingStruct)@params[3];
        FadingStruct fadingStruct = (FadingStruct)@params[4];

        if (newSceneCam.name == kConstants.LOADER_CAMERA_OBJECT && pendingMessage != null)
        {
            gameObject.SendMessage(pendingMessage.functionName, pendingMessage.@params, SendMessageOptions.DontRequireReceiver);
            pendingMessage = null;
        }
    }

    /// <summary>
    /// params[1] is the error text. The failure display appears only before the scene has started:
    /// mapped from the text when there is one, otherwise errorUnknown. The draw tool is closed in
    /// either case.
    /// </summary>
    public virtual void OnDataLoadError(object[] @params)
    {
        string _message = (string)@params[1];

        if (!kGlobals.sceneStarted)
            if (!kUtils.StringEmpty(_message))
            {
                SetBundleLoadFailedErrorIdFromWWWError(_message);
                BundleLoadFailedDisplay(false, bundleLoadFailedErrorId);
            }
            else
                BundleLoadFailedDisplay(false, "errorUnknown");

        if (drawToolLoader)
            drawToolLoader.Close();
    }

    /// <summary>
    /// Fades out toward the 3D menu when a loader exists and parks DoExternalExecuteMenu3D;
    /// otherwise opens the menu at once.
    /// </summary>
    public virtual void OnExternalExecuteMenu3D(object[] @params)
    {
        LoaderObjectManager loaderObjectManager;

        loaderObjectManager = (LoaderObjectManager)GameObject.FindObjectOfType(typeof(LoaderObjectManager));
        if (loaderObjectManager)
        {
            StartCoroutine(loaderObjectManager.DoFadeOut("3dmenu"));
            pendingMessage = new GameObjectReSendMessageStruct("DoExternalExecuteMenu3D", @params);
        }
        else
        {
            DoExternalExecuteMenu3D(@params);
        }
    }

    /// <summary>
    /// Wraps the menu project in a one-element array that DoExecuteRelated reads as params[0]; with
    /// no second element the init button is removed.
    /// </summary>
    public virtual void DoExternalExecuteMenu3D(object[] @params)
    {
        RelatedStruct rs = new RelatedStruct();
        rs.id = menu3DProjectID;
        rs.category = menu3DMainCategory + "/" + menu3DSubCategory;
        StartCoroutine(DoExecuteRelated(new RelatedStruct[] { rs }));
    }

    /// <summary>
    /// Resets the scene state and session fields, unloads every bundle, destroys all root objects
    /// not listed in keepTheseObjects, and resets the loaders. The only yield is at the end, so
    /// callers that start it without waiting still get the teardown at once.
    /// </summary>
    public virtual IEnumerator ClearRunningScene()
    {
        if (sceneStateManager)
            sceneStateManager.SetJson("{}");

        sceneId = string.Empty;

        // Keeps the URL of the scene being cleared before later loads change bundleUrl.
        lastBundleUrl = bundleUrl;
        forceInternalDataMode = false;

        WriteLog("ClearRunningScene");

        devGUI.GiveConsoleLogHandlingToPlayer();

        if (bundleGameObject)
        {
            bundleGameObject.SetActive(false);
            DestroyImmediate(bundleGameObject);
        }

        RenderPlayerBundleWWW[] _bundleWWWs = FindObjectsOfType(typeof(RenderPlayerBundleWWW)) as RenderPlayerBundleWWW[];

        foreach (RenderPlayerBundleWWW _bundleWWW in _bundleWWWs)
        {
            // Unload(true) also destroys objects already instantiated from each bundle; the
            // download is then disposed and the component removed.
            if (_bundleWWW.assetBundle)
                _bundleWWW.assetBundle.Unload(true);

            _bundleWWW.GetDownload().Dispose();
            Destroy(_bundleWWW);
        }

        System.GC.Collect();

        // The cached list is emptied to match the destroyed components, so narration and version
        // lookups start from nothing.
        bundles = new RenderPlayerBundleWWW[0];

        GameObject[] _objects = FindObjectsOfType<GameObject>();
        bool _keep = false;

        // Only parentless objects are checked; children go with their root. A root that should
        // survive, including the one holding this component, has to be in keepTheseObjects.
        foreach (GameObject _object in _objects)
            if (_object && !_object.transform.parent)
            {
                _keep = false;

                foreach (GameObject _keepObject in keepTheseObjects)
                    if (_object == _keepObject)
                    {
                        _keep = true;
                        break;
                    }

                if (!_keep)
                    DestroyImmediate(_object);
            }

        SetBundleRun(false);
        // An empty language makes NarrationLoadHandler load narration again once the next scene
        // has started.
        currentLang = string.Empty;

        if (useGUIServerLoader)
        {
            this.GetComponent<Camera>().enabled = true;
            projectFilter.SetProjectFilter(string.Empty);
        }

        if (offlineBundleManager)
            offlineBundleManager.DoClearOfflineBundlesOnNextAction();

        if (downloadManager != null)
            downloadManager.ClearDownloads();

        if (drawToolLoader)
            drawToolLoader.Close();

        // Callers that yield on this coroutine continue only after unused assets have been
        // unloaded.
        yield return Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Resets the loading flags and the failure display, then replays the last payload; the proxy
    /// retry in BundleLoadFailedDisplay uses it.
    /// </summary>
    public virtual void ReloadScene()
    {
        loadingInProgress = false;
        SetBundleIsLoading(false);
        BundleLoadFailedHide();
        StartCoroutine(LoadBundleFromValdatroBook(lastValdatroBookJson));
    }

    /// <summary>
    /// When the current history entry's last path segment, with any "#" part cut off, equals the
    /// running scene id and a button is active, appends "#" plus the Base64 of
    /// {"locals":{"initButton":"&lt;id&gt;"}}. Calling it more than once adds more suffixes, and
    /// the history loaders use the last one.
    /// </summary>
    public virtual void AddCurrentButtonToHistory()
    {
        if (bundleUrlHistory.get_length() > bundleUrlHistoryId)
        {
            string[] _history = bundleUrlHistory[bundleUrlHistoryId].Split(new char[] { "/"[0] });
            string _url = _history[_history.get_length() - 1].Split(new char[] { "#"[0] })[0];

            if (kUtils.StringsEqual(_url, k.data.GetSceneId()) && k.controlButtons.GetCurrentButton() != null)
                bundleUrlHistory[bundleUrlHistoryId] += "#" + kConverter.EncodeBase64("{\"locals\":{\"initButton\":\"" + k.controlButtons.GetCurrentButton().id + "\"}}");
        }
    }

    /// <summary>
    /// Passes the session id to the access manager and the bundle path, session suffix and data
    /// access mode to the data source.
    /// </summary>
    public virtual void SetupDataSourceBundleUrl(string bundleUrl)
    {
        if (k.galvoDexSceneAccessManager)
        {
            if (sessionID != null)
                k.galvoDexSceneAccessManager.SetSessionId(sessionID);
        }

        if (k.dataSource)
        {
            k.dataSource.SetBundlePath(bundleUrl);
            k.dataSource.SetBundleUrlPostFix(urlSessionPostFix);
            k.dataSource.accessMode = IsExternalDataMode() ? DataAccessMode.External : DataAccessMode.Internal;
        }
    }

    public virtual void ClearBundleUrlHistory()
    {
        bundleUrlHistory = new string[0];
    }

    /// <summary>
    /// Example with [A,B,C] at index 2: loading D gives [A,B,C,D] at 3; a back step gives index 2;
    /// from index 1, loading E gives [A,B,E] at 2 because the forward part is cut; loading the next
    /// entry's URL only advances the index. URLs are compared without their "#" part, so reloading
    /// the last entry leaves the history unchanged.
    /// </summary>
    public virtual void UpdateBundleUrlHistory()
    {
        if (!kUtils.StringEmpty(bundleUrl))
        {
            if (bundleUrlHistory.get_length() == 0)
            {
                bundleUrlHistoryId = 0;
                bundleUrlHistory = AppendArray(bundleUrlHistory, new string[] { bundleUrl });
            }
            else
                if (goingBackInHistory && bundleUrlHistoryId > 0)
            {
                bundleUrlHistoryId--;
            }
            else
                    if (bundleUrlHistoryId == bundleUrlHistory.get_length() - 1 && !kUtils.StringsEqual(bundleUrl.Split(new char[] { "#"[0] })[0], bundleUrlHistory[bundleUrlHistoryId].Split(new char[] { "#"[0] })[0]))
            {
                bundleUrlHistoryId++;
                bundleUrlHistory = AppendArray(bundleUrlHistory, new string[] { bundleUrl });
            }
            else
                        if (bundleUrlHistory.get_length() > bundleUrlHistoryId + 1 && !kUtils.StringsEqual(bundleUrl.Split(new char[] { "#"[0] })[0], bundleUrlHistory[bundleUrlHistoryId + 1].Split(new char[] { "#"[0] })[0]))
            {
                bundleUrlHistory = kUtils.SubArray(bundleUrlHistory, 0, bundleUrlHistoryId + 1);
                bundleUrlHistoryId++;
                bundleUrlHistory = AppendArray(bundleUrlHistory, new string[] { bundleUrl });
            }
            else
                            if (bundleUrlHistoryId < bundleUrlHistory.get_length() - 1)
                bundleUrlHistoryId++;

            // Cleared after every update with a non-empty URL, so a back step affects only the
            // load it started.
            goingBackInHistory = false;
        }
    }

    public virtual void EndSuccessfullBundleLoadProcess(GameObject mainBundle, string bundleID)
    {
        EndSuccessfullBundleLoadProcess(mainBundle, bundleID, null);
    }

    /// <summary>
    /// The order matters: history first, then previousProjectID takes the old main name that
    /// AddMenu3DDbinitOverride reads, then the dbinit overrides are appended and the data source
    /// set up before the service is initialized. The delay entry and the loader progress come last.
    /// </summary>
    public virtual void EndSuccessfullBundleLoadProcess(GameObject mainBundle, string bundleID, JsonData additiveDbInitJson)
    {
        UpdateBundleUrlHistory();

        bundleGameObject = mainBundle;

        SetBundleRun(true);

        previousProjectID = mainBundleName;
        mainBundleName = bundleID;

        SetExternalAudioNarrsWaitBundleLoad();

        AddDBInitOverrides();

        if (additiveDbInitJson != null)
            k.dbinitData.additiveDbInitJsons = AppendArray(k.dbinitData.additiveDbInitJsons, new JsonData[] { additiveDbInitJson });

        AddMenu3DDbinitOverride(bundleID, previousProjectID);

        SetupDataSourceBundleUrl(bundleUrl);

        if (k.testMode)
        {
            string tmp = bundleUrl;
            if (tmp.Contains("://"))
            {
                string tmpProtocol = tmp.Substring(tmp.IndexOf("://") + 3);
                tmpProtocol = tmpProtocol.TrimStart(new char[] { "/"[0] });
                tmpProtocol = tmpProtocol.Split(new char[] { "/"[0] })[0];
                tmp = bundleUrl.Substring(0, bundleUrl.IndexOf("://") + 3) + tmpProtocol;
            }

            k.systemInfo.AddSystemInfo("Version", versionNumberPrefix + "." + versionNumber + "." + buildNumber);
            k.systemInfo.AddSystemInfo("Script version", scriptVersion);
            k.systemInfo.AddSystemInfo("LoadBundleFrom", tmp);

            k.testMode.AddVersionNote(
                this,
                "RenderPlayer",
                "Version: " + versionNumberPrefix + "." + versionNumber + " Build: " + buildNumber + " SV: " + scriptVersion + 
                " | ExternalDataMode: " + IsExternalDataMode() + " | LoadBundleFrom: " + tmp);

            k.testMode.AddVersionNote(
                bundleGameObject,
                "BundleMainAssetVersion",
                GetBundleMainAssetVersion(bundleID) + " | TimeStamp: " + GetBundleTimestamp(bundleID));
        }

        // ValdatroBook_Windows hides the toolbar exit icon, since its quit events do not clear the
        // scene.
        if (k.toolBar && playerMode == RenderPlayerMode.ValdatroBook_Windows)
            k.toolBar.SetExitIconVisible(false);

        if (k.testMode && IsInModeGroup(RenderPlayerModeGroups.Development))
            k.testMode.enabled = true;

        if (k.service)
        {
            // The service takes its start, quit and communication modes from this component before
            // it initializes.
            k.service.startAction = startAction;
            k.service.quitAction = quitAction;
            k.service.valdatroBookCommunicationMode = valdatroBookCommunicationMode;

            k.events.AddToReceivers(this.gameObject, MessageSendingMethod.Broadcast, false);

            k.service.Initialize();
        }

        // Without a flagged scene state, the host is asked for a saved state through
        // GetSavedState.
        if (!hasSceneState)
            if (k.events)
                k.events.DoSendJsonMsgToValdatroBook("{\"GetSavedState\":{}}");

        AddServiceInitDelayDummy();

        StartCoroutine(loadingProgress.FinishServiceDelayedCurrentProgress());

        // Tool bundles get their menu icons turned off once the controls are ready; Update drives
        // this.
        needMenu3DIconHack = IsBundleTool();
    }

    /// <summary>
    /// Mobile GalvoDex modes hide the free-view canvas before the passed payload is loaded.
    /// </summary>
    public virtual void RunAsValdatroApp(string passedDbInit)
    {
        if(galvoDexFreeViewCanvas != null)
            if (playerMode == RenderPlayerMode.GalvoDex_Ios || playerMode == RenderPlayerMode.GalvoDex_Android)
                galvoDexFreeViewCanvas.gameObject.SetActive(false);

        StartCoroutine(LoadBundleFromValdatroBook(passedDbInit));
    }

    public virtual void ExecuteValdatroBookRequest(string json)
    {
        if (k.valdatroBookJsonInspector)
            k.valdatroBookJsonInspector.ExecuteRequestFunction(json);
    }

    /// <summary>
    /// Each override TextAsset is parsed and appended to the additive dbinit list in array order,
    /// only when a DbInitData exists in the scene. Invalid JSON throws from the parser and stops
    /// the rest of the load process.
    /// </summary>
    public virtual void AddDBInitOverrides()
    {
        if (dbInitOverrides != null && dbInitOverrides.Length > 0)
        {
            DbInitData dbInitData = (DbInitData)(UnityEngine.Object)FindObjectOfType(typeof(DbInitData));

            if (dbInitData)
            {
                for (int i = 0; i < dbInitOverrides.Length; i++)
                    k.dbinitData.additiveDbInitJsons = AppendArray(k.dbinitData.additiveDbInitJsons, new JsonData[] { JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(dbInitOverrides[i].text)) });
            }
        }
    }

    /// <summary>
    /// Opening the menu from another project injects that project as the starter, for example
    /// previous "chem" gives {"settings":{"starterId":"chem"}}. Nothing is added on a first launch,
    /// where the previous id is empty, or when going from the menu to the menu.
    /// </summary>
    public virtual void AddMenu3DDbinitOverride(string projectID, string previousProjectID)
    {
        if (projectID == menu3DProjectID && previousProjectID != menu3DProjectID && previousProjectID != string.Empty)
            k.dbinitData.additiveDbInitJsons = AppendArray(k.dbinitData.additiveDbInitJsons, new JsonData[] { JsonMapper.ToObject<JsonData>("{\"settings\":{\"starterId\":\"" + previousProjectID + "\"}}") });
    }

    public virtual string GetCurrent3DMainCategory() { return currentMainCategory; }
    public virtual string GetCurrent3DSubCategory() { return currentSubCategory; }

    /// <summary>
    /// Opens the scene straight through DoExecuteRelated without a loader fade-out.
    /// </summary>
    public virtual void OpenSceneFrom3DMenu(string mainCategory, string subCategory, string bundleID)
    {
        RelatedStruct rs = new RelatedStruct();
        LoaderObjectManager loaderObjectManager = (LoaderObjectManager)GameObject.FindObjectOfType(typeof(LoaderObjectManager));

        rs.id = bundleID;
        rs.category = mainCategory + "/" + subCategory;
        StartCoroutine(DoExecuteRelated(new RelatedStruct[] { rs }));
    }

    /// <summary>
    /// Normalizes the skin: any value containing "Flat" becomes "Flat", and everything else, null
    /// included, becomes "Default". Categories come from the current bundleUrl field, and the
    /// loader is told whether the history is empty, meaning this is the first load of the session.
    /// </summary>
    public virtual void Prepare3DLoading(string baseUrl, string skin, string projectId)
    {
        needMenu3DIconHack = false;

        if (String.IsNullOrEmpty(skin))
        {
            skin = GetSkinTypeFromConfigFiles();
        }

        SetCurrentCategories(bundleUrl);

        if (skin != null && skin.Contains("Flat"))
        {
            skin = "Flat";
        }
        else
        {
            skin = "Default";
        }

        string mainCategory = GetCurrent3DMainCategory();
        string subCategory  = GetCurrent3DSubCategory();

        loadingProgress.CreateLoader(skin, mainCategory, subCategory, projectId, bundleUrlHistory.get_length() == 0);
        
        if(drawToolLoader)
        {
            // Brush colour index 0 for the Default skin and 1 for Flat, with line width index 1,
            // then draw mode is switched on.
            if (skin == "Default")
            {
                drawToolLoader.SetBrushColorByColorIndex(0);
            }
            else if (skin == "Flat")
            {
                drawToolLoader.SetBrushColorByColorIndex(1);
            }

            drawToolLoader.SetBrushSizeByLineWidthIndex(1);
            drawToolLoader.DoSettingDrawMode(true, false);
        }
    }

    /// <summary>
    /// The proxy settings are read from PlayerPrefs and Base64-decoded. For a proxy authentication
    /// error with all three values saved, they are applied and the scene is reloaded. Otherwise the
    /// scene is cleared and the error shown in load test mode, or after a failure in the GalvoDex
    /// or ValdatroBook groups without the GUI server loader.
    /// </summary>
    public virtual void BundleLoadFailedDisplay(bool loadSuccess, string errorId)
    {
        string proxyServer = kConverter.DecodeBase64(PlayerPrefs.GetString(kConstants.PLAYERPREFS_PROXY_SERVER));
        string proxyUsername = kConverter.DecodeBase64(PlayerPrefs.GetString(kConstants.PLAYERPREFS_PROXY_USERNAME));
        string proxyPassword = kConverter.DecodeBase64(PlayerPrefs.GetString(kConstants.PLAYERPREFS_PROXY_PASSWORD));

        if
        (
            !string.IsNullOrEmpty(errorId)
            && kUtils.StringsEqual(errorId, "errorProxyAuthenticationRequired")
            && !string.IsNullOrEmpty(proxyServer)
            && !string.IsNullOrEmpty(proxyUsername)
            && !string.IsNullOrEmpty(proxyPassword)
        )
        {
            downloadManager.SetProxySettings(proxyServer, proxyUsername, proxyPassword);
            ReloadScene();
        }
        else if (loadFailedTestOn || (!loadSuccess && !useGUIServerLoader && (IsInModeGroup(RenderPlayerModeGroups.GalvoDex) || IsInModeGroup(RenderPlayerModeGroups.ValdatroBook))))
        {
            StartCoroutine(ClearRunningScene());
            bundleLoadFailedDisplay.ShowError(errorId, langId);
        }
    }

    public virtual void BundleLoadFailedHide()
    {
        bundleLoadFailedDisplay.gameObject.SetActive(false);
    }

    public virtual void LoadNarration(object[] _params)
    {
        StartCoroutine(LoadNarration((string)_params[0], (bool)_params[1]));
    }

    /// <summary>
    /// Skips the download when a loaded bundle's main asset name already carries this language's
    /// narration tag. Otherwise it builds the URL from bundleUrl, the bundle and platform
    /// directories, the narration directory, mainBundleName, the tag, the language and the
    /// extension. A bundle that loads has its InternalData added to the data source.
    /// </summary>
    public virtual IEnumerator LoadNarration(string langIdToLoad, bool useFallback)
    {
        string urlTmp = null;
        bool found = false;
        RenderPlayerBundleWWW narrBundle = null;

        foreach (RenderPlayerBundleWWW bw in bundles)
            if (!bw.loadFailed && bw.assetBundle.mainAsset && bw.assetBundle.mainAsset.name.Contains(kConstants.BUNDLE_LANGNARRS + langIdToLoad))
            {
                found = true;
                break;
            }

        if (!found)
        {
            urlTmp = bundleUrl + bundleDir + platformDir + kConstants.BUNDLE_LANGNARRS_DIR + "/" + mainBundleName + kConstants.BUNDLE_LANGNARRS + langIdToLoad + platformSpecificBundleExtension;
            WriteLog(urlTmp);
            narrBundle = RenderPlayerBundleWWW.GetWWW(mainBundleName + kConstants.BUNDLE_LANGNARRS + langIdToLoad, urlTmp);
            yield return StartCoroutine(narrBundle.LoadRenderPlayerBundle(false));
            WriteLog(narrBundle.ResultLog());

            if (!narrBundle.loadFailed)
            {
                k.dataSource.AddInternalData(narrBundle.bundleInstance.GetComponent<InternalData>());
                yield return new WaitForSeconds(0.1f);
            }
            else if (useFallback && k.data && kData.service != null && kJson.JsonContainsKey(kData.service, "alternateNarrationLanguages"))
            {
                string alternateLanguage = string.Empty;

                foreach (KeyValuePair<string, JsonData> languageKvp in kData.service["alternateNarrationLanguages"])
                {
                    string currentLanguage = languageKvp.Key;
                    JsonData alternateLanguages = languageKvp.Value;

                    if (kUtils.StringsEqual(currentLanguage, langIdToLoad))
                        for (int i = 0; i < alternateLanguages.Count; i++)
                        {
                            string alternateLangId = kJson.JsonToString(alternateLanguages[i]);

                            foreach (RenderPlayerBundleWWW bw in bundles)
                                if (!bw.loadFailed && bw.assetBundle.mainAsset && bw.assetBundle.mainAsset.name.Contains(kConstants.BUNDLE_LANGNARRS + alternateLangId))
                                {
                                    found = true;
                                    break;
                                }

                            if (!found)
                            {
                                urlTmp = bundleUrl + bundleDir + platformDir + kConstants.BUNDLE_LANGNARRS_DIR + "/" + mainBundleName + kConstants.BUNDLE_LANGNARRS + alternateLangId + platformSpecificBundleExtension;
                                WriteLog(urlTmp);
                                narrBundle = RenderPlayerBundleWWW.GetWWW(mainBundleName + kConstants.BUNDLE_LANGNARRS + alternateLangId, urlTmp);
                                yield return StartCoroutine(narrBundle.LoadRenderPlayerBundle(false));
                                WriteLog(narrBundle.ResultLog());

                                if (!narrBundle.loadFailed)
                                {
                                    k.dataSource.AddInternalData(narrBundle.bundleInstance.GetComponent<InternalData>());
                                    yield return new WaitForSeconds(0.1f);

                                    break;
                                }
                            }
                        }
                }
            }
        }

        // Runs whatever the outcome, so external audio narrations are reloaded even when no
        // narration bundle was found.
        LoadExternalAudioNarrs();
    }

    public virtual void LoadNarration(string langIdToLoad)
    {
        StartCoroutine(LoadNarration(langIdToLoad, true));
    }

    public virtual void LoadNarration()
    {
        StartCoroutine(LoadNarration(currentLang, true));
    }

    /// <summary>
    /// In internal data mode, marks every audio-type ExternalAudio as waiting for a bundle and not
    /// yet loaded; LoadExternalAudioNarrs later releases them.
    /// </summary>
    private void SetExternalAudioNarrsWaitBundleLoad()
    {
        if (IsExternalDataMode())
            return;

        ExternalAudio[] eas = (ExternalAudio[])FindObjectsOfType(typeof(ExternalAudio));
        for (int i = 0; i < eas.Length; i++)
            if (eas[i] && eas[i].type == ExternalAudioType.Audio)
            {
                eas[i].SetWaitBundleLoad(true);
                eas[i].SetWasBundleLoad(false);
            }
    }

    /// <summary>
    /// For each audio-type ExternalAudio, clears the wait flag around the Load(true) call, then
    /// sets it again and marks the bundle as loaded.
    /// </summary>
    private void LoadExternalAudioNarrs()
    {
        ExternalAudio[] eas = (ExternalAudio[])FindObjectsOfType(typeof(ExternalAudio));

        for (int i = 0; i < eas.Length; i++)
            if (eas[i] && eas[i].type == ExternalAudioType.Audio)
            {
                eas[i].SetWaitBundleLoad(false);
                eas[i].Load(true);
                eas[i].SetWaitBundleLoad(true);
                eas[i].SetWasBundleLoad(true);
            }
    }

    /// <summary>
    /// Polled every frame; once a bundle runs and its scene has started, a change in the global
    /// language in internal data mode updates currentLang and reloads narration.
    /// </summary>
    private void NarrationLoadHandler()
    {
        if (bundleRun && kGlobals.sceneStarted && kGlobals.languageId != currentLang && !IsExternalDataMode())
        {
            SetExternalAudioNarrsWaitBundleLoad();

            currentLang = kGlobals.languageId;
            LoadNarration();
        }
    }

    /// <summary>
    /// Acts only when a main bundle exists. It disposes its download, restores the dev loader in
    /// development modes, clears the project names and the scene, and brings back the portrait
    /// free-view canvas and the hidden camera menu.
    /// </summary>
    public virtual void CancelBundleLoading()
    {
        if (mainBundle)
        {
            mainBundle.GetDownload().Dispose();

            if (IsInModeGroup(RenderPlayerModeGroups.Development) && devGUI)
            {
                useGUIServerLoader = true;
                devGUI.levelUpdated = false;
            }

            previousProjectID = string.Empty;
            mainBundleName = string.Empty;
            StartCoroutine(ClearRunningScene());

            if (galvoDexFreeViewCanvas)
            {
                galvoDexFreeViewCanvas.gameObject.SetActive(true);
                Screen.orientation = ScreenOrientation.Portrait;
            }

            loadingInProgress = false;
            SetBundleIsLoading(false);

            if (virtualCameraMenu)
                virtualCameraMenu.SetActive(false);
        }
    }

    public virtual void Update()
    {
        // Escape cancels a load in progress only when a free-view canvas exists or in a
        // development mode.
        if (loadingInProgress && Input.GetKeyDown(KeyCode.Escape))

            if (galvoDexFreeViewCanvas != null || IsInModeGroup(RenderPlayerModeGroups.Development))
                CancelBundleLoading();

        NarrationLoadHandler();

        if (needMenu3DIconHack)
            TurnOffIconsInMenu3D();
    }

    /// <summary>
    /// Decides what happens when no bundle was opened by an outside request. Mobile GalvoDex modes
    /// get a free-view canvas; the other GalvoDex modes open the website and quit when there is no
    /// bundle URL; the desktop GalvoDex modes always quit. The ValdatroBook group shows
    /// errorNotFound instead.
    /// </summary>
    public virtual void ThereWasNoExternalOpen()
    {
        if (IsInModeGroup(RenderPlayerModeGroups.GalvoDex))
            if (!bundleRun)
            {
                string preferedLanguage = GetPreferableLanguage();

                if (galvoDexFreeViewCanvas == null && (playerMode == RenderPlayerMode.GalvoDex_Ios || playerMode == RenderPlayerMode.GalvoDex_Android))
                {
                    if (virtualCameraMenu == null)
                    {
                        // The camera menu object kept here is the parent of the object that
                        // carries the VirtualCameraMenu component.
                        VirtualCameraMenu virtualCameraMenuTemp = (VirtualCameraMenu)(UnityEngine.Object)FindObjectOfType(typeof(VirtualCameraMenu));

                        if (virtualCameraMenuTemp)
                            virtualCameraMenu = virtualCameraMenuTemp.gameObject.transform.parent.gameObject;
                    }

                    galvoDexFreeViewCanvas = ((GameObject)Instantiate((GameObject)Resources.Load(galvoDexFreeViewCanvasResourcePath, typeof(GameObject)))).GetComponent<GalvoDexFreeViewManager>();
                    galvoDexFreeViewCanvas.gameObject.name = "galvoDexFreeViewCanvas";

                    // Adding the canvas to keepTheseObjects keeps ClearRunningScene from
                    // destroying it.
                    keepTheseObjects = AppendArray(keepTheseObjects, new GameObject[] { galvoDexFreeViewCanvas.gameObject });

                    galvoDexFreeViewCanvas.InitLang(!kUtils.StringEmpty(preferedLanguage) ? preferedLanguage : "en", galvoDexOpenUrlLangTemplate);
                }
                else if (playerMode != RenderPlayerMode.GalvoDex_Ios && playerMode != RenderPlayerMode.GalvoDex_Android)
                {
                    if (bundleUrl == null || kUtils.StringEmpty(bundleUrl))
                    {
                        // With the template in use and a known system language, the
                        // LANGUAGETEMPLATE placeholder is replaced with the two-letter code, for
                        // example "de"; otherwise the plain URL opens.
                        if (useLanguageTemplate)
                            if (kUtils.StringEmpty(preferedLanguage))
                                Application.OpenURL(galvoDexOpenUrl);
                            else
                                Application.OpenURL(galvoDexOpenUrlLangTemplate.Replace("LANGUAGETEMPLATE", preferedLanguage));
                        else
                            Application.OpenURL(galvoDexOpenUrl);

                        Application.Quit();
                    }
                }

                if (playerMode == RenderPlayerMode.GalvoDex_Windows || playerMode == RenderPlayerMode.GalvoDex_Mac || playerMode == RenderPlayerMode.GalvoDex_Linux)
                    Application.Quit();
            }

        if (IsInModeGroup(RenderPlayerModeGroups.ValdatroBook))
            if (!bundleRun)
                BundleLoadFailedDisplay(false, "errorNotFound");
    }

    public virtual void WriteLog(string log)
    {
        if (debugMessages)
            Debug.Log(log);
    }

    public virtual string GetLocalDriveModePath()
    {
        return localDriveModePath;
    }

    public virtual string GetPlatformExt()
    {
        return platformSpecificBundleExtension;
    }

    /// <summary>
    /// Matches the PHPSESSID= marker anywhere in the suffix.
    /// </summary>
    public virtual bool HasUrlSessionIdInPostFix()
    {
        return urlSessionPostFix.IndexOf("PHPSESSID=") > -1;
    }

    public virtual string GetUrlSessionPostFix()
    {
        return urlSessionPostFix;
    }

    public virtual void SetUrlSessionPostFix(string _text)
    {
        urlSessionPostFix = _text;
    }

    public virtual bool GetOfflineModeOn()
    {
        return offlineModeOn;
    }

    public virtual bool GetIgnoreCachedBundleLoading()
    {
        return ignoreCachedBundleLoading;
    }

    public virtual string GetCurrentBundleId()
    {
        return sceneId;
    }

    /// <summary>
    /// object.Equals compares string ids by value; if several loaded bundles match, the last one
    /// with bundle info wins, and "Unavailable" is returned when none do.
    /// </summary>
    public virtual string GetBundleMainAssetVersion(object bundleID)
    {
        string result = "Unavailable";

        for (int i = 0; i < bundles.get_length(); i++)
        {
            if (object.Equals(bundles[i].bundleID, bundleID))
            {
                if (bundles[i].bundleInfo != null)
                {
                    result = bundles[i].bundleInfo.mainAssetVersion;
                }
            }
        }

        return result;
    }

    public virtual string GetBundleTimestamp(object bundleID)
    {
        string result = "Unavailable";
        CultureInfo previousCulture = Thread.CurrentThread.CurrentCulture;
        // The thread culture is switched to a fixed culture so the timestamp text is formatted the
        // same on every device, then restored after the scan.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("hu-HU");

        for (int i = 0; i < bundles.get_length(); i++)
        {
            if (object.Equals(bundles[i].bundleID, bundleID))
            {
                if (bundles[i].bundleInfo != null)
                {
                    result = bundles[i].bundleInfo.timeStamp.ToString();
                }
            }
        }

        Thread.CurrentThread.CurrentCulture = previousCulture;

        return result;
    }

    /// <summary>
    /// Matches the Unity system language name against each culture's English name, with any
    /// parenthesised part and spaces removed; "German (Germany)" becomes "German", giving "de" from
    /// the first match. An unmatched name returns an empty string.
    /// </summary>
    public virtual string GetPreferableLanguage()
    {
        CultureInfo[] cultureInfoList = CultureInfo.GetCultures(CultureTypes.AllCultures);
        string languageName = Application.systemLanguage.ToString();

        if (languageName == "Hugarian")
            languageName = "Hungarian";

        CultureInfo preferableLanguageCulture = null;

        foreach (CultureInfo currentCulture in cultureInfoList)
        {
            string cultureName = currentCulture.EnglishName.Split(new char[] { "("[0] })[0].Replace(" ", string.Empty);

            if (cultureName == languageName)
            {
                preferableLanguageCulture = currentCulture;
                break;
            }
        }

        return preferableLanguageCulture != null ? preferableLanguageCulture.TwoLetterISOLanguageName : string.Empty;
    }

    public virtual string GetFallbackLanguage()
    {
        return fallbackLangId;
    }

    /// <summary>
    /// Each call allocates a new array one element longer; the list is reset only by
    /// ClearRunningScene.
    /// </summary>
    public virtual void AddBundleWWW(RenderPlayerBundleWWW bundle)
    {
        bundles = AppendArray(bundles, new RenderPlayerBundleWWW[] { bundle });
    }

    /// <summary>
    /// Reads settings.baseUrl from the internal service JSON only while no base URL is cached, then
    /// sends it to InitSelfUpdateWithBaseUrl on this object, which does not need a receiver. The
    /// draw tool is closed before the message is mapped to an error id.
    /// </summary>
    public virtual void SetBundleLoadFailedErrorIdFromWWWError(string wwwError)
    {
        if (string.IsNullOrEmpty(baseUrlFromParams))
        {
            string serviceString = renderPlayer.internalDataService.internalFiles.service.text;
            JsonData service = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(serviceString));

            if (kJson.JsonContainsKey(service, "settings/baseUrl"))
            {
                try
                {
                    baseUrlFromParams = kJson.JsonToString(service["settings"]["baseUrl"]);
                }
                catch (Exception e)
                { }
            }
        }

        gameObject.SendMessage(
            "InitSelfUpdateWithBaseUrl",
            baseUrlFromParams,
            SendMessageOptions.DontRequireReceiver
        );

        if (drawToolLoader)
            drawToolLoader.Close();

        SetBundleLoadFailedErrorId(wwwError, string.Empty);
    }

    /// <summary>
    /// An explicit errorId is used as it is; otherwise the checks run in order and a later match
    /// overwrites an earlier one, so a text containing both "404" and "408" gives errorTimeout. A
    /// text that matches nothing leaves the previous id in place.
    /// </summary>
    public virtual void SetBundleLoadFailedErrorId(string errorMessage, string errorId)
    {
        if (bundleLoadFailedDisplay != null)
            bundleLoadFailedDisplay.SetErrorMessage(errorMessage);

        if (string.IsNullOrEmpty(errorId))
        {
            if (errorMessage.Contains("403") || errorMessage.Contains("ForbiddenException"))
                bundleLoadFailedErrorId = "errorForbidden";
            if (errorMessage.Contains("404") || errorMessage.Contains("FileNotFoundException"))
                bundleLoadFailedErrorId = "errorNotFound";
            if (errorMessage.Contains("407"))
                bundleLoadFailedErrorId = "errorProxyAuthenticationRequired";
            if (errorMessage.Contains("408") || errorMessage.Contains("TimeoutException"))
                bundleLoadFailedErrorId = "errorTimeout";
            if (errorMessage.Contains("Could not resolve host") || errorMessage.Contains("Couldn't resolve host") || errorMessage.Contains("UnknownHostException"))
                bundleLoadFailedErrorId = "errorHostNotFound";
        }
        else
            bundleLoadFailedErrorId = errorId;

        // Null reference failures are always written to the Unity log with the scene id, whatever
        // debugMessages is set to.
        if (errorMessage.Contains("NullReferenceException"))
            Debug.Log("---------------------- NullReferenceException ----------------------\nBundleId: " + sceneId + "\nError message:\n" + errorMessage + "\n--------------------------------------------------------------------");

        WriteLog("LoadFailedWWWError: " + errorMessage + " selected errorId: " + bundleLoadFailedErrorId);
    }

    /// <summary>
    /// Keeps the running flag and external communication's copy in step.
    /// </summary>
    public virtual void SetBundleRun(bool bundleRun)
    {
        this.bundleRun = bundleRun;
        externalCommunication.SetBundleRun(bundleRun);
    }

    public virtual void SetBundleIsLoading(bool bundleIsLoading)
    {
        externalCommunication.SetBundleIsLoading(bundleIsLoading);
    }

    /// <summary>
    /// True when playerMode is one of the modes listed for the group.
    /// </summary>
    public virtual bool IsInModeGroup(RenderPlayerModeGroups group)
    {
        return ((IList)RenderPlayerModeGroup.GetModes(group)).Contains(playerMode);
    }

    public virtual bool IsExternalDataMode()
    {
        return !forceInternalDataMode;
    }

    /// <summary>
    /// Stores the current tick count as this instance's launch marker, both locally and in
    /// PlayerPrefs.
    /// </summary>
    public virtual void UpdateOpenTimeStamp()
    {
        openTimeStamp = DateTime.Now.Ticks.ToString();
        PlayerPrefs.SetString(APP_OPEN_TIMESTAMP, openTimeStamp);
    }

    public virtual void OpenTimeStampChangedHandle()
    {
        if (Time.realtimeSinceStartup - galvoDexMultiAppTestDelta > galvoDexMultiAppTestInSeconds)
        {
            if (IsOpenTimeStampChanged())
                return;
            else
                galvoDexMultiAppTestDelta = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// True once PlayerPrefs holds a marker other than the one this instance wrote.
    /// </summary>
    public virtual bool IsOpenTimeStampChanged()
    {
        return PlayerPrefs.GetString(APP_OPEN_TIMESTAMP) != openTimeStamp;
    }

    public virtual bool IsProjectRun()
    {
        return bundleRun;
    }

    public virtual void SetDrawToolLoaderVisible(bool _visible)
    {
        if (drawToolLoader)
            if (_visible)
                drawToolLoader.DoSettingDrawMode(true, false);
            else
                drawToolLoader.Close();
    }

    /// <summary>
    /// Losing focus writes the resolution prefs in case the app is closed while in the background.
    /// In mozabook mode the host gets OnActivate with "true" or "false", lower-cased from the bool
    /// text.
    /// </summary>
    public virtual void OnApplicationFocus(bool focused)
    {
        if (!focused)
            SetResolutionSettingsBeforeClose();

        if (kGlobals.mozabook)
            k.events.DoSendJsonMsgToValdatroBook("{\"OnActivate\":{\"activate\":\"" + focused.ToString().ToLower() + "\"}}");
    }

    private bool lastFocused = true;
    private float timeScale = 1;
    private float fixedDeltaTime = 0.02f;
    private Camera[] allActiveCameras = new Camera[] { };
    /// <summary>
    /// GetMozabookMode also reports true for every mode in the ValdatroBook group, whatever this
    /// field holds.
    /// </summary>
    private bool mozabookMode = false;

    /// <summary>
    /// Rebuilds the service's initialization list with a delay step in front of each dbinit entry,
    /// and adds the delay to that entry's wait queue, so dbinit initialization waits for
    /// EndServiceInitDelay. Example: [A, dbinit, B] becomes [A, delay, dbinit, B].
    /// </summary>
    public virtual void AddServiceInitDelayDummy()
    {
        if (k.service)
        {
            InitializationProcess[] newInitializationProcessData = new InitializationProcess[] { };

            for (int i = 0; i < k.service.initializationProcessData.Length; i++)
                if (k.service.initializationProcessData[i].target != k.dbinitData)
                    newInitializationProcessData = AppendArray(newInitializationProcessData, new InitializationProcess[] { k.service.initializationProcessData[i] });
                else
                {
                    // The delay component is attached to the loading progress object.
                    serviceDelay = loadingProgress.gameObject.AddComponent<RenderPlayerServiceInitializationDelay>();

                    newInitializationProcessData = AppendArray(newInitializationProcessData, new InitializationProcess[] { new InitializationProcess(serviceDelay, new kAsset[0], new kAsset[0]) });
                    newInitializationProcessData = AppendArray(newInitializationProcessData, new InitializationProcess[] { k.service.initializationProcessData[i] });

                    k.service.initializationProcessData[i].waitQueue = AppendArray(k.service.initializationProcessData[i].waitQueue, new kAsset[] { serviceDelay as kAsset });
                }

            k.service.initializationProcessData = newInitializationProcessData;
        }
    }

    /// <summary>
    /// Finishes the delay and removes its component; a second call finds it null and does nothing.
    /// </summary>
    public virtual void EndServiceInitDelay()
    {
        if (serviceDelay)
        {
            serviceDelay.EndInitialization();
            DestroyImmediate(serviceDelay);
            serviceDelay = null;
        }
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so the one-second check takes longer when the time scale is
    /// below one.
    /// </summary>
    public virtual IEnumerator GalvodexAndroidNoRunningReturnToWebsite(bool focused)
    {
        yield return new WaitForSeconds(1);

        if (focused)
            if (playerMode == RenderPlayerMode.GalvoDex_Android || playerMode == RenderPlayerMode.GalvoDex_Android_Chinese)
                if (!bundleRun && !loadingInProgress)
                    ThereWasNoExternalOpen();
    }

    /// <summary>
    /// With at least three "/"-separated segments, the third-last becomes the main category and the
    /// second-last the subcategory, for example "a/MOZ/tool/x" gives MOZ and tool. With fewer
    /// segments the previous values are kept.
    /// </summary>
    public virtual void SetCurrentCategories(string url)
    {
        if (url.EndsWith("/"))
            url = url.Substring(0, url.get_length() - 2);

        string[] parts = url.Split(new char[] { "/"[0] });

        if (parts.get_length() >= 3)
        {
            currentMainCategory = parts[parts.get_length() - 3];
            currentSubCategory = parts[parts.get_length() - 2];
        }
    }

    public virtual bool GetMozabookMode()
    {
        return mozabookMode || IsInModeGroup(RenderPlayerModeGroups.ValdatroBook);
    }

    /// <summary>
    /// Sets this component's flag and the global flag together, so both places agree.
    /// </summary>
    public virtual void SetMozabookMode(bool _state)
    {
        mozabookMode = kGlobals.mozabook = _state;
    }

    public virtual void SwitchToMozabookMode()
    {
        SetMozabookMode(true);
    }

    /// <summary>
    /// ValdatroBook_Android quits; every other mode calls moveTaskToBack on the Android activity
    /// through the Unity player class, which exists only on Android.
    /// </summary>
    public virtual void SentAppToBackGround()
    {
        if (playerMode == RenderPlayerMode.ValdatroBook_Android)
            Application.Quit();
        else
        {
            Debug.Log("SentAppToBackGround");

            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call<bool>("moveTaskToBack", true);
        }
    }

    /// <summary>
    /// Overrides are searched from last to first, so the last override with a skin wins;
    /// serviceJson is checked after them, and null comes back when no skin is found.
    /// </summary>
    public virtual string GetSkinTypeFromConfigFiles()
    {
        int i;
        string _configValue = null;

        for (i = dbInitOverrides.get_length() - 1; i >= 0; i--)
        {
            _configValue = ExtractSkinTypeFromJson(dbInitOverrides[i].text);

            if (!string.IsNullOrEmpty(_configValue))
                return _configValue;
        }

        _configValue = ExtractSkinTypeFromJson(serviceJson.text);

        return string.IsNullOrEmpty(_configValue) ? null : _configValue;
    }

    /// <summary>
    /// A text search, not a JSON parse: only the first "skin" key counts. For ,"skin":"FlatBlue",
    /// the text after the key splits on quotes into [":", "FlatBlue", ",", ...], and element 1 is
    /// returned when the split gives more than three parts and it is not empty.
    /// </summary>
    public virtual string ExtractSkinTypeFromJson(string json)
    {
        string _skinKey = "\"skin\"";
        int _pos = json.IndexOf(_skinKey);
        string[] _buffer = null;

        if (_pos > 0)
        {
            _buffer = json.Substring(_pos + _skinKey.get_length()).Split(new char[] { "\""[0] });

            if (_buffer.get_length() > 3 && _buffer[1] != string.Empty)
                return _buffer[1];
        }

        return null;
    }

    public virtual void SetResolutionSettingsBeforeClose()
    {
        // Writes Unity's standalone resolution keys so the next desktop launch opens windowed at
        // the configured size, here 980 by 610 unless changed.
        if (playerMode == RenderPlayerMode.GalvoDex_Windows || playerMode == RenderPlayerMode.GalvoDex_Mac || playerMode == RenderPlayerMode.GalvoDex_Linux)
            if (forceGalvoDexStandAloneOpenResolution)
            {
                PlayerPrefs.SetInt("Screenmanager Resolution Width", galvoDexStandAloneResWidth);
                PlayerPrefs.SetInt("Screenmanager Resolution Height", galvoDexStandAloneResHeight);
                PlayerPrefs.SetInt("Screenmanager Is Fullscreen mode", 0);
            }
    }

    public virtual bool IsBundleTool()
    {
        // Example: "msTools" is an exact entry, and "mytoolset" also counts because its lowercase
        // form contains "tool".
        return kUtils.IsStringInArray(currentSubCategory, toolCategoryIDs, false) || currentSubCategory.ToLower().IndexOf(toolCategoryIDPart) > -1;
    }

    public virtual void TurnOffIconsInMenu3D()
    {
        // Waits until the controls report their externals as set, hides the menu and related
        // buttons, and clears the flag so this runs once per load.
        if (IsBundleTool() && k.control && k.control.HasExternalsBeenSet())
        {
            WriteLog("TurnOffIconsInMenu3D");
            needMenu3DIconHack = false;
            k.control.SetMenu3DVisible(false, true);
            k.control.SetRelatedVisible(false, true);
        }
    }

    /// <summary>
    /// Non-custom containers get an id made from the base id and the type postfix, with the current
    /// language added for narration bundles, and a URL under the bundle, platform and type
    /// directories. Custom containers keep their own id and URL; every container gets the session
    /// suffix and is marked set up.
    /// </summary>
    public virtual void SetupAssetBundleContainer(AssetBundleContainer container)
    {
        if (container.type != AssetBundleType.CustomSetup)
        {
            container.bundleId = container.id + AssetBundleTypeSubNames.GetFilePostFix(container.type);

            if (container.type == AssetBundleType.ProjectBundleNarr)
                container.bundleId += currentLang;

            container.bundleUrl = bundleUrl + kConstants.BUNDLE_SUB_DIR + platformDir + AssetBundleTypeSubNames.GetSubDir(container.type) + "/" + container.bundleId + platformSpecificBundleExtension;
        }

        container.urlPostFix = urlSessionPostFix;
        container.setupDone = true;
    }

    /// <summary>
    /// Any key missing from the JSON is passed to the download manager as an empty string.
    /// </summary>
    public virtual void SetProxySettings(string _settings)
    {
        JsonData _data = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(_settings));
        string _server = string.Empty;
        string _username = string.Empty;
        string _password = string.Empty;

        if (kJson.JsonContainsKey(_data, "server"))
            _server = kJson.JsonToString(kJson.JsonGetData(_data, "server"));

        if (kJson.JsonContainsKey(_data, "username"))
            _username = kJson.JsonToString(kJson.JsonGetData(_data, "username"));

        if (kJson.JsonContainsKey(_data, "password"))
            _password = kJson.JsonToString(kJson.JsonGetData(_data, "password"));

        downloadManager.SetProxySettings(_server, _username, _password);
    }

    /// <summary>
    /// Returns a new array with the items after the original elements; neither argument may be
    /// null, and the inputs are left unchanged.
    /// </summary>
    private static T[] AppendArray<T>(T[] array, T[] items)
    {
        T[] result = new T[array.Length + items.Length];
        array.CopyTo(result, 0);
        items.CopyTo(result, array.Length);
        return result;
    }
}
