/*
 * Gives a mobile UI a set of helper actions: password show/hide toggling, toasts, quit dialogs,
 * opening web pages, a connectivity check, an animated scroll to top, and sizing for tablets and
 * drag gestures. Awake measures the screen's physical size, which IsDeviceTablet later reads.
 * Start sets the drag threshold and caches the app controller from the same GameObject.
 * LinkOpener, SetVersion, JumpToScrollTop and CheckInternetConnection read that cached controller,
 * so they must run after Start. The connectivity check writes its result to both
 * GalvoDexFreeViewManager and the app controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class GalvoDexAndroidUtilities : MonoBehaviour
{
	private GalvoDexAndroidPanelController panelManager;
	private GameObject finder;
	private GalvoDexAppController appController;
	public ToastType toastBodyType;
	public GalvoDexAndroidUtilities() // Constructor
	{
		// Toasts use the rounded style unless this is changed in the Inspector.
		this.toastBodyType = ToastType.rounded;
	}
	public GameObject toast;
	public Text about_version;
	private bool isVersionSetted;
	private float physicalSize;
	private bool cRunning;
	public virtual void Awake()
	{
		this.CheckScreenPhysicalSize();
	}
	public virtual void Start()
	{
		GalvoDexAndroidUtilities _self_ = this;
		_self_.SetSwipeTreshold();
		this.panelManager = ((GalvoDexAndroidPanelController) GameObject.FindObjectOfType(typeof(GalvoDexAndroidPanelController)));
		this.finder = GameObject.Find("Finder");
		this.appController = this.GetComponent<GalvoDexAppController>();
	}
	public virtual void Update()
	{
		
	}
	/// <summary>
	/// Passes the opposite of the current masking, so a masked field becomes plain text and a plain
	/// field becomes masked.
	/// </summary>
	public virtual void PasswordToggle(InputField inputField)
	{
		UnityEngine.Debug.Log(RuntimeServices.op_Addition("password toggle új state: ", (bool)!(inputField.contentType == InputField.ContentType.Password)));
		this.SetPasswordVisiblity(inputField, !(inputField.contentType == InputField.ContentType.Password));
	}
	/// <param name="inputField">Unity file input field.</param>
	/// <param name="setState">If set to <c>true</c> set state.</param>
	public virtual void SetPasswordVisiblity(InputField inputField, bool setState)
	{
		// A true setState masks the field and turns the matching eye icon grey, and false unmasks
		// it and turns the icon blue. The icon is picked by the parent object's name, and other
		// parents change no icon.
		if(setState)
		{
			if(inputField.transform.parent.name == "LPassword")
			{
				GameObject.Find("Eye").GetComponent<Image>().color = new Color(183f / 255f, 183f / 255f, 183f / 255f, 1f);
			}
			else
			{
				if(inputField.transform.parent.name == "RPassword")
				{
					GameObject.Find("RPasswordEye").GetComponent<Image>().color = new Color(183f / 255f, 183f / 255f, 183f / 255f, 1f);
				}
				else
				{
					if(inputField.transform.parent.name == "RPasswordConfirm")
					{
						GameObject.Find("RPasswordEyeConfirm").GetComponent<Image>().color = new Color(183f / 255f, 183f / 255f, 183f / 255f, 1f);
					}
				}
			}
			inputField.contentType = InputField.ContentType.Password;
			// Turning the field off and on again makes it redraw its text with the new content
			// type. Reactivating and selecting it keeps the keyboard focused.
			inputField.enabled = false;
			inputField.enabled = true;
			inputField.ActivateInputField();
			inputField.Select();
			StartCoroutine(this.MoveTextEnd(inputField));
		}
		else
		{
			if(inputField.transform.parent.name == "LPassword")
			{
				GameObject.Find("Eye").GetComponent<Image>().color = new Color(37f / 255f, 164f / 255f, 249f / 255f, 1f);
			}
			else
			{
				if(inputField.transform.parent.name == "RPassword")
				{
					GameObject.Find("RPasswordEye").GetComponent<Image>().color = new Color(37f / 255f, 164f / 255f, 249f / 255f, 1f);
				}
				else
				{
					if(inputField.transform.parent.name == "RPasswordConfirm")
					{
						GameObject.Find("RPasswordEyeConfirm").GetComponent<Image>().color = new Color(37f / 255f, 164f / 255f, 249f / 255f, 1f);
					}
				}
			}
			inputField.contentType = InputField.ContentType.Standard;
			inputField.enabled = false;
			inputField.enabled = true;
			inputField.ActivateInputField();
			inputField.Select();
			StartCoroutine(this.MoveTextEnd(inputField));
		}
	}
	/// <summary>
	/// Puts the caret at the end of the text after the field is reactivated. The wait afterwards
	/// does no further work.
	/// </summary>
	public virtual IEnumerator MoveTextEnd(InputField inputField)
	{
		inputField.MoveTextEnd(false);
		yield return new WaitForEndOfFrame();
	}
	public virtual void QuitApplication()
	{
		//opening url android crash bug fix
		UnityEngine.Object.FindObjectOfType<kDownloadManager>().StopAllCoroutines();
		UnityEngine.Debug.Log("So long, and thanks for all the fish");
		Application.Quit();
	}
	public virtual void QuitApplicationWithPopup()
	{
		UnityEngine.Debug.Log("So long, and thanks for all the fish");
		//for quit dialog
		DialogBoxButton[] buttonArray = new DialogBoxButton[0];
		// quit button = positive
		buttonArray = ((DialogBoxButton[]) RuntimeServices.AddArrays(typeof(DialogBoxButton), buttonArray, new DialogBoxButton[]{new DialogBoxButton("quit_yes", ButtonValue.positive, kButtonState.QUIT_IMMEDIATELY)}));
		// No button = negative
		buttonArray = ((DialogBoxButton[]) RuntimeServices.AddArrays(typeof(DialogBoxButton), buttonArray, new DialogBoxButton[]{new DialogBoxButton("quit_no", ButtonValue.negative, kButtonState.QUIT_IMMEDIATELY)}));
		GalvoDexAppDialogBox.ShowDialogBox(buttonArray, "quit_title", "quit_question", "Quit");
	}

	/// <summary>
	/// Only the positive button quits. Any other value leaves the app running.
	/// </summary>
	public virtual void DialogCallbackQuit(ButtonValue _b)
	{
		if(_b == ButtonValue.positive)
		{
			Application.Quit();
		}
	}

	/// <summary>
	/// The cRunning flag allows only one check at a time, and the coroutine clears it when it
	/// finishes.
	/// </summary>
	public virtual void CallCheckInternetConnection()
	{
		if(!this.cRunning)
		{
			this.cRunning = true;
			StartCoroutine(this.CheckInternetConnection());
		}
	}
	public virtual IEnumerator CheckInternetConnection()
	{
		GalvoDexFreeViewManager manager = this.GetComponent<GalvoDexFreeViewManager>();
		string url = manager.CreateUrl();
		WWW www = new WWW(url);
		bool result = false;
		yield return www;
		// The connection counts as working only when the request finished and returned at least
		// one byte. An empty response, including a failed one, counts as offline.
		if(www.isDone && www.bytesDownloaded > 0)
		{
			result = true;
		}
		if(www.isDone && www.bytesDownloaded == 0)
		{
			result = false;
		}
		if(result)
		{
			manager.isPingSuccess = true;
			((GalvoDexAppController) this.appController).internetStatus = true;
		}
		else
		{
			manager.isPingSuccess = false;
			((GalvoDexAppController) this.appController).internetStatus = false;
		}
		this.cRunning = false;
	}
	/// <summary>
	/// Returns 1 for true and 0 for false.
	/// </summary>
	public virtual int BoolConvert(Boolean temp)
	{
		bool _true = true;
		if(temp != _true)
		{
			return 0;
		}
		return 1;
	}
	public virtual void OpenGalvodexShop()
	{
		// The session id is sent twice, as PHPSESSID and as SID. The path is added to the
		// language-specific base URL by LinkOpener.
		this.LinkOpener(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("shop.php?PHPSESSID=", ((GalvoDexAppController) this.appController).manager.sessionId), "&SID="), ((GalvoDexAppController) this.appController).manager.sessionId), "&cmd=software_details&type=galvodex#galvodex-premium"));
	}
	public virtual void OpenGalvodexUserAccountSettings()
	{
		this.LinkOpener(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("user.php?PHPSESSID=", ((GalvoDexAppController) this.appController).manager.sessionId), "&SID="), ((GalvoDexAppController) this.appController).manager.sessionId), "&cmd=adatlap"));
	}
	public virtual void LinkOpener(string link)
	{
		GalvoDexFreeViewManager manager = UnityEngine.Object.FindObjectOfType<GalvoDexFreeViewManager>();
		UnityEngine.Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(manager.CreateUrl(), manager.languageId), "/"));
		// The final URL is CreateUrl() followed by languageId, "/" and the link. Setting
		// refreshLogin marks the app controller to refresh the login after the user returns from
		// the browser.
		Application.OpenURL(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(manager.CreateUrl(), manager.languageId), "/"), link));
		this.appController.refreshLogin = true;
	}
	public virtual void LinkOpenerOut(string link)
	{
		Application.OpenURL(link);
		this.appController.refreshLogin = true;
	}
	/// <summary>
	/// Shows the toast for 2 seconds. Any style other than rounded is shown as elipsis.
	/// </summary>
	public virtual void PopToast(string _id, int time)
	{
		if(this.toastBodyType == ToastType.rounded)
		{
			GalvoDexAppToast.Toast(2f, _id, string.Empty);
		}
		else
		{
			if(this.toastBodyType == ToastType.elipsis)
			{
				GalvoDexAppToast.Toast(2f, _id, ToastType.elipsis, string.Empty);
			}
			else
			{
				GalvoDexAppToast.Toast(2f, _id, ToastType.elipsis, string.Empty);
			}
		}
	}
	public virtual void PopToast(string _id, int time, string extraText)
	{
		if(this.toastBodyType == ToastType.rounded)
		{
			GalvoDexAppToast.Toast(2f, _id, extraText);
		}
		else
		{
			if(this.toastBodyType == ToastType.elipsis)
			{
				GalvoDexAppToast.Toast(2f, _id, ToastType.elipsis, extraText);
			}
			else
			{
				GalvoDexAppToast.Toast(2f, _id, ToastType.elipsis, extraText);
			}
		}
	}
	public virtual void SetVersion()
	{
		// Joins the prefix and number with a dot, so a prefix of 2 and a number of 5 gives "2.5".
		// That text replaces %VERSION% in the localized caption.
		string captionText = RuntimeServices.op_Addition(RuntimeServices.op_Addition(((RenderPlayer) UnityEngine.Object.FindObjectOfType(typeof(RenderPlayer))).versionNumberPrefix.ToString(), "."), ((RenderPlayer) UnityEngine.Object.FindObjectOfType(typeof(RenderPlayer))).versionNumber.ToString());
		string langItem = this.appController.language.GetLanguageItem("about_version", this.about_version);
		this.about_version.text = langItem.Replace("%VERSION%", captionText);
		this.isVersionSetted = true;
	}
	public virtual void JumpToScrollTop()
	{
		ScrollRect scroll = GameObject.Find("Scroll").GetComponent<ScrollRect>();
		// If the view is already at the top, or the page holder's height is negative, the app is
		// reset instead of being scrolled.
		if((scroll.verticalNormalizedPosition > 0.99999f || this.appController.manager.pageHolder.GetComponent<RectTransform>().sizeDelta.y < 0f))
		{
			this.appController.ResetAll();
		}
		else
		{
			StartCoroutine("ScrollTop");
		}
	}
	public virtual IEnumerator ScrollTop()
	{
		ScrollRect scroll = GameObject.Find("Scroll").GetComponent<ScrollRect>();
		float timeToScroll = 0.3f;
		float elapsedTime = 0;
		// Moves the view toward 1 (the top) by SmoothStep over about 0.3 seconds. At elapsedTime 0
		// the first frame does not move. The loop stops once the position is within 0.1 of 1, at
		// 0.9 or above, and then snaps exactly to the top.
		while(!this.checkIfItsCloseEnough(0.1f, scroll.verticalNormalizedPosition, 1))
		{
			scroll.verticalNormalizedPosition = Mathf.SmoothStep(scroll.verticalNormalizedPosition, 1f, elapsedTime / timeToScroll);
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		scroll.verticalNormalizedPosition = 1f;
		Canvas.ForceUpdateCanvases();
	}
	/// <summary>
	/// The bounds are inclusive: with range 0.1 and expected 1, a number from 0.9 to 1.1 returns
	/// true.
	/// </summary>
	private bool checkIfItsCloseEnough(float range, float number, float expected)
	{
		if(number > expected + range || number < expected - range)
		{
			return false;
		}
		return true;
	}
	public virtual string TrimSpaces(string inputString)
	{
		string newResult = null;
		// Removes every space character, then Trim strips other leading and trailing whitespace.
		// For example, " a b\t" becomes "ab".
		newResult = inputString.Replace(" ", string.Empty);
		newResult = newResult.Trim();
		return newResult;
	}
	public virtual int GetDiffBetweenDates(DateTime dateOne, DateTime dateTwo)
	{
		TimeSpan dateDiff = dateTwo - dateOne;
		// The cast truncates toward zero, so 1.9 days gives 1 and -1.5 days gives -1. The result
		// is positive when dateTwo is later.
		return (int) dateDiff.TotalDays;
	}
	/// <summary>
	/// Phone or tablet?
	/// </summary>
	public virtual bool IsDeviceTablet()
	{
		// Reads the size measured in Awake, so calling this before Awake returns a result based on
		// 0.
		if(this.GetScreenPhysicalSize() >= kConstants.TABLET_MINIMUM_PHYSICAL_SCREEN_SIZE)
		{
			return true;
		}
		return false;
	}
	public virtual float GetScreenPhysicalSize()
	{
		return this.physicalSize;
	}
	public virtual void CheckScreenPhysicalSize()
	{
		// Diagonal in pixels. For a 1080x1920 screen this is about 2202.9.
		float diagPixels = Mathf.Sqrt((float)((Screen.width * Screen.width) + (Screen.height * Screen.height)));
		try
		{
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = ((AndroidJavaObject) unityPlayer).GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject resources = currentActivity.Call<AndroidJavaObject>("getApplicationContext", new object[0]).Call<AndroidJavaObject>("getResources", new object[0]);
			AndroidJavaObject metrics = resources.Call<AndroidJavaObject>("getDisplayMetrics", new object[0]);
			float xdpi = metrics.Get<float>("xdpi");
			float ydpi = metrics.Get<float>("ydpi");
			int densityDpi = metrics.Get<int>("densityDpi");
			float xSize = diagPixels / Screen.dpi;
			// Averages two estimates: one from Screen.dpi alone, and one from the mean of the
			// Android xdpi, ydpi, densityDpi and Screen.dpi.
			float ySize = diagPixels / ((xdpi + ydpi + densityDpi + Screen.dpi) / 4f);
			this.physicalSize = (xSize + ySize) / 2f;
		}
		catch(Exception)
		{
		//get physical size
			this.physicalSize = diagPixels / ((Screen.dpi <= 1) ? 160f : Screen.dpi);
		}
	}
	public virtual string TrimDesc(string inputString, bool _isRTL)
	{
		// Returns the input as given. _isRTL does not change the result.
		string newResult = inputString;
		return newResult;
	}
	private void SetSwipeTreshold()
	{
		EventSystem eSystem = (EventSystem) GameObject.FindObjectOfType(typeof(EventSystem));
		// Scales a 15-pixel threshold by dpi relative to 403. A dpi of 403 gives 15, 320 gives 11
		// after truncation, and a dpi of 0 gives 0.
		float adaptive = Mathf.Abs(Screen.dpi / 403f) * 15f;
		eSystem.pixelDragThreshold = (int) adaptive;
	}
	public virtual void ShareApp()
	{
		m3DStatic.ShareApp();
	}
	public virtual void RateUsPlatformDependent()
	{
		m3DStatic.RateUsPlatformDependent();
	}
	public virtual void Main()
	{
		
	}
}
