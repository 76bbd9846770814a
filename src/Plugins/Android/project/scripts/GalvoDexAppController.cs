/*
 * Central MonoBehaviour for a Unity Android app. Awake gathers the sibling components, and Start
 * applies the persisted single-free-item flag, sets up the slideshow images and either shows a
 * native start warning or begins an internet check. The answer to that warning arrives later
 * through nativeStatus, which Update consumes once through WarningStart. Swipe handling has two
 * steps: StoreProjectsDistances saves the visible project nearest a vertical position into
 * closestProject, and OnSwipeHappened opens that project's details. Other methods switch panels,
 * advertisement containers and the "more" button, and keep a growing log of error strings.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Diagnostics;


#pragma warning disable 168

[System.Serializable]
public class GalvoDexAppController : MonoBehaviour
{



	public bool detectSwipes = true;

	public bool searchActive;

	public bool appError;

	/// <summary>
	/// Starts empty and is grown one slot at a time by ErrorString.
	/// </summary>
	public string[] appErrorStack = new string[]{

	};

	public GalvoDexAndroidUtilities utilities;

	public GalvoDexFreeViewManager manager;

	public GalvoDexAndroidPanelController panelController;

	public GalvoDexAppLang language;

	public GalvoDexAppSearch search;

	public GalvoDexAppCategory category;

	public GalvoDexAppAutoLogin autoLogin;

	public GalvoDexAppDetails details;

	public GalvoDexAndroidClear clear;

	public GalvoDexAppViews views;

	public GalvoDexAppOptions options;

	public GalvoDexAppAccess appAccess;

	public GalvoDexAppAnimation appAnimation;

	public GalvoDexAppLogin login;

	public GalvoDexAppLoadingPanel loadingPanel;

	public GalvoDexAppModel model;

	public GalvoDexAppNative nativePopUp;

	public bool shouldPopUp = true;

	public bool didRate;

	/// <summary>
	/// RateUsPopUp shows the dialog once playedCount reaches this value.
	/// </summary>
	public int playHowManyBeforePopUp = 3;

	public int playedCount;

	public bool isAccepted;

	public bool laterSelected;

	public bool internetStatus;

	public string languageID = "HU";

	public bool isScrollUnderReload;

	/// <summary>
	/// Any non-empty value is handled once by Update, which passes it to WarningStart and then
	/// clears it.
	/// </summary>
	public string nativeStatus = string.Empty;

	public bool showDownloadWarning;

	public bool isPicked;

	public bool isStarted;

	public bool isAllAccessible;

	public GameObject adv_guest, adv_user, adv_premium;

	public SceneResults sceneResults;

	public GameObject bigMoreButton;

	public GameObject listMoreButton;

	public GameObject moreButton;

	private CanvasGroup thisScrollCanvas;

	public  bool useSlideshow = true;

	public  Animation slideshow;

	public  Texture slideshowTexture;

	public  RawImage rawImageOne;

	public  RawImage rawImageTwo;

	public  RawImage rawImageThree;

	public  Texture advImage;

	public bool showPremiumAlert;

	public bool isPremiumAlert;

	public int premiumAlertTresholdInDays = 3;

	public bool isLoginInProgress;


	[Space(10)]

	public bool onlyOneFree;

	/// <summary>
	/// Mirrors the "OnlyOne" PlayerPrefs key; 1 is also the value written on the first run.
	/// </summary>
	public int onlyOneLeft = 1;

	public bool initInput;

	public bool thereIsNetwork = true;

	public float swipeStartingPointY;

	/// <summary>
	/// Set by StoreProjectsDistances and used by OnSwipeHappened; it keeps its old value when no
	/// candidate is found.
	/// </summary>
	public GalvoDexAppProject closestProject;

	public Color32 specialColor;

	public bool refreshLogin;

	public Image profileImg;

	public virtual void SetSwipeStartingPoint (float y) 
	{
		swipeStartingPointY = y;
	}

	public virtual void Awake ()
	{



		// Only writes the marker key to PlayerPrefs, so it does not depend on the components
		// gathered below.
		if(!PlayerPrefs.HasKey("AlreadyStarted")) OnFirstStart();

		// Most references are looked up on this same GameObject; the Scroll canvas is found by
		// object name and the loading panel anywhere in the scene.
		utilities           = GetComponent(typeof(GalvoDexAndroidUtilities)) as GalvoDexAndroidUtilities;

		manager             = GetComponent(typeof(GalvoDexFreeViewManager)) as GalvoDexFreeViewManager;

		nativePopUp         = GetComponent(typeof(GalvoDexAppNative)) as GalvoDexAppNative;

		language            = GetComponent(typeof(GalvoDexAppLang)) as GalvoDexAppLang;

		panelController     = GetComponent(typeof(GalvoDexAndroidPanelController)) as GalvoDexAndroidPanelController;

		thisScrollCanvas    = GameObject.Find("Scroll").GetComponent(typeof(CanvasGroup)) as CanvasGroup;

		search              = GetComponent(typeof(GalvoDexAppSearch)) as GalvoDexAppSearch;

		category            = GetComponent(typeof(GalvoDexAppCategory)) as GalvoDexAppCategory;

		autoLogin           = GetComponent(typeof(GalvoDexAppAutoLogin)) as GalvoDexAppAutoLogin;

		details             = GetComponent(typeof(GalvoDexAppDetails)) as GalvoDexAppDetails;

		clear               = GetComponent(typeof(GalvoDexAndroidClear)) as GalvoDexAndroidClear;

		views               = GetComponent(typeof(GalvoDexAppViews)) as GalvoDexAppViews;

		options             = GetComponent(typeof(GalvoDexAppOptions)) as GalvoDexAppOptions;

		appAccess           = GetComponent(typeof(GalvoDexAppAccess)) as GalvoDexAppAccess;

		appAnimation        = GetComponent(typeof(GalvoDexAppAnimation)) as GalvoDexAppAnimation;

		login               = GetComponent(typeof(GalvoDexAppLogin)) as GalvoDexAppLogin;

		loadingPanel        = FindObjectOfType(typeof(GalvoDexAppLoadingPanel)) as GalvoDexAppLoadingPanel;

		model               = GetComponent(typeof(GalvoDexAppModel)) as GalvoDexAppModel;
	}

	public virtual void SetSceneResults (int c, bool b) 
	{
		sceneResults.success    = b;

		sceneResults.sceneCount = c;
	}

	public virtual void SaveOnlyOne () 
	{
		PlayerPrefs.SetInt("OnlyOne", onlyOneLeft);

		PlayerPrefs.Save();
	}


	public virtual void RateUsPopUp ()
	{


		// Choosing "later" re-arms the prompt, but it still waits for the play count below.
		if(laterSelected)
		{
			shouldPopUp     = true;

			laterSelected   = false;
		}

		// With the default threshold of 3, the dialog opens when playedCount is 3 or more, and the
		// count is then reset to 0.
		if(shouldPopUp == true &&  playedCount >= playHowManyBeforePopUp && shouldPopUp==true)
		{
			UnityEngine.Debug.Log("RATE US PLÍZ");

			panelController.PanelTransitionOut();

			shouldPopUp     = false;

			playedCount     = 0;

			nativePopUp.RateDialog(language.GetLanguageItem("rate_title"),language.GetLanguageItem("rate_desc"),language.GetLanguageItem("rate_positive"),language.GetLanguageItem("rate_neutral"),language.GetLanguageItem("rate_negative"),laterSelected);
		}
	}

	public virtual void StoreProjectsDistances (Vector2 origin) 
	{
		// Skipped while any panel is open, so closestProject keeps its previous value.
		if(panelController.IsPanelActive() == false)
		{				
			var  projects               = FindObjectsOfType(typeof(GalvoDexAppProject)) as GalvoDexAppProject[];

			GalvoDexAppProject  closest  = null;

			float distance              = -1;

			var  para           = projects;

			int i = 0;
			int j = ((Array)para).Length;

			for (;i < j; i += 1)
			{
				// Only projects whose Canvas component exists and is enabled are considered.
				if( para[i] && para[i].gameObject && para[i].GetComponent<Canvas>() && para[i].GetComponent<Canvas>().enabled)
				{

					Vector3[] array = new Vector3[4];

					para[i].gameObject.GetComponent<RectTransform>().GetWorldCorners(array);

					// World corners 0 and 1 are the bottom-left and top-left corners, so middle.y
					// is the vertical centre of the project's rect.
					Vector2 middle = new Vector2((array[0].x+array[1].x)/2,(array[0].y+array[1].y)/2);

					float distanceTemp = Mathf.Abs(Mathf.Abs(middle.y) - Mathf.Abs(origin.y));

					// A candidate must lie within a quarter of its rect height. For example, a
					// height of 400 gives 100, so origin y 250 against middle y 300 (distance 50)
					// qualifies. It must also sit at or above y 0.
					if(distanceTemp < para[i].gameObject.GetComponent<RectTransform>().sizeDelta.y/4 && middle.y>=0)
					{
						if(closest != null && distance != -1)
						{
							// Only a strictly smaller distance replaces the current pick, so on a
							// tie the first project found wins.
							if( distance > distanceTemp)

							{
								distance 	= distanceTemp;

								closest 	= para[i];
							}
						}
						else
						{
							closest         	= para[i];
							distance        	= distanceTemp;
						}
					}
				}
			}

			if(closest != null) closestProject 	= closest;
		}
	}


	public virtual IEnumerator OnApplicationFocus (bool b) 
	{
		// Runs only when focus returns and a refresh was requested. The flag is cleared first so
		// the refresh happens once.
		if( b == true &&  refreshLogin)
		{
			refreshLogin = false;

			if(manager.galvodexLoginInfo.subscriptionType != SubscriptionType.authenticating)
			{
				// A copy of the current login info is taken before the logout and is then used to
				// log in again.
				GalvodexLoginInfo savedLogin = new GalvodexLoginInfo(manager.galvodexLoginInfo);

				yield return StartCoroutine(login.SilentLogout());

				yield return StartCoroutine(login.LoginFromSavedLogin(false,savedLogin));

				// If the re-login ends still authenticating, the Login panel is shown unless it is
				// already active.
				if(manager.galvodexLoginInfo.subscriptionType == SubscriptionType.authenticating && panelController.IsPanelActive("Login") == false) panelController.PanelTransitionByName("Login");
			}
		}
	}

	public virtual void OnSwipeHappened ()
	{
		var foo = FindObjectsOfType(typeof(GalvoDexAppAnimation)) as GalvoDexAppAnimation[];

		// Acts only with no panel open and at most one GalvoDexAppAnimation in the scene.
		if(panelController.IsPanelActive() == false&& foo.Length <= 1)
		{
			if(detectSwipes&&closestProject != null)
			{
				closestProject.CallDetailsSetup();
			}
		}
	}

	public virtual void Start ()
	{
		if(onlyOneFree)
		{
			// On the first run, the field's current value seeds the key. After that, a stored 1 or
			// 0 overrides the field, and any other stored value leaves it unchanged.
			if(!PlayerPrefs.HasKey("OnlyOne")) SaveOnlyOne();

			if(PlayerPrefs.GetInt("OnlyOne") == 1) onlyOneLeft = 1;

			else if(PlayerPrefs.GetInt("OnlyOne") == 0) onlyOneLeft = 0;
		}

		// -1 is Unity's SleepTimeout.NeverSleep, so the screen does not dim while the app runs.
		Screen.sleepTimeout = -1;

		Screen.orientation = ScreenOrientation.Portrait;

		useSlideshow = true;

		if(useSlideshow)
		{
			slideshow.transform.gameObject.SetActive(true);

            rawImageOne.texture     = slideshowTexture;
			rawImageTwo.texture     = slideshowTexture;
			rawImageThree.texture   = slideshowTexture;
		}
		else
		{
			slideshow.transform.gameObject.SetActive(false);

            rawImageOne.texture     = advImage;
			rawImageTwo.texture     = advImage;
			rawImageThree.texture   = advImage;
		}

		// The native dialog's answer is handled later through nativeStatus, Update and
		// WarningStart. Without the warning, the connection check starts at once.
		if(showDownloadWarning)        nativePopUp.AlertDialogCaller("start");

		if(!showDownloadWarning)
		{
			StartCoroutine(utilities.CheckInternetConnection());
		}
	}

	public virtual void CallInitInput ()
	{
		if(!initInput)
		{
			// SendMessage reaches only the components on this GameObject. initInput is not changed
			// here.
			SendMessage("InitNativeEdit");
		}
	}

	public virtual void OnFirstStart () 
	{
		PlayerPrefs.SetString("AlreadyStarted", "AlreadyStarted");

		PlayerPrefs.Save();
	}


	public virtual void BuyAction ()
	{
		if(manager.galvodexProfileInfo != null)
		{
			if(manager.galvodexProfileInfo.isLoggedIn) 
			{
				panelController.PanelTransitionByName("Profile");
			}
			else if(!manager.galvodexProfileInfo.isLoggedIn) 
			{
				panelController.PanelTransitionByName("Login");
			}
		}
	}

	public virtual bool CheckIfDeviceIsGoodEnough ()
	{
		int memory      = SystemInfo.systemMemorySize;

		int graphics    = SystemInfo.graphicsMemorySize;

		int processors  = SystemInfo.processorCount;

		// Requires at least 1024 MB of system RAM and two processor cores. For example, 2048 MB
		// with 4 cores returns true, and 3072 MB with 1 core returns false.
		return (memory  >= 1024 && 
            graphics    >= 0    && 
            processors  >= 2    ? true : false);
	}

	public virtual void ErrorString (string s)
	{
		bool found = false;

		int i;

		// An exact match gets "+" appended. A second "X" turns the entry into "X+", so a third "X"
		// finds no exact match and is appended as a new entry.
		for( i = 0; i < appErrorStack.Length; i++)
		{
			if(appErrorStack[i] == s)
			{
				found = true;

				appErrorStack[i] += "+";

				break;
			}
			else
			{
				found = false;
			}
		}

		if(!found)
		{
			// Array.Resize copies the entries into a new array one slot longer, and the new string
			// goes in the last slot.
			Array.Resize(ref appErrorStack, appErrorStack.Length + 1);

			appErrorStack[appErrorStack.Length - 1] = s;
		}

		UnityEngine.Debug.Log(s);
	}


	public virtual void Update ()
	{
		// Runs every frame so that moreButton always follows the current view type.
		if(views.activeView.type == ViewType.big)
		{
			moreButton = bigMoreButton;
		}
		else
		{
			moreButton = listMoreButton;
		}

		// isStarted makes sure the native answer is acted on only once, even if nativeStatus is
		// set again.
		if(nativeStatus != string.Empty && isStarted == false)
		{

			WarningStart(nativeStatus);

			nativeStatus = string.Empty;

			isStarted    = true;
		}
	}

	public virtual void SetLaterSelected (bool b)
	{
		laterSelected = b;
	}

	public virtual void WarningStart (string nativeStatusTemp)
	{
		// "accept" starts the internet check and "neutral" does nothing; any other answer quits
		// the application.
		if(nativeStatusTemp == "accept") 
		{
			StartCoroutine(utilities.CheckInternetConnection());
		}
		else if(nativeStatusTemp == "neutral")
		{
			return;
		}
		else
		{


			utilities.QuitApplication();
		}
	}

	public virtual void SetAdvertisementContainer (AdvertisementType a)
	{
		// Each known type shows exactly one container and hides the other two. Any other value
		// leaves all three as they are.
		if(a == AdvertisementType.guest)
		{
			adv_premium.SetActive(false);

			adv_guest.SetActive(true);

			adv_user.SetActive(false);
		}

		else if(a == AdvertisementType.user)
		{
			adv_premium.SetActive(false);

			adv_guest.SetActive(false);

			adv_user.SetActive(true);
		}

		else if(a == AdvertisementType.premium)
		{
			adv_premium.SetActive(true);

			adv_guest.SetActive(false);

			adv_user.SetActive(false);
		}
	}

	public virtual void ShowMore (bool b)
	{
		// Picks the same big or list button that Update picks, so the choice is current even
		// before the next frame.
		if(GetComponent<GalvoDexAppViews>().activeView.type == ViewType.big)
		{
			moreButton = bigMoreButton;
		}
		else
		{
			moreButton = listMoreButton;
		}

		System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace ();	

		moreButton.SetActive(b);

		// The "MoreBackground" sibling under the button's parent is shown or hidden together with
		// the button. The scroll is then updated with SetScroll.
		var foo = m3DStatic.FindObject(moreButton.transform.parent.transform.gameObject,"MoreBackground");

		foo.SetActive(b);

		views.SetScroll();
	}

	public virtual bool IsMoreActive ()
	{
		bool toReturn = false;

		// activeInHierarchy is also false when a parent of the button is inactive, even if the
		// button itself is active.
		if(moreButton.activeInHierarchy) toReturn = true;

		return toReturn;
	}

	public virtual void NoScenesToLoad ()
	{
		utilities.PopToast("NoScenesToLoad",1);
	}

	public virtual void ErrorLoadingScenelist ()
	{
		utilities.PopToast("Error loading scenes list",1);
	}

	public virtual void SettingsSetter (string name, bool value)
	{

		// Only "isStayLoggedIn" is recognised; any other name is ignored.
		switch(name)
		{

			case "isStayLoggedIn" : 

				manager.galvodexProfileInfo.isStayLoggedIn = value;

				break;
		}
	}

	public virtual void ScrollToggle (bool b) 
	{
		// With false, the Scroll canvas group stops receiving pointer and touch input.
		thisScrollCanvas.blocksRaycasts = b;
	}

	public virtual void ResetAll () 
	{

				// Resets the content by selecting the "ALL" category.
				category.CallCategoryPicker("ALL");
	}

	public virtual void CallStaticSendFeedback () 
	{
		m3DStatic.SendFeedback();
	}

}
