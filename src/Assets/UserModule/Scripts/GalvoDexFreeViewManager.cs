/*
 * Runs a scrolling browser of 3D scenes. It builds server URLs, downloads scene lists, favorites,
 * recently played or related scenes as JSON, and turns each entry into a GalvoDex3DContainer. It
 * then instantiates one tile per container and fills it with a downloaded thumbnail. Update polls
 * the loading state every frame: after a successful ping it starts Init once login is finished,
 * fades the page in when loading is done, and initialises the project tiles once enough images are
 * in. The public load entry points feed into the LoadMainPage coroutine or LoadMore3D, which fetch
 * into the shared containers array and then run LoadImages and AfterDownload. Clicking a tile
 * records the scene as played and passes a JSON parameter string to RenderPlayer to start it.
 */
using Boo.Lang;
using Boo.Lang.Runtime;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;


[Serializable]
public class GalvoDexFreeViewManager : MonoBehaviour
{
	/// <summary>
	/// Stored in searchText to mark suggestions mode. LoadMainPage and AfterDownload-related checks
	/// also compare against the literal "_javasolt", so those checks agree with this field only
	/// while it keeps its default.
	/// </summary>
	public string SUGGESTED_TAG = "_javasolt";
	public string serverPrefix = string.Empty;
	public string urlPrefix = string.Empty;
	public string urlWWW = "www.";
	public string urlBody = "galvodex.";
	public string urlPostfix = "example/";
	public string urlMainPagePostfix = "lexikon.php?cmd=getlist&let=7";
	public int buildNumber = 1;
	[Tooltip("Fallback nyelv ha egy serviceben nem található a fordítás.")]
	public string defaultLanguageId = "en";
	[Space(10)]
	public GameObject pageScroll;
	public GameObject pageHolder;
	public GameObject pageState;
	public bool isLoadingActive;
	public GameObject loadingScreen;
	public GameObject errorImage;
	public GameObject restartButton;
	public string searchText;
	[Space(10)]
	public bool updatePages;
	private bool wwwError;
	/// <summary>
	/// Set when the LoadMainPage coroutine starts. Update compares Time.realtimeSinceStartup
	/// against it to apply the timeOut limit.
	/// </summary>
	private float timeSinceLastStart;
	private GameObject virtualCM;
	public CanvasGroup pageHolderGroup;
	private CanvasGroup pageStateGroup;
	/// <summary>
	/// Current scene entries, one per tile. GetList, GetFavorites, GetRecent and GetRelateds assign
	/// a new array only after their download finishes.
	/// </summary>
	public GalvoDex3DContainer[] containers = new GalvoDex3DContainer[0];
	public bool fadeInPage;
	public bool doneLoading;
	public bool error;
	public int sceneCount = 10;
	public string htmlURL = string.Empty;
	public string languageId = string.Empty;
	/// <summary>
	/// Counts tiles filled by LoadImage with isStack false. Update compares it against
	/// containers.Length - containerLoadTreshold and then sets it back to 0.
	/// </summary>
	public int imageLoadedCount;
	public bool isLastPage;
	public GalvoDexAppController appController;
	public GalvodexLoginInfo galvodexLoginInfo;
	private GalvoDexAppAutoLogin autoLogin;
	private GalvoDexAndroidLoadingScreen loading;
	public GalvodexProfileInfo galvodexProfileInfo;
	public string categoryFilter = string.Empty;
	/// <summary>
	/// Next page to request. GetList sets it to 1 when reset is true and increments it after every
	/// request.
	/// </summary>
	public int pageNumber = 1;
	public Transform sceneTilePrefab;
	public GameObject moreButton;
	public int numberOfTilesPerPage = 20;
	public bool isPingSuccess;
	/// <summary>
	/// Number of images still allowed to be missing when Update initialises the tiles. Example: 20
	/// containers with a threshold of 3 lets SetContainers run once 17 images have loaded.
	/// </summary>
	public int containerLoadTreshold = 3;
	public Image profileImage;
	public bool watchSwipe = true;
	/// <summary>
	/// Index of the first container that has no tile yet. LoadImages starts from here and Reset
	/// sets it back to 0.
	/// </summary>
	private int imageArrayPosition;
	private bool invalidHTML;
	private bool isAlreadyTimedOut;
	/// <summary>
	/// Seconds allowed between the start of a page load and doneLoading before Update sets error.
	/// </summary>
	private int timeOut = 30;
	private Image profileImg;
	private string backupWebSessionID = string.Empty;
	private GameObject noSearchResultsMsg;
	private GalvoDexSceneAccessDataStruct galvoDexSceneAccessData = new GalvoDexSceneAccessDataStruct();
	public string lexikonId = string.Empty;
	public string loginToken = string.Empty;
	public string sessionId = string.Empty;
	public bool addedToRecivers;
	public bool callingMainPageAtStartup = true;
	public bool initProjects;
	public bool containersSet;
	private string[] _screenshotTitleArray = new string[3];
	public TextAsset testHTML;
	public SupportedLanguage[] appSupportedLanguages = new SupportedLanguage[0];
	public bool randomizeList;
	public bool randomizeCallback;
	public bool randomizeCallbackNeeded;

	public virtual void Awake()
	{
		// These reset the URL parts to fixed values at startup, and ChangeServerPrefix later
		// replaces urlPrefix and urlPostfix from the active server. Inspector values for these
		// fields therefore do not survive.
		urlPrefix = string.Empty;
		urlWWW = "www.";
		urlBody = "galvodex.";
		urlPostfix = "example/";
		urlMainPagePostfix = "lexikon.php?cmd=getlist&let=7";

		appController = GetComponent<GalvoDexAppController>();
	}

	/// <summary>
	/// Needs pageState to carry a CanvasGroup, and needs appController to have been fetched in
	/// Awake. The page state starts fully transparent, and tablets are forced into the list view.
	/// </summary>
	public virtual void Start()
	{
		var flag = true;
		pageStateGroup = pageState.GetComponent<CanvasGroup>();
		autoLogin = GetComponent<GalvoDexAppAutoLogin>();
		loading = GetComponent<GalvoDexAndroidLoadingScreen>();
		pageStateGroup.alpha = 0.0f;

		if (appController.utilities.IsDeviceTablet() == flag)
			appController.views.SetForced(ViewType.list);
	}

	/// <summary>
	/// Everything except the frame-rate logic waits for isPingSuccess. Until the ping succeeds, the
	/// connection check is repeated every frame.
	/// </summary>
	public virtual void Update()
	{
		var flag = true;

		if (isPingSuccess == flag)
		{
			// Alpha rises by Time.deltaTime, so a fade from 0 takes about one second. It is
			// clamped to 1 and the fade then stops.
			if (fadeInPage && !(pageHolderGroup.alpha >= 1.0f))
			{
				pageHolderGroup.alpha = pageHolderGroup.alpha + Time.deltaTime;

				if (!(pageHolderGroup.alpha < 1.0f))
				{
					pageHolderGroup.alpha = 1.0f;
					fadeInPage = false;
				}
			}

			// After timeOut seconds since the last page load with doneLoading still false, error
			// is set. This also stops doneLoading from ever triggering the fade-in.
			if (!doneLoading && !error && !(Time.realtimeSinceStartup - timeSinceLastStart <= timeOut) && !isAlreadyTimedOut)
				error = true;

			if (doneLoading && !error)
				fadeInPage = true;

			// The flag is cleared before Init starts, so Init runs only once, on the first frame
			// when login is no longer in progress.
			if (!appController.isLoginInProgress && callingMainPageAtStartup)
			{
				callingMainPageAtStartup = false;
				StartCoroutine(Init());
			}

			// The condition is re-checked every frame. Resetting imageLoadedCount to 0 stops the
			// repeat only when containers.Length exceeds containerLoadTreshold; for example, 2
			// containers with a threshold of 3 satisfies 0 >= -1 on every frame.
			if (doneLoading && imageLoadedCount >= containers.Length - containerLoadTreshold && !appController.isLoginInProgress && !appController.appError)
			{
				SetContainers();

				if (containersSet)
				{
					isLoadingActive = false;
					imageLoadedCount = 0;
					appController.ScrollToggle(true);
					loading.CallLoadingScreenFadeOut();
				}
			}
		}
		else
			appController.utilities.CallCheckInternetConnection();

		// In energy-saving mode the frame rate drops to 25 while the page scroll is still and goes
		// back to 50 while it moves vertically.
		if (appController.options.isSaveEnergy)
		{
			if (!(Mathf.Abs(pageScroll.GetComponent<ScrollRect>().velocity.y) <= 0))
				Application.targetFrameRate = 50;
			else
				Application.targetFrameRate = 25;
		}
		else
			Application.targetFrameRate = 50;
	}

	/// <summary>
	/// Puts the category back to ALL and clears the search, then waits for auto-login so that the
	/// subscription type is known. Premium users enter suggestions mode and load a search-style
	/// page; other users go through the parameterless LoadMainPage, which also clears the tiles.
	/// </summary>
	public virtual IEnumerator Init()
	{
		appController.category.currentCategory = CatType.ALL;
		searchText = string.Empty;
		yield return StartCoroutine(autoLogin.Init());

		if (galvodexLoginInfo.subscriptionType == SubscriptionType.premiumUser)
		{
			yield return StartCoroutine(SetSuggestionsMode());
			StartCoroutine(LoadMainPage(htmlURL, true));
		}
		else
			LoadMainPage();
	}

	/// <summary>
	/// Suggestions mode is marked only by searchText holding SUGGESTED_TAG. randomizeList makes
	/// AfterDownload shuffle the resulting tiles.
	/// </summary>
	public virtual IEnumerator SetSuggestionsMode()
	{
		searchText = SUGGESTED_TAG;
		appController.ShowMore(true);
		randomizeList = true;
		yield return null;
	}

	/// <summary>
	/// Same as the parameterless overload, but also sets categoryFilter to "SUG".
	/// </summary>
	public virtual IEnumerator SetSuggestionsMode(string cat)
	{
		searchText = SUGGESTED_TAG;
		categoryFilter = "SUG";
		appController.ShowMore(true);
		randomizeList = true;
		yield return null;
	}

	/// <summary>
	/// Hides the parent object of the VirtualCameraMenu until Load3D re-enables it. A languageId
	/// already saved in PlayerPrefs takes priority over the argument, so the argument only matters
	/// on first run.
	/// </summary>
	public virtual void InitLang(string _languageId, string galvoDexOpenUrlLangTemplate)
	{
		if (FindObjectOfType(typeof(VirtualCameraMenu)))
		{
			virtualCM = ((VirtualCameraMenu)FindObjectOfType(typeof(VirtualCameraMenu))).gameObject.transform.parent.gameObject;
			virtualCM.SetActive(false);
		}

		if (!PlayerPrefs.HasKey("languageId"))
		{
			languageId = LanguageData.GetUppercaseLanguageId(_languageId);
			PlayerPrefs.SetString("languageId", LanguageData.GetUppercaseLanguageId(languageId));
		}
		else
			languageId = PlayerPrefs.GetString("languageId");

		htmlURL = string.Empty;
		ChangeServerPrefix();
	}

	/// <summary>
	/// Must run after options.activeServer changes, because CreateUrl reads these fields and not
	/// the server directly.
	/// </summary>
	public virtual void ChangeServerPrefix()
	{
		urlPrefix = appController.options.activeServer.serverPrefix;
		urlPostfix = appController.options.activeServer.serverPostfix;
	}

	/// <summary>
	/// Called when leaving a 3D scene. It clears the bundle URL history, re-initialises the project
	/// tiles if profile info is present, shows the rating prompt, and hides the loading panel if it
	/// is still showing.
	/// </summary>
	public virtual void OnExit3D()
	{
		var flag = true;
		RenderPlayer.renderPlayer.ClearBundleUrlHistory();

		if (galvodexProfileInfo != null)
			SetContainers();

		appController.RateUsPopUp();
		if (appController.loadingPanel.gameObject.activeInHierarchy == flag)
			appController.loadingPanel.LoadingPanelOutFade();
	}

	/// <summary>
	/// Scrolling is switched off here, and LoadMore3D switches it back on after it appends a page.
	/// </summary>
	public virtual void LoadMore()
	{
		appController.ScrollToggle(false);
		StartCoroutine(LoadMore3D());
	}

	/// <summary>
	/// Fetches the next page with reset false, so GetList appends to the current containers and
	/// continues from pageNumber. Favorites are always refetched as a whole list.
	/// </summary>
	public virtual IEnumerator LoadMore3D()
	{
		if (!isLastPage)
		{
			isLoadingActive = true;
			loading.LoadMore(true);

			if (appController.category.currentCategory == CatType.FAV)
				yield return StartCoroutine(GetFavorites());
			else if (appController.searchActive)
				yield return StartCoroutine(GetList(categoryFilter, false, true));
			else
				yield return StartCoroutine(GetList(categoryFilter, false, false));

			// LoadImages is started without waiting, so doneLoading is set before the new tiles
			// are filled. Update's threshold check handles finishing the load.
			StartCoroutine(LoadImages());

			doneLoading = true;
			isLoadingActive = false;
			loading.LoadMore(false);
			appController.ScrollToggle(true);

			if (appController.views.activeView.type == ViewType.big)
				GameObject.Find("BigMoreHolder").SendMessage("FadeOutWithWait");

			if (appController.views.activeView.type == ViewType.list)
				GameObject.Find("ListMoreHolder").SendMessage("FadeOutWithWait");
		}
	}

	/// <summary>
	/// The enum name becomes categoryFilter, which GetList sends as subject_id.
	/// </summary>
	public virtual void SetCategoryFilter(CatType catID)
	{
		categoryFilter = string.Empty;
		categoryFilter = catID.ToString();
		appController.category.currentCategory = catID;
		LoadMainPage(htmlURL + categoryFilter);
	}

	/// <summary>
	/// Enum.Parse throws an ArgumentException if catID is not a CatType name. This happens before
	/// any load starts, but after categoryFilter has already been overwritten.
	/// </summary>
	public virtual void SetCategoryFilter(string catID)
	{
		categoryFilter = string.Empty;
		categoryFilter = catID;
		appController.category.currentCategory = (CatType)Enum.Parse(typeof(CatType), categoryFilter);
		LoadMainPage(htmlURL + categoryFilter);
	}

	/// <summary>
	/// Spaces become '+' so the term fits in the query string; for example "red heart" is sent as
	/// "red+heart". A null argument throws at Replace.
	/// </summary>
	public virtual void DoSearch(string _searchText)
	{
		appController.searchActive = true;
		searchText = _searchText.Replace(" ", "+");
		StartCoroutine(LoadMainPage(string.Empty, true));
		appController.ShowMore(true);
	}

	public virtual void LoadMainPage()
	{
		appController.search.EnableSearch();
		Reset();
		StartCoroutine(LoadMainPage(htmlURL, false));
		appController.searchActive = false;
	}

	/// <summary>
	/// searchActive is true only for a real search, not for suggestions mode, which reuses
	/// searchText.
	/// </summary>
	public virtual void LoadMainPage(bool _isSearchResultsPage)
	{
		appController.search.EnableSearch();
		Reset();
		StartCoroutine(LoadMainPage(htmlURL, _isSearchResultsPage));
		appController.searchActive = _isSearchResultsPage && searchText != SUGGESTED_TAG;
	}

	public virtual void LoadMainPage(string _htmlURL)
	{
		StartCoroutine(LoadMainPage(_htmlURL, false));
		appController.searchActive = false;
	}

	/// <summary>
	/// Main list load. It fades in the loading panel, clears the tiles, routes to the fetch that
	/// matches the current category, builds the tiles, and then hands off to AfterDownload. The
	/// _htmlURL argument does not take part in building the request.
	/// </summary>
	public virtual IEnumerator LoadMainPage(string _htmlURL, bool _isSearchResultsPage)
	{
		if (!_isSearchResultsPage)
			searchText = string.Empty;

		var isSearchResultsPage = _isSearchResultsPage;
		
		// Free and premium users viewing ALL are switched into suggestions mode and treated as a
		// search page. As a result, categoryFilter is cleared below and GetList sends
		// search=SUGGESTED_TAG.
		if (
			(galvodexLoginInfo.subscriptionType == SubscriptionType.freeUser || galvodexLoginInfo.subscriptionType == SubscriptionType.premiumUser) && 
			appController.category.currentCategory == CatType.ALL)
		{
			yield return StartCoroutine(SetSuggestionsMode());
			isSearchResultsPage = true;
		}
		else
		{
			randomizeList = false;
		}

		// Shows the loading panel and waits 0.3 s for its fade only when the panel is not already
		// active.
		if (!appController.loadingPanel.gameObject.activeInHierarchy && !RuntimeServices.EqualityOperator(appController.loadingPanel.gameObject.GetComponent<CanvasGroup>().alpha == 0, 1))
		{
			appController.loadingPanel.LoadingPanelInFade();
			yield return new WaitForSeconds(0.3f);
		}

		if (!isSearchResultsPage)
			appController.searchActive = false;

		// State is cleared before fetching. Setting timeSinceLastStart restarts the timeout that
		// Update checks.
		Reset();
		doneLoading = false;
		fadeInPage = false;
		timeSinceLastStart = Time.realtimeSinceStartup;
		// Search pages drop the category filter. Their request carries search and page instead of
		// subject_id.
		categoryFilter = !isSearchResultsPage ? categoryFilter : string.Empty;
		isLoadingActive = true;
		var getSceneResults = new SceneResults();

		if (appController.category.currentCategory == CatType.FAV)
			yield return StartCoroutine(GetFavorites());
		else if (appController.category.currentCategory == CatType.REC)
			yield return StartCoroutine(GetRecent());
		else if (appController.category.currentCategory == CatType.SUG)
		{
			// StartCoroutine runs SetSuggestionsMode up to its yield straight away. searchText and
			// categoryFilter are therefore already changed when GetList reads them.
			StartCoroutine(SetSuggestionsMode("SUG"));
			yield return StartCoroutine(GetList(categoryFilter, true, true));
		}
		else
			yield return StartCoroutine(GetList(categoryFilter, true, isSearchResultsPage));

		if (getSceneResults.success)
		{
			if (getSceneResults.sceneCount > 0)
			{
				appController.SetSceneResults(getSceneResults.sceneCount, getSceneResults.success);
				yield return StartCoroutine(LoadImages());
			}
			else if (isSearchResultsPage)
				appController.search.NoSearchResults();
			else
				appController.NoScenesToLoad();
		}
		else
			appController.ErrorLoadingScenelist();

		// AfterDownload is started without waiting. The "more" button decision below may override
		// the one GetList made from isLastPage.
		doneLoading = true;
		StartCoroutine(AfterDownload());

		// The "more" button is hidden for NEW, REC, FAV and SUG, and in suggestions mode. On
		// search pages it is shown unless suggestions mode is active.
		if (!isSearchResultsPage)
		{
			if (categoryFilter == "NEW" || categoryFilter == "REC" || categoryFilter == "FAV" || searchText == "_javasolt" || categoryFilter == "SUG")
				appController.ShowMore(false);
			else
				appController.ShowMore(true);
		}
		else
		{
			if (searchText != "_javasolt")
				appController.ShowMore(true);
		}
	}

	/// <summary>
	/// Removes the current tile objects and reloads. An active real search, or suggestions in the
	/// SUG category, reloads as a search page. Anything else reloads the plain list, which for free
	/// and premium users on ALL re-enters suggestions mode.
	/// </summary>
	public virtual IEnumerator ReloadPage()
	{
		if (!appController.loadingPanel.gameObject.activeInHierarchy)
		{
			appController.loadingPanel.LoadingPanelInFade();
			yield return new WaitForSeconds(0.3f);
		}

		if (appController.views.activeView.type == ViewType.big)
			m3DStatic.DestroyAllChildren(pageHolder, 1, 0);
		else
			m3DStatic.DestroyAllChildren(pageHolder, 0, 0);

		if (searchText != string.Empty)
		{
			if (searchText != SUGGESTED_TAG || appController.category.currentCategory == CatType.SUG)
			{
				LoadMainPage(true);
				yield break;
			}
		}

		LoadMainPage();
	}

	/// <summary>
	/// Like ReloadPage, but sets the search text from the caller. An empty search text loads
	/// _category through SetCategoryFilter(string), which must be a CatType name.
	/// </summary>
	public virtual IEnumerator DirectReloadPage(string _category, string _searchText)
	{
		if (!appController.loadingPanel.gameObject.activeInHierarchy)
		{
			appController.loadingPanel.LoadingPanelInFade();
			yield return new WaitForSeconds(0.3f);
		}

		if (appController.views.activeView.type == ViewType.big)
			m3DStatic.DestroyAllChildren(pageHolder, 1, 0);
		else
			m3DStatic.DestroyAllChildren(pageHolder, 0, 0);

		searchText = _searchText;

		if (searchText != string.Empty)
			StartCoroutine(LoadMainPage(string.Empty, true));
		else
			SetCategoryFilter(_category);
	}

	public virtual int GetNumberOfTiles()
	{
		return containers.Length;
	}

	public virtual void ResetLoading()
	{
		error = false;
		doneLoading = false;
		fadeInPage = false;
		Reset();
	}

	public virtual void CallReloadPage()
	{
		StartCoroutine(ReloadPage());
	}

	/// <summary>
	/// Calls InitProject on every GalvoDexAppProject in the scene, tiles included. containersSet
	/// tells Update that this step has happened.
	/// </summary>
	public virtual void SetContainers()
	{
		var fts = (GalvoDexAppProject[])FindObjectsOfType(typeof(GalvoDexAppProject));

		for (int i = 0; i < fts.Length; i++)
			fts[i].InitProject();

		containersSet = true;
	}

	/// <summary>
	/// DestroyImmediate removes each tile in the same frame, before new tiles are built. The
	/// containers array itself is kept, and imageArrayPosition goes back to 0 so the next
	/// LoadImages rebuilds from the first entry.
	/// </summary>
	public virtual void Reset()
	{
		int i = default(int);
		i = 0;

		for (; i < containers.Length; i++)
			DestroyImmediate(containers[i].button);

		imageArrayPosition = 0;
		HardReset();
	}

	/// <summary>
	/// Unity names instantiated objects with "(Clone)", so this removes every instantiated project
	/// object, including ones that no container references.
	/// </summary>
	public virtual void HardReset()
	{
		var fts = (GalvoDexAppProject[])FindObjectsOfType(typeof(GalvoDexAppProject));

		for (int i = 0; i < UnityScript.Lang.Extensions.get_length(fts); i++)
		{
			if (fts[i].gameObject.name.Contains("Clone"))
				DestroyImmediate(fts[i].gameObject);
		}
	}

	/// <summary>
	/// Wraps containers in a stack so the inner coroutine can replace the array. The result is
	/// copied back only after the download finishes.
	/// </summary>
	public virtual IEnumerator GetList(string cat, bool reset, bool isSearchResultsPage)
	{
		var cs = new GalvoDex3DContainerStack(containers);
		yield return StartCoroutine(GetList(cs, cat, reset, isSearchResultsPage));
		containers = cs.containers;
	}

	/// <summary>
	/// Downloads one page of the scene list and appends its items to cs. When the response has no
	/// items on a search page, it shows a "no results" tile instead.
	/// </summary>
	public virtual IEnumerator GetList(GalvoDex3DContainerStack cs, string cat, bool reset, bool isSearchResultsPage)
	{
		if (noSearchResultsMsg)
		{
			DestroyImmediate(noSearchResultsMsg);
			noSearchResultsMsg = null;
		}

		// With reset, the list restarts at page 1 with an empty array. Without reset, new items
		// are appended to the existing entries.
		if (reset)
			pageNumber = 1;

		if (reset)
			cs.containers = new GalvoDex3DContainer[0];

		var @params = string.Empty;
		// Non-search example: CreateUrl() +
		// "EN/Media/api/list?PHPSESSID=<id>&SID=<id>&m3dplayer_version=1.<n>&type=7&subject_id=<cat>&page=1&items_per_page=10".
		// Search requests send search and page only.
		@params += "?PHPSESSID=" + sessionId + "&SID=" + sessionId;
		@params += "&m3dplayer_version=1." + RenderPlayer.renderPlayer.versionNumber;
		@params += "&type=7";

		if (isSearchResultsPage)
		{
			@params += "&search=" + searchText;
			@params += "&page=" + pageNumber;
		}
		else
		{
			@params += "&subject_id=" + cat;
			@params += "&page=" + pageNumber;
			@params += "&items_per_page=" + sceneCount;
		}

		var listUrl = CreateUrl() + LanguageData.GetUppercaseLanguageId(languageId) + "/Media/api/list" + @params;
		
		var listData = RenderPlayer.downloadManager.CreateDownload(listUrl);

		yield return StartCoroutine(listData.WaitForDownload());
		// The session id returned with this response is used by every later request in this class.
		sessionId = listData.GetSessionID();

		if (
			string.IsNullOrEmpty(listData.error) && 
			!kUtils.StringEmpty(listData.text)
		)
		{
			var listJSON = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(listData.text));

			// The last page is reached when pageNumber >= number_of_pages; for example, page 3 of
			// 3 sets isLastPage. In the big view during suggestions mode it stays false. If the
			// key is absent, the previous value is kept.
			if (kJson.JsonContainsKey(listJSON, "data/number_of_pages"))
			{
				var number = kJson.JsonToInt(listJSON["data"]["number_of_pages"]);

				if (pageNumber >= number && (appController.views.activeView.type != ViewType.big || !(searchText == SUGGESTED_TAG)))
					isLastPage = true;
				else
					isLastPage = false;
			}

			if (kJson.JsonContainsKey(listJSON, "data/items"))
			{
				var itemsJSON = kJson.JsonGetData(listJSON, "data/items");
				GetScenesFromJSON(cs, itemsJSON);
			}
			else if (isSearchResultsPage)
			{
				// The "no results" tile is kept in noSearchResultsMsg so that the next GetList
				// call destroys it first.
				var _prefab = (GameObject)Resources.Load("Prefabs/projectContainer_list_text", typeof(GameObject));
				noSearchResultsMsg = (GameObject)Instantiate(_prefab);
				noSearchResultsMsg.transform.SetParent(pageHolder.transform, false);
				noSearchResultsMsg.transform.localScale = new Vector3(1, 1, 1);
				var _text = noSearchResultsMsg.transform.Find("text_Text").gameObject.GetComponent<Text>();

				if (_text != (Text) null)
					_text.text = appController.language.GetLanguageItem("no_search_result", _text);
			}
		}

		// pageNumber advances after every request, whether or not the download succeeded.
		pageNumber++;

		if (isLastPage)
			appController.ShowMore(false);
		else
			appController.ShowMore(true);
	}

	public virtual void ErrorInLoading()
	{
	}

	/// <summary>
	/// Always starts from an empty stack, so favorites replace the whole list and are not paged.
	/// </summary>
	public virtual IEnumerator GetFavorites()
	{
		appController.ShowMore(false);
		var cs = new GalvoDex3DContainerStack(new GalvoDex3DContainer[0]);
		yield return StartCoroutine(GetFavorites(cs));
		containers = cs.containers;
	}

	public virtual IEnumerator GetFavorites(GalvoDex3DContainerStack cs)
	{
		// An empty favorites string shows a toast and adds no containers.
		if (string.IsNullOrEmpty(autoLogin.favorites))
		{
			appController.utilities.PopToast("favorites_empty", 5);
			yield break;
		}

		var arr = new string[0];
		autoLogin.favorites = m3DStatic.TrimExtraSpaces(autoLogin.favorites);
		// Favorites are a space-separated list of full ids in the form "sceneId#lexikonID". Each
		// valid id is requested once. An entry that fails validation, or that repeats an earlier
		// one, is removed from the saved string with Replace, which removes every occurrence of
		// it.
		var ids = autoLogin.favorites.Split(new[] {" "[0]});

		for (int index = 0, count = ids.Length; index < count; index++)
		{
			if (
				m3DStatic.ValidateFullId(ids[index]) && 
				!m3DStatic.ArrayContains(arr, ids[index])
			)
			{
				arr = (string[])RuntimeServices.AddArrays(typeof(string), arr, new[] {ids[index]});
			}
			else if (ids[index] != string.Empty)
			{
				autoLogin.favorites = autoLogin.favorites.Replace(ids[index], string.Empty);
			}
		}

		PlayerPrefs.SetString("Favorites", autoLogin.favorites);
		PlayerPrefs.Save();
		yield return StartCoroutine(GetJSONFromArray(cs, arr));
	}

	public virtual IEnumerator GetRecent()
	{
		appController.ShowMore(false);
		var cs = new GalvoDex3DContainerStack(new GalvoDex3DContainer[0]);
		yield return StartCoroutine(GetRecent(cs));
		containers = cs.containers;
	}

	/// <summary>
	/// Same flow as GetFavorites, using the played list. Only invalid entries are removed from the
	/// saved string; duplicates stay saved but are requested once.
	/// </summary>
	public virtual IEnumerator GetRecent(GalvoDex3DContainerStack cs)
	{
		if (string.IsNullOrEmpty(autoLogin.played))
		{
			appController.utilities.PopToast("recent_empty", 5);
			yield break;
		}

		var arr = new string[0];
		autoLogin.played = m3DStatic.TrimExtraSpaces(autoLogin.played);
		var ids = autoLogin.played.Split(new[] {" "[0]});

		for (int index = 0, count = ids.Length; index < count; index++)
		{
			if (
				m3DStatic.ValidateFullId(ids[index]) && 
				!m3DStatic.ArrayContains(arr, ids[index])
			)
			{
				arr = (string[])RuntimeServices.AddArrays(typeof(string), arr, new[] {ids[index]});
			}
			else if (!m3DStatic.ValidateFullId(ids[index]) && ids[index] != string.Empty)
			{
				autoLogin.played = autoLogin.played.Replace(ids[index], string.Empty);
			}
		}

		PlayerPrefs.SetString("Played", autoLogin.played);
		PlayerPrefs.Save();
		yield return StartCoroutine(GetJSONFromArray(cs, arr));
	}

	/// <summary>
	/// Replaces the list with related scenes for sceneId. A negative maxSugs means no limit, and 0
	/// adds nothing.
	/// </summary>
	public virtual IEnumerator GetRelateds(string sceneId, int maxSugs)
	{
		appController.ShowMore(false);
		var cs = new GalvoDex3DContainerStack(new GalvoDex3DContainer[0]);
		yield return StartCoroutine(GetRelateds(cs, sceneId, maxSugs));
		containers = cs.containers;
	}

	/// <summary>
	/// Requests lexikon.php with acmd=related_json. The response is parsed by GetScenesFromJSON as
	/// an object keyed by scene id.
	/// </summary>
	public virtual IEnumerator GetRelateds(
		GalvoDex3DContainerStack cs, 
		string sceneId, 
		int maxSugs
	)
	{
		var url = string.Empty;
		url += "?PHPSESSID=" + sessionId + "&SID=" + sessionId;
		url += "&m3dplayer_version=1." + RenderPlayer.renderPlayer.versionNumber;
		url += "&acmd=related_json";
		url += "&azon=" + sceneId;
		url += "&lang_id=" + LanguageData.GetUppercaseLanguageId(languageId);
		
		var relatedUrl = CreateUrl() + "lexikon.php" + url;

		var wwwRelatedData = RenderPlayer.downloadManager.CreateDownload(relatedUrl);

		yield return StartCoroutine(wwwRelatedData.WaitForDownload());

		if (
			string.IsNullOrEmpty(wwwRelatedData.error) && 
			!kUtils.StringEmpty(wwwRelatedData.text)
		)
		{
			GetScenesFromJSON(
				cs,
				JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(wwwRelatedData.text)),
				maxSugs
			);
		}
	}

	/// <summary>
	/// Downloads the details of each "sceneId#lexikonID" entry one at a time; for example "123#456"
	/// gives sceneId "123" and lexikonID "456". An entry without '#' throws at [1]. Failed
	/// downloads and responses without data/item are skipped.
	/// </summary>
	public virtual IEnumerator GetJSONFromArray(
		GalvoDex3DContainerStack containerStack, 
		string[] arr
	)
	{
		if (arr == null || arr.Length == 0)
			yield break;

		var detailsApiUrl = CreateUrl() + LanguageData.GetUppercaseLanguageId(languageId) + "/Media/api/detail?lexikon_id=";

		for (int i = 0; i < arr.Length; i++)
		{
			if (arr[i].Length > 0)
			{
				var lexikonID = arr[i].Split(new[] {"#"[0]})[1];
				var sceneId = arr[i].Split(new[] {"#"[0]})[0];

				var sceneData = RenderPlayer.downloadManager.CreateDownload(detailsApiUrl + lexikonID);

				yield return StartCoroutine(sceneData.WaitForDownload());

				if (!string.IsNullOrEmpty(sceneData.error) || kUtils.StringEmpty(sceneData.text))
					continue;

				var sceneJson = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(sceneData.text));
				if (!kJson.JsonContainsKey(sceneJson, "data/item"))
					continue;
				var item = sceneJson["data"]["item"];
				var categoryPath = kJson.JsonToString(item["category"]);
				// Only the first segment of the category path is used; for example "A/B" gives
				// "A". Enum.Parse throws if it is not a CatType name, which ends the coroutine
				// after this container has already been appended.
				var category = categoryPath.Split(new[] {"/"[0]})[0];
				var sceneFolder = "elnono3D/" + categoryPath + "/" + sceneId;

				var container = new GalvoDex3DContainer(
					kJson.JsonToString(item["url"]),
					kJson.JsonToString(item["title"]),
					kJson.JsonToString(item["description"]),
					true,
					kJson.JsonToBoolean(item["isFree"]),
					sceneFolder,
					lexikonID
				);

				// The container is a reference type (it is compared with null elsewhere), so
				// fields set after appending still update the stored entry.
				containerStack.containers = (GalvoDex3DContainer[])RuntimeServices.AddArrays(
					typeof(GalvoDex3DContainer),
					containerStack.containers,
					new[] {container});

				container.sceneId = sceneId;
				container.categoryInString = category;
				container.category = (CatType)Enum.Parse(typeof(CatType), category);
				container.categoryPath = categoryPath;
			}
		}
	}

	public virtual void GetScenesFromJSON(GalvoDex3DContainerStack containerStack, JsonData json)
	{
		GetScenesFromJSON(containerStack, json, -1);
	}

	/// <summary>
	/// Iterates the JSON object, where each key is a scene id, and appends one container per entry.
	/// When maxScenes is negative there is no limit; otherwise only the first maxScenes entries are
	/// used. Any exception is swallowed, which ends parsing while keeping the entries added so far.
	/// </summary>
	public virtual void GetScenesFromJSON(GalvoDex3DContainerStack containerStack, JsonData json, int maxScenes)
	{
		try
		{
			var entry = default(KeyValuePair<string, JsonData>);
			int count = 0;
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator((object) json);
			
			while (enumerator.MoveNext())
			{
				entry = (KeyValuePair<string, JsonData>) enumerator.Current;
				
				if (maxScenes < 0 || count < maxScenes)
				{
					// The last '-'-separated part of the item url is passed as the constructor's
					// last argument, the slot GetJSONFromArray fills with the lexikon id. For
					// example, a url ending "foo-42" passes "42".
					var urlParts = kJson.JsonToString(entry.Value["url"]).Split(new[] {"-"[0]});
					var sceneId = urlParts[urlParts.Length - 1];
					UnityRuntimeServices.Update(enumerator, (object) entry);
					var category = kJson.JsonToString(entry.Value["category"]).Split(new[] {"/"[0]})[0];
					UnityRuntimeServices.Update(enumerator, (object) entry);
					var categoryPath = kJson.JsonToString(entry.Value["category"]);
					UnityRuntimeServices.Update(enumerator, (object) entry);
					// This folder is where GetScreenshotTitlesFromDBInit looks for dbinit.txt.
					var sceneFolder = "elnono3D/" + categoryPath + "/" + kJson.JsonToString(entry.Key);
					UnityRuntimeServices.Update(enumerator, (object) entry);

					containerStack.containers = (GalvoDex3DContainer[])RuntimeServices.AddArrays(
						typeof(GalvoDex3DContainer),
						containerStack.containers,
						new[]
						{
							new GalvoDex3DContainer(
								kJson.JsonToString(entry.Value["url"]), 
								kJson.JsonToString(entry.Value["title"]), 
								kJson.JsonToString(entry.Value["description"]), 
								true, 
								kJson.JsonToBoolean(entry.Value["isFree"]),
								sceneFolder, 
								sceneId
							)
						});

					UnityRuntimeServices.Update(enumerator, (object) entry);
					var added = containerStack.containers[containerStack.containers.Length - 1];
					// sceneId is taken from the JSON key, not from the url.
					added.sceneId = kJson.JsonToString(entry.Key);
					UnityRuntimeServices.Update(enumerator, (object) entry);
					added.categoryInString = category;
					added.category = (CatType) Enum.Parse(typeof(CatType), category);
					added.categoryPath = categoryPath;
					count++;
				}
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Downloads the container's dbinit.txt, sets its feature flags, and reads the keys of the
	/// controlButtons object as screenshot titles. The carousel is shown, and LoadScreenshots
	/// started, only when at least one title exists. A JSON error is logged and leaves the titles
	/// null, which hides the carousel. A missing folder or a failed download calls
	/// DetailsLoadFailed.
	/// </summary>
	public virtual IEnumerator GetScreenshotTitlesFromDBInit(GalvoDex3DContainer container)
	{
		var url = string.Empty;
		JsonData json = null;
		// Cleared first so that titles from an earlier call cannot remain after a failure.
		container.screenshotTitleArray = null;

		if (!string.IsNullOrEmpty(container.sceneFolder))
		{
			url = CreateUrl() + container.sceneFolder + "/dbinit.txt" + "?PHPSESSID=" + sessionId + "&SID=" + sessionId;
		}
		else
		{
			url = string.Empty;
		}

		if (url != string.Empty)
		{
			var screenshotDownload = RenderPlayer.downloadManager.CreateDownload(url);

			yield return StartCoroutine(screenshotDownload.WaitForDownload());

			if (string.IsNullOrEmpty(screenshotDownload.error) && !kUtils.StringEmpty(screenshotDownload.text))
			{
				var dbinitString = screenshotDownload.text;
				GetInfoFromDBInit(dbinitString, container);
				JsonData controlButtonsJsonData = null;
				string[] controlButtonsJsonDataKeys = null;

				try
				{
					json = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(dbinitString));

					if (kJson.JsonContainsKey(json, "controlButtons"))
					{
						controlButtonsJsonData = json["controlButtons"];
						controlButtonsJsonDataKeys = new string[0];

						if (controlButtonsJsonData != null)
						{
							var enumerator = UnityRuntimeServices.GetEnumerator(controlButtonsJsonData);
							
							while (enumerator.MoveNext())
							{
								var buttonKvp = (KeyValuePair<string, JsonData>) enumerator.Current;
								controlButtonsJsonDataKeys = (string[])RuntimeServices.AddArrays(typeof(string), controlButtonsJsonDataKeys, new[] {buttonKvp.Key});
								UnityRuntimeServices.Update(enumerator, (object) buttonKvp);
							}
						}
					}
				}
				catch (Exception e)
				{
					Debug.Log(e);
				}

				container.screenshotTitleArray = controlButtonsJsonDataKeys;

				if (controlButtonsJsonDataKeys != null && controlButtonsJsonDataKeys.Length >= 1)
				{
					appController.details.coruselHolder.SetActive(true);
					StartCoroutine(LoadScreenshots(container));
				}
				else
					appController.details.coruselHolder.SetActive(false);
			}
			else
			{
				DetailsLoadFailed();
			}
		}
		else
		{
			DetailsLoadFailed();
		}
	}

	public virtual void DetailsLoadFailed()
	{
		appController.details.coruselHolder.SetActive(false);
		appController.loadingPanel.LoadingPanelOutFade();
	}

	/// <summary>
	/// Matches plain substrings anywhere in the file text. Flags are only ever set, never cleared,
	/// so a container that is reused keeps earlier flags.
	/// </summary>
	public virtual void GetInfoFromDBInit(string dbText, GalvoDex3DContainer container)
	{
		if (dbText.Contains("narration"))
			container.narration = true;

		if (dbText.Contains("animation"))
			container.animations = true;

		// "narranim" contains neither "narration" nor "animation", so this check is needed to set
		// both of those flags.
		if (dbText.Contains("narranim"))
		{
			container.animAndNar = true;
			container.animations = true;
			container.narration = true;
		}

		if (dbText.Contains("walking"))
			container.walk = true;

		if (dbText.Contains("quizgame"))
			container.exercise = true;

		if (dbText.Contains("othergame"))
			container.game = true;
	}

	/// <summary>
	/// Creates one tile from the active view's prefab for each container from imageArrayPosition
	/// onward, and loads its image before moving to the next. The big view uses the small image and
	/// the list view uses the icon; other view types get a tile with no image. Storing i back means
	/// a later call only handles newly appended containers.
	/// </summary>
	public virtual IEnumerator LoadImages()
	{
		int i = default(int);
		i = imageArrayPosition;

		while (i < containers.Length)
		{
			containers[i].button = ((GameObject) Instantiate(appController.views.activeView.container)).gameObject;
			containers[i].button.transform.SetParent(pageHolder.transform, false);
			containers[i].button.transform.localScale = new Vector3(1, 1, 1);

			if (appController.views && appController.views.activeView != null && appController.views.activeView.type == ViewType.big)
				yield return StartCoroutine(LoadImage(containers[i], false, ImageType.small));
			else if (appController.views && appController.views.activeView != null && appController.views.activeView.type == ViewType.list)
				yield return StartCoroutine(LoadImage(containers[i], false, ImageType.icon));

			i++;
		}

		imageArrayPosition = i;
	}

	/// <summary>
	/// Shuffles the tile order for ALL and SUG when randomizeList is set. For free and premium
	/// users, randomizeList is cleared after one use. It then waits for any extra scene push,
	/// scrolls to the top, and hides the loading panel one frame later.
	/// </summary>
	public virtual IEnumerator AfterDownload()
	{
		if (randomizeList && (appController.category.currentCategory == CatType.ALL || appController.category.currentCategory == CatType.SUG))
		{
			randomizeCallbackNeeded = true;

			if (appController.views.activeView.type == ViewType.big)
				m3DStatic.RandomizeChildIndex(pageHolder, true);
			else if (appController.views.activeView.type == ViewType.list)
				m3DStatic.RandomizeChildIndex(pageHolder, false);
		}
		else
		{
			randomizeCallbackNeeded = false;
		}

		if (galvodexLoginInfo.subscriptionType == SubscriptionType.freeUser || galvodexLoginInfo.subscriptionType == SubscriptionType.premiumUser)
			if (randomizeList)
				randomizeList = false;

		if (galvodexLoginInfo.subscriptionType == SubscriptionType.premiumUser && appController.category.currentCategory == CatType.SUG)
			yield return StartCoroutine(appController.model.Push3DMenu());

		if (galvodexLoginInfo.subscriptionType == SubscriptionType.freeUser && appController.category.currentCategory == CatType.ALL)
			yield return StartCoroutine(appController.model.PushFreeScenes());

		StartCoroutine(appController.utilities.ScrollTop());
		yield return new WaitForEndOfFrame();
		appController.loadingPanel.LoadingPanelOutFade();
	}

	/// <summary>
	/// Downloads the image for imageType and stores it on the container as a sprite. With isStack
	/// false, it also sets up the tile's text and links the tile to its container. On any failure
	/// the tile is destroyed and appError is set, which stops Update's SetContainers step.
	/// </summary>
	public virtual IEnumerator LoadImage(GalvoDex3DContainer container, bool isStack, ImageType imageType)
	{
		Texture2D texture = null;

		var imgUrl = string.Empty;

		if (imageType == ImageType.icon)
			imgUrl = container.iconImageUrl;
		else if (imageType == ImageType.small)
			imgUrl = container.smallImageUrl;
		else if (imageType == ImageType.full)
			imgUrl = container.fullImageUrl;

		var dl = RenderPlayer.downloadManager.CreateDownload(imgUrl);
		yield return StartCoroutine(dl.WaitForDownload());
		yield return new WaitForEndOfFrame();

		if (string.IsNullOrEmpty(dl.error))
		{
			if (dl.texture)
			{
				texture = dl.texture;
				texture.wrapMode = TextureWrapMode.Clamp;
			}
			else
			{
				appController.ErrorString("Hiba a texture letöltésében");
				appController.appError = true;
			}

			if (container != null && texture)
			{
				if (imageType == ImageType.small)
					container.smallImage = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
				else if (imageType == ImageType.icon)
					container.iconImage = Sprite.Create(
						texture, new Rect(
							(texture.width - texture.height) / 2,
							0,
							texture.height,
							texture.height
						),
						new Vector2(0.5f, 0.5f)
					);

				if (container.button)
				{
					if (!isStack)
					{
						container.button.SetActive(true);

						var titleText = container.button.GetComponentInChildren<TitleScript>().GetComponent<Text>();
						var descriptionText = container.button.transform.Find("Description").GetComponent<Text>();

						// Both branches call RevereseTextAlignment on the title and description.
						// RTL languages have their text converted for the label width; other
						// languages are shortened with dots to fit the label.
						if (appController.language.isRTL)
						{
							m3DStatic.RevereseTextAlignment(titleText);
							m3DStatic.RevereseTextAlignment(descriptionText);
							var style = m3DStatic.GetDefaultStyle(descriptionText);
							titleText.text = kConverter.TextToRTL(
								container.title, 
								container.button.transform.Find("Title").GetComponent<Text>().rectTransform.rect.width,
								style,
								false,
								false,
								true,
								null
							);

							descriptionText.text = kConverter.TextToRTL(
								container.description,
								descriptionText.rectTransform.rect.width,
								style,
								false,
								false,
								true,
								null
							);
						}
						else
						{
							m3DStatic.RevereseTextAlignment(titleText);
							m3DStatic.RevereseTextAlignment(descriptionText);
							titleText.text = m3DStatic.FitTextToRectWithDots(container.title, titleText);
							descriptionText.text = m3DStatic.FitTextToRectWithDots(container.description, descriptionText);
						}

						// Links the tile's project to its container so the click handlers can find
						// the scene. The imageLoadedCount increment drives Update's completion
						// check.
						container.button.GetComponentInChildren<GalvoDexAppProject>().container = container;
						imageLoadedCount++;
					}

					var thumbnail = container.button.GetComponentInChildren<GalvoDexUISceneThumbnail>().transform.GetComponent<Image>();

					// A sprite is assigned only when the active view matches the image type just
					// loaded.
					if (appController.views.activeView.type == ViewType.big && imageType == ImageType.small)
						thumbnail.sprite = container.smallImage;
					else if (appController.views.activeView.type == ViewType.big && imageType == ImageType.full)
						thumbnail.sprite = container.fullImage;
					else if (appController.views.activeView.type == ViewType.list && imageType == ImageType.icon)
						thumbnail.sprite = container.iconImage;
				}
			}
			else
			{
				appController.ErrorString("Hiba a Container, Container image-ben");
				Destroy(container.button);
				appController.appError = true;
			}
		}
		else
		{
			appController.ErrorString("Hiba a GetDownload-ban");
			Destroy(container.button);
			appController.appError = true;
		}
	}

	/// <summary>
	/// Because coruselImages is emptied first, the check below always passes. Each title is fetched
	/// as screenshotFolder/title.jpg, one at a time. A failed download removes one empty slot from
	/// the details view.
	/// </summary>
	public virtual IEnumerator LoadScreenshots(GalvoDex3DContainer container)
	{
		container.coruselImages = new Sprite[0];

		if (container.coruselImages.Length == 0)
		{
			int i = 0;
			appController.details.ClearScreenshots(container.screenshotTitleArray.Length);

			while (container.screenshotTitleArray.Length > i)
			{
				var url = CreateUrl() + container.screenshotFolder + "/" + container.screenshotTitleArray[i] + ".jpg" + "?PHPSESSID=" + sessionId + "&SID=" + sessionId;
				var dl = RenderPlayer.downloadManager.CreateDownload(url);
				yield return StartCoroutine(dl.WaitForDownload());

				if (string.IsNullOrEmpty(dl.error))
				{
					if (dl.texture)
					{
						var texture = dl.texture;

						if (texture.width == 980 && texture.height == 610)
						{
							texture.wrapMode = TextureWrapMode.Clamp;
							var tempImage = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
							container.coruselImages = (Sprite[])RuntimeServices.AddArrays(typeof(Sprite), container.coruselImages, new[] {tempImage});
							appController.details.SetScreenshot(tempImage);
						}
						else
						{
							texture.wrapMode = TextureWrapMode.Clamp;
							// Textures that are not exactly 980×610 are resized in place to
							// 980×610; for example, 1960×1220 becomes 980×610.
							TextureScale.Bilinear(texture, 980, 610);
							var smallTempImage = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
							container.coruselImages = (Sprite[])RuntimeServices.AddArrays(typeof(Sprite), container.coruselImages, new[] {smallTempImage});
							appController.details.SetScreenshot(smallTempImage);
						}
					}
					else
					{
						appController.appError = true;
					}
				}
				else
					appController.details.RemoveEmptyScreenshotContainer();

				i++;
			}
		}
	}

	/// <summary>
	/// Matches by lexikonID and does not stop at the first match, so every container with that id
	/// is handled. playedCount rises even when nothing loads. With onlyOneFree set, a scene loads
	/// only while onlyOneLeft is 1, which is then consumed and saved.
	/// </summary>
	public virtual void OnClick3D(string lexikonID)
	{
		for (int i = 0; i < containers.Length; i++)
		{
			if (doneLoading && containers[i].lexikonID == lexikonID)
			{
				appController.playedCount = appController.playedCount + 1;
				watchSwipe = false;

				if (appController.onlyOneFree && appController.onlyOneLeft == 1)
				{
					appController.onlyOneLeft = 0;
					appController.SaveOnlyOne();
					Load3D(containers[i]);
				}
				else if (!appController.onlyOneFree)
					Load3D(containers[i]);
			}
		}
	}

	/// <summary>
	/// Same rules as OnClick3D for the given container. It first waits for AddtoPlayed, and sets
	/// shouldPopUp when laterSelected is set.
	/// </summary>
	public virtual IEnumerator OnClick3DSceneId(GalvoDex3DContainer _container)
	{
		if (doneLoading)
		{
			if (appController.laterSelected)
				appController.shouldPopUp = true;

			appController.playedCount = appController.playedCount + 1;
			watchSwipe = false;
			yield return StartCoroutine(AddtoPlayed(_container));

			if (appController.onlyOneFree && appController.onlyOneLeft == 1)
			{
				appController.onlyOneLeft = 0;
				appController.SaveOnlyOne();
				Load3D(_container);
			}
			else if (!appController.onlyOneFree)
				Load3D(_container);
		}
	}

	/// <summary>
	/// The full id is "sceneId#lexikonID". The Play/Played markers on matching tiles are switched
	/// only when the id is not yet a substring of the played list. The id is appended unless it is
	/// already the last entry; for example, playing 1#2 on "1#2 3#4" gives "1#2 3#4 1#2".
	/// </summary>
	public virtual IEnumerator AddtoPlayed(GalvoDex3DContainer _container)
	{
		var fullId = _container.sceneId + "#" + _container.lexikonID;

		if (!appController.autoLogin.played.Contains(fullId))
		{
			var trs = gameObject.GetComponentsInChildren<GalvoDexAppProject>(true);

			for (int i = 0; i < trs.Length; i++)

				if (RuntimeServices.EqualityOperator(trs[i].gameObject.GetComponent<GalvoDexAppProject>().container, _container))
				{
					var play = m3DStatic.FindObject(trs[i].gameObject, "Play");
					var played = m3DStatic.FindObject(trs[i].gameObject, "Played");
					play.SetActive(false);
					played.SetActive(true);
				}
		}

		var playedArray = appController.autoLogin.played.Split(new[] {" "[0]});

		if (playedArray[playedArray.Length - 1] != fullId)
		{
			appController.autoLogin.played = appController.autoLogin.played + " " + fullId;
			appController.autoLogin.played = appController.autoLogin.played.Trim();
			PlayerPrefs.SetString("Played", appController.autoLogin.played);
			PlayerPrefs.Save();
		}

		yield return null;
	}

	/// <summary>
	/// Re-enables the camera menu that InitLang hid. It then builds an internals={...} JSON string
	/// with lexikonID, bundleUrl, webSessionID and globals (language, baseUrl), and sends it to
	/// RenderPlayer's RunAsValdatroApp through SendMessage.
	/// </summary>
	public virtual void Load3D(GalvoDex3DContainer container)
	{
		if (virtualCM) virtualCM.SetActive(true);

		var baseUrl = CreateUrl();
		var bundleURL = baseUrl + "/elnono3D/" + container.categoryPath + "/" + container.sceneId;
		var m3dParams = "internals={\"lexikonID\":\"" + container.lexikonID
			+ "\",\"bundleUrl\":\"" + bundleURL
			+ "\",\"webSessionID\":\"" + sessionId
			+ "\",\"globals\":{\"language\":\"" + LanguageData.GetUppercaseLanguageId(languageId)
			+ "\",\"baseUrl\":\"" + baseUrl
			+ "\"}}";
		Debug.Log(bundleURL);
		RenderPlayer.renderPlayer.SendMessage("RunAsValdatroApp", m3dParams);
	}

	public virtual string CreateUrl()
	{
		var url = string.Empty;

		if (!appController.options.activeServer.useWWW)
		{
			url = "http://" + urlPrefix + urlBody + urlPostfix;
		}
		else
		{
			url = "http://" + urlWWW + urlPrefix + urlBody + urlPostfix;
		}

		return url;
	}
}
