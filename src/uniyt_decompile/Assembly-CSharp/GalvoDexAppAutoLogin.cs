/*
 * Restores and saves per-device state in PlayerPrefs for a component that shares its GameObject
 * with the app controller, login and free-view manager. Awake caches the controller, then Init
 * replays a saved login if one is set, loads the favorites and played lists, and passes the
 * rating-prompt choice to the controller. Favorites are one space-separated string of
 * sceneId#lexikonID tokens. SaveUserData and SavePlayerPrefs write the flag and credentials that
 * the next start's login reads.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class GalvoDexAppAutoLogin : MonoBehaviour
{
    public string favorites;

    public string played;

    public GameObject loginButton;

    public GameObject profileButton;

    private bool isStayLoggedIn;

    public bool skipAutologin;

    private GalvoDexAppController appController;

    public GalvoDexAppAutoLogin()
    {
        // The shown code never changes this private field, so SaveUserData always stores "true".
        isStayLoggedIn = true;
    }

    public virtual void Awake()
    {
        appController = GetComponent<GalvoDexAppController>();
    }

    public virtual IEnumerator Init()
    {
        favorites = string.Empty;
        played = string.Empty;
        // The flag must be exactly "true", and the yield makes Init wait for the login to finish
        // before it reads the lists.
        if (!skipAutologin && PlayerPrefs.HasKey("isStayLoggedIn") && PlayerPrefs.GetString("isStayLoggedIn") == "true")
        {
            yield return StartCoroutine(StayLoggedInLoginerNew());
        }
        if (PlayerPrefs.HasKey("Favorites"))
        {
            favorites = PlayerPrefs.GetString("Favorites");
            // Any stored list that contains this substring is dropped whole, and the empty value
            // is saved back so it is not loaded again.
            if (favorites.Contains("Extra-3D"))
            {
                favorites = string.Empty;
                PlayerPrefs.SetString("Favorites", favorites);
                PlayerPrefs.Save();
            }
        }
        if (PlayerPrefs.HasKey("Played"))
        {
            played = PlayerPrefs.GetString("Played");
            if (played.Contains("Extra-3D"))
            {
                played = string.Empty;
                PlayerPrefs.SetString("Played", played);
                PlayerPrefs.Save();
            }
        }
        if (PlayerPrefs.HasKey("AskRateAgain"))
        {
            // A stored 1 means ask later; any other value also turns the pop-up off.
            int rate = PlayerPrefs.GetInt("AskRateAgain");
            if (rate == 1)
            {
                appController.laterSelected = true;
            }
            else
            {
                appController.laterSelected = false;
                appController.shouldPopUp = false;
            }
        }
    }

    public virtual void AddFavorite(GalvoDex3DContainer cs)
    {
        // Duplicates are found by a substring search on appController.autoLogin.favorites rather
        // than on this field.
        if (!appController.autoLogin.favorites.Contains(cs.sceneId + "#" + cs.lexikonID))
        {
            favorites = favorites + " " + cs.sceneId + "#" + cs.lexikonID;
            // Trim drops the leading space added to an empty list: "" + " " + "5#12" gives "5#12".
            favorites = favorites.Trim();
            PlayerPrefs.SetString("Favorites", favorites);
            PlayerPrefs.Save();
        }
    }

    public virtual void RemoveFavorite(string extraItemName)
    {
        // Replace removes every occurrence of the text but leaves the separating spaces in place,
        // and the result is saved at once.
        favorites = favorites.Replace(extraItemName, string.Empty);
        PlayerPrefs.SetString("Favorites", favorites);
        PlayerPrefs.Save();
    }

    public virtual void SaveRateDetails(bool askAgain)
    {
        int askAgainVal;
        askAgainVal = (askAgain ? 1 : 0);
        PlayerPrefs.SetInt("AskRateAgain", askAgainVal);
        PlayerPrefs.Save();
    }

    public virtual void ClearAutoLogin()
    {
        favorites = string.Empty;
        played = string.Empty;
    }

    public virtual IEnumerator StayLoggedInLoginerNew()
    {
        GalvoDexAppLogin login;
        login = GetComponent<GalvoDexAppLogin>();
        GalvoDexAppController appController;
        appController = GetComponent<GalvoDexAppController>();
        // A saved username and password are required as well as the flag, and isLoginInProgress is
        // set before the login coroutine starts.
        if (PlayerPrefs.HasKey("isStayLoggedIn") && PlayerPrefs.HasKey("username") && PlayerPrefs.HasKey("password") && PlayerPrefs.GetString("isStayLoggedIn") == "true")
        {
            appController.isLoginInProgress = true;
            yield return StartCoroutine(login.Login(PlayerPrefs.GetString("username"), PlayerPrefs.GetString("password")));
        }
    }

    public virtual void SaveUserData()
    {
        GalvoDexFreeViewManager freeViewManager;
        freeViewManager = GetComponent<GalvoDexFreeViewManager>();
        GalvoDexAndroidUtilities utilities;
        utilities = GetComponent<GalvoDexAndroidUtilities>();
        // Save is not called here, so these values persist only after a later PlayerPrefs.Save,
        // such as the one in SavePlayerPrefs.
        PlayerPrefs.SetString("isStayLoggedIn", isStayLoggedIn ? "true" : "false");
        PlayerPrefs.SetString("username", freeViewManager.galvodexLoginInfo.username);
        PlayerPrefs.SetString("password", freeViewManager.galvodexLoginInfo.password);
    }

    public virtual void SavePlayerPrefs()
    {
        GalvoDexFreeViewManager freeViewManager;
        freeViewManager = GetComponent<GalvoDexFreeViewManager>();
        GalvoDexAndroidUtilities utilities;
        utilities = GetComponent<GalvoDexAndroidUtilities>();
        // With a profile whose username is not empty, the profile's flag and the login info's
        // credentials are stored. Otherwise the flag is set to "true" only when no flag exists
        // yet.
        if (freeViewManager.galvodexProfileInfo != null && freeViewManager.galvodexProfileInfo.username != string.Empty)
        {
            PlayerPrefs.SetString("isStayLoggedIn", freeViewManager.galvodexProfileInfo.isStayLoggedIn ? "true" : "false");
            PlayerPrefs.SetString("username", freeViewManager.galvodexLoginInfo.username);
            PlayerPrefs.SetString("password", freeViewManager.galvodexLoginInfo.password);
        }
        else if (((freeViewManager.galvodexProfileInfo == null || freeViewManager.galvodexProfileInfo.username == string.Empty) == true) && PlayerPrefs.HasKey("isStayLoggedIn") == false)
        {
            PlayerPrefs.SetString("isStayLoggedIn", "true");
        }
        PlayerPrefs.Save();
    }
}
