/*
 * Applies a category filter to an app list and keeps the category buttons and the shared
 * "CategoryIcon" in step with it. String codes from the UI or from saved state become CatType
 * values. A coroutine then clears search, may fade in a loading panel, sets the manager's filter
 * and recolours the matching "Text" and "Image" objects. previousCategory carries the highlighted
 * category between calls, and CatType.None means nothing is highlighted. Start must run first,
 * since the pick and reset methods use the sibling components it caches.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class GalvoDexAppCategory : MonoBehaviour {
	/// <summary>
	/// Shown on every pick and at the start of CategoryReset, and hidden again at the end of
	/// CategoryReset.
	/// </summary>
	public GameObject panel; 
	/// <summary>
	/// Category whose button is highlighted now; its name is joined with "Text" or "Image" to find
	/// the objects to dim, and None means there is nothing to dim.
	/// </summary>
	public CatType previousCategory; 
	public CatType currentCategory;
	private GalvoDexFreeViewManager manager;
	private GalvoDexAndroidPanelController panelController; 
	private GalvoDexAppSearch search;
	private GalvoDexAppController appController;
	private GalvoDexAppViews view;
	private GalvoDexAndroidUtilities utilities;

 
	/// <summary>
	/// Every component comes from this same GameObject; CategoryReset runs last because it already
	/// needs utilities and panelController.
	/// </summary>
	public virtual void Start () { 
		manager = gameObject.GetComponent<GalvoDexFreeViewManager> (); 
		search = gameObject.GetComponent<GalvoDexAppSearch> (); 
		panelController = gameObject.GetComponent<GalvoDexAndroidPanelController> ();
		appController = gameObject.GetComponent<GalvoDexAppController> ();
		view = gameObject.GetComponent<GalvoDexAppViews> ();
		utilities = gameObject.GetComponent<GalvoDexAndroidUtilities> ();
		//original state
		CategoryReset (); 
		 
	}  

	public virtual void Update () {
		
	}

	// Caller to category picker, convert from string to Category enum 
	public virtual void CallCategoryPicker(String cat){  
		// Matching is exact and case-sensitive, so "bio" or an unknown code picks nothing, yet the
		// panel controller below is still reset.
		if (cat == "ALL") { CategoryPicker (CatType.ALL);} 
		else if (cat == "NEW") { CategoryPicker (CatType.NEW);}
		else if (cat == "FOL") { CategoryPicker (CatType.FOL);}
		else if (cat == "KEM") { CategoryPicker (CatType.KEM);}
		else if (cat == "BIO") { CategoryPicker (CatType.BIO);}
		else if (cat == "MAT") { CategoryPicker (CatType.MAT);}
		else if (cat == "FIZ") { CategoryPicker (CatType.FIZ);}
		else if (cat == "TCH") { CategoryPicker (CatType.TCH);}
		else if (cat == "TOR") { CategoryPicker (CatType.TOR);}
		else if (cat == "VIZ") { CategoryPicker (CatType.VIZ);}
		else if (cat == "FAV") { CategoryPicker (CatType.FAV);}
		else if (cat == "REC") { CategoryPicker (CatType.REC);}
		else if (cat == "SUG") { CategoryPicker (CatType.SUG);}

		// Runs whether or not a code matched.
		panelController.ResetPanelController();
	}

	// Caller from state to category picker, convert from string to Category enum 
	public virtual void CallCategoryPickerFromState(String cat){   
		// Unlike CallCategoryPicker, this starts no panel transition and does not reset the panel
		// controller, and an unmatched code does nothing at all.
		if (cat == "ALL") { StartCoroutine (CategoryPickerWithoutTransition (CatType.ALL));} 
		else if (cat == "NEW") { StartCoroutine (CategoryPickerWithoutTransition (CatType.NEW));}
		else if (cat == "FOL") { StartCoroutine (CategoryPickerWithoutTransition (CatType.FOL));}
		else if (cat == "KEM") { StartCoroutine (CategoryPickerWithoutTransition (CatType.KEM));}
		else if (cat == "BIO") { StartCoroutine (CategoryPickerWithoutTransition (CatType.BIO));}
		else if (cat == "MAT") { StartCoroutine (CategoryPickerWithoutTransition (CatType.MAT));}
		else if (cat == "FIZ") { StartCoroutine (CategoryPickerWithoutTransition (CatType.FIZ));}
		else if (cat == "TCH") { StartCoroutine (CategoryPickerWithoutTransition (CatType.TCH));}
		else if (cat == "TOR") { StartCoroutine (CategoryPickerWithoutTransition (CatType.TOR));}
		else if (cat == "VIZ") { StartCoroutine (CategoryPickerWithoutTransition (CatType.VIZ));}
		else if (cat == "FAV") { StartCoroutine (CategoryPickerWithoutTransition (CatType.FAV));}
		else if (cat == "REC") { StartCoroutine (CategoryPickerWithoutTransition (CatType.REC));}
		else if (cat == "SUG") { StartCoroutine (CategoryPickerWithoutTransition (CatType.SUG));}
	}

	// category picker which typechecks for field type and changes from one to another, sorting for the desired apps, loads for sorted apps 
	public virtual void CategoryPicker(CatType pickedCategory){ 
		// StartCoroutine runs the coroutine up to its first yield, so with the loading panel
		// already active the whole pick finishes before the transition starts; otherwise only the
		// part before the 0.3 s wait does.
		StartCoroutine (CategoryPickerWithoutTransition (pickedCategory)); 
		panelController.PanelTransitionOut ();
	} 

	public virtual IEnumerator CategoryPickerWithoutTransition(CatType pickedCategory){  
		// Any search is cleared on every pick, before filtering.
		search.ResetSearch ();
		GameObject catIcon = null; 
		panel.SetActive (true);
		// A category was already picked since the start or the last hard reset, so its highlight
		// may have to be dimmed.
		if (previousCategory != CatType.None) { 
			currentCategory = pickedCategory;  
			// Fades the loading panel in only when it is inactive and waits 0.3 s before
			// filtering; if it is already showing there is no wait.
			if (appController.loadingPanel.gameObject.activeInHierarchy == false) {
				appController.loadingPanel.LoadingPanelInFade ();
				yield return new WaitForSeconds (0.3f);
			}
			// Leaving ALL calls the view change here, and picking ALL calls it again at the end,
			// so ALL picked twice in a row calls it twice.
			if (previousCategory == CatType.ALL)
				view.ChangeViewOnActionCaller ();
			manager.SetCategoryFilter (pickedCategory);
			// Re-picking the same category skips recolouring, because dimming the previous objects
			// would also dim the ones just highlighted.
			if (previousCategory != pickedCategory) { 
				// Names come from the enum value, so BIO looks up "BIOText" and "BIOImage";
				// highlight is RGB 0,135,237 and dimmed is grey 0.41.
				GameObject.Find (pickedCategory + "Text").GetComponent<Text> ().color = new Color (0 / 255f, 135 / 255f, 237 / 255f, 255 / 255f);
				GameObject.Find (pickedCategory + "Image").GetComponent<Image> ().color = new Color (0 / 255f, 135 / 255f, 237 / 255f, 255 / 255f);

				GameObject.Find (previousCategory + "Text").GetComponent<Text> ().color = new Color (0.41f, 0.41f, 0.41f, 255 / 255f);
				GameObject.Find (previousCategory + "Image").GetComponent<Image> ().color = new Color (0.41f, 0.41f, 0.41f, 255 / 255f);
			} 
			previousCategory = pickedCategory;

			// The icon keeps its width, gets height 75, takes the picked button's sprite and is
			// tinted RGB 30,214,96.
			catIcon = GameObject.Find ("CategoryIcon");  
			catIcon.GetComponent<RectTransform> ().sizeDelta = new Vector2 (catIcon.GetComponent<RectTransform> ().sizeDelta.x , 75 ); 
			catIcon.GetComponent<UnityEngine.UI.Image> ().sprite = GameObject.Find (pickedCategory + "Image").GetComponent<Image> ().sprite;
			catIcon.GetComponent<UnityEngine.UI.Image> ().color = new Color (30/255f , 214 / 255f, 96 / 255f );
		}
		else if (previousCategory == CatType.None){  
			currentCategory = pickedCategory;
			view.ChangeViewOnActionCaller ();
			manager.SetCategoryFilter (pickedCategory);  
			GameObject.Find (pickedCategory + "Text").GetComponent<Text> ().color = new Color (0 / 255f, 135 / 255f, 237 / 255f, 255 / 255f); 
			GameObject.Find (pickedCategory + "Image").GetComponent<Image> ().color = new Color (0 / 255f, 135 / 255f, 237 / 255f, 255 / 255f); 
			previousCategory = pickedCategory; 
			catIcon = GameObject.Find ("CategoryIcon");  

			catIcon.GetComponent<RectTransform> ().sizeDelta = new Vector2 (catIcon.GetComponent<RectTransform> ().sizeDelta.x , 75 ); 
			catIcon.GetComponent<UnityEngine.UI.Image> ().sprite = GameObject.Find (pickedCategory + "Image").GetComponent<Image> ().sprite;
			catIcon.GetComponent<UnityEngine.UI.Image> ().color = new Color (30/255f , 214 / 255f, 96 / 255f );
		}
		// Looked up with FindObjectOfType rather than the cached panelController; CategoryReset
		// and CategoryHardReset set this flag back to false.
		FindObjectOfType<GalvoDexAndroidPanelController> ().isCategoryActive = true; 

		// catIcon was set in whichever branch ran above, and currentCategory equals pickedCategory
		// here, so the icon shows the ALL sprite in plain white instead of the green tint.
		if (pickedCategory == CatType.ALL) {  
			// Go to category ALL mean show up show All button and change view to fullscreen  
			catIcon.GetComponent<RectTransform> ().sizeDelta = new Vector2 (catIcon.GetComponent<RectTransform> ().sizeDelta.x , 75 ); 
			catIcon.GetComponent<UnityEngine.UI.Image> ().sprite = GameObject.Find (currentCategory + "Image").GetComponent<Image> ().sprite;
			catIcon.GetComponent<UnityEngine.UI.Image> ().color = new Color (255/255f , 255/255f, 255/255f , 255/255f);    
			appController.ShowMore (true); 
			view.ChangeViewOnActionCaller (); 
		}
	}  

	// when category is reset to all button is enabled
	public virtual void CategoryReset(){ 
		// Scrolls the list back to the top as a coroutine, while the rest of the reset runs at
		// once.
		StartCoroutine (utilities.ScrollTop ());
		panelController.isCategoryActive = false;
		panel.SetActive (true);
		currentCategory = CatType.ALL;
		// Both branches dim the ALL button; the else branch also dims the last picked one.
		// previousCategory is kept, so the next pick takes the first branch of the coroutine.
		if (previousCategory == CatType.None) {
			GameObject.Find (currentCategory + "Text").GetComponent<Text> ().color = new Color (0.41f, 0.41f, 0.41f, 255 / 255f); 
			GameObject.Find (currentCategory + "Image").GetComponent<Image> ().color = new Color (0.41f, 0.41f, 0.41f, 255 / 255f);
		} else { 
			GameObject.Find (currentCategory + "Text").GetComponent<Text> ().color = new Color (0.41f, 0.41f, 0.41f, 255 / 255f); 
			GameObject.Find (currentCategory + "Image").GetComponent<Image> ().color = new Color (0.41f, 0.41f, 0.41f, 255 / 255f);
			GameObject.Find (previousCategory + "Text").GetComponent<Text> ().color = new Color (0.41f, 0.41f, 0.41f, 255 / 255f); 
			GameObject.Find (previousCategory + "Image").GetComponent<Image> ().color = new Color (0.41f, 0.41f, 0.41f, 255 / 255f);
		}

		GameObject catIcon = GameObject.Find ("CategoryIcon");  
		catIcon.GetComponent<RectTransform> ().sizeDelta = new Vector2 (catIcon.GetComponent<RectTransform> ().sizeDelta.x , 75 ); 
		catIcon.GetComponent<UnityEngine.UI.Image> ().sprite = GameObject.Find (currentCategory + "Image").GetComponent<Image> ().sprite;
		catIcon.GetComponent<UnityEngine.UI.Image> ().color = new Color (255/255f , 255/255f, 255/255f , 255/255f);

		//HACK BECAUSE RESET IS CALLED FROM START FIRST HERE OBJECT.FIND("PANEL") = NULL; ASSIGNED IN INSPECTOR TO SET FIX IT.
		panel.SetActive(false);
	}

	public virtual void SetCategoryALL(){

	}

	/// <summary>
	/// Unlike CategoryReset, this does not scroll or toggle the panel, writes the manager's filter
	/// string directly, and clears previousCategory so the next pick behaves like a first pick.
	/// </summary>
	public virtual void CategoryHardReset(){
		panelController.isCategoryActive = false;
		manager.categoryFilter =  "ALL";
		currentCategory = CatType.ALL;
		if (previousCategory == CatType.None) {
			GameObject.Find (currentCategory + "Text").GetComponent<Text> ().color = new Color (0.41f, 0.41f, 0.41f, 255 / 255f); 
			GameObject.Find (currentCategory + "Image").GetComponent<Image> ().color = new Color (0.41f, 0.41f, 0.41f, 255 / 255f);
		} else { 
			GameObject.Find (currentCategory + "Text").GetComponent<Text> ().color = new Color (0.41f, 0.41f, 0.41f, 255 / 255f); 
			GameObject.Find (currentCategory + "Image").GetComponent<Image> ().color = new Color (0.41f, 0.41f, 0.41f, 255 / 255f);
			GameObject.Find (previousCategory + "Text").GetComponent<Text> ().color = new Color (0.41f, 0.41f, 0.41f, 255 / 255f); 
			GameObject.Find (previousCategory + "Image").GetComponent<Image> ().color = new Color (0.41f, 0.41f, 0.41f, 255 / 255f);
		}
		GameObject catIcon = GameObject.Find ("CategoryIcon"); 
		// Cleared only after the dimming above, which needs the old value to build the object
		// names.
		previousCategory = CatType.None;
		// The icon's size is left unchanged here, unlike in the other paths.
		catIcon.GetComponent<UnityEngine.UI.Image> ().sprite = GameObject.Find (currentCategory + "Image").GetComponent<Image> ().sprite;
		catIcon.GetComponent<UnityEngine.UI.Image> ().color = new Color (255/255f , 255/255f, 255/255f , 255/255f);

	}

}
