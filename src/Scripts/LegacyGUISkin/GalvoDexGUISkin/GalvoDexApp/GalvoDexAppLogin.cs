/*
 * Handles account sign-in and sign-out by calling the server's auth and logout endpoints, then
 * updating the shared login info, the profile screen, the login/profile buttons and the
 * advertisement level from the replies. Login() reads the on-screen fields, while SilentLogin and
 * Login(username, password) take credentials as arguments; each one runs CheckUserLicenses and
 * branches on the isLoginSuccess and isLicenseAccepted values it leaves behind. If the server says
 * the legal notice is not accepted, its URL is opened outside the app, and isLicensePrompted makes
 * OnApplicationFocus retry the login when the user comes back. A failed interactive login on a
 * server other than "eu" is tried once more on "eu" before any error is shown. Logout resets the
 * UI to the guest state only when the server confirms it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
 using System.Collections.Generic;
 using System.IO;
 using LitJson;
 using Boo.Lang;

/// <summary>
/// Expects its sibling components (app controller, managers, panel controller, utilities, state and
/// so on) on the same GameObject, because Awake finds them with GetComponent.
/// </summary>
[Serializable]
public class GalvoDexAppLogin : MonoBehaviour {
	
	/// <summary>
	/// Holds a Text component. Its parent object is shown or hidden as the error area, so this
	/// object should sit under a container that can be toggled.
	/// </summary>
	public GameObject loginErrorText;
	
	public GameObject loginButton;
	public GameObject profileButton;
	
	private GalvoDexAppController appController = null;
	
	private GalvoDexFreeViewManager manager = null;
	
	private GalvoDexAndroidPanelController panelController = null;
	private GalvoDexAndroidUtilities utilities = null;
	private GalvoDexAndroidClear clear = null;
	private GalvoDexAppViews view = null;
	private GalvoDexAppCategory category = null;
	
	private bool isLoginSuccess = false;
	private GalvoDexAppState state = null;
	
	/// <summary>
	/// A scene to open once login succeeds. When it is set and its sceneId is not empty, a
	/// successful Login() restores state and checks access to that scene instead of reloading the
	/// page, then clears this field.
	/// </summary>
	public GalvoDex3DContainer containerToPlay = null;

	/// <summary>
	/// Set when the license URL has been opened. The next time the app regains focus, it is cleared
	/// and the login runs again.
	/// </summary>
	private bool isLicensePrompted = false;
	private string personalLicenseUrl = string.Empty;
	/// <summary>
	/// Flips on each license refusal in Login(). The first refusal opens the license link and the
	/// second closes the active panel, so the user is not sent to the link over and over.
	/// </summary>
	private bool alreadyPrompted = false;

	/// <summary>
	/// Reacts only after a license prompt. If the Login panel is still open, it retries by reading
	/// the fields again. Otherwise it uses the credentials already stored in the manager's login
	/// info.
	/// </summary>
	public void OnApplicationFocus(bool hasFocus){
		if(hasFocus && isLicensePrompted){
			isLicensePrompted = false;
			if(appController.panelController.IsPanelActive("Login"))
				StartCoroutine(Login());
				else
			StartCoroutine(Login(appController.manager.galvodexLoginInfo.username, appController.manager.galvodexLoginInfo.password));
		}
	}

	// Use this for initialization
	public virtual void Awake () {
		
		appController = GetComponent<GalvoDexAppController>();
		
		manager = GetComponent<GalvoDexFreeViewManager>();
		panelController = GetComponent<GalvoDexAndroidPanelController>();
		utilities = GetComponent<GalvoDexAndroidUtilities>();
		clear = GetComponent<GalvoDexAndroidClear>();
		view = GetComponent<GalvoDexAppViews>();
		category = GetComponent<GalvoDexAppCategory>();
		state = GetComponent<GalvoDexAppState>();

		// loginErrorText must be assigned before Awake runs, because it is read here with no null
		// check.
		style = m3DStatic.GetDefaultStyle(loginErrorText.GetComponent<Text>());

	}
	
	/// <summary>
	/// Lets only one interactive login run at a time. Login() clears isLoginRunning at its end. The
	/// calls from OnApplicationFocus and TestServer start Login() directly and skip this check.
	/// </summary>
	public virtual void CallLogin(){
		if(!isLoginRunning){
			isLoginRunning = true;
			StartCoroutine(Login());
		}
	}
	
	public bool isLoginRunning = false;

	public InputField llogin, lpassword;
	
	
	private GUIStyle style;
	
	/// <summary>
	/// Interactive login. It copies the native edit box text into the InputFields, checks that both
	/// are filled, authenticates, and then takes one of three paths: success, retry on another
	/// server or show an error, or handle the license prompt.
	/// </summary>
	public virtual IEnumerator Login(){
		
		NativeEdit.NativeEditBox vLLogin = m3DStatic.FindObject(gameObject,"LLogin").GetComponent<NativeEdit.NativeEditBox>();
		NativeEdit.NativeEditBox vLPassword = m3DStatic.FindObject(gameObject,"LPassword").GetComponent<NativeEdit.NativeEditBox>();
		// Native edit boxes keep their own text. This copies it into the Unity InputFields read
		// below, because without it the fields could hold stale values.
		vLLogin.SetInputTextFromNative();
		vLPassword.SetInputTextFromNative();
		
		// Only the username is trimmed. The password is used exactly as typed.
		string username = utilities.TrimSpaces(GameObject.Find("LLogin").GetComponent<InputField>().text);
		string password = GameObject.Find("LPassword").GetComponent<InputField>().text;
		
		bool failedLogin = false;
		
		// Cleared before each attempt, because CheckUserLicenses only ever sets this to true.
		// Without the reset, an earlier success would be read again.
		isLoginSuccess = false;
		if(ValidateLogin(username,password)){
			
			// The native boxes are hidden while the request runs. The error path for the "eu"
			// server makes them visible again.
			GameObject.Find("LLogin").GetComponent<NativeEdit.NativeEditBox>().SetVisible(false);
			GameObject.Find("LPassword").GetComponent<NativeEdit.NativeEditBox>().SetVisible(false);
			
			if(!appController.loadingPanel.gameObject.activeInHierarchy)
				appController.loadingPanel.LoadingPanelInFade();
			
	    	manager.galvodexLoginInfo = new GalvodexLoginInfo(username, password);

			
			// Waits for the auth request. The checks after this line rely on isLoginSuccess and
			// the license flag set by that request.
			yield return StartCoroutine(CheckUserLicenses());
		
			if(isLoginSuccess && manager.galvodexLoginInfo.isLicenseAccepted){

				state.SaveState();

	        	failedLogin = false;

	        	yield return StartCoroutine(panelController.DoPanelTransitioning(GameObject.Find("Login")));
	    		
	    		loginButton.SetActive(false);
	    		profileButton.SetActive(true);
	    		if(manager.galvodexLoginInfo.subscriptionType == SubscriptionType.premiumUser)
	    			appController.SetAdvertisementContainer(AdvertisementType.premium);
	    		else
	    			appController.SetAdvertisementContainer(AdvertisementType.user);


	    		manager.galvodexProfileInfo.isLoggedIn = true;

	    		if(appController.options.isStayLoggedIn){
	    			PlayerPrefs.SetString("username",username);
	        		PlayerPrefs.SetString("password",password);
	    		}

	    		// Restores the saved state here, but the scene access check waits until the error
	    		// text is cleared below.
	    		if(containerToPlay != null && containerToPlay.sceneId != string.Empty){
	    			state.SetState();
	    		
	    		} else {
	    			
	    			StartCoroutine(appController.utilities.ScrollTop());
	    		
	    		}

	    		if(loginErrorText){
	        		loginErrorText.GetComponent<Text>().text = string.Empty;
					loginErrorText.transform.parent.gameObject.SetActive(false);
	        	}

	    		if(containerToPlay != null && containerToPlay.sceneId != string.Empty){
	    			// Adds a short delay, 0.35 s, before the scene access check starts.
	    			yield return new WaitForSeconds(.35F);
	    			StartCoroutine(appController.appAccess.CheckSceneAccessForGalvodexApp(containerToPlay));
	    			containerToPlay = null;
	    		} else {

	    			utilities.PopToast("login_toast", 3);
	    			StartCoroutine(appController.manager.ReloadPage());

	    		}
	    		
	        } else {
	        	
	        		// A failed authentication goes here. A successful authentication whose license
	        		// is not accepted goes to the else branch further down.
	        		if(!isLoginSuccess){
	        		
	        			// Example: the active server id is "x". The attempt fails, so TestServer
	        			// stores "x" in savedServer, switches to "eu" and logs in again. If that
	        			// attempt also fails, the error is shown and the picker is set back to
	        			// "x".
	        			if(appController.options.activeServer.id != "eu"){

	        				TestServer();


	        			} else {

	        				failedLogin = true;
			        		
			        		loginErrorText.transform.parent.gameObject.SetActive(true);
			        		loginErrorText.GetComponent<Text>().text = appController.language.GetLanguageItem("login_error");

			        		
			        		appController.loadingPanel.LoadingPanelOutFade();

							llogin.gameObject.GetComponent<NativeEdit.NativeEditBox>().SetVisible(true);
							lpassword.GetComponent<NativeEdit.NativeEditBox>().SetVisible(true);

							if(savedServer != string.Empty){
								appController.options.PickerCallbackServerID(savedServer);
								savedServer = string.Empty;
							}

	        			}

	        		} else {

	        			
	        			// When the license is not accepted, the first pass opens the notice URL.
	        			// The retry after the app regains focus comes back here, and if the
	        			// license is still not accepted, it closes the panel and resets
	        			// alreadyPrompted.
	        			if(!manager.galvodexLoginInfo.isLicenseAccepted){
     
							if(!alreadyPrompted){
								isLicensePrompted = true;
								alreadyPrompted = true;
     
								appController.utilities.LinkOpenerOut(personalLicenseUrl);

							} else {

								alreadyPrompted = false;

								appController.panelController.TurnOffActivePanel();
								appController.loadingPanel.LoadingPanelOutFade();

							}


						}


	        		}
	        }
	        
        } else {
        	// Reached when either field is empty. It shows the "login_no_fill" message and leaves
        	// the loading panel and native boxes as they are.
        	loginErrorText.transform.parent.gameObject.SetActive(true);
			loginErrorText.GetComponent<Text>().text = appController.language.GetLanguageItem("login_no_fill");
        }
        
        	// Runs on every path. When TestServer has already started a new Login(), this clears
        	// the flag while that new attempt is still running.
        	isLoginRunning = false;
	}


	 /// <summary>
	 /// Remembers the current server so that a later failure on "eu" can restore it, then starts a
	 /// fresh interactive login on "eu".
	 /// </summary>
	 private void TestServer(){
		savedServer = appController.options.activeServer.id;
		appController.options.PickerCallbackServerID("eu");
		StartCoroutine(Login());
	}

	/// <summary>
	/// Login with given credentials and no field handling. It is used for the retry after a license
	/// prompt. The page is reloaded only when appController.isLoginInProgress is false, and that
	/// flag is always cleared at the end.
	/// </summary>
	public virtual IEnumerator Login(string username, string password){


		if(!appController.loadingPanel.gameObject.activeInHierarchy)
			appController.loadingPanel.LoadingPanelInFade();
		bool failedLogin = false;
		if(ValidateLogin(username,password)){
			
	    	manager.galvodexLoginInfo = new GalvodexLoginInfo(username, password);
	    	yield return StartCoroutine(CheckUserLicenses());
        	
	    	if(isLoginSuccess && manager.galvodexLoginInfo.isLicenseAccepted){
	    		if(appController.options.isStayLoggedIn){
	    			PlayerPrefs.SetString("username",username);
	        		PlayerPrefs.SetString("password",password);
	    		}
	        	failedLogin = false;

	        	loginButton.SetActive(false);
	    		profileButton.SetActive(true);
	    		if(manager.galvodexLoginInfo.subscriptionType == SubscriptionType.premiumUser)
	    			appController.SetAdvertisementContainer(AdvertisementType.premium);
	    		else
	    			appController.SetAdvertisementContainer(AdvertisementType.user);
				
				if(!appController.isLoginInProgress)
	    			StartCoroutine(appController.manager.ReloadPage());


	        } else if(!manager.galvodexLoginInfo.isLicenseAccepted) {

							isLicensePrompted = true;
	  
							appController.utilities.LinkOpenerOut(personalLicenseUrl);

						}
	        
	    } else {
        	loginErrorText.transform.parent.gameObject.SetActive(true);
			loginErrorText.GetComponent<Text>().text = appController.language.GetLanguageItem("login_no_fill", loginErrorText.GetComponent<Text>());
        }
        
		appController.isLoginInProgress = false;
		yield return null;
	}
	
	/// <summary>
	/// Background login. The flag b decides whether the loading panel is shown. On success it saves
	/// the credentials no matter what the stay-logged-in option says. On failure it falls back to
	/// the guest buttons and guest advertisements.
	/// </summary>
	public virtual IEnumerator SilentLogin(string username, string password, bool b){

		if(!appController.loadingPanel.gameObject.activeInHierarchy)
			if(b)
				appController.loadingPanel.LoadingPanelInFade();
		
		bool failedLogin = false;
		if(ValidateLogin(username,password)){			
			
	    	manager.galvodexLoginInfo = new GalvodexLoginInfo(username, password);
	    	yield return StartCoroutine(CheckUserLicenses());
        	
	    	if(isLoginSuccess && manager.galvodexLoginInfo.isLicenseAccepted){
	    			// Unlike the other login paths, this does not check isStayLoggedIn.
	    			PlayerPrefs.SetString("username",username);
	        		PlayerPrefs.SetString("password",password);
	        	failedLogin = false;
	        	loginButton.SetActive(false);
	    		profileButton.SetActive(true);

	    		if(manager.galvodexLoginInfo.subscriptionType == SubscriptionType.premiumUser)
	    			appController.SetAdvertisementContainer(AdvertisementType.premium);
	    		else
	    			appController.SetAdvertisementContainer(AdvertisementType.user);

	        } else if(!manager.galvodexLoginInfo.isLicenseAccepted){

							isLicensePrompted = true;
	  
							appController.utilities.LinkOpenerOut(personalLicenseUrl);

						} else {

	    			loginButton.SetActive(true);
	    			profileButton.SetActive(false);
	        		appController.SetAdvertisementContainer(AdvertisementType.guest);
	        	}

	    } else {
    		loginButton.SetActive(true);
    		profileButton.SetActive(false);
    		appController.SetAdvertisementContainer(AdvertisementType.guest);
	    } 

        appController.isLoginInProgress = false;
        yield return null;
	}
	
	/// <summary>
	/// Does nothing when another login is marked as in progress. This method does not set that flag
	/// itself.
	/// </summary>
	public virtual IEnumerator LoginFromSavedLogin(bool b, GalvodexLoginInfo s){
		if(!appController.isLoginInProgress)
			yield return StartCoroutine(SilentLogin(s.username, s.password, b));
	}
	
	/// <summary>
	/// Only empty strings fail. For example, ("a", "") returns false. A null argument is not equal
	/// to "", so null passes this check.
	/// </summary>
	public virtual bool ValidateLogin(string log, string pass) {

		return (log != "" && pass != "");
	}
	
	/// <summary>
	/// Authenticates the stored login info against the auth endpoint. If that info is null, nothing
	/// happens. The type is reset to freeUser first, so a reply without premium "1" leaves the user
	/// as free.
	/// </summary>
	public virtual IEnumerator CheckUserLicenses(){

	if(manager.galvodexLoginInfo != null) {

		
        GalvodexLoginInfo m = manager.galvodexLoginInfo;
        m.subscriptionType = SubscriptionType.freeUser;
        
        string loginUrl = appController.manager.CreateUrl()+"Mobile/api/auth";
        loginUrl += "?loginname="+m.username+"&password="+WWW.EscapeURL(m.password);
        
        DownloadStruct loginData = RenderPlayer.downloadManager.CreateDownload(loginUrl, false);
        yield return StartCoroutine(loginData.WaitForDownload());
        
        // The session id is stored before the reply is checked, so it is updated even when the
        // login fails.
        manager.sessionId = loginData.GetSessionID();
        
        if(string.IsNullOrEmpty(loginData.error) && !kUtils.StringEmpty(loginData.text)){
            
            // The reply is cleaned and parsed as JSON. A reply that has an "error" key is treated
            // as a failure.
            m.loginJSON = LitJson.JsonMapper.ToObject<LitJson.JsonData>(kJson.CleanJsonDataString(loginData.text));
            
            if(!kJson.JsonContainsKey(m.loginJSON, "error")){
	    		
                isLoginSuccess = true;
                
                m.loginToken = kJson.JsonToString(m.loginJSON["login_token"]);
                
                if(kJson.JsonToString(m.loginJSON["premium"]) == "1"){
                
                    m.subscriptionType = SubscriptionType.premiumUser;
                    // Keeps the expiration text only up to its first space. SetProfile later
                    // formats this value with FormatDate.
                    m.subscriptionExpirationDateText = kJson.JsonToString(m.loginJSON["premiumExpirationDate"]).Split(new char[] {' '})[0];
                    
                } 
                
                string _username = kJson.JsonToString(m.loginJSON["loginname"]);
                string _fullname = kJson.JsonToString(m.loginJSON["userNev"]);
                string _email = kJson.JsonToString(m.loginJSON["userEmail"]);
                string _country = kJson.JsonToString(m.loginJSON["country_code"]);
                
                // The license flag and the notice URL are stored even when the license is not
                // accepted, so the callers can open the URL.
                appController.manager.galvodexLoginInfo.isLicenseAccepted = m3DStatic.StringToBoolean(kJson.JsonToString(m.loginJSON["legal_notice_status"]));
                
                personalLicenseUrl = kJson.JsonToString(m.loginJSON["legal_notice_url"]);

                
                if(m3DStatic.StringToBoolean(kJson.JsonToString(m.loginJSON["legal_notice_status"]))){
               
	                
	                // The profile is built, and the avatar is loaded, only when the license is
	                // accepted. The avatar download is awaited, but SetProfile is started without
	                // waiting for it to finish.
	                manager.galvodexProfileInfo = new GalvodexProfileInfo(_username, _fullname, _email, _country);

	                manager.galvodexProfileInfo.isLicenseAccepted = manager.galvodexLoginInfo.isLicenseAccepted;
	                
	                yield return StartCoroutine(GetProfileImage("http://www.learning-portal.example/"+kJson.JsonToString(m.loginJSON["avatar"])));
	                StartCoroutine(SetProfile());
            	
	            } else {
	            	
	            	Debug.Log("Nincs elfogadva licence");
	            	
	            }
                
            } else {
                
                // On an error reply or a failed download, the login info is cleared.
                // isLoginSuccess is never set here, so it keeps the value the caller left.
                manager.galvodexLoginInfo.Clear();
                
            }
            
        } else {
            
            manager.galvodexLoginInfo.Clear();
            
        }
    }
	}

	

	/// <summary>
	/// The server id that was active before TestServer switched to "eu". Login() restores it after
	/// a failure on "eu" and then empties it.
	/// </summary>
	public string savedServer = string.Empty;
	
	public virtual void CallLogout() {
		StartCoroutine(Logout());
	}
	
	/// <summary>
	/// Logs out on the server without changing any buttons, preferences or panels.
	/// </summary>
	public virtual IEnumerator SilentLogout() {
		yield return StartCoroutine(DoLogout());
	}
	
	/// <summary>
	/// Changes the UI only if DoLogout set the type to authenticating, which happens only when the
	/// server reports success. It deletes the saved credentials, moves to the guest state, and then
	/// runs CheckUserLicenses again on the cleared login info.
	/// </summary>
	public virtual IEnumerator Logout() {
		

		 yield return StartCoroutine(DoLogout());
		 
		 if(appController.manager.galvodexLoginInfo.subscriptionType == SubscriptionType.authenticating){

		 	loginButton.SetActive(true);
	    	profileButton.SetActive(false);

	    	if(!appController.panelController.IsPanelActive("Profile"))
	    		panelController.PanelTransition(GameObject.Find("Profile"));
	    	
	    	PlayerPrefs.DeleteKey("username");
	        PlayerPrefs.DeleteKey("password");
	        PlayerPrefs.DeleteKey("isStayLoggedIn");
	        PlayerPrefs.Save();
	        
	        utilities.PopToast("logout",3);

	        appController.SetAdvertisementContainer(AdvertisementType.guest);
	        
	        yield return StartCoroutine(CheckUserLicenses());

	        

	        appController.category.CategoryPicker(CatType.ALL);
	    }
	}
	
	
	
	
	
	/// <summary>
	/// Sends the stored login token to the logout endpoint. Local state is reset only when the
	/// reply has "success" set to true. On any other reply, nothing changes.
	/// </summary>
	private IEnumerator DoLogout(){
		
		string logoutUrl = appController.manager.CreateUrl()+"Mobile/api/logout";
        Debug.Log(logoutUrl);
        logoutUrl += "?login_token="+manager.galvodexLoginInfo.loginToken;
        
        DownloadStruct logoutData = RenderPlayer.downloadManager.CreateDownload(logoutUrl, false);
        yield return StartCoroutine(logoutData.WaitForDownload());
        
        if(string.IsNullOrEmpty(logoutData.error) && !kUtils.StringEmpty(logoutData.text)){
            
            LitJson.JsonData logoutJSON = LitJson.JsonMapper.ToObject<LitJson.JsonData>(kJson.CleanJsonDataString(logoutData.text));
            
            Debug.Log(logoutData.text);
            
            if(kJson.JsonContainsKey(logoutJSON, "success") && kJson.JsonToBoolean(logoutJSON["success"])){
                
	        		// Resets the search image color to opaque white, clears the search and calls
	        		// ShowMore(true), along with clearing the account data.
	        		GameObject.Find("HSearchImage").GetComponent<Image>().color = new Color(1,1,1,1);
	        		GetComponent<GalvoDexAppSearch>().ResetSearch();
	        		appController.ShowMore(true);
                manager.galvodexLoginInfo.Clear();
                manager.galvodexProfileInfo.Clear();
                
                isLoginSuccess = false;
                
                manager.galvodexProfileInfo.isLoggedIn = false;

                // Marks the account as authenticating. Logout checks this value, and
                // WaitForAuthentication keeps waiting until something changes it.
                manager.galvodexLoginInfo.subscriptionType = SubscriptionType.authenticating;
                
            }
        }
        yield return null;
	}
	
	/// <summary>
	/// Fills the profile panel from the stored profile and login info. It also mirrors the x
	/// positions of the data and label items for right-to-left languages, keeping their y and z.
	/// </summary>
	public virtual IEnumerator SetProfile(){
	
	GameObject dataHolder = m3DStatic.FindObject(gameObject,"DataHolder");
	
	GameObject[] dataItems = (GameObject[])m3DStatic.GetChildGameObjectsByName(dataHolder, false, "Data");
	
	GameObject[] uiItems = (GameObject[])m3DStatic.GetChildGameObjectsByName(dataHolder, false, "profile");
	
	
	
	
	m3DStatic.FindObject(gameObject,"ProfileFullName").GetComponent<Text>().text = manager.galvodexProfileInfo.fullname;
	
	
	if(appController.language.isRTL){
		
			foreach(GameObject g in dataItems){
				// In right-to-left mode, the values go to the left (x -278.7499) and the labels to
				// the right (x 350). The left-to-right branch below uses 188.75 and -326.7499.
				g.transform.localPosition = new Vector3(-278.7499f,g.transform.localPosition.y,g.transform.localPosition.z);
			}
		
			foreach(GameObject g in uiItems){
				g.transform.localPosition = new Vector3(350,g.transform.localPosition.y,g.transform.localPosition.z);
			}
		
		} else {
			
			foreach(GameObject g in dataItems){
				g.transform.localPosition = new Vector3(188.75f,g.transform.localPosition.y,g.transform.localPosition.z);
			}
			
			foreach(GameObject g in uiItems){
				g.transform.localPosition = new Vector3(-326.7499f,g.transform.localPosition.y,g.transform.localPosition.z);
			}
		
		}

		string premium = null;
															
		// The subscription type is still unsettled, so it waits each frame until it changes before
		// choosing between the premium and free text.
		if(manager.galvodexLoginInfo.subscriptionType == SubscriptionType.authenticating)
			yield return StartCoroutine(WaitForAuthentication());
															
		if(manager.galvodexLoginInfo.subscriptionType == SubscriptionType.premiumUser){
																	                
			premium = appController.language.GetLanguageItem("profile_premium", m3DStatic.GetObjectFromArrayByName(dataItems, "typeData").GetComponent<Text>());	                
														                
															              
			                // Premium users get the formatted expiration date and no buy button.
			                // Free users get an empty date field. The button is never shown again
			                // here.
			                m3DStatic.FindObject(gameObject,"Buy Premium Button").SetActive(false);
															                
			                m3DStatic.GetObjectFromArrayByName(dataItems, "typeDataDate").GetComponent<Text>().text = m3DStatic.FormatDate(manager.galvodexLoginInfo.subscriptionExpirationDateText, true);
														                
		 				} else {                   
														                	premium = appController.language.GetLanguageItem("profile_free", m3DStatic.GetObjectFromArrayByName(dataItems, "typeData").GetComponent<Text>());
														              	
														                m3DStatic.GetObjectFromArrayByName(dataItems, "typeDataDate").GetComponent<Text>().text = string.Empty;
														             }
														
														     
		
		
		m3DStatic.GetObjectFromArrayByName(dataItems, "usernameData").GetComponent<Text>().text = manager.galvodexProfileInfo.username;
		
		m3DStatic.GetObjectFromArrayByName(dataItems, "emailData").GetComponent<Text>().text = manager.galvodexProfileInfo.email;
		
		m3DStatic.GetObjectFromArrayByName(dataItems, "countryData").GetComponent<Text>().text = manager.galvodexProfileInfo.country;
		

		// For right-to-left text, the converter is given the width of the typeData rect.
		if(appController.language.isRTL)
			m3DStatic.GetObjectFromArrayByName(dataItems, "typeData").GetComponent<Text>().text = kConverter.TextToRTL(premium, m3DStatic.FindObject(gameObject,"typeData").GetComponent<Text>().rectTransform.rect.width, m3DStatic.GetDefaultStyle(m3DStatic.FindObject(gameObject,"typeData").GetComponent<Text>()), false, false, true, null);
		else
			m3DStatic.GetObjectFromArrayByName(dataItems, "typeData").GetComponent<Text>().text = premium;
		
		
		if(manager.galvodexProfileInfo.avatar != null){

			// Uses the whole avatar texture, with the pivot at its bottom-left corner (0,0). When
			// there is no avatar, the image is left unchanged.
			m3DStatic.FindObject(gameObject,"ProfileImage").GetComponent<Image>().sprite = Sprite.Create(appController.manager.galvodexProfileInfo.avatar,new Rect(0,0,appController.manager.galvodexProfileInfo.avatar.width,appController.manager.galvodexProfileInfo.avatar.height), new Vector2(0,0));
		
		  } else {
		  	Debug.Log("A profile image üres ");
		  }
		
	}
	
	/// <summary>
	/// Waits one frame at a time while the type is authenticating. There is no timeout, so it waits
	/// as long as nothing changes the type.
	/// </summary>
	public virtual IEnumerator WaitForAuthentication() {
        while(manager.galvodexLoginInfo.subscriptionType == SubscriptionType.authenticating){
            yield return null;
        }
    }
    
    /// <summary>
    /// Downloads the avatar and waits one more frame before reading it. The texture is stored in
    /// the profile only if there is no error and a texture is present. Otherwise the URL is logged
    /// and the avatar is left as it was.
    /// </summary>
    public virtual IEnumerator GetProfileImage(string url){
    
    	DownloadStruct imageDownload = RenderPlayer.downloadManager.CreateDownload(url);
        yield return StartCoroutine(imageDownload.WaitForDownload());
        
        yield return new WaitForEndOfFrame();
        
        if(string.IsNullOrEmpty(imageDownload.error)){
            if(imageDownload.texture){
            	appController.manager.galvodexProfileInfo.avatar = imageDownload.texture;
            } else {
            	Debug.Log("Gebasz a texturával"+url);
            }
        } else {
        	Debug.Log("Gebasz a texturával"+url);
        }
     
    }




}
