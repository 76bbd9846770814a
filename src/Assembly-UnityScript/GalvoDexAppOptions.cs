/*
 * Keeps the app's settings and the active download server. At Awake it restores the server whose
 * id is stored under "ServerID", or "eu" if none is stored, and loads the stay-logged-in and
 * save-energy flags, which are kept in PlayerPrefs as the strings "true" and "false". SetOption
 * passes UI actions by key to private handlers. ServerPicker fills a picker with translated server
 * names. The picker callbacks, matching by name or by id, start the ChangeServer coroutine.
 * ChangeServer logs out, switches the server, logs back in with the saved login, and goes back to
 * the original server if the new one leaves the login still authenticating.
 */
#pragma warning disable 168
#pragma warning disable 219
#pragma warning disable 414
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using Boo.Lang.Runtime;

[Serializable]
public class GalvoDexAppOptions : MonoBehaviour
{
    public bool isStayLoggedIn;
    public bool isSaveEnergy;
    private GalvoDexAppController appController;
    public Server activeServer;
    public Server[] serverArray;

    /// <summary>
    /// Fallback values for InitOptions: if a stored key holds something other than "true" or
    /// "false", stay logged in stays true and save energy stays at the bool default, false.
    /// </summary>
    public GalvoDexAppOptions()
    {
        isStayLoggedIn = true;
        serverArray = new Server[]{};
    }

    public virtual void Awake()
    {
        // GetServer returns null when no serverArray entry has the requested id, so an unknown
        // stored id or an empty array leaves activeServer null.
        if(PlayerPrefs.HasKey("ServerID"))
            activeServer = GetServer(PlayerPrefs.GetString("ServerID"));
        else
            activeServer = GetServer("eu");

        // The controller is looked up only after the server lookup, because GetServer needs only
        // serverArray.
        appController = GetComponent<GalvoDexAppController>();
        InitOptions();
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    /// <summary>
    /// A missing key is written with its default: "true" for stay logged in, "false" for save
    /// energy. A present key holding any other string changes nothing, so the field keeps its
    /// constructor value.
    /// </summary>
    private void InitOptions()
    {
        if(PlayerPrefs.HasKey("isStayLoggedIn") && (PlayerPrefs.GetString("isStayLoggedIn") == "true"))
        {
            isStayLoggedIn = true;
        }
        else if(PlayerPrefs.HasKey("isStayLoggedIn") && (PlayerPrefs.GetString("isStayLoggedIn") == "false"))
        {
            isStayLoggedIn = false;
        }
        else if(!PlayerPrefs.HasKey("isStayLoggedIn"))
        {
            isStayLoggedIn = true;
            PlayerPrefs.SetString("isStayLoggedIn","true");
        }

        if(PlayerPrefs.HasKey("isSaveEnergy") && (PlayerPrefs.GetString("isSaveEnergy") == "true"))
        {
            isSaveEnergy = true;
        }
        else if(PlayerPrefs.HasKey("isSaveEnergy") && (PlayerPrefs.GetString("isSaveEnergy") == "false"))
        {
            isSaveEnergy = false;
        }
        else if(!PlayerPrefs.HasKey("isSaveEnergy"))
        {
            isSaveEnergy = false;
            PlayerPrefs.SetString("isSaveEnergy","false");
        }
    }

    /// <summary>
    /// Only the two stored flags are known here; any other option name returns false.
    /// </summary>
    public virtual bool GetOptionValue(string _option)
    {
        bool value = new bool();
        if(_option == "isStayLoggedIn")
            value = isStayLoggedIn;
        else if(_option == "isSaveEnergy")
            value = isSaveEnergy;
        return value;
    }

    /// <summary>
    /// Forwards value 0. So SetOption("isSaveEnergy") turns energy saving off, and
    /// SetOption("isStayLoggedIn") switches stay logged in on only if it is currently off.
    /// </summary>
    public virtual void SetOption(string key)
    {
        SetOption(key,0);
    }

    public virtual void SetOption(string key, int value)
    {
        // Unknown keys fall through to default and do nothing; premiumExpiration, restrictData and
        // language reach empty handlers.
        switch(key)
        {
            case "deleteFavorites":
                DeleteFavorites();
                break;
            case "deleteRecent":
                DeleteRecent();
                break;
            case "isStayLoggedIn":
                StayLoggedIn(value);
                break;
            case "premiumExpiration":
                PremiumExpiration(value);
                break;
            case "restrictData":
                RestrictData(value);
                break;
            case "language":
                ChangeLanguage(value);
                break;
            case "isSaveEnergy":
                SaveEnergy(value);
                break;
            default:
                break;
        }
    }
 
    private void SaveEnergy(int value)
    {
        // Only 1 enables energy saving; 0 or any other number disables it. The flag is stored as a
        // string, and a localized toast is shown for 3 seconds.
        if(value == 1)
        {
            isSaveEnergy = true;
            PlayerPrefs.SetString("isSaveEnergy", "true");
            appController.utilities.PopToast( "options_energy_enabled" , 3 );
        }
        else
        {
            isSaveEnergy = false;
            PlayerPrefs.SetString("isSaveEnergy", "false");
            appController.utilities.PopToast( "options_energy_disabled", 3 );
        }
    }

    private void DeleteFavorites()
    {
        // Clears the in-memory list and the "Favorites" pref and saves at once, then refreshes
        // details. The visible list holder is emptied only while the favorites category is shown.
        if(appController != null && appController.autoLogin != null && appController.details != null)
        {
            appController.autoLogin.favorites = string.Empty;
            PlayerPrefs.SetString("Favorites", string.Empty);
            PlayerPrefs.Save();
            appController.details.CheckFavorites();
            if(appController.category.currentCategory == CatType.FAV)
                m3DStatic.DestroyAllChildren(m3DStatic.FindObject(this.gameObject, "PageHolder_list"));

            appController.utilities.PopToast( "favorites_deleted" , 3 );
        }
        else
            appController.ErrorString( "Options -> Delete Favorites : ERROR" );
    }

    private void DeleteRecent()
    {
        // Same sequence as DeleteFavorites, applied to the played list, the "Played" pref and the
        // recent category.
        if(appController != null && appController.autoLogin != null && appController.details != null)
        {
            appController.autoLogin.played = string.Empty;
            PlayerPrefs.SetString("Played", string.Empty);
            PlayerPrefs.Save();
            appController.details.CheckRecent();
            if(appController.category.currentCategory == CatType.REC)
                m3DStatic.DestroyAllChildren(m3DStatic.FindObject(this.gameObject, "PageHolder_list"));

            appController.utilities.PopToast( "recent_deleted", 3 );
        }
        else
            appController.ErrorString( "Options -> Delete Recent : ERROR" );
    }

    /// <summary>
    /// Changes only when the pref, the field and _value agree. Stored "true", field true and _value
    /// 1 turn everything, including the profile info, to false. Stored "false", field false and
    /// _value 0 turn it back to true. Any other combination is ignored.
    /// </summary>
    private void StayLoggedIn(int _value)
    {
        bool value = true;

        if(PlayerPrefs.HasKey("isStayLoggedIn"))
        {
            if(PlayerPrefs.GetString("isStayLoggedIn") == "true" && isStayLoggedIn == value && _value == 1)
            {
                PlayerPrefs.SetString("isStayLoggedIn", "false");
                isStayLoggedIn = false;
                appController.manager.galvodexProfileInfo.isStayLoggedIn = false;
            }
            else if(PlayerPrefs.GetString("isStayLoggedIn") == "false" && isStayLoggedIn == false && _value == 0)
            {
                PlayerPrefs.SetString("isStayLoggedIn","true");
                isStayLoggedIn = true;
                appController.manager.galvodexProfileInfo.isStayLoggedIn = true;
            }
        }
        else PlayerPrefs.SetString("isStayLoggedIn","false");
    }
    

    private void PremiumExpiration(int value)
    {
    }

    private void RestrictData(int value) {}

    private void ChangeLanguage(int value) {}

    public virtual void CallServerPicker()
    {
        ServerPicker();
    }

    private void ServerPicker()
    {
        // An empty serverArray shows no picker at all.
        if(serverArray.Length == 0)
        {
            return;
        }

        string selected = null;
        string[] options = new string[]{};

        foreach(Server s in serverArray)
        {
            // Refreshes printName from the current language before it is added, so the picker
            // always lists names in the active language.
            s.GetTranslation();
            options = RuntimeServices.AddArrays(typeof( string ),options,new string[]{ s.printName }) as string[];
            // Finds the entry equal to activeServer by Boo runtime equality; selected stays null
            // if none matches. The scan repeats for every outer entry with the same result.
            foreach(Server currentActive in serverArray)
            {
                if(RuntimeServices.EqualityOperator(currentActive, activeServer))
                {
                    selected = currentActive.printName;
                }
            }
        }

        if(options.Length > 0)
        {
            if(selected != string.Empty)
            {
                GalvoDexAppPicker.CallShowPicker(options, "options_server_pick", "Server", selected);       
            }
            else
            {
                GalvoDexAppPicker.CallShowPicker(options, "options_server_pick", "Server");       
            }
        }
        else
        {
            Debug.Log("Nem kaptam szerver neveket :( ");
        }    
    }

    /// <summary>
    /// Matches by display name, so it depends on ServerPicker having just refreshed printName.
    /// "Dismiss" means the picker was closed without a choice.
    /// </summary>
    public virtual void PickerCallbackServer(string picked)
    {
        //Hasonlítás a picker stringek alapján
        if(picked != "Dismiss")
        {
            int i=0;
            Server[] tempArray = serverArray;
            for(int i_2=tempArray.Length; i<i_2; i++)
            {
                // Whenever the pick differs from the active name, ChangeServerPrefix runs once for
                // each array entry. ChangeServer starts only for the entry whose name matches.
                if(picked != activeServer.printName)
                {
                    if(picked == tempArray[i].printName) StartCoroutine_Auto( ChangeServer( tempArray[i] ) );
                    appController.manager.ChangeServerPrefix();
                }
            }
        }
    }

    /// <summary>
    /// Same as PickerCallbackServer but compares ids. Picking the active server's id does nothing.
    /// </summary>
    public virtual void PickerCallbackServerID(string picked)
    {
        if(picked != "Dismiss")
        {
            int i=0;
            Server[] tempArray = serverArray;
            for(int i_2=tempArray.Length; i<i_2; i++)
            {
                if( ( picked != activeServer.id ) && ( picked == tempArray[i].id ) ) StartCoroutine_Auto( ChangeServer( tempArray[i] ) );
            }
        }
    }

    /// <summary>
    /// While the login is still authenticating there is no session to move, so only the server
    /// settings are changed. Otherwise the session is logged out, moved and logged back in.
    /// </summary>
    public virtual IEnumerator ChangeServer( Server s )
    {
        if( appController.manager.galvodexLoginInfo.subscriptionType == SubscriptionType.authenticating )
        {
            yield return StartCoroutine_Auto( SetServer( s ) );
        }
        else
        {
            if( appController.loadingPanel.gameObject.activeInHierarchy == true ) appController.loadingPanel.LoadingPanelInFade();

            // The login info is built before SilentLogout, and this saved object is what both
            // login attempts below receive.
            GalvodexLoginInfo savedLogin = new GalvodexLoginInfo(appController.manager.galvodexLoginInfo);
            Server originalServer = activeServer;

            yield return StartCoroutine_Auto( appController.login.SilentLogout() );
            yield return StartCoroutine_Auto( SetServer( s ) );
            yield return StartCoroutine_Auto( appController.login.LoginFromSavedLogin( true , savedLogin ) );

            // Both checks require the login to have finished. If isLoginInProgress is still true,
            // neither branch runs and no rollback happens.
            if(!appController.isLoginInProgress && appController.manager.galvodexLoginInfo.subscriptionType != SubscriptionType.authenticating)
            {
                Debug.Log("Siker");
            }
            else if( !appController.isLoginInProgress && appController.manager.galvodexLoginInfo.subscriptionType == SubscriptionType.authenticating )
            {
                yield return StartCoroutine_Auto( SetServer( originalServer ) );
                yield return StartCoroutine_Auto( appController.login.LoginFromSavedLogin( true , savedLogin ) );
                if(!appController.isLoginInProgress && appController.manager.galvodexLoginInfo.subscriptionType != SubscriptionType.authenticating)
                {
                    Debug.Log("Siker, de nem váltunk");
                    StartCoroutine_Auto( appController.manager.ReloadPage() );
                }
                else
                {
                    Debug.Log("Visszaváltva se jó");
                }
            }
        }
    }

    /// <summary>
    /// Changes the manager's URL parts and activeServer together, so the next request goes to the
    /// new server.
    /// </summary>
    public virtual IEnumerator SetServer( Server s )
    {
        appController.manager.serverPrefix = s.serverPrefix;
        appController.manager.urlPostfix = s.serverPostfix;
        activeServer = s;
        appController.manager.ChangeServerPrefix();

        // Storing the id here is what lets Awake bring back this server on the next launch.
        PlayerPrefs.SetString("ServerID", activeServer.id);
        PlayerPrefs.Save();
        yield return null;
    }

    /// <summary>
    /// Linear search that returns the first entry with a matching id, or null if none matches.
    /// </summary>
    public virtual Server GetServer( string _id )
    {
        Server serverToReturn = null;
        foreach(Server s in serverArray)
        {
            if(s.id == _id)
            {
                serverToReturn = s;
                break;
            }
        }
        return serverToReturn;
    }
}
