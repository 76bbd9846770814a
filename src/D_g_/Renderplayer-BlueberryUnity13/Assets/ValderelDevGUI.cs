/*
 * A development-only IMGUI panel that lets a tester browse the server's project list and load a
 * bundle from it, and that shows captured Unity log messages in a scroll view at the bottom right.
 * The browser has three levels, tracked by menuLevel: main category, sub category and bundle. Each
 * click appends the chosen name to RenderPlayer.renderPlayer.directory and clears levelUpdated.
 * FinishProjectListUpdate then downloads the list for that directory, fills menuListOrig and
 * copies it to menuList. It sets levelUpdated back to true and starts LoadBundlePictures, which
 * fetches one thumbnail per bundle. Update runs UpdateGUISize and UpdateDevelopmentModeMenuList
 * every frame.
 */
using UnityEngine;

[System.Serializable]
public partial class RenderPlayerDevGUI : MonoBehaviour {

	// Constants for string building
	public string developmentBundleBaseUrlReleaseMode = "http://bundles.example/m3d/WEB_NG/";
	/// <summary>
	/// The test base is assigned to developmentBundleBaseUrl when switching to test bundles, and
	/// the release base when switching back.
	/// </summary>
	public string developmentBundleBaseUrlTestMode = "http://bundles.example/teszt/";
	/// <summary>
	/// FinishProjectListUpdate joins these parts as base + "0" or "1" + platform part + platform +
	/// main part + category + sub part + category.
	/// </summary>
	public string developmentProjectListApiUrlBase = "http://bundles.example/list.php?testmode=";
	public string developmentProjectListApiUrlPlatform = "&platform=";
	public string developmentProjectListApiUrlMain = "&main=";
	public string developmentProjectListApiUrlSub = "&sub=";

	// Calc these positions for landscape and portrait mode from lower to upper based on screen height (bottom = debugText, top is reset)
	private Vector2 scrolPos = Vector2.zero;
	/// <summary>
	/// Gains one line per non-empty log message until the clear button replaces the whole text.
	/// </summary>
	private string logText = "Debug üzenetek:\n";
	private Vector2 logScrolPos = Vector2.zero;
	/// <summary>
	/// These sizes are recomputed by UpdateGUISize only when the screen resolution changes.
	/// </summary>
	private float rowH;
	private float leftW ;
	private float rightW;
	private float debugH;
	/// <summary>
	/// Starts at zero, so the first UpdateGUISize call computes the sizes for any non-zero screen.
	/// </summary>
	private Vector2 screenRes = Vector2.zero;
	private GUIStyle labelStyle;
	private Vector2 logSize = Vector2.zero;

	[HideInInspector]
	public LoaderMenuItem[] menuList = new LoaderMenuItem[0];
	[HideInInspector]
	public LoaderMenuItem[] menuListOrig = new LoaderMenuItem[0];
	/// <summary>
	/// 0 lists main categories, 1 lists sub categories and 2 lists bundles; a click at level 2
	/// loads the bundle instead of descending.
	/// </summary>
	private int menuLevel = 0;
	[HideInInspector]
	public bool levelUpdated = false;
	private bool finishProjectListUpdate = false;
	private bool showTestBundles = false;
	[HideInInspector]
	public string developmentBundleBaseUrl = string.Empty;

	/// <summary>
	/// The global devGUI reference and the log callback are set only in play mode.
	/// </summary>
	public virtual void Awake() {
		if(Application.isPlaying) {
			RenderPlayer.devGUI = this;
			Application.RegisterLogCallback(HandleLog);
		}
	}

	public virtual void Start() {
		UpdateGUISize();
	}

	public virtual void Update() {
		UpdateGUISize();
		UpdateDevelopmentModeMenuList();
	}

	public virtual void OnGUI() {
		// Applies to every scroll view drawn after it, including the log view.
		GUI.skin.verticalScrollbar.fixedWidth = 38;
		GUI.skin.verticalScrollbarThumb.fixedWidth = 38;
		// The browser appears only when no bundle is running, the list is current, the app is
		// playing and the server loader is enabled.
		if(!RenderPlayer.renderPlayer.bundleRun && levelUpdated && Application.isPlaying && RenderPlayer.renderPlayer.useGUIServerLoader) {
			if(menuLevel > 0 && !RenderPlayer.renderPlayer.offlineModeOn && !RenderPlayer.renderPlayer.localDriveModeOn) {
				if(GUI.Button(new Rect(0, 0, leftW * 0.7f , rowH), "Vissza (cd..)")) {
					menuLevel--;
					levelUpdated = false;
					// Going back from level 2 keeps only the first segment: "Main/Sub/" splits to
					// "Main", giving "Main/". Going back to level 0 clears the directory.
					if(menuLevel == 0)
						RenderPlayer.renderPlayer.directory = string.Empty;
					else
						RenderPlayer.renderPlayer.directory = RenderPlayer.renderPlayer.directory.Split(new [] {"/"[0]})[0] + "/";
				}
			}
			else {
				// Local drive mode turns offline mode off and points the bundle base at
				// FILE_PREFIX plus the local path.
				if(!RenderPlayer.renderPlayer.localDriveModeOn && GUI.Button(new Rect(Screen.width - leftW * 2, rowH * 3, leftW, rowH),"!!Váltás!! Lokális App Data Path-re!\nAndroid-on:com.quanovex.renderplayer/files/")){
					RenderPlayer.renderPlayer.localDriveModeOn = true;
					RenderPlayer.renderPlayer.offlineModeOn = false;
					levelUpdated = false;
					developmentBundleBaseUrl = RenderPlayer.renderPlayer.FILE_PREFIX + RenderPlayer.renderPlayer.localDriveModePath;
				}
				else if(RenderPlayer.renderPlayer.localDriveModeOn) {
					GUI.Label(new Rect(0, 0, leftW, rowH),"Lokális App Data mód\nKi kell lépni Online módhoz!");
				}
				if(!RenderPlayer.renderPlayer.offlineModeOn) {
				
					// Because of the else-if, only one of the two mode buttons is drawn at a time;
					// each flips showTestBundles and clears levelUpdated so the list reloads.
					if(menuLevel == 0) {
						if (showTestBundles && GUI.Button(new Rect(0, 0, leftW, rowH), "!!Váltás!! ÉLES bundle-re!")) {
							developmentBundleBaseUrl = developmentBundleBaseUrlReleaseMode;
							showTestBundles = !showTestBundles;
							levelUpdated = false;
						}
						else if (!showTestBundles && GUI.Button(new Rect(0, 0, leftW, rowH), "!!Váltás!! TESZT bundle-re!")) {
							developmentBundleBaseUrl = developmentBundleBaseUrlTestMode;
							showTestBundles = !showTestBundles;
							levelUpdated = false;
						}
					}
					// The toggle writes straight into the player's flag on every GUI pass.
					RenderPlayer.renderPlayer.ignoreCachedBundleLoading = GUI.Toggle(new Rect(Screen.width - leftW*2, rowH * 5, leftW, rowH), RenderPlayer.renderPlayer.ignoreCachedBundleLoading, "Kényszerítés szerverről letöltésre!");
				}
				else {
					GUI.Label(new Rect(Screen.width - leftW, rowH * 2, leftW, rowH), "Offline Mode!!");
				}
				if(GUI.Button(new Rect(Screen.width - leftW, rowH * 3, leftW, rowH), "Eszköz cache ürítése!")) {
					RenderPlayer.offlineBundleManager.ClearOfflineBundles();
					levelUpdated = false;
				}
				if(GUI.Button(new Rect(Screen.width - leftW, rowH * 5, leftW * 0.5f, rowH), "Kilépés!")) {
					Application.Quit();
				}
				if(GUI.Button(new Rect(Screen.width - leftW, rowH * 4, leftW, rowH), "Lenti Log ürítése!")) {
					logText = "Log ürítve!\n";
				}
			}

			// Rows begin at rowH * 3, below the filter controls. The content height counts
			// filtered entries too.
			if(menuList.Length > 0) {
				RenderPlayer.projectFilter.ProjectFilterGUI(leftW, rowH);
				Rect scrollRect = new Rect(0, rowH * 3, rowH + leftW * 0.7f + 40, Screen.height - rowH * 3);
				scrolPos = GUI.BeginScrollView(scrollRect, scrolPos, new Rect(0f, rowH * 3, rowH + leftW*0.7f, menuList.Length * rowH));
				// trueCounter counts only visible entries, so filtered items leave no gaps. If
				// item 0 is filtered and item 1 is not, item 1 is drawn in the first row.
				int trueCounter = 0; 
				for (int i = 0; i < menuList.Length; i++) {
					if(!menuList[i].isFiltered && menuList[i].isBundle && menuList[i].isLoaded)
						GUI.Label(new Rect(0, rowH * 3 + (rowH * trueCounter), rowH, rowH), menuList[i].picture);
					// Bundle entries are shifted right by rowH to leave room for the thumbnail,
					// and a non-empty translation is shown instead of menuText.
					if (!menuList[i].isFiltered && GUI.Button(new Rect(menuList[i].isBundle ? rowH : 0, rowH * 3 + rowH * trueCounter, leftW*0.7f, rowH), menuList[i].translation != string.Empty ? menuList[i].translation : menuList[i].menuText)) {
						// At levels 0 and 1 the name plus "/" is appended, so two clicks give
						// "Main/Sub/"; reaching level 2 clears the project filter. At level 2 the
						// click starts LoadFromTestServer instead.
						if (menuLevel < 2)
						{
							RenderPlayer.renderPlayer.directory += menuList[i].menuText + "/";
							levelUpdated = false;
							menuLevel++;
							if(menuLevel == 2)
								RenderPlayer.projectFilter.SetProjectFilter(string.Empty);
						}
						else StartCoroutine(RenderPlayer.renderPlayer.LoadFromTestServer(menuList[i].menuText));
						// Stops the loop once a button was clicked, since the list is now stale.
						break;
					}
					if(!menuList[i].isFiltered)
						trueCounter++;
				}
				GUI.EndScrollView();
			}
		}
		if(labelStyle == null) {
			labelStyle = GUI.skin.GetStyle("Label");
		}
		// The log text is measured on every pass so the scroll content always fits the whole text.
		logSize = labelStyle.CalcSize(new GUIContent(logText));
		logScrolPos = GUI.BeginScrollView(new Rect(Screen.width - rightW, Screen.height - debugH, rightW, debugH), logScrolPos, new Rect(0, 0, logSize.x , logSize.y));
		GUI.Label(new Rect(0, 0, logSize.x , logSize.y), logText);
		GUI.EndScrollView();
	}

	/// <summary>
	/// The parameters shadow the fields of the same name. An empty directory splits to [""], so an
	/// empty main value is still appended. "Main/Sub/" splits to ["Main","Sub",""], which gives
	/// both main and sub.
	/// </summary>
	private System.Collections.IEnumerator FinishProjectListUpdate(int menuLevel, bool showTestBundles) {
		finishProjectListUpdate = true;
		string[] menuTextList = new string[0];
		string listUrl = developmentProjectListApiUrlBase + (!showTestBundles ? "0" : "1") + developmentProjectListApiUrlPlatform + RenderPlayer.renderPlayer.platformDir.TrimStart(new []{"/"[0]});
		string[] catSplit = RenderPlayer.renderPlayer.directory.Split(new []{"/"[0]});
		if(catSplit.Length > 0) listUrl += developmentProjectListApiUrlMain + catSplit[0];
		if(catSplit.Length > 1) listUrl += developmentProjectListApiUrlSub + catSplit[1];
		DownloadStruct listWWW = RenderPlayer.downloadManager.CreateDownload(kConverter.SpecialCharactersToASCII(listUrl));
		yield return StartCoroutine(listWWW.WaitForDownload());
		if(string.IsNullOrEmpty(listWWW.error)) {
			// Empty lines, such as the one after a trailing newline, are skipped. Every other line
			// is appended as a LoaderMenuItem flagged as a bundle only at level 2.
			menuTextList = listWWW.text.Split(new []{"\n"[0]});
			for (int i = 0; i < menuTextList.Length; i++) {
				if (menuTextList[i].Length > 0) {
					System.Array.Resize(ref menuListOrig, menuListOrig.Length + 1);
					menuListOrig[menuListOrig.Length - 1] = new LoaderMenuItem(menuTextList[i], menuLevel == 2);
				}
			}
		}
		else {
			// On failure nothing is added, and the list is still marked as updated below.
			RenderPlayer.renderPlayer.WriteLog("FIGYELEM: Nem sikerült betölteni a projektek listáját ezzel az Url-el:");
			RenderPlayer.renderPlayer.WriteLog(developmentProjectListApiUrlBase + RenderPlayer.renderPlayer.directory + RenderPlayer.renderPlayer.platformDir.TrimStart(new []{"/"[0]}) + "/");
		}
		levelUpdated = true;
		// Array.Clone is shallow, so pictures that LoadBundlePictures stores on menuListOrig items
		// also appear through menuList.
		menuList = (LoaderMenuItem[])menuListOrig.Clone();
		RenderPlayer.projectFilter.UpdateFilter(false);
		StartCoroutine(LoadBundlePictures());
		finishProjectListUpdate = false;
	}

	/// <summary>
	/// Keeps the array reference it started with, so a resize of the field during the downloads
	/// does not change the loop. Downloads run one after another, and only when menuLevel is 2 at
	/// the start. A failed download leaves isLoaded false, so no thumbnail is drawn.
	/// </summary>
	private System.Collections.IEnumerator LoadBundlePictures() {
		LoaderMenuItem[] menuListOrig = this.menuListOrig; // the list it started with
		if(menuLevel == 2) {
			for (int i = 0; i < menuListOrig.Length; i++) {
				DownloadStruct picture = RenderPlayer.downloadManager.CreateDownload(kConverter.SpecialCharactersToASCII(developmentBundleBaseUrl + RenderPlayer.renderPlayer.directory + menuListOrig[i].menuText + kConstants.BUNDLE_SUB_DIR + "/" + menuListOrig[i].menuText + ".jpg"));
				yield return StartCoroutine(picture.WaitForDownload());
				if(string.IsNullOrEmpty(picture.error)) {
					menuListOrig[i].picture = picture.texture;
					menuListOrig[i].isLoaded = true;
				}
			}
		}
	}

	/// <summary>
	/// The stack trace and log type are ignored.
	/// </summary>
	public virtual void HandleLog(string logString, string stackTrace, LogType type) {
		if(!string.IsNullOrEmpty(logString))
			logText += logString + "\n";
	}

	/// <summary>
	/// rowH uses integer division: a height of 1080 gives 77, and debugH is 77 * 8 = 616. A width
	/// of 1920 gives leftW 576 and rightW 1152.
	/// </summary>
	private void UpdateGUISize() {
		if(screenRes.x != Screen.width || screenRes.y != Screen.height) {
			screenRes.Set(Screen.width, Screen.height);
			rowH = Screen.height / 14;
			leftW = (float)Screen.width * 0.3f;
			rightW = (float)Screen.width * 0.6f;
			debugH = Screen.height / 14 * 8;
		}
	}

	public virtual void SetProjectScrollPosition(Vector2 scrolPos) {
		this.scrolPos = scrolPos;
	}

	/// <summary>
	/// While a bundle runs, the text of k.log is first appended to the log, and then HandleLog is
	/// registered again as the log callback.
	/// </summary>
	public virtual void GiveConsoleLogHandlingToPlayer() {
		if(RenderPlayer.renderPlayer.bundleRun) {
			if(k.log != null) {
				HandleLog(k.log.GetString(false), string.Empty, LogType.Log);
			}
		}
		Application.RegisterLogCallback(HandleLog);
	}

	/// <summary>
	/// Returns to the root level and marks the list as stale so it is fetched again.
	/// </summary>
	public virtual void SetDevelopmentMenuToMain() {
		levelUpdated = false;
		menuLevel = 0;
		RenderPlayer.renderPlayer.directory = string.Empty;
	}

	public virtual int GetMenuLevel() {
		return menuLevel;
	}
}
