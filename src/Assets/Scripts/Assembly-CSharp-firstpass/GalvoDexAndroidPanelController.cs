using Boo.Lang.Runtime;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;
using System.Runtime.CompilerServices;

[Serializable]
public class GalvoDexAndroidPanelController : MonoBehaviour
{
    public Panel[] panels = new Panel[0]; //!< A táblákat tároló tömb
    public bool useGlobalSpeed; //!< Globális animációkhoz altalnos sebesség
    public float globalSpeedOfFloat; //!< Globális sebesség a Float típusú animációkhoz
    public float globalSpeedOfFade; //!< Globális sebesség a Fade típusú animációkhoz
    public GalvoDexAndroidFade gradientPanel; //!< Háttérérért felelős fade
    public GalvoDexAndroidFade headerBackgroundFix; //!< Fejléchátteréért felelős fade
    public PanelNode activePanelNode;
    private List<PanelNode> panelsQueue = new List<PanelNode>();//!<Táblák sorban tárolása
    private bool isAlreadyTransitioning; //!< Panelváltási folyamatban van-e
    private GalvoDexFreeViewManager manager;
    private GalvoDexAndroidClear clear;
    private GalvoDexAppController appController;
    private GalvoDexAndroidUtilities utilities;
    private GalvoDexAppSearch search;
    private GalvoDexAppViews view;
    public bool isSearchActive;
    public bool isCategoryActive;
    public bool isPopupActive;
    public bool repeatHistory;
    public bool preventTransitioning;
    private GalvoDexAppNative nativePopUp;
    public GameObject sandwichShadow;
    public GameObject aboutShadow;

    private CanvasGroup scrollCanvas;
    

    /// <summary>
    /// Panel kinyerése név alapján
    /// </summary>
    /// <param name="inputString">Panel megneve alapján akarjuk kinyerni a panelt</param>
    /// <returns>A panel amelyetnek a neve megegyezik az input névvel, ha nem talál ilyen nevű panelt akkor null-t adunk vissza</returns>
    public virtual Panel GetPanelByName(string inputString)
    {
        Panel p = null;
        if (panels != null)
        {
            for (int i = 0; i < panels.Length; i++)
            {
                // The first panel with a matching object name wins. This returns null when no name
                // matches.
                if (panels[i].panelObject.name == inputString)
                {
                    Debug.Log("Panel neve: " + panels[i]);
                    p = panels[i];
                    break;
                }


            }
        }
         return p;      
       
    }
    /// <summary>
    /// Monobehaviour Start() metódusa, inicializálás történik itt
    /// </summary>
    public virtual void Start()
    {       
        // All of these components are looked up on this same GameObject.
        manager = GetComponent<GalvoDexFreeViewManager>();
        clear = GetComponent<GalvoDexAndroidClear>();
        appController = GetComponent<GalvoDexAppController>();
        utilities = GetComponent<GalvoDexAndroidUtilities>();
        search = GetComponent<GalvoDexAppSearch>();
        view = GetComponent<GalvoDexAppViews>();
        nativePopUp = GetComponent<GalvoDexAppNative>();
        // This requires the page scroll to carry a CanvasGroup; Update toggles its raycast
        // blocking every frame.
        scrollCanvas =  appController.manager.pageScroll.GetComponent<CanvasGroup>();
        // The global speeds overwrite each panel's own speed, but only for float and fade panels.
        // Other animation types keep their inspector values.
        if(useGlobalSpeed == true)
        {
            for (int i = 0; i < panels.Length; i++)
            {
                if(panels[i].animation == AnimationType.@float)
                {
                    panels[i].speed = globalSpeedOfFloat;
                }
                else if(panels[i].animation == AnimationType.fade)
                {
                    panels[i].speed = globalSpeedOfFade;
                }
            }
        }

        // Starts with no active panel and an empty queue.
        SetActivePanel(null);
        if (panels != null)
        {
            // Positions are captured once here, before any transition moves a panel.
            // DoPanelTransitioning resets panels to them.
            for (int i = 0; i < panels.Length; i++)
            {
                panels[i].initialPosition = panels[i].panelObject.transform.localPosition;
            }
        }

        
    }

    /// <summary>
    /// Monobehaviour Update() metódusa
    /// </summary>
    public virtual void Update()
    {
        // The page scroll takes raycasts only while no panel is open. With a panel open, touches
        // cannot reach the page underneath.
        if(appController.panelController.activePanelNode == null || appController.panelController.activePanelNode.panel == null || appController.panelController.activePanelNode.panel.panelObject == null)
        {
            scrollCanvas.blocksRaycasts = true;
        }
        else
        {
            scrollCanvas.blocksRaycasts = false;
        }
        

        // While preventTransitioning is set, Escape does nothing here: neither back navigation nor
        // quitting. The same is true while the loading panel is shown.
        if (preventTransitioning == false)
        {
            PanelNode nextNode = null;
            if (appController.loadingPanel.gameObject.activeInHierarchy == false)
            {       
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    if (isCategoryActive == true || isSearchActive == true || activePanelNode != null)
                    {
                        // Escape is ignored while a text field has focus or a transition is
                        // flagged, so the key cannot move panels mid-edit or mid-animation.
                        if(IsInputFieldActive() == false && isAlreadyTransitioning == false)
                        {
                            bool popup = false;
                            // Any open picker panel takes priority: all pickers are faded out and
                            // no panel navigation happens this frame.
                            GalvoDexAppPickerPanel[] pickerPanels = FindObjectsOfType<GalvoDexAppPickerPanel>() as GalvoDexAppPickerPanel[];
                            if (pickerPanels.Length > 0)
                            {
                                popup = true;
                                foreach (var item in pickerPanels)
                                {
                                    item.FaderTurnOff();
                                }

                            }
                            if (activePanelNode != null && popup == false)
                            {
                                // A failure while resolving the previous node is logged instead of
                                // thrown, so Update keeps running on later frames.
                                try
                                {
                                    nextNode = GetNextActivePanelNode(activePanelNode.panel);
                                    if (nextNode != null)
                                    {
                                        PanelTransition(nextNode.panel.panelObject);
                                    }
                                }
                                catch (Exception e)
                                {
                                    Debug.Log(e);
                                    Debug.Log("Hiba történ a következő panel kérésénél");
                                }

                            }
                            else if (activePanelNode != null && activePanelNode.panel.panelObject == GameObject.Find("Finder") && isSearchActive == false && isCategoryActive == false)
                            {
                                search.CancelSearch();
                            }
                            else if (activePanelNode == null && isSearchActive == true)
                            {
                                if (view.activeView.type == ViewType.list)
                                {
                                    view.ChangeViewOnActionCaller();
                                }
                                search.HardResetSearch();
                                isSearchActive = false;
                            }
                            else if (activePanelNode != null && isCategoryActive == true)
                            {
                                if (view.activeView.type == ViewType.list)
                                {
                                    view.ChangeViewOnActionCaller();
                                }
                                try
                                {
                                    nextNode = GetNextActivePanelNode(activePanelNode.panel);
                                    if (nextNode != null)
                                    {
                                        PanelTransition(nextNode.panel.panelObject);
                                        FindObjectOfType<GalvoDexAppCategory>().CategoryReset();
                                        manager.SetCategoryFilter(CatType.ALL);
                                        isCategoryActive = false;
                                    }
                                }
                                catch (Exception e)
                                {
                                    Debug.Log(e);
                                    Debug.Log("Hiba történ a következő panel kérésénél");
                                }
                            }
                            else if (activePanelNode == null && isCategoryActive == true)
                            {
                                if (view.activeView.type == ViewType.list)
                                {
                                    view.ChangeViewOnActionCaller();
                                }
                                FindObjectOfType<GalvoDexAppCategory>().CategoryReset();
                                manager.SetCategoryFilter(CatType.ALL);
                                isCategoryActive = false;
                            }
                            else if (activePanelNode!=null && activePanelNode.panel.panelObject == GameObject.Find("Finder") && isSearchActive == true)
                            {
                                if (view.activeView.type == ViewType.list)
                                {
                                    view.ChangeViewOnActionCaller();
                                }
                                search.HardResetSearch();
                                isSearchActive = false;
                            }
                            // ShowMore(true) runs after every Escape handled by this block,
                            // whichever branch was taken.
                            appController.ShowMore(true);
                            // Returning here stops the quit check below from firing in the same
                            // frame as a back step.
                            return;
                        }
                    }
                }
                // Quitting is offered only when nothing is open: no active panel, search or
                // category, and no transition flagged.
                if (Input.GetKeyDown(KeyCode.Escape) && activePanelNode == null &&  isSearchActive == false && isCategoryActive == false && isAlreadyTransitioning == false)
                {
                    //try to quit the application
                    utilities.QuitApplicationWithPopup();
                }
            }
            
        }

    }

    /// <summary>
    /// Monobehaviour OnApplicationPause metódusa
    /// </summary>
    /// <param name="pause">Be vagy ki van kapcsolva a pause funkció</param>
    public virtual void OnApplicationPause(bool pause)
    {
        if(pause == true)
        {
            PanelTransitionOut();
        }
     
    }

    /// <summary>
    /// A következő aktív táblanódot adja vissza
    /// </summary>
    /// <param name="panel">A panel amihez el akarunk érni</param>
    public virtual PanelNode GetNextActivePanelNode(Panel panel)
    {
        // Input.GetKeyDown is true only in the frame the key went down, so the branch taken
        // depends on the frame this runs in. The four builders differ on two axes: Escape (step
        // back) versus forward, and repeatHistory (stack of parents) versus first parent only.
        if (panel == null && Input.GetKeyDown(KeyCode.Escape) == false)
        {
            return null;
        }
        else if (Input.GetKeyDown(KeyCode.Escape) == true && isAlreadyTransitioning == false && repeatHistory == false)
        {
            return GetNextNodeNoHistoryEscapePressed(panel);
        }
        else if(Input.GetKeyDown(KeyCode.Escape) == false && repeatHistory == false)
        {
            return GetNextNodeNoHistoryNoEscapePressed(panel);
        }
        else if(isAlreadyTransitioning == false && Input.GetKeyDown(KeyCode.Escape) == true)
        {
            return GetNextNodeEscapePressed(panel);
        }
        else if(repeatHistory == true && Input.GetKeyDown(KeyCode.Escape) == false)
        {
            return GetNextNodeNoEscapePressed(panel);
        }
        return null;
    }

    /// <summary>
    /// A következő aktív táblanódot adja vissza amikor nem az ESC billentyűt nyomom meg és ismétlés van
    /// </summary>
    /// <param name="panel">A panel amihez elakrunk érni</param>
    /// <returns>A következő táblanód</returns>
    public virtual PanelNode GetNextNodeNoEscapePressed(Panel panel)
    {
        if (activePanelNode != null)
        {
            for (int i = 0; i < panelsQueue.Count; i++)
            {
                //vizsgáljuk, hogy a következő panelnek amit meg akarunk jeleníteni a neve, ugyan az-e mint az aktuálisan már sorban lévő panelok közül egynek a neve, ezt vizsgáljuk a queue-ban
                //ha igen és nem ugyan az az aminek meg akarjuk jeleníteni akkor beadjuk parentnek a már sorban lévő elemet
                if (panelsQueue[i].panel.panelObject == panel.panelObject && panel.panelObject != activePanelNode.panel.panelObject)
                {
                    panelsQueue[i].AddParent(activePanelNode);
                    return panelsQueue[i];
                }
            }
        }
        //ha nem volt a sorban benne akkor hozzuk létre ezt
        PanelNode nextNode = new PanelNode(panel);
        //parentnek beáálitjuk az aktív elemet 
        if (activePanelNode != null)
        {
            nextNode.AddParent(activePanelNode);
        }
        // Only the first node put into an empty queue is marked root. Escape from the root closes
        // everything instead of stepping back.
        if (panelsQueue.Count == 0)
        {
            nextNode.isRoot = true;
        }
        panelsQueue.Add(nextNode);
        return nextNode; ;

    }

    /// <summary>
    /// A következő aktív táblanódot adja vissza amikor az ESC billentyűt nyomtuk meg és ismétlés van
    /// Ebben az esetben nem csak előre lehet menni a menüben, hanem a Panelsorban lévő elemek parent listáját visszafelé adja 
    /// vissza, amikor az ESC-et nyomnák óvest 
    /// </summary>
    /// <param name="panel">A panel amihez elakrunk érni</param>
    /// <returns>A következő táblanód</returns>
    public virtual PanelNode GetNextNodeEscapePressed(Panel panel)
    {
        PanelNode removalNode = null;
        PanelNode nextNode = null;
        //vizsgáljuk, hogy van egyezés a parent node tulajdonság vagy a root majd ezek alapján döntünk arról, hogy a következő node el akarása vissza van adva, vagy marad ugyan az
        for (int i = 0; i < panelsQueue.Count; i++)
        {
            nextNode = panelsQueue[i];
            // This dereferences activePanelNode without a check. Update calls this only after
            // confirming activePanelNode is not null.
            if (nextNode.panel == activePanelNode.panel)
            {
                // When the active panel is the root and has no parents left, the queue is emptied
                // and the active node itself is returned. Transitioning to it then takes the "same
                // as active" branch, which hides the panel and clears the active node, so Escape
                // from the first panel closes it.
                if (nextNode.isRoot == true && nextNode.parentList.length == 0)
                {
                    panelsQueue.Clear();
                    return activePanelNode;
                }
                else if (nextNode.parentList.length == 1 && nextNode.isRoot == true)
                {
                    // Pop takes the last entry of parentList, so repeated Escape presses step back
                    // through parents in reverse order of arrival. The node stays in the queue
                    // while it still has parents.
                    removalNode = (PanelNode)nextNode.parentList.Pop();
                    break;
                }
                else if (nextNode.parentList != null && nextNode.parentList.length > 1)
                {
                    removalNode = (PanelNode)nextNode.parentList.Pop();
                    break;
                }
                else if (nextNode.parentList.length == 1 && panelsQueue.Count > 1 && nextNode.isRoot == false)
                {
                    // A non-root node whose last parent is consumed leaves the queue, so a later
                    // forward visit creates a fresh node for it.
                    removalNode = (PanelNode)nextNode.parentList.Pop();
                    panelsQueue.RemoveAt(i);
                    break;
                }
                else if (nextNode.parentList.length <= 1 && panelsQueue.Count > 1 && nextNode.isRoot == false)
                {
                    removalNode = (PanelNode)nextNode.parentList.Pop();
                    panelsQueue.RemoveAt(i);
                    break;
                }
                else
                {
                    Debug.Log("wadahek");
                    break;

                }
            }
        }
        // This stays null when the active panel has no node in the queue; Update then skips the
        // transition because nextNode is null.
        return removalNode;
    }

    /// <summary>
    /// A következő aktív táblanódot adja vissza amikor nem az ESC billentyűt nyomom meg és ismétlés nincs
    /// </summary>
    /// <param name="panel">A panel amihez el akarunk érni</param>
    /// <returns>A következő táblanód</returns>
    public virtual PanelNode GetNextNodeNoHistoryNoEscapePressed(Panel panel)
    {

        //ha az aktuális aktív panel nem nulla akkor vizsgáljuk, hogy van egyezés a panel tulajdinosággal, azaz az a panel amit meg akarunk jelenítni a panel sorban már benne volt-e, ha igen akkor azt adjuk vissza, ha nem akkor lejön a lent csináltak
        if (activePanelNode != null)
        {
            for (int i = 0; i < panelsQueue.Count; i++)
            {
                // Without history an existing node is returned unchanged. No extra parent is
                // recorded, so Escape always goes back to the first parent stored.
                if (panelsQueue[i].panel.panelObject == panel.panelObject && panel.panelObject != activePanelNode.panel.panelObject)
                {
                    return panelsQueue[i];
                }
            }
        }

        //hozzunk létre egy új PanelNode panelt, nézzük meg, hogy az aktuális aktív panelunk nem nulla-e ha nem akkor parentjénk állítsuk be, ellenőrizzük le, hogy a panelsorunk nem- e nulla ha nem akkor rendeljük hozzá, majd adjuk hozzá a panelsorunkhoz
        PanelNode nextNode = new PanelNode(panel);
        if(activePanelNode != null)
        {
            nextNode.AddParent(activePanelNode);
        }
        if (panelsQueue.Count == 0)
        {
            nextNode.isRoot = true;
        }
        panelsQueue.Add(nextNode);
        return nextNode;
    }

    /// <summary>
    /// A következő aktív táblanódot adja vissza amikor  az ESC billentyűt nyomom meg, de ismétlés nincs
    /// </summary>
    /// <param name="panel">A panel amihez el akarunk érni</param>
    /// <returns>A következő táblanód</returns>
    public virtual PanelNode GetNextNodeNoHistoryEscapePressed(Panel panel)
    {

        PanelNode removalNode = null;
        PanelNode nextNode = null;
        //vizsgáljuk, hogy a nextNode-nak a tulajdonsága nem-e ugyanaz mint az aktív panelnak a tulajdonsága, ha igen akkor a következő csomópontnak eltávolító csomópont lesz a nextNode,
        //figyelünk arra a feltételre, hogy ha a root értéke igaz akkor a panelsorunk összes elemét töröljük, és visszaadjuk az aktív panelt, ha a panelsorunkban több elem van mint egy és a root értéke nem igaz akkor az eltávolító csomópontunk a parent lista 0. eleme lesz, és a nextNode-ot eltávolítjuk a sorból
        for (int i = 0; i < panelsQueue.Count; i++)
        {
            nextNode = panelsQueue[i];
            if (nextNode.panel == activePanelNode.panel)
            {
                // A root node ends navigation: the queue is cleared and the active node is
                // returned, so the follow-up transition hides it.
                if (nextNode.isRoot == true)
                {
                    panelsQueue.Clear();
                    return activePanelNode;
                }
                else if (panelsQueue.Count > 1 && nextNode.isRoot == false)
                {
                    // Without history Escape always returns to parentList[0], the first parent
                    // recorded. The node is then dropped from the queue.
                    removalNode = (PanelNode)nextNode.parentList[0];
                    panelsQueue.RemoveAt(i);
                    break;
                }
                else
                {                    
                    // With a single non-root node in the queue nothing is returned, so Escape does
                    // nothing.
                    break;
                } 
            }
        }
        return removalNode;
    }

    /// <summary>
    /// Beállítja az aktív panelnódot, null esetén a panelsort üríti
    /// </summary>
    /// <param name="panelNode">Panelen amit be akarunk állítani aktívnak</param>
    public virtual void SetActivePanel(PanelNode panelNode)
    {
        // Clearing the active node also wipes the history, so navigation state exists only while
        // some panel is open.
        if (panelNode == null)
        {
            panelsQueue.Clear();
        }
        activePanelNode = panelNode;
    }

    /// <summary>
    /// A panelsorból a megadott panelhez tartozó nódot állítja be aktívnak
    /// </summary>
    /// <param name="panel">A keresett panel</param>
    public virtual void SetActivePanelNode(Panel panel)
    {
        PanelNode resultNode = null;
        PanelNode localNode = null;
        for (int i = 0; i < panelsQueue.Count; i++)
        {
            localNode = panelsQueue[i];
            // Nodes are matched by Panel reference, not by name. If no node matches, the active
            // node becomes null.
            if (localNode.panel == panel)
            {
                resultNode = localNode;
                break;
            }

        }
        activePanelNode = resultNode;
    }

    /// <summary>
    /// Visszaállítja a panel controllert addig a pontig, amíg nem volt semmi kiválasztva
    /// </summary>
    public virtual void ResetPanelController()
    {
        PanelNode p = null;
        for (int i = 0; i < panelsQueue.Count; i++)
        {
            p = panelsQueue[i];
            // Every queued panel is activated and passed to its animation handler, then all
            // navigation flags and the queue are reset. Panels with neither animation type are
            // skipped.
            if(p.panel.animation == AnimationType.@float)
            {
                p.panel.panelObject.SetActive(true);
                p.panel.floater.panelFloatHandler();
                                
            }
            else if(p.panel.animation == AnimationType.fade)
            {
                p.panel.panelObject.SetActive(true);
                p.panel.fader.panelFadeHandler();
                
            }            
        }
        activePanelNode = null;
        isCategoryActive = false;
        isPopupActive = false;
        isSearchActive = false;
        panelsQueue.Clear();

        
        
    }

    /// <summary>
    /// Táblaváltás
    /// </summary>
    public virtual void PanelTransition()
    {

    }

    /// <summary>
    /// Tábla kitranzícionálása, amikor az alkalmazás háttérbe kerül
    /// </summary>
    public virtual void PanelTransitionOut()
    {
    }

    /// <summary>
    /// Only the one-argument PanelTransitionByName applies this check. Profile is shown only for
    /// freeUser or premiumUser subscriptions; every other subscription type is redirected to the
    /// Login panel.
    /// </summary>
    private string SafetyCheckBeforeTransition(string _inputString)
    {
        string _localStringProtechter = _inputString;
        if(_inputString == "Profile")
        {
            if (appController.manager.galvodexLoginInfo.subscriptionType != SubscriptionType.freeUser && appController.manager.galvodexLoginInfo.subscriptionType != SubscriptionType.premiumUser)
            {
                _localStringProtechter = "Login";
            }
        }
        
        return _localStringProtechter;
    }

    /// <summary>
    /// Panelváltás név alapján
    /// </summary>
    /// <param name="inputString">A panel neve amivel léptetni akarunk</param>
    public virtual void PanelTransitionByName(string inputString)
    {
        var localStingProtechter = SafetyCheckBeforeTransition(inputString); 

        if (panels != null)
        {
            for (int i = 0; i < panels.Length; i++)
            {
                // The name is compared after the check, so a redirected Profile request opens
                // Login. An unknown name does nothing.
                if (panels[i].panelObject.name == localStingProtechter)
                {
                    PanelTransition(panels[i].panelObject);
                    break;
                }
            }                                                                                        
        }
    }

    /// <summary>
    /// This overload skips the Profile check and runs the coroutine version, where b selects the
    /// near-instant fade.
    /// </summary>
    public virtual void PanelTransitionByName(string inputString, bool b)
    {
        if (panels != null)
        {
            for (int i = 0; i < panels.Length; i++)
            {
                if (panels[i].panelObject.name == inputString)
                {
                    StartCoroutine(PanelTransition(panels[i].panelObject, b));
                    break;
                }
            }



        }
    }
   
    
    /// <summary>
    /// Ha nincs aktív panel, akkor a látható paneleket elrejtjük, a panelsor tartalma nem változik
    /// </summary>
    /// <returns>Coroutine</returns>
    public virtual IEnumerator HidePanels()
    {

        // Only when no panel is active, panels still fully shown are hidden. That means fade
        // panels at alpha exactly 1 and float panels exactly at their visible x. Panels
        // mid-animation are left alone.
        for (int i = 0; i < panels.Length; i++)
        {
            if (activePanelNode == null || activePanelNode.panel == null || activePanelNode.panel.panelObject == null)
                if (panels[i].animation == AnimationType.fade && panels[i].panelObject.GetComponent<CanvasGroup>().alpha == 1)
                {
                    panels[i].fader.fadeOut();
                    panels[i].panelObject.SetActive(false);
                }
                else if (panels[i].animation == AnimationType.@float)
                    if (panels[i].panelObject.transform.position.x == panels[i].floater.visiblePosition)
                    {
                        panels[i].floater.floatOut();
                        panels[i].panelObject.SetActive(false);
                    }
        }

        // The single yield makes a caller waiting on this coroutine resume one frame later.
        yield return null;

 
    }
    
    /// <summary>
    /// Ebben a metódusban tranzícionálünk a panelok között 
    /// </summary>
    /// <param name="g">Amire  panelről húzzunk rá</param>
    /// <returns>Visszaad egy Coroutint</returns>
    public virtual IEnumerator DoPanelTransitioning(
		GameObject g
	)
    {
        // GameObject.Find returns only active objects, so the picker is faded only when it is
        // shown.
        GameObject languagePicker = GameObject.Find("Language Picker");
        if (languagePicker != null && languagePicker.activeInHierarchy)
        {
            languagePicker.GetComponent<GalvoDexAndroidFade>().fadeOut();
        }

        // Waits for HidePanels to finish before starting, so panels left visible with no active
        // node are hidden first.
        yield return StartCoroutine(HidePanels());
        SetIsAlreadyTransitioning(true);
        if (preventTransitioning == false && g != null)
        {
            //Kikeressük a currentPanelt
            Panel currentPanel = null;
            // Without a break the last panel whose object is g wins. g is expected to be one of
            // the objects in panels.
            for (int i = 0; i < panels.Length; i++)
            {
                if (panels[i].panelObject == g)
                {
                    currentPanel = panels[i];
                }
            }



            //Clear fields
            if (currentPanel.panelObject.name == "Login")
            {
                clear.ClearLogin();
            }

            if (currentPanel.panelObject.name == "Register")
            {
                clear.ClearRegister();
            }

            //Ha a jelenlegi panel ugyan az mit a jelenlegi aktív akkor egyszerűen revert történik, eltűnteti a panelel
            if (activePanelNode != null && currentPanel == activePanelNode.panel)
            {
                if (currentPanel.animation == AnimationType.@float)
                {
                    currentPanel.panelObject.SetActive(true);
                    currentPanel.floater.panelFloatHandler();
                }
                else if (currentPanel.animation == AnimationType.fade)
                {
                    currentPanel.panelObject.SetActive(true);
                    currentPanel.fader.panelFadeHandler();
                }
                // The shadows are activated before fadeOut, so their fade components run on active
                // objects.
                sandwichShadow.SetActive(true);
                aboutShadow.SetActive(true);
                if (aboutShadow)
                    aboutShadow.GetComponent<GalvoDexAndroidFade>().fadeOut();
                if (sandwichShadow)
                    sandwichShadow.GetComponent<GalvoDexAndroidFade>().fadeOut();
                SetActivePanel(null);
            }
            //Ha demél aktív beállítva elsőként nem történik revert, hanem megjelenik a panel és a megjelenő breadcrumb-ot beállítjuk az aktív breadcrumb-nak, ha pedig esc-et nyomok akkor rögtön beállítódik
            else if (activePanelNode == null)
            {
                // Restores the scene position captured in Start, so a panel moved by an earlier
                // animation starts from the same place. The two-argument overload skips this
                // reset.
                currentPanel.panelObject.transform.localPosition = currentPanel.initialPosition;
                if (currentPanel.animation == AnimationType.@float)
                {
                    currentPanel.panelObject.SetActive(true);
                    currentPanel.floater.panelFloatHandler();
                }
                else if (currentPanel.animation == AnimationType.fade)
                {
                    currentPanel.panelObject.SetActive(true);
                    currentPanel.fader.panelFadeHandler();
                }

                if (currentPanel.panelObject.name == "SandwichMenu")
                {
                    sandwichShadow.SetActive(true);
                    sandwichShadow.GetComponent<GalvoDexAndroidFade>().fadeIn();
                }

                // On Escape the node has already been resolved and the queue adjusted by
                // GetNextNode*EscapePressed in Update. Here it is only looked up, so no new
                // history entry is pushed.
                if (Input.GetKeyDown(KeyCode.Escape))
                {

                    SetActivePanelNode(currentPanel);


                }
                else
                {

                    try
                    {
                        // A forward move records history. A failure is logged instead of thrown,
                        // so the coroutine still reaches its end.
                        SetActivePanel(GetNextActivePanelNode(currentPanel));
                    }
                    catch (Exception e)
                    {
                        Debug.Log(e);
                        Debug.Log("Hiba történ az aktív panel beállításakor");
                    }
                }




            }
            //Ha az aktív panel és a jelenlegi panel nem egyezik meg valamint a panelNode panelje nem nulla akkor ennek következtében ez egy legördülő animáció
            else if (activePanelNode != null && currentPanel != null && activePanelNode.panel != currentPanel && activePanelNode.panel.panelObject)
            {
                if (activePanelNode.panel.isPopup == false && currentPanel.isPopup == false)
                {
                    currentPanel.panelObject.transform.localPosition = currentPanel.initialPosition;
                    if (activePanelNode.panel.animation == AnimationType.@float)
                    {
                        activePanelNode.panel.floater.floatHandler();
                    }
                    else if (activePanelNode.panel.animation == AnimationType.fade)
                    {
                        activePanelNode.panel.fader.fadeHandler();
                    }
                    
                    if (currentPanel.animation == AnimationType.@float)
                    {
                        currentPanel.panelObject.SetActive(true);
                        currentPanel.floater.panelFloatHandler();
                    }
                    else if (currentPanel.animation == AnimationType.fade)
                    {                        
                            currentPanel.panelObject.SetActive(true);
                            currentPanel.fader.panelFadeHandler();                        
                    }                    
                    
                    // About and SandwichMenu share two shadow overlays. Opening one fades its own
                    // shadow in and the other's out.
                    if (currentPanel.panelObject.name == "About")
                    {
                        sandwichShadow.SetActive(true);
                        aboutShadow.SetActive(true);
                        sandwichShadow.GetComponent<GalvoDexAndroidFade>().fadeOut();
                        aboutShadow.GetComponent<GalvoDexAndroidFade>().fadeIn();
                    }
                    else if (currentPanel.panelObject.name == "SandwichMenu")
                    {
                        sandwichShadow.SetActive(true);
                        aboutShadow.SetActive(true);
                        sandwichShadow.GetComponent<GalvoDexAndroidFade>().fadeIn();
                        aboutShadow.GetComponent<GalvoDexAndroidFade>().fadeOut();
                    }

                    if (Input.GetKeyDown(KeyCode.Escape))
                    {
                        SetActivePanelNode(currentPanel);
                    }
                    else
                    {

                        try
                        {
                            SetActivePanel(GetNextActivePanelNode(currentPanel));
                        }
                        catch (Exception e)
                        {
                            Debug.Log(e);
                            Debug.Log("Hiba történ az aktív panel beállításakor");
                        }
                    }
                }
                else if(activePanelNode.panel.isPopup == true && currentPanel.isPopup == false)
                {
                    if (activePanelNode.panel.animation == AnimationType.@float)
                    {
                        activePanelNode.panel.floater.panelFloatHandler();
                    }
                    else if (activePanelNode.panel.animation == AnimationType.fade)
                    {
                        activePanelNode.panel.fader.panelFadeHandler();
                    }
                }
                else if (activePanelNode.panel.isPopup == false && currentPanel.isPopup == true)
                {
                    if(currentPanel.animation == AnimationType.@float)
                    {
                        currentPanel.panelObject.SetActive(true);
                        currentPanel.floater.panelFloatHandler();
                    }
                    else if(currentPanel.animation == AnimationType.fade)
                    {
                        currentPanel.panelObject.SetActive(true);
                        currentPanel.fader.panelFadeHandler();
                    }
                    
                }
               



            }
        }
        else
        {
            Debug.Log("Transitioning megakadályozva");
        }
        
        yield return null;
    }

    /// <summary>
    /// Hozzáadom a parameterként kapott game objectet a corutinhoz
    /// </summary>
    /// <param name="g">Hozzáaadjuk azt a parameterként kapott gameobjectet</param>
    public virtual void PanelTransition(
		GameObject g
	)
    {
        StartCoroutine(DoPanelTransitioning(g));
    }

    /// <summary>
    /// Ebben a metódusban tranzícionálünk a panelok között
    /// </summary>
    /// <param name="g">Amire  panelről húzzunk rá</param>
    /// <param name="b">Azt jelenti, hogy be vagy kikapcsoljuk az animációt</param>
    /// <returns>Visszaad egy Coroutint</returns>
    public virtual IEnumerator PanelTransition(GameObject g, bool b)
    {
        float time=default(float);
        Panel currentPanel = null;

        //Amikor letranzícionálunk akkor meg hívjuk  hidepanelst amellyel megvárjáka hogy befejeződjenek a folyamatok
        yield return StartCoroutine(HidePanels());
        SetIsAlreadyTransitioning(true);
        if (preventTransitioning == false && g != null)
        {
            
            //Kikeressük a currentPanelt
            for (int i = 0; i < panels.Length; i++)
            {
                if (panels[i].panelObject == g)
                {
                    currentPanel = panels[i];
                }
            }

            // With b set the panel's fade time is dropped to 0.01 so the change is near-instant,
            // then restored at the end. For example, a timeToFade of 0.5 becomes 0.01 here and is
            // set back to 0.5 below. This needs a GalvoDexAndroidFade on the panel object even for
            // float panels.
            if (b)
            {
                time = currentPanel.panelObject.GetComponent<GalvoDexAndroidFade>().timeToFade;
                currentPanel.panelObject.GetComponent<GalvoDexAndroidFade>().timeToFade = 0.01f;
            }

            //Clear fields
            if (currentPanel.panelObject.name == "Login")
            {
                clear.ClearLogin();
            }

            if (currentPanel.panelObject.name == "Register")
            {
                clear.ClearRegister();
            }

            //Ha a jelenlegi panel ugyan az mit a jelenlegi aktív akkor egyszerűen revert történik, eltűnteti a panelel
            if (activePanelNode != null && currentPanel == activePanelNode.panel)
            {
                if (currentPanel.animation == AnimationType.@float)
                {
                    currentPanel.panelObject.SetActive(true);
                    currentPanel.floater.panelFloatHandler();
                }
                else if (currentPanel.animation == AnimationType.fade)
                {
                    currentPanel.panelObject.SetActive(true);
                    currentPanel.fader.panelFadeHandler();
                }
                sandwichShadow.SetActive(true);
                aboutShadow.SetActive(true);
                if (aboutShadow)
                    aboutShadow.GetComponent<GalvoDexAndroidFade>().fadeOut();
                if (sandwichShadow)
                    sandwichShadow.GetComponent<GalvoDexAndroidFade>().fadeOut();
                SetActivePanel(null);
            }
            //Ha demél aktív beállítva elsőként nem történik revert, hanem megjelenik a panel és a megjelenő breadcrumb-ot beállítjuk az aktív breadcrumb-nak, ha pedig esc-et nyomok akkor rögtön beállítódik
            else if (activePanelNode == null)
            {
                if (currentPanel.animation == AnimationType.@float)
                {
                    currentPanel.panelObject.SetActive(true);
                    currentPanel.floater.panelFloatHandler();
                }
                else if (currentPanel.animation == AnimationType.fade)
                {
                    currentPanel.panelObject.SetActive(true);
                    currentPanel.fader.panelFadeHandler();
                }

                if (currentPanel.panelObject.name == "SandwichMenu")
                {
                    sandwichShadow.SetActive(true);
                    sandwichShadow.GetComponent<GalvoDexAndroidFade>().fadeIn();
                }

                if (Input.GetKeyDown(KeyCode.Escape))
                {

                    SetActivePanelNode(currentPanel);


                }
                else
                {

                    try
                    {
                        SetActivePanel(GetNextActivePanelNode(currentPanel));
                    }
                    catch (Exception e)
                    {
                        Debug.Log(e);
                        Debug.Log("Hiba történ az aktív panel beállításakor");
                    }
                }




            }
            //Ha az aktív panel és a jelenlegi panel nem egyezik meg valamint a panelNode panelje nem nulla akkor ennek következtében ez egy legördülő animáció
            else if (activePanelNode != null && currentPanel != null && activePanelNode.panel != currentPanel && activePanelNode.panel.panelObject)
            {
                if (activePanelNode.panel.isPopup == false && currentPanel.isPopup == false)
                {
                    if (activePanelNode.panel.animation == AnimationType.@float)
                    {
                        activePanelNode.panel.floater.floatHandler();
                    }
                    else if (activePanelNode.panel.animation == AnimationType.fade)
                    {
                        activePanelNode.panel.fader.fadeHandler();
                    }
                    
                    if (currentPanel.animation == AnimationType.@float)
                    {
                        currentPanel.panelObject.SetActive(true);
                        currentPanel.floater.panelFloatHandler();
                    }
                    else if (currentPanel.animation == AnimationType.fade)
                    {
                        currentPanel.panelObject.SetActive(true);
                        currentPanel.fader.panelFadeHandler();
                    }                    
                    if (currentPanel.panelObject.name == "About")
                    {
                        sandwichShadow.SetActive(true);
                        aboutShadow.SetActive(true);
                        sandwichShadow.GetComponent<GalvoDexAndroidFade>().fadeOut();
                        aboutShadow.GetComponent<GalvoDexAndroidFade>().fadeIn();
                    }
                    else if (currentPanel.panelObject.name == "SandwichMenu")
                    {
                        sandwichShadow.SetActive(true);
                        aboutShadow.SetActive(true);
                        sandwichShadow.GetComponent<GalvoDexAndroidFade>().fadeIn();
                        aboutShadow.GetComponent<GalvoDexAndroidFade>().fadeOut();
                    }

                    if (Input.GetKeyDown(KeyCode.Escape))
                    {
                        SetActivePanelNode(currentPanel);
                    }
                    else
                    {

                        try
                        {
                            SetActivePanel(GetNextActivePanelNode(currentPanel));
                        }
                        catch (Exception e)
                        {
                            Debug.Log(e);
                            Debug.Log("Hiba történ az aktív panel beállításakor");
                        }
                    }
                }
                else if (activePanelNode.panel.isPopup == true && currentPanel.isPopup == false)
                {
                    if (activePanelNode.panel.animation == AnimationType.@float)
                    {
                        activePanelNode.panel.floater.panelFloatHandler();
                    }
                    else if (activePanelNode.panel.animation == AnimationType.fade)
                    {
                        activePanelNode.panel.fader.panelFadeHandler();
                    }
                }
                else if (activePanelNode.panel.isPopup == false && currentPanel.isPopup == true)
                {
                    if (currentPanel.animation == AnimationType.@float)
                    {
                        currentPanel.panelObject.SetActive(true);
                        currentPanel.floater.panelFloatHandler();
                    }
                    else if (currentPanel.animation == AnimationType.fade)
                    {
                        currentPanel.panelObject.SetActive(true);
                        currentPanel.fader.panelFadeHandler();
                    }

                }





            }

        }
        else
        {
            Debug.Log("Transitioning megakadályozva");
        }

        // When the transition is blocked, currentPanel stays null and timeToFade was never
        // changed, so there is nothing to restore.
        if(b && currentPanel != null)
        {
            currentPanel.panelObject.GetComponent<GalvoDexAndroidFade>().timeToFade = time;
        }
        yield return null;
    }

    /// <summary>
    /// isAlreadyTransitioning beállítása
    /// </summary>
    /// <param name="b">Beállított érték</param>
    public virtual void SetIsAlreadyTransitioning(bool b)
    {
        isAlreadyTransitioning = b;
    }

    /// <summary>
    /// Panel sorbahelyezésének lekérése
    /// </summary>
    /// <returns>Lekérjük a panelek sorát</returns>
    public virtual List<PanelNode> GetPanelsQueue()
    {
        // The live list is returned, so changes made by callers alter this controller's history.
        return panelsQueue;
    }

    //If an input field is active don't let the user to turn the panels back	
    /// <summary>
    /// Megnézzük, hogy van-e fókuszban lévő input mező
    /// </summary>
    /// <returns>True-t ad vissza ha aktív, false-t ad vissza ha pedig nem</returns>
    public virtual bool IsInputFieldActive()
    {
        // All InputFields in the scene are scanned on each call. One focused field is enough to
        // return true.
        InputField[] inputList = FindObjectsOfType(typeof(InputField)) as InputField[];
        if (inputList.Length > 0)
        {
            for (int i = 0; i < inputList.Length; i++)
            {
                if (inputList[i].isFocused == true)
                {
                    return true;
                }
            }

        }
        return false;

    }

    /// <summary>
    /// Megnézzük, hogy a panelsorban benne van-e a megadott nevű panel
    /// </summary>
    /// <param name="name">Name paraméter értéke</param>
    /// <returns>Visszaadja a bool típusú változót</returns>
    public virtual bool IsPanelInQueue(string name)
    {
        bool ret = false;
        // Compares GameObject names, so two panels with the same object name count as one.
        foreach (PanelNode entry in panelsQueue)
        {
            if (entry.panel.panelObject.name == name)
            {
                ret = true;
                break;                
            }
        }
        return ret;

    }

    
    /// <summary>
    /// Kikapcsoljuk az aktív panelt
    /// </summary>
    public virtual void TurnOffActivePanel()
    {
        ResetPanelController();
    }

    /// <summary>
    /// Vissza adja, hogy van-e aktív panel
    /// </summary>
    /// <returns>Logikai érték</returns>
    public virtual bool IsPanelActive()
    {
        bool check = false;
        // The panelObject test uses Unity's object truthiness, which is also false for a destroyed
        // object.
        if (activePanelNode != null && activePanelNode.panel != null && activePanelNode.panel.panelObject)
        {
            check = true;
        }
        else
        {
            check = false;
        }
        return check;
    }

    /// <summary>
    /// Vissza adja, hogy az aktív panel ugyan az-e mint amit a paraméterben kapunk
    /// </summary>
    /// <param name="s">Panel név paraméter</param>
    /// <returns> Logikai érték</returns>
    public virtual bool IsPanelActive(string s)
    {
        bool check = false;
        // The name must match exactly; a missing or destroyed panel object gives false.
        if (activePanelNode != null && activePanelNode.panel != null && activePanelNode.panel.panelObject && activePanelNode.panel.panelObject.name == s)
        {
            check = true;
        }
        else
        {
            check = false;
        }
        return check;
    }
}
