/*
 * Runs the keyword search. Start caches the sibling manager, panel controller, view and utility
 * components. Search and SearchWithoutTransition reset the category to None, flag search as
 * active, switch to list view, tint the search icon and call manager.DoSearch with the field text.
 * Search also shows a toast and handles the Finder panel. ResetSearch, CancelSearch,
 * PageCancelSearch and HardResetSearch each undo a different part of that state.
 */
#pragma warning disable 168
#pragma warning disable 219
#pragma warning disable 414
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class GalvoDexAppSearch : MonoBehaviour
{
    private GalvoDexFreeViewManager manager;
    private GalvoDexAndroidPanelController panelController;
    private GalvoDexAppController appController;
    private GalvoDexAppSearch search;
    private GalvoDexAndroidUtilities utilities;
    private GalvoDexAppViews view;

    public InputField searchInputField;
    public GameObject searchButton;
    public GameObject cancelSearchButton;
    public bool doneWithSearching;
    public string mSearchText;

    public GalvoDexAppSearch()
    {
    }

    /// <summary>
    /// All lookups are on this GameObject, including this component itself as search, so the flags
    /// set below through search land on this instance.
    /// </summary>
    public virtual void Start()
    {
        manager = GetComponent( typeof( GalvoDexFreeViewManager ) ) as GalvoDexFreeViewManager;
        panelController = GetComponent( typeof( GalvoDexAndroidPanelController ) ) as GalvoDexAndroidPanelController;
        appController = GetComponent( typeof( GalvoDexAppController ) ) as GalvoDexAppController;
        utilities = GetComponent( typeof( GalvoDexAndroidUtilities ) ) as GalvoDexAndroidUtilities;
        search = GetComponent( typeof( GalvoDexAppSearch ) ) as GalvoDexAppSearch;
        view = GetComponent( typeof( GalvoDexAppViews ) ) as GalvoDexAppViews;
        cancelSearchButton.SetActive(false);
    }

    public virtual void Update()
    {
        // The cancel button is shown as soon as any text is typed. Clearing the field does not
        // hide it here; only the reset and cancel methods do.
        if(searchInputField.text != string.Empty)
        {
            mSearchText = searchInputField.text;
            cancelSearchButton.SetActive(true);
        }
    }

    public virtual void Search()
    {
        string searchTo = searchInputField.text;
        // Needs at least two characters, so a one-letter query does nothing apart from setting
        // searchActive below.
        if(searchTo != string.Empty && searchTo.Length > 1)
        {
            UnityEngine.Object.FindObjectOfType<GalvoDexAppCategory>().CategoryReset();
            GetComponent< GalvoDexAppCategory >().currentCategory = CatType.None;
            GetComponent< GalvoDexAppCategory >().previousCategory = CatType.None;
            Debug.Log("Keresés indítása a "+searchTo+" kulcsszóra.");
            panelController.isSearchActive = true;

            // Outside list view the view is switched. In list view, if the Finder panel is active,
            // it gets a panel transition.
            if(view.activeView.type != ViewType.list)
                view.ChangeViewOnActionCaller();
            else if(panelController.activePanelNode != null && panelController.activePanelNode.panel.panelObject.name == "Finder")
                panelController.PanelTransition( GameObject.Find( "Finder" ) );

            utilities.PopToast( "search_results" , 1 , "%REPLACE "+searchTo );

            GameObject.Find("HSearchImage").GetComponent< Image >().color = new Color(0.11765f , 0.83922f , 0.37647f , 1f);
            search.doneWithSearching = true;
            search.cancelSearchButton.gameObject.SetActive(true);
            manager.DoSearch( searchInputField.text );
        }
        // Runs on every call, even when the text was too short to start a search.
        appController.searchActive = true;
    }
    public virtual void SearchWithoutTransition()
    {
        string searchTo = searchInputField.text;
        // Accepts any non-empty text, even one character. There is no toast and no Finder
        // transition, which suits LoadFromStateSearch.
        if(searchTo != string.Empty)
        {
            UnityEngine.Object.FindObjectOfType<GalvoDexAppCategory>().CategoryReset();
            GetComponent< GalvoDexAppCategory >().currentCategory = CatType.None;
            GetComponent< GalvoDexAppCategory >().previousCategory = CatType.None;
            Debug.Log("Keresés indítása a "+searchTo+" kulcsszóra.");
            panelController.isSearchActive = true;
            
            GameObject.Find("HSearchImage").GetComponent< Image >().color = new Color(0.11765f , 0.83922f , 0.37647f , 1f);
            search.doneWithSearching = true;
            search.cancelSearchButton.gameObject.SetActive(true);
            if(view.activeView.type != ViewType.list)
                view.ChangeViewOnActionCaller();
            
            manager.DoSearch( searchInputField.text );
        }
    }

    public virtual void PageCancelSearch()
    {
        // Only clears the panel flag and resets the category filter to ALL; the text and the
        // cancel button stay as they are.
        panelController.isSearchActive=false;
        manager.SetCategoryFilter(CatType.ALL);
    }

    public virtual void CancelSearch()
    {
        searchInputField.text = string.Empty;
        cancelSearchButton.SetActive(false);
        mSearchText = string.Empty;
        panelController.PanelTransition( GameObject.Find( "Finder" ) );
    }

    public virtual void ResetSearch()
    {
        GameObject.Find("HSearchImage").GetComponent< Image >().color = new Color(1f , 1f , 1f , 1f);
        searchInputField.text = string.Empty;
        mSearchText = string.Empty;
        panelController.isSearchActive = false;
        cancelSearchButton.SetActive(false);
    }
    public virtual void HardResetSearch()
    {
        GameObject.Find("HSearchImage").GetComponent< Image >().color = new Color(1f , 1f , 1f , 1f);
        panelController.isSearchActive=false;
        searchInputField.text = string.Empty;
        mSearchText = string.Empty;
        // Transitions only when Finder exists and is the active panel node. The category filter
        // then goes back to ALL, and the search button is shown again.
        if( panelController.activePanelNode!=null && GameObject.Find( "Finder" ) && panelController.activePanelNode.panel.panelObject==GameObject.Find( "Finder" ) )
        	panelController.PanelTransition( GameObject.Find( "Finder" ) );   
    	manager.SetCategoryFilter( CatType.ALL ); 
        EnableSearch();
    }
    public virtual void EnableSearch()
    {
        searchButton.gameObject.SetActive(true);
        cancelSearchButton.gameObject.SetActive(false);
    }
    /// <summary>
    /// Restores a saved query by filling the field and searching without the transition or the
    /// toast.
    /// </summary>
    public virtual void LoadFromStateSearch( string searchText )
    {
        searchInputField.text = searchText;
        SearchWithoutTransition();
    }
    public virtual void NoSearchResults()
    {
        utilities.PopToast( "no_search_result" , 1 );
    }

    public virtual void Main() {}
}
