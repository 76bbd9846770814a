/*
 * Mirrors the app's current UI state into a State object on every frame, reading the category,
 * view and search components that Start finds in the scene. It also keeps a separate saved copy,
 * which only the SaveState overload with arguments replaces. Start must run before Update, because
 * RefreshCurrentState relies on the references and the currentState that Start assigns.
 */
using UnityEngine;

[System.Serializable]
public class GalvoDexAppState : MonoBehaviour
{


    private State savedState;
    private State currentState;

    private GalvoDexAppController appController;
    private GalvoDexAppSearch search;
    private GalvoDexAppViews views;
    private GalvoDexAppCategory category;
    private GalvoDexAndroidPanelController panelController;

    public bool shouldUpdateState;

    public GalvoDexAppState()
    {

        shouldUpdateState = true;

    }
    // Inicializálja a szükséges változókat , és létrehozza az alapállapotot
    virtual public void Start()
    {


        appController = (GalvoDexAppController)FindObjectOfType(typeof(GalvoDexAppController));
        search = (GalvoDexAppSearch)FindObjectOfType(typeof(GalvoDexAppSearch));
        views = (GalvoDexAppViews)FindObjectOfType(typeof(GalvoDexAppViews));
        category = FindObjectOfType<GalvoDexAppCategory>();
        panelController = FindObjectOfType<GalvoDexAndroidPanelController>();

        // The initial saved state takes the current category but records no selected category, no
        // search and the big view. currentState is a separate copy, so later refreshes never
        // change savedState.
        savedState = new State(false, category.currentCategory.ToString(), false, string.Empty, ViewType.big);
        currentState = new State(savedState);

    }


    virtual public void Update()
    {

        RefreshCurrentState();

    }

    // Innen frissülnek az információk
    virtual public void RefreshCurrentState()
    {
        currentState.activeCategory = category.currentCategory.ToString();

        // Only the ALL category leaves isCategorySelected false; any other category name marks a
        // category as selected.
        if (currentState.activeCategory != "ALL")
            currentState.isCategorySelected = true;
        else
            currentState.isCategorySelected = false;

        currentState.activeView = views.activeView.type;


        currentState.activeSearch = search.mSearchText;

        // A search counts as active whenever the text is not exactly empty, so even a single space
        // marks it active.
        if (search.mSearchText != string.Empty)
            currentState.isSearchActive = true;
        else
            currentState.isSearchActive = false;

    }

    //Elmenti az állapotot , iCS = isCategorySelected
    //						 aC = activeCategory
    //						iSA = isSearchActive
    //						aS = activeSearch
    //                       aV = activeView

    public virtual void SaveState(bool iCS, string aC, bool iSA, string aS, ViewType aV)
    {
        UnityEngine.Debug.Log("Current State elmentése");
        savedState = new State(iCS, aC, iSA, aS, aV);
    }




    public virtual void SaveState()
    {

    }

    public virtual void SetState()
    {

    }




}
