/*
 * Drives a loading overlay. A fade-out request sets a flag that Update turns into a coroutine,
 * which checks every GalvoDexAppProject for finished initialization, waits about a second, and
 * fades out once all are ready; otherwise it re-arms the flag so a later frame tries again.
 * ShowError and NoInternet swap the progress indicator for the failure message and restart
 * control. LoadMore toggles the active big or list view's load-more button between its label and a
 * spinner. Start must run first, because it caches the manager used to find the active view.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using LitJson;



[Serializable]
public class GalvoDexAndroidLoadingScreen : MonoBehaviour {

	private GalvoDexFreeViewManager manager;

	public CanvasGroup thisCanvas;
	public GalvoDexAndroidFade thisFade;

	public GameObject thisBg;
	public GameObject thisRestart;

	public GameObject loadingFail;
	public GameObject loadingProgress;
    public bool isAlreadyTimedOut = false;

    public GameObject bigLoadingMoreText;
    public GameObject bigLoadingMoreCircle;

    public GameObject listLoadingMoreText;
    public GameObject listLoadingMoreCircle;

    /// <summary>
    /// checkButtons is the request flag polled by Update. checkButtonsRunning stops a second
    /// CheckButtons from starting while one is still waiting.
    /// </summary>
    private bool checkButtons = false;
    private bool checkButtonsRunning = false;
	private bool allButtonReady = false;
	/// <summary>
	/// Starts true from the constructor and is cleared by CheckButtons when any project has not
	/// finished initializing.
	/// </summary>
	public bool ready;

	public GalvoDexAndroidLoadingScreen(){
		ready = true;
	}

	public virtual void Start(){
		manager = this.GetComponent<GalvoDexFreeViewManager>();
	}

	public virtual void Update () {
		if(checkButtons) {
			checkButtons = false;
			StartCoroutine(CallCheckButtons());	
		}
	}
	
	public virtual IEnumerator CallCheckButtons () {
		
		// If a scan is already running, this skips straight to checking the result, so repeated
		// requests don't stack scans.
		if(!checkButtonsRunning) {
			checkButtonsRunning = true;
			yield return StartCoroutine(CheckButtons());
			
			if(ready)
				allButtonReady = true;
		}
		
		// While not all ready, the else branch sets checkButtons again, so Update retries on the
		// next frame.
		if(allButtonReady) {
			thisFade.fadeOut ();
			checkButtons = false;
		}
		else
			checkButtons = true;
	}

	public virtual IEnumerator CheckButtons () {
		
		GalvoDexAppProject[] prj = (GalvoDexAppProject[])FindObjectsOfType(typeof(GalvoDexAppProject));
		for(var i = 0; i < prj.Length; i++)
			if(!prj[i].initComplete)
				ready = false;

		Canvas.ForceUpdateCanvases();

		// The one-second wait plus end-of-frame gives the forced canvas update time to settle
		// before the running flag is released.
		yield return new WaitForSeconds(1f);
		yield return new WaitForEndOfFrame();
		checkButtonsRunning = false;
	}

	public virtual void CallLoadingScreenFadeOut () {
		loadingScreenFadeOut();
	}

	public virtual void loadingScreenFadeOut () {
		checkButtons = true;
	}

	public virtual void loadingScreenFadeIn () {
		Debug.Log("asdasd");
		// Fades in only when the fader is inactive, so repeated calls while it is showing don't
		// restart the fade.
		if(!thisFade.gameObject.activeInHierarchy) {
			thisFade.gameObject.SetActive(true);
			thisFade.fadeIn ();
		}
	}

	public virtual void ShowError () {

		loadingProgress.SetActive(false);
		loadingFail.SetActive(true);

		thisBg.SetActive(true);
		thisRestart.SetActive(true);
	}

	public virtual void HideError () {
		loadingProgress.SetActive(true);
		loadingFail.SetActive(false);

		thisRestart.SetActive(false);
	}

    public virtual void LoadMore(bool input)
    {
        if (input)
        {
            // The Button sits on the text object's grandparent. It is disabled while loading so it
            // can't be pressed again. Views other than big or list change nothing.
            if (manager.GetComponent<GalvoDexAppViews>().activeView.type == ViewType.big)
            {
                bigLoadingMoreText.transform.parent.gameObject.transform.parent.gameObject.GetComponent<Button>().interactable = false;
                bigLoadingMoreText.SetActive(false);
                bigLoadingMoreCircle.SetActive(true);
            }
            else if (manager.GetComponent<GalvoDexAppViews>().activeView.type == ViewType.list)
            {
                listLoadingMoreText.transform.parent.gameObject.transform.parent.gameObject.GetComponent<Button>().interactable = false;
                listLoadingMoreText.SetActive(false);
                listLoadingMoreCircle.SetActive(true);
            }
        }

        else if (!input)
        {
            if (manager.GetComponent<GalvoDexAppViews>().activeView.type == ViewType.big)
            {
                bigLoadingMoreCircle.SetActive(false);
                bigLoadingMoreText.SetActive(true);
                bigLoadingMoreText.transform.parent.gameObject.transform.parent.gameObject.GetComponent<Button>().interactable = true;
            }
            else if (manager.GetComponent<GalvoDexAppViews>().activeView.type == ViewType.list)
            {
                listLoadingMoreCircle.SetActive(false);
                listLoadingMoreText.SetActive(true);
                listLoadingMoreText.transform.parent.gameObject.transform.parent.gameObject.GetComponent<Button>().interactable = true;
            }
        }
        
    }

    public virtual void NoInternet()
    {
        this.ShowError();
    }

    public virtual void Main () {
	}
}
