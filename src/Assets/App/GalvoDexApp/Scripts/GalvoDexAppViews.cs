/*
 * Switches the project listing between layouts. Each View holds a page object, a tile container
 * prefab, a fader and two scroll layouts. Awake loads the tile prefabs from Resources, and Start
 * shows the forced view or the big view. A switch hides the old page and activates the new one. It
 * hands the page and tile prefab to GalvoDexFreeViewManager, makes the page the content of the
 * object named Scroll, and sizes that scroll by the controller's More state. After SetForced,
 * GetViewByType, the ChangeViewBy methods and ChangeViewOnActionCaller act only while the active
 * view is not of the forced type.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Boo.Lang.Runtime;

[System.Serializable]
public class View {
    public string viewName;
    public GameObject prefab;
    public ViewType type;
    public GameObject container;
    public GalvoDexAndroidFade fader;
    public int firstIndex;
    /// <summary>
    /// Scroll layout used while the More section is active: x is the height (sizeDelta.y), y the
    /// anchored y position and z the local y position.
    /// </summary>
    public Vector3 withMore;
    /// <summary>
    /// The same three values, used when the More section is not active.
    /// </summary>
    public Vector3 withoutMore;
    public View() {
    }
}
[System.Serializable]
public class GalvoDexAppViews : MonoBehaviour {
    /* View tömb  */
    public View[] views;

    /* Az aktuális nézet  */
    public View activeView;

    public Sprite bigSprite;
    public GalvoDexAndroidPanelController panelController;
    public Sprite listSprite;
    private Image viewImage;
    public CanvasGroup headerCanvas;
    private GalvoDexAppHeaderFader headerFader;

    //Ez kell, nem paraméter, hogy készen legyen akkor is ha nem indititottak nézetet.
    private bool isForced = false;
    /// <summary>
    /// Read only while isForced is true.
    /// </summary>
    private ViewType forcedType;
    private GalvoDexAppController appController;

    // A viewok listját tárolja + default konstruktor
    public GalvoDexAppViews() {
        views = new View[0];
    }

    virtual public void Awake() {
        // Runs before appController is assigned below and uses whatever activeView holds from
        // serialization at this point.
        SetScroll();
        this.appController = this.GetComponent<GalvoDexAppController>();
        for (int i = 0; i < this.views.Length; i++) {

            // For list and big views, replaces any container assigned in the Inspector with the
            // prefab loaded from Resources/Prefabs; views of any other type keep their container.
            if (this.views[i].type == ViewType.list)
                this.views[i].container = (GameObject)Resources.Load("Prefabs/projectContainer_list", typeof(GameObject));
            else if (this.views[i].type == ViewType.big)
                this.views[i].container = (GameObject)Resources.Load("Prefabs/projectContainer_big", typeof(GameObject));

        }
    }
    virtual public void Start() {
        // SetForced has to be called before Start for the forced type to be shown first; otherwise
        // the big view is the default.
        if (!isForced)
            SetDefault(ViewType.big);
        else
            SetDefault(forcedType);

        // Needs an object named HBackground that carries GalvoDexAppHeaderFader;
        // ChangeViewOnAction uses this reference.
        headerFader = (GalvoDexAppHeaderFader)GameObject.Find("HBackground").GetComponent("GalvoDexAppHeaderFader");
        panelController = this.GetComponent<GalvoDexAndroidPanelController>();
    }
    virtual public void Update() {
    }

    virtual public void SetForced(ViewType vt) {
        //Beállit egy forszírozott felületet ha kell
        isForced = true;
        forcedType = vt;
    }

    // Beállítja az alapértelmezetten elõtöltendõ nézetet majd .fade()-eli
    virtual public void SetDefault(ViewType viewTp) {
        // Goes through GetViewByType, so if a forced view is already active nothing is found and
        // the method does nothing.
        View choosenView = GetViewByType(viewTp);
        GalvoDexAppController controller = this.GetComponent<GalvoDexAppController>();

        GalvoDexFreeViewManager freeview = this.GetComponent<GalvoDexFreeViewManager>();

        // A view needs a name and a page object to be shown; otherwise the current state stays
        // untouched.
        if (choosenView != null && choosenView.viewName != string.Empty && choosenView.prefab != null) {

            choosenView.prefab.SetActive(true);

            // Takes the free view manager from this same GameObject and, unlike the other switch
            // methods, also sets pageHolderGroup from the page's CanvasGroup.
            freeview.pageHolder = choosenView.prefab;
            freeview.pageHolderGroup = freeview.pageHolder.GetComponent<CanvasGroup>();
            freeview.sceneTilePrefab = choosenView.container.GetComponent<RectTransform>();

            GameObject scrollObj = GameObject.Find("Scroll");
            scrollObj.GetComponent<ScrollRect>().content = choosenView.prefab.GetComponent<RectTransform>();

            SetScroll(scrollObj.GetComponent<ScrollRect>());

            activeView = choosenView;
            choosenView.fader.fadeIn();
        }
    }

    /// <summary>
    /// Finds Scroll under this GameObject by name and applies the active view's withMore or
    /// withoutMore layout. The controller is looked up here because Awake calls this before it
    /// assigns appController.
    /// </summary>
    virtual public void SetScroll() {
        GameObject scroll = m3DStatic.FindObject(gameObject, "Scroll");
        //Ha nem létezik, állítjuk be
        if (!appController)
            appController = (GalvoDexAppController)FindObjectOfType(typeof(GalvoDexAppController));

        if (appController.IsMoreActive()) {

            // Example: withMore (400, -50, -60) gives a height of 400, anchored y -50 and local y
            // -60, while the other axes keep their values. Because both position writes move the
            // same RectTransform, the local y written last is what remains.
            float compRectY = activeView.withMore.x;
            var size = scroll.GetComponent<RectTransform>().sizeDelta;
            size.y = compRectY;
            scroll.GetComponent<RectTransform>().sizeDelta = size;

            float compPosY = activeView.withMore.y;
            var point = scroll.GetComponent<RectTransform>().anchoredPosition;
            point.y = compPosY;
            scroll.GetComponent<RectTransform>().anchoredPosition = point;

            float compY = activeView.withMore.z;
            var newL = scroll.GetComponent<RectTransform>().localPosition;
            newL.y = compY;
            scroll.GetComponent<RectTransform>().localPosition = newL;
        } else {
            float compRectY = activeView.withoutMore.x;
            var size = scroll.GetComponent<RectTransform>().sizeDelta;
            size.y = compRectY;
            scroll.GetComponent<RectTransform>().sizeDelta = size;

            float compPosY = activeView.withoutMore.y;
            var point = scroll.GetComponent<RectTransform>().anchoredPosition;
            point.y = compPosY;
            scroll.GetComponent<RectTransform>().anchoredPosition = point;

            float compY = activeView.withoutMore.z;
            var newL = scroll.GetComponent<RectTransform>().localPosition;
            newL.y = compY;
            scroll.GetComponent<RectTransform>().localPosition = newL;
        }
    }
    /// <summary>
    /// Same layout logic applied to a given ScrollRect, but without the controller lookup, so
    /// appController must already have been set by Awake.
    /// </summary>
    virtual public void SetScroll(ScrollRect scroll) {
        if (appController.IsMoreActive()) {
            float compRectY = activeView.withMore.x;
            var size = scroll.GetComponent<RectTransform>().sizeDelta;
            size.y = compRectY;
            scroll.GetComponent<RectTransform>().sizeDelta = size;

            float compPosY = activeView.withMore.y;
            var point = scroll.GetComponent<RectTransform>().anchoredPosition;
            point.y = compPosY;
            scroll.GetComponent<RectTransform>().anchoredPosition = point;

            float compY = activeView.withMore.z;
            var newL = scroll.GetComponent<RectTransform>().localPosition;
            newL.y = compY;
            scroll.GetComponent<RectTransform>().localPosition = newL;
        } else {
            float compRectY = activeView.withoutMore.x;
            var size = scroll.GetComponent<RectTransform>().sizeDelta;
            size.y = compRectY;
            scroll.GetComponent<RectTransform>().sizeDelta = size;

            float compPosY = activeView.withoutMore.y;
            var point = scroll.GetComponent<RectTransform>().anchoredPosition;
            point.y = compPosY;
            scroll.GetComponent<RectTransform>().anchoredPosition = point;

            float compY = activeView.withoutMore.z;
            var newL = scroll.GetComponent<RectTransform>().localPosition;
            newL.y = compY;
            scroll.GetComponent<RectTransform>().localPosition = newL;
        }
    }

    //Vissza adja a paraméterben listázott típusú nézetet
    virtual public View GetViewByType(ViewType inputType) {
        View retView = null;
        // With a forced type, lookups succeed only while the active view is of another type; for
        // example, with list forced and list active, any input returns null.
        if ((isForced == true && forcedType != activeView.type) || isForced == false) {
            retView = null;
            // A null views array yields null.
            if (!RuntimeServices.EqualityOperator(views, null)) {
                for (int i = 0; i < views.Length; i++) {
                    // Returns the first view of the requested type, so when types repeat the later
                    // views are never chosen.
                    if (views[i].type == inputType) {
                        retView = views[i];
                        break;
                    }
                }
            }
        }
        return retView;
    }

    // A paraméterben választott típus alapján nézetet vált
    virtual public void ChangeViewByType(ViewType inputType) {
        if ((isForced == true && forcedType != activeView.type) || isForced == false) {
            if (!RuntimeServices.EqualityOperator(views, null)) {
                for (int i = 0; i < views.Length; i++) {
                    // Only the first match is used; if nothing matches, nothing happens.
                    if (views[i].type == inputType) {
                        ChangeView(views[i]);
                        break;
                    }
                }
            }

        }
    }

    // A paraméterben választott név alapján nézetet vált
    virtual public void ChangeViewByName(string inputString) {
        if ((isForced == true && forcedType != activeView.type) || isForced == false) {
            if (!RuntimeServices.EqualityOperator(views, null)) {
                for (int i = 0; i < views.Length; i++) {
                    // Names are compared exactly, including case.
                    if (views[i].viewName == inputString) {
                        ChangeView(views[i]);
                        break;
                    }
                }
            }
        }
    }

    // A paraméterben választott  -be csomagolva gameobjectje alapján nézetet vált
    virtual public void ChangeViewByGameObject(GameObject inputObject) {
        if ((isForced == true && forcedType != activeView.type) || isForced == false) {
            if (!RuntimeServices.EqualityOperator(views, null)) {
                for (int i = 0; i < views.Length; i++) {
                    // Matches the page object reference held in prefab, not the container.
                    if (views[i].prefab == inputObject) {
                        ChangeView(views[i]);
                        break;
                    }
                }
            }

        }
    }

    // Nézetet vált a kerenséges állapot alapján , big vagy list , Category lekérdezéssel
    virtual public void ChangeViewOnActionCaller() {
        // From the big view with a category other than ALL, it moves to list. With ALL it always
        // moves to big, even when big is already shown, and a list view with a category stays as
        // it is. Unlike the ChangeViewBy methods the loops do not stop at the first match, so
        // every matching view is switched to in turn and the last one stays active.
        if ((isForced == true && forcedType != activeView.type) || isForced == false) {

            if (activeView.type == ViewType.big && this.GetComponent<GalvoDexAppCategory>().currentCategory != CatType.ALL) {
                if (!RuntimeServices.EqualityOperator(views, null)) {
                    for (int i = 0; i < views.Length; i++) {
                        if (views[i].type == ViewType.list) {
                            ChangeViewOnAction(views[i]);
                        }
                    }
                }
            } else if (this.GetComponent<GalvoDexAppCategory>().currentCategory == CatType.ALL) {
                if (!RuntimeServices.EqualityOperator(views, null)) {
                    for (int i = 0; i < views.Length; i++) {
                        if (views[i].type == ViewType.big) {
                            ChangeViewOnAction(views[i]);
                        }
                    }
                }
            }
            panelController.ResetPanelController();
        }
        // Runs even when the forced check blocks the switch, so the panel controller is reset on
        // every call.
        panelController.ResetPanelController();
    }

    // Csak gombnyomásra nézetet vált
    virtual public void ChangeViewOnAction(View choosenView) {
        // Unlike ChangeView, this switch neither reloads the page nor checks the new view's name
        // and page.
        GalvoDexFreeViewManager freeview = (GalvoDexFreeViewManager)FindObjectOfType(typeof(GalvoDexFreeViewManager));
        activeView.fader.fadeOut();

        // The header canvas is hidden for the big view and shown for any other.
        if (choosenView.type == ViewType.big)
            headerCanvas.alpha = 0;
        else
            headerCanvas.alpha = 1;

        activeView.prefab.SetActive(false);

        activeView = choosenView;
        choosenView.prefab.SetActive(true);

        freeview.pageHolder = choosenView.prefab;
        freeview.sceneTilePrefab = choosenView.container.GetComponent<RectTransform>();

        GameObject scrollObj = GameObject.Find("Scroll");
        scrollObj.GetComponent<ScrollRect>().content = choosenView.prefab.GetComponent<RectTransform>();
        SetScroll(scrollObj.GetComponent<ScrollRect>());
        // Requires Start to have run, since headerFader is assigned there.
        headerFader.OnViewChange(choosenView.prefab);
        choosenView.fader.fadeIn();
    }

    // Egyik nézeten belül a másikra vált , a 
    virtual public void ChangeView(View choosenView) {
        ListViews();
        GalvoDexFreeViewManager freeview = (GalvoDexFreeViewManager)FindObjectOfType(typeof(GalvoDexFreeViewManager));

        // Choosing the view that is already active only restarts the free view manager's
        // ReloadPage coroutine.
        if (RuntimeServices.EqualityOperator(activeView, choosenView))
            StartCoroutine(freeview.ReloadPage());
        else if (choosenView.viewName != string.Empty && choosenView.prefab != null) {

            activeView.fader.fadeOut();
            activeView.prefab.SetActive(false);

            choosenView.prefab.SetActive(true);

            freeview.pageHolder = choosenView.prefab;
            freeview.sceneTilePrefab = choosenView.container.GetComponent<RectTransform>();

            GameObject scrollObj = GameObject.Find("Scroll");
            scrollObj.GetComponent<ScrollRect>().content = choosenView.prefab.GetComponent<RectTransform>();
            SetScroll(scrollObj.GetComponent<ScrollRect>());

            activeView = choosenView;
            // The reload starts with pageHolder and sceneTilePrefab already pointing at the new
            // view.
            StartCoroutine(freeview.ReloadPage());
            choosenView.fader.fadeIn();

            ChangeViewGraphic();

        } else {
            Debug.Log("Nem sikerült nézetet váltani");
        }
    }

    //Listázza a views tömbben tárolt elemeket , csak tesztelési céllól
    virtual public void ListViews() {
        Debug.Log("Views tömb listázása");
        if (!RuntimeServices.EqualityOperator(views, null)) {
            for (int i = 0; i < views.Length; i++) {
                Debug.Log("i: " + i + " Név: " + views[i].viewName);
            }
        }
    }

    virtual public void ChangeViewGraphic() {
    }

    // Nézetett vált gombnyomásra a nézetek között
    virtual public void ChangeViewToggle() {
        // Big goes to list and any other view goes to big. It runs through ChangeViewByType, so
        // the forced rule applies.
        if (activeView.type == ViewType.big) {
            ChangeViewByType(ViewType.list);
        } else {
            ChangeViewByType(ViewType.big);
        }
    }

    /// <summary>
    /// Writes fixed anchored y, height and local y values directly onto the given RectTransform,
    /// without regard to the active view or the More state.
    /// </summary>
    virtual public void Test(RectTransform scroll) {

        float compY = -170.61f;
        var newL = scroll.anchoredPosition;
        newL.y = compY;
        scroll.anchoredPosition = newL;

        float compRectY = 12.229f;
        var sizeLeft = scroll.sizeDelta;
        sizeLeft.y = compRectY;
        scroll.sizeDelta = sizeLeft;


        float compPosY = -80.49f;
        var pointLeft = scroll.localPosition;
        pointLeft.y = compPosY;
        scroll.localPosition = pointLeft;

    }




}
