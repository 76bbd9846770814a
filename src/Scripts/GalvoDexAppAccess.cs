/*
 * Checks with a web API whether a 3D scene container may be opened, then either opens it or shows
 * a dialog, and later acts on the user's answer to that dialog. CheckSceneAccessForGalvodexApp
 * runs GetSceneAccess, which fills galvoDexSceneAccessData, and then EvaluateAccess, which picks a
 * dialog name and passes it to ShowDialog. ShowDialog records the container in thisContainer and
 * EvaluateAccess records the dialog in currentDialog, so that ProcessAnswer and DoProcessAnswer
 * can act on the answer later. The checkingInProgress and processing flags keep a new check and a
 * new answer from starting while one is still running. Start must run first, because every later
 * step uses appController.
 */
using System.Collections;

using UnityEngine;

using UnityEngine.UI;

using LitJson;

[System.Serializable]
public class GalvoDexAppAccess : MonoBehaviour
{
	
	/// <summary>
	/// Set by ProcessAnswer and cleared inside DoProcessAnswer; while it is true, further answers
	/// are ignored.
	/// </summary>
	public bool processing;
	
	public GalvoDexAppDialog dialog;
	
	/// <summary>
	/// Replaced with a fresh instance at the start of every GetSceneAccess, so fields missing from
	/// a response keep their defaults instead of earlier values.
	/// </summary>
	private GalvoDexSceneAccessDataStruct galvoDexSceneAccessData = new GalvoDexSceneAccessDataStruct();
	
	private string lexikonId = string.Empty;
	
	private string loginToken = string.Empty;
	
	private string sessionId = string.Empty;
	
	private string sceneId = string.Empty;
	
	private bool useGalvodexApi = true;
	
	private GalvoDexAppController appController;
	
	/// <summary>
	/// The name of the dialog being shown, which DoProcessAnswer reads to decide what a "yes" or
	/// "no" means.
	/// </summary>
	private string currentDialog = string.Empty;
	
	private GalvoDex3DContainer thisContainer;
	
	private bool checkingInProgress;
	
	public virtual void  Start()
	{
		appController = (GalvoDexAppController) FindObjectOfType(typeof(GalvoDexAppController));
	}
	
	public virtual void  Update()
	{
	}
	
	/// <summary>
	/// Runs only one check at a time. A call made while a check is running does no check, but it
	/// clears the flag if no "Dialog" object exists and a dialog was recorded, so the next call can
	/// proceed.
	/// </summary>
	public virtual IEnumerator  CheckSceneAccessForGalvodexApp( GalvoDex3DContainer _container )
	{
		if( ! checkingInProgress )
		{
			checkingInProgress = true;
			sceneId = _container.sceneId;
			// Both steps are awaited in order, because EvaluateAccess reads the data that
			// GetSceneAccess has just stored.
			yield return StartCoroutine( GetSceneAccess() );
			yield return StartCoroutine( EvaluateAccess( _container ) );
			checkingInProgress = false;
		}
		else
		{
			if( checkingInProgress && GameObject.Find( "Dialog" ) == null && currentDialog != string.Empty )
			{
				checkingInProgress = false;
			}
		}
	}
	
	/// <summary>
	/// Maps the access data to a dialog name. "force" alone selects SessionFree whatever the limit,
	/// because &amp;&amp; binds tighter than ||, while "session" selects it only with
	/// limitRemaining above 0. For example, valid with "session" and remaining 0 gives
	/// SessionLimitReached, and invalid with any other reason gives Registration.
	/// </summary>
	public virtual IEnumerator  EvaluateAccess( GalvoDex3DContainer _container )
	{
		if( galvoDexSceneAccessData != null )
		{
			if( galvoDexSceneAccessData.valid )
			{
				if( kUtils.StringsEqual( galvoDexSceneAccessData.accessReason, "force" ) || kUtils.StringsEqual( galvoDexSceneAccessData.accessReason, "session" ) && galvoDexSceneAccessData.limitRemaining > 0 )
				{
					currentDialog = "SessionFree";
					ShowDialog( "SessionFree" , _container );
				}
				else if( kUtils.StringsEqual( galvoDexSceneAccessData.accessReason, "session" ) && galvoDexSceneAccessData.limitRemaining == 0 )
				{
					currentDialog = "SessionLimitReached";
					ShowDialog( "SessionLimitReached" , _container );
				}
				else
				{
					currentDialog = "Open";
					// The scene opens without a dialog, so the flag is cleared here; ProcessAnswer
					// would otherwise keep rejecting answers until the check coroutine ends.
					checkingInProgress = false;
					ShowDialog( "Open" , _container );
				}
			}
			else if( kUtils.StringsEqual( galvoDexSceneAccessData.accessReason, "demo_limit_reached" ) || kUtils.StringsEqual( galvoDexSceneAccessData.accessReason, "session" ) && galvoDexSceneAccessData.limitRemaining == 0 )
			{
				currentDialog = "SessionLimitReached";
				ShowDialog( "SessionLimitReached" , _container );
			}
			else
			{
				currentDialog = "Registration";
				ShowDialog( "Registration" , _container );
			}
		}
		else
		{
			// "Error" matches no branch in ShowDialog, so that call only hides the loading panel
			// and logs a message.
			currentDialog = "error";
			ShowDialog( "Error" , _container );
		}
		yield return null;
	}
	
	/// <summary>
	/// Stores the container so a later answer can open or log in for the same scene. An empty
	/// action does nothing beyond hiding the loading panel.
	/// </summary>
	private void  ShowDialog( string action , GalvoDex3DContainer _container )
	{
		appController.loadingPanel.LoadingPanelOutFade();
		dialog.sceneId = _container.sceneId;
		thisContainer = _container;
		if( action != string.Empty )
		{
			if( action == "SessionFree" )
			{
				// The text key carries a placeholder and its value after "&"; for example, 3
				// remaining scenes gives "dialog_session_free_dialog&%remainingSceneNum%&3".
				dialog.ShowDialog( "SessionFree" , "dialog_session_free_yes" , "dialog_session_free_no" , "dialog_session_free_dialog&%remainingSceneNum%&" + galvoDexSceneAccessData.limitRemaining , "dialog_session_free_title" );
			}
			else if( action == "SessionLimitReached" )
			{
				// A reset date whose text contains a midnight time of "00:00:00" loses that part,
				// so only the date portion is placed in the message.
				dialog.ShowDialog( "SessionLimitReached" , "dialog_limit_yes" , "dialog_limit_dialog&%limitResetDate%&" + galvoDexSceneAccessData.limitResetDate.ToString().Replace( "00:00:00" , string.Empty ) , "dialog_limit_title" );
			}
			else if( action == "Open" )
			{
				// "Open" skips the dialog and asks the manager to open the scene directly.
				StartCoroutine( appController.manager.OnClick3DSceneId( _container ) );
			}
			else if( action == "Registration" )
			{
				dialog.ShowDialog( "Registration" , "dialog_registration_yes" , "dialog_registration_no" , "dialog_registration_dialog" , "dialog_registration_title" );
			}
			else
			{
				Debug.Log( "Error" );
			}
		}
	}
	
	public virtual IEnumerator  GetSceneAccess()
	{
		string baseURL = appController.manager.CreateUrl();
		JsonData json = null;
		galvoDexSceneAccessData = new GalvoDexSceneAccessDataStruct();
		// Keeps only the text before the first '#', so "abc#2" is sent as "abc".
		sceneId = sceneId.Split( "#"[0] )[0];
		if( sceneId != null && ! kUtils.StringEmpty( sceneId ) )
		{
			// The query string is the Base64 encoding of a JSON object that holds the manager's
			// session id and the trimmed scene id.
			DownloadStruct lexikonWWW = RenderPlayer.downloadManager.CreateDownload( baseURL + kConstants.GALVODEX_SCENE_ACCESS_API_URL + "?" + kConverter.EncodeBase64( "{\"session_id\":\"" + appController.manager.sessionId + "\",\"scene_id\":\"" + sceneId + "\"}" ) , false );
			yield return StartCoroutine( lexikonWWW.WaitForDownload() );
			if( string.IsNullOrEmpty( lexikonWWW.error ) )
			{
				Debug.Log( "\n********************************* OPEN 3D *********************************\nRequest:\n" + baseURL + kConstants.GALVODEX_SCENE_ACCESS_API_URL + "?" + kConverter.EncodeBase64( "{\"session_id\":\"" + sessionId + "\",\"scene_id\":\"" + sceneId + "\"}" ) + "\n***************************************************************************\nResponse:\n" + lexikonWWW.text + "\n***************************************************************************\n" );
				try
				{
					// Any parse failure is caught and logged. The fields set before the failure
					// keep their values, and the rest stay at their defaults.
					json = JsonMapper.ToObject<JsonData>( kJson.CleanJsonDataString( lexikonWWW.text ) );
					if( kJson.JsonContainsKey( json , "valid" ) )
					{
						galvoDexSceneAccessData.valid = kJson.JsonToBoolean( kJson.JsonGetData( json , "valid" ) );
					}
					// Nested values are read by slash-separated paths such as "access/reason".
					if( kJson.JsonContainsKey( json , "access/show_dialog" ) )
					{
						galvoDexSceneAccessData.showDialog = kJson.JsonToBoolean( kJson.JsonGetData( json , "access/show_dialog" ) );
					}
					if( kJson.JsonContainsKey( json , "access/reason" ) )
					{
						galvoDexSceneAccessData.accessReason = kJson.JsonToString( kJson.JsonGetData( json , "access/reason" ) );
					}
					if( kJson.JsonContainsKey( json , "weekly_limit/remaining" ) )
					{
						galvoDexSceneAccessData.limitRemaining = kJson.JsonToInt( kJson.JsonGetData( json , "weekly_limit/remaining" ) );
					}
					if( kJson.JsonContainsKey( json , "weekly_limit/reset_date" ) )
					{
						galvoDexSceneAccessData.limitResetDate = kJson.JsonToString( kJson.JsonGetData( json , "weekly_limit/reset_date" ) );
					}
					if( kJson.JsonContainsKey( json , "weekly_limit/shop_link" ) )
					{
						galvoDexSceneAccessData.shopUrl = kJson.JsonToString( kJson.JsonGetData( json , "weekly_limit/shop_link" ) );
					}
					if( kJson.JsonContainsKey( json , "username" ) )
					{
						galvoDexSceneAccessData.username = kJson.JsonToString( kJson.JsonGetData( json , "username" ) );
					}
				}
				catch( System.Exception exception )
				{
					Debug.Log( exception );
				}
			}
			else
			{
				Debug.Log( "Hiba történt a hozzáférési adatok letöltése közben." );
			}
		}
	}
	
	/// <summary>
	/// Looks up textId within category catId of the loaded language data. When either key is
	/// missing or the text is empty, it logs the id and returns an empty string.
	/// </summary>
	public virtual string GetLang( string textId , string catId )
	{
		string localText = string.Empty;
		if( kJson.JsonContainsKey( kData.language.service , catId ) && kJson.JsonContainsKey( kData.language.service[catId] , textId ) )
		{
			localText = kJson.JsonToString( kData.language.service[catId][textId] );
		}
		if( localText != string.Empty )
		{
			return localText;
		}
		else
		{
			Debug.Log( "Language set fail:" + textId );
			return localText;
		}
	}
	
	/// <summary>
	/// Answers are dropped while an earlier answer or an access check is still being handled.
	/// </summary>
	public virtual void  ProcessAnswer( string answer )
	{
		if( ! processing && ! checkingInProgress )
		{
			processing = true;
			StartCoroutine( DoProcessAnswer( answer ) );
		}
	}
	
	public virtual IEnumerator  DoProcessAnswer( string answer )
	{
		// If the Dialog panel is visible but no panel node is active, the panel is hidden by hand
		// and the processing flag is released.
		if( appController.panelController.activePanelNode == null && appController.panelController.GetPanelByName( "Dialog" ).panelObject.activeInHierarchy )
		{
			Debug.Log( "STUCK" );
			GameObject stuckedPanel = appController.panelController.GetPanelByName( "Dialog" ).panelObject;
			stuckedPanel.GetComponent<CanvasGroup>().alpha = 0;
			stuckedPanel.SetActive( false );
			processing = false;
		}
		// The answer is acted on only while the active panel is the Dialog. If it is not,
		// processing stays set.
		if( appController.panelController.activePanelNode != null && appController.panelController.activePanelNode.panel.panelObject.name == "Dialog" )
		{
			string tempSceneId = sceneId;
			Debug.Log( "Processing answer " + answer + " and " + currentDialog );
			if( answer != string.Empty )
			{
				if( appController.panelController.activePanelNode.panel.panelObject.name == "Dialog" )
				{
					appController.panelController.PanelTransitionByName( "Dialog" );
					// Waits for the panel transition before acting on the answer.
					yield return new WaitForSeconds( 0.6f );
				}
				if( currentDialog == "SessionFree" )
				{
					Debug.Log( "Hey" );
					if( answer == "yes" )
					{
						( ( GalvoDexAndroidUtilities ) FindObjectOfType<GalvoDexAndroidUtilities>() ).OpenGalvodexShop();
					}
					else if( answer == "no" )
					{
						Debug.Log( "I NOW DA WAY" );
						Debug.Log( thisContainer.sceneId );
						checkingInProgress = false;
						// "no" on the SessionFree dialog opens the scene that was stored when the
						// dialog was shown.
						StartCoroutine( appController.manager.OnClick3DSceneId( thisContainer ) );
					}
				}
				else if( currentDialog == "SessionLimitReached" )
				{
					if( answer == "yes" )
					{
						( ( GalvoDexAndroidUtilities ) FindObjectOfType<GalvoDexAndroidUtilities>() ).LinkOpener( "shop.php?cmd=software_details&type=galvodex#galvodex-premium" );
					}
				}
				else if( currentDialog == "Registration" )
				{
					if( answer == "yes" )
					{
						// The login panel receives the container, so the chosen scene is kept
						// through login.
						appController.login.containerToPlay = thisContainer;
						appController.panelController.PanelTransitionByName( "Login" );
					}
					else if( answer == "no" )
					{
						appController.panelController.PanelTransitionByName( "Register" );
					}
				}
				answer = string.Empty;
			}
			// Runs even when the answer is empty, so the play buttons are re-enabled whenever a
			// dialog answer is handled.
			EnablePlayButtons();
			processing = false;
		}
		yield return null;
	}
	
	/// <summary>
	/// Makes the parent Button of every project's play object interactable again.
	/// </summary>
	private void  EnablePlayButtons()
	{
		GalvoDexAppProject[] projects = ( ( GalvoDexAppProject[] ) FindObjectsOfType( typeof( GalvoDexAppProject ) ) );
		for( int i = 0 ; i < projects.Length ; i++ )
		{
			projects[i].play.transform.parent.GetComponent<Button>().interactable = true;
		}
	}
}
