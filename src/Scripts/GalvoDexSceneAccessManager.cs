/*
 * Gates the opening of 3D scenes behind a remote access check and records an open event with the
 * server. Each RequestOpen coroutine first sets the shared sceneId. It then runs GetSceneAccess,
 * which downloads a JSON access record into galvoDexSceneAccessData, and calls HasSceneAccess,
 * which either returns true so the caller goes on or shows a dialog and returns false. Both server
 * requests carry the session id from SetSessionId and a scene id, Base64-encoded as JSON in the
 * query string. OnReady starts LogOpenEvent, which retries the log call and, if no usable answer
 * arrives, shows a forbidden dialog and stops scaled time.
 */
using UnityEngine;
using System.Collections;
using System;
using Boo.Lang.Runtime;
using LitJson;

[System.Serializable]
public class GalvoDexSceneAccessManager : MonoBehaviour {
	
	/// <summary>
	/// Holds the result of the latest GetSceneAccess call. That call replaces it with a new struct
	/// each time, so fields absent from a response keep the struct's defaults.
	/// </summary>
	private GalvoDexSceneAccessDataStruct galvoDexSceneAccessData;
	
	private string lexikonId = string.Empty;
	
	private string loginToken = string.Empty;
	
	private string sessionId = string.Empty;
	
	/// <summary>
	/// GetSceneAccess reads this field rather than a parameter, so every RequestOpen coroutine must
	/// set it before starting that coroutine.
	/// </summary>
	private string sceneId = string.Empty;
	
	/// <summary>
	/// Starts true. Awake replaces it with the value RenderPlayer reports, and OnReady checks it
	/// before logging.
	/// </summary>
	private bool useGalvodexApi = true;
	
	public GalvoDexSceneAccessManager() {
		galvoDexSceneAccessData = new GalvoDexSceneAccessDataStruct();
	}
	
	public virtual void Awake () {
		useGalvodexApi = RenderPlayer.renderPlayer.GetUsingGalvodexApi();
	}
	
	public static bool IsUrlExcluded( string _url ) {
		if ( _url.IndexOf( "http://" ) > -1 || _url.IndexOf( "https://" ) > -1 ) {
			int idx = 0;
			while ( idx < kConstants.GALVODEX_API_URL_EXCLUSIONS.Length ) {
				if ( _url.IndexOf( kConstants.GALVODEX_API_URL_EXCLUSIONS[ idx ] ) > -1 ) {
					return true;
				}
				if ( _url.IndexOf( kConstants.GALVODEX_API_URL_EXCLUSIONS[ idx ].Replace( "//", "//www." ) ) > -1 ) {
					return true;
				}
				idx++;
			}
		} else {
			return true;
		}
		return false;
	}
	
	public virtual bool GetUsingGalvodexApi() {
		return useGalvodexApi;
	}
	
	public virtual void SetUsingGalvodexApi( bool _state ) {
		useGalvodexApi = _state;
	}
	
	public virtual void SetLoginToken( string _loginToken ) {
		loginToken = _loginToken;
	}
	
	public virtual void SetLexikonId( string _lexikonId ) {
		lexikonId = _lexikonId;
	}
	
	public virtual void SetSessionId( string _sessionId ) {
		sessionId = _sessionId;
	}
	
	/// <summary>
	/// Returns its argument unchanged.
	/// </summary>
	public virtual string GetLexikonIdBySceneId( string _sceneId ) {
		return _sceneId;
	}
	
	/// <summary>
	/// Makes up to GALVODEX_LOG_OPEN_EVENT_RETRY_COUNT attempts. A failed download, a parse error
	/// or a missing "ret" leads to another attempt. Reason and premium type keep whatever the last
	/// parsed attempt set.
	/// </summary>
	public virtual IEnumerator LogOpenEvent() {
		bool response = false;
		string premiumType = string.Empty;
		string accessReason = string.Empty;
		JsonData json = null;
		
		for ( int i = 0; i < kConstants.GALVODEX_LOG_OPEN_EVENT_RETRY_COUNT; i++ ) {
			// Uses the global kData.sceneId, not this class's sceneId field, which the RequestOpen
			// coroutines set.
			DownloadStruct www = k.downloadManager.CreateDownload( k.dataSource.GetBaseUrl() + kConstants.GALVODEX_LOG_OPEN_EVENT_URL + "?" + kConverter.EncodeBase64( "{\"session_id\":\"" + sessionId + "\",\"scene_id\":\"" + kData.sceneId + "\"}" ), false );
			yield return StartCoroutine( www.WaitForDownload() );
			if ( string.IsNullOrEmpty( www.error ) ) {
				Debug.Log( "\n******************************** LOG EVENT *******************************\nRequest:\n" + k.dataSource.GetBaseUrl() + kConstants.GALVODEX_LOG_OPEN_EVENT_URL + "\n***************************************************************************\nResponse:\n" + www.text + "\n***************************************************************************\n" );
				try {
					json = JsonMapper.ToObject<JsonData>( kJson.CleanJsonDataString( www.text ) );
					if ( kJson.JsonContainsKey( json, "access/reason" ) ) {
						accessReason = kJson.JsonToString( kJson.JsonGetData( json, "access/reason" ) );
					}
					if ( kJson.JsonContainsKey( json, "access/premium_type" ) ) {
						premiumType = kJson.JsonToString( kJson.JsonGetData( json, "access/premium_type" ) );
					}
					if ( kJson.JsonContainsKey( json, "ret" ) ) {
						response = kJson.JsonToBoolean( kJson.JsonGetData( json, "ret" ) );
						// Stops retrying once "ret" is present, even if it is false. A false value
						// then takes the forbidden path below just as no answer would.
						break;
					}
				} catch ( System.Exception ex ) {
					Debug.Log( ex );
				}
			}
		}
		// An empty premium type becomes the literal "null", so it can select the free-user dialog
		// below.
		if ( kUtils.StringEmpty( premiumType ) ) {
			premiumType = "null";
		}
		if ( response ) {
			RenderPlayerMonitorSelector monitorSelector = ( RenderPlayerMonitorSelector )UnityEngine.Object.FindObjectOfType( typeof( RenderPlayerMonitorSelector ) );
			// Dialogs appear only with a big screen, when the premium type is none of the teacher
			// or old variants and the reason is not "demo". Student types get the student dialog,
			// "book_licence" gets its own, and "force", "session" or a "null" type get the
			// free-user dialog. Any other combination shows nothing.
			if ( monitorSelector != null && monitorSelector.HasBigScreen() && !kUtils.StringsEqual( premiumType, "teacher_premium" ) && !kUtils.StringsEqual( premiumType, "teacher_premium_pack" ) && !kUtils.StringsEqual( premiumType, "old_premium" ) && !kUtils.StringsEqual( premiumType, "old_premium_pack" ) && !kUtils.StringsEqual( accessReason, "demo" ) ) {
				if ( kUtils.StringsEqual( premiumType, "student_premium" ) || kUtils.StringsEqual( premiumType, "student_premium_pack" ) ) {
					k.windowDialogManager.ShowBigScreenStudentDialog();
				} else if ( kUtils.StringsEqual( accessReason, "book_licence" ) ) {
					k.windowDialogManager.ShowBigScreenBookLicenceDialog();
				} else if ( kUtils.StringsEqual( accessReason, "force" ) || kUtils.StringsEqual( accessReason, "session" ) || kUtils.StringsEqual( premiumType, "null" ) ) {
					k.windowDialogManager.ShowBigScreenFreeUserDialog();
				}
			}
		} else {
			Debug.Log( "################################## NO RESPONSE - EXITING... ##################################" );
			k.windowDialogManager.ShowAccessForbiddenDialog();
			// WaitForSeconds runs on scaled time, so this wait must finish before timeScale is set
			// to 0. After that, scaled time no longer advances.
			yield return new WaitForSeconds( 1f );
			Time.timeScale = 0f;
		}
	}
	
	public virtual IEnumerator RequestOpenBundle( object[] _params ) {
		// Index 1 holds the scene id. The whole array is passed unchanged to LoadBundle and to any
		// dialog HasSceneAccess opens.
		sceneId = ( string )RuntimeServices.Coerce( _params[ 1 ], typeof( string ) );
		yield return StartCoroutine( GetSceneAccess() );
		if ( HasSceneAccess( _params, SceneOpenMode.Default ) ) {
			k.service.SendMessageToRenderPlayer( "LoadBundle", _params );
		}
	}
	
	public virtual IEnumerator RequestOpenRelated( object[] _params ) {
		// Index 0 is the related item, whose id becomes the scene id. Index 1, when present, is an
		// optional bundle id.
		var r = ( RelatedStruct )RuntimeServices.Coerce( _params[ 0 ], typeof( RelatedStruct ) );
		string bundleId = string.Empty;
		if ( _params.Length > 1 ) {
			bundleId = ( string )RuntimeServices.Coerce( _params[ 1 ], typeof( string ) );
		}
		sceneId = r.id;
		yield return StartCoroutine( GetSceneAccess() );
		if ( HasSceneAccess( _params, SceneOpenMode.Related ) ) {
			if ( kUtils.StringEmpty( bundleId ) ) {
				k.events.DoExecuteRelated( r );
			} else {
				k.events.DoExecuteRelated( r, bundleId );
			}
		}
	}
	
	public virtual IEnumerator RequestOpen3DMenu( object[] _params ) {
		// Uses a fixed scene id, so the 3D menu goes through the same access check as any scene.
		sceneId = "3dmenu";
		yield return StartCoroutine( GetSceneAccess() );
		if ( HasSceneAccess( _params, SceneOpenMode.Menu3D ) ) {
			k.windowDialogManager.ShowNavigateToMenu3DDialog();
		}
	}
	
	public virtual IEnumerator RequestOpenFrom3DMenu( object[] _params ) {
		// The array needs at least three entries. Index 2 is the scene id that is checked.
		string mainCategory = ( string )RuntimeServices.Coerce( _params[ 0 ], typeof( string ) );
		string subCategory = ( string )RuntimeServices.Coerce( _params[ 1 ], typeof( string ) );
		sceneId = ( string )RuntimeServices.Coerce( _params[ 2 ], typeof( string ) );
		yield return StartCoroutine( GetSceneAccess() );
		if ( HasSceneAccess( _params, SceneOpenMode.FromMenu3D ) ) {
			k.events.DoCustomEvent( "OnHasAccessToScene", new object[ 1 ] );
		}
	}
	
	/// <summary>
	/// With a valid record and reason "force" or "session", a positive remainder opens the
	/// premium-content dialog and a remainder of 0 opens the limit dialog; both return false. Any
	/// other reason, or a negative remainder, returns true. For example, valid, "session", 3 left
	/// shows the dialog with 3 and returns false. An invalid record always returns false after its
	/// dialog.
	/// </summary>
	public virtual bool HasSceneAccess( object[] _params, SceneOpenMode _sceneOpenMode ) {
		if ( !RuntimeServices.EqualityOperator( galvoDexSceneAccessData, null ) ) {
			if ( galvoDexSceneAccessData.valid ) {
				if ( ( kUtils.StringsEqual( galvoDexSceneAccessData.accessReason, "force" ) || kUtils.StringsEqual( galvoDexSceneAccessData.accessReason, "session" ) ) && galvoDexSceneAccessData.limitRemaining > 0 ) {
					k.windowDialogManager.ShowGalvodexOpenPremiumContentDialog( _params, galvoDexSceneAccessData.limitRemaining, galvoDexSceneAccessData.shopUrl, _sceneOpenMode );
					return false;
				} else if ( ( kUtils.StringsEqual( galvoDexSceneAccessData.accessReason, "force" ) || kUtils.StringsEqual( galvoDexSceneAccessData.accessReason, "session" ) ) && galvoDexSceneAccessData.limitRemaining == 0 ) {
					k.windowDialogManager.ShowGalvodexFreeLimitReachedDialog( galvoDexSceneAccessData.limitResetDate, galvoDexSceneAccessData.shopUrl );
					return false;
				} else {
					return true;
				}
			} else {
				// "demo_limit_reached", or "force" or "session" with 0 left, gets the limit
				// dialog. Every other invalid case gets the registration dialog, which receives
				// the parameters and open mode.
				if ( kUtils.StringsEqual( galvoDexSceneAccessData.accessReason, "demo_limit_reached" ) || ( ( kUtils.StringsEqual( galvoDexSceneAccessData.accessReason, "force" ) || kUtils.StringsEqual( galvoDexSceneAccessData.accessReason, "session" ) ) && galvoDexSceneAccessData.limitRemaining == 0 ) ) {
					k.windowDialogManager.ShowGalvodexFreeLimitReachedDialog( galvoDexSceneAccessData.limitResetDate, galvoDexSceneAccessData.shopUrl );
				} else {
					k.windowDialogManager.ShowGalvodexRegisterNewAccountDialog( _params, _sceneOpenMode );
				}
			}
			return false;
		}
		return false;
	}
	
	public virtual IEnumerator GetSceneAccess() {
		JsonData json = null;
		// Resets first so a failed download or an empty id leaves a fresh record rather than the
		// previous scene's values.
		galvoDexSceneAccessData = new GalvoDexSceneAccessDataStruct();
		// Keeps only the part before the first '#'. For example, "abc#part" becomes "abc".
		sceneId = sceneId.Split( '#' )[ 0 ];
		// An empty id sends no request and leaves the fresh record in place.
		if ( sceneId != null && !kUtils.StringEmpty( sceneId ) ) {
			DownloadStruct lexikonWWW = k.downloadManager.CreateDownload( k.dataSource.GetBaseUrl() + kConstants.GALVODEX_SCENE_ACCESS_API_URL + "?" + kConverter.EncodeBase64( "{\"session_id\":\"" + sessionId + "\",\"scene_id\":\"" + sceneId + "\"}" ), false );
			yield return StartCoroutine( lexikonWWW.WaitForDownload() );
			if ( string.IsNullOrEmpty( lexikonWWW.error ) ) {
				Debug.Log( "\n********************************* OPEN 3D *********************************\nRequest:\n" + k.dataSource.GetBaseUrl() + kConstants.GALVODEX_SCENE_ACCESS_API_URL + "\n***************************************************************************\nResponse:\n" + lexikonWWW.text + "\n***************************************************************************\n" );
				try {
					json = JsonMapper.ToObject<JsonData>( kJson.CleanJsonDataString( lexikonWWW.text ) );
					// Each field is set only when its key exists. A parse error partway through
					// keeps the fields already set before it.
					if ( kJson.JsonContainsKey( json, "valid" ) ) {
						galvoDexSceneAccessData.valid = kJson.JsonToBoolean( kJson.JsonGetData( json, "valid" ) );
					}
					if ( kJson.JsonContainsKey( json, "access/show_dialog" ) ) {
						galvoDexSceneAccessData.showDialog = kJson.JsonToBoolean( kJson.JsonGetData( json, "access/show_dialog" ) );
					}
					if ( kJson.JsonContainsKey( json, "access/reason" ) ) {
						galvoDexSceneAccessData.accessReason = kJson.JsonToString( kJson.JsonGetData( json, "access/reason" ) );
					}
					if ( kJson.JsonContainsKey( json, "weekly_limit/remaining" ) ) {
						galvoDexSceneAccessData.limitRemaining = kJson.JsonToInt( kJson.JsonGetData( json, "weekly_limit/remaining" ) );
					}
					if ( kJson.JsonContainsKey( json, "weekly_limit/reset_date" ) ) {
						galvoDexSceneAccessData.limitResetDate = kJson.JsonToString( kJson.JsonGetData( json, "weekly_limit/reset_date" ) );
					}
					if ( kJson.JsonContainsKey( json, "weekly_limit/shop_link" ) ) {
						galvoDexSceneAccessData.shopUrl = kJson.JsonToString( kJson.JsonGetData( json, "weekly_limit/shop_link" ) );
					}
					if ( kJson.JsonContainsKey( json, "username" ) ) {
						galvoDexSceneAccessData.username = kJson.JsonToString( kJson.JsonGetData( json, "username" ) );
					}
				} catch ( System.Exception ex ) {
					Debug.Log( ex );
				}
			} else {
				Debug.Log( "Hiba történt a hozzáférési adatok letöltése közben." );
			}
		}
	}
	
	public virtual void OnReady() {
		// Logs the open event only when kGlobals.mozabook is false and the API is in use.
		if ( !kGlobals.mozabook && useGalvodexApi ) {
			StartCoroutine( LogOpenEvent() );
		}
	}
	
}
