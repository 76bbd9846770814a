/*
 * Runs a loading panel that slides or fades through a GalvoDexAppAnimation located in Awake, and
 * shows its LoadingCircle and LoadingError children by elapsed time. Awake must find both children
 * by those exact names, since every later method uses them. OnEnable and TryToLoad zero timer, and
 * each Update adds the frame time to it. The In and Out methods store requiredState before
 * starting an animation. Update calls the float-out or fade-out again whenever that state is set
 * and the animation is neither fading nor floating.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GalvoDexAppLoadingPanel : MonoBehaviour {
	
	private GalvoDexAppController appController;
	private GalvoDexAppAnimation appAnimation;
	private GameObject loadingCircle, loadingError;
	
	/// <summary>
	/// Seconds, compared against timer; noNetTime is also the wait in InitializeLoadingPanel.
	/// </summary>
	public float defaultTime = 0.3f, noNetTime = 10, circleTime = 10;
	/// <summary>
	/// Holds floatin, floatout, fadein or fadeout; Update only acts on the two out states.
	/// </summary>
	private string requiredState = "floatin";

	public float timer;

	public virtual void Awake() {
		
		//Dim When Floating
		Color panelColor = gameObject.GetComponent<Image>().color;
		panelColor.a = 1;
		gameObject.GetComponent<Image>().color = panelColor;
		
		//App Animation
		appController = (GalvoDexAppController)FindObjectOfType(typeof(GalvoDexAppController));
		if (appController && appController.appAnimation != null)
			appAnimation = appController.appAnimation;
		else if (appController && appController.appAnimation == null)
			appAnimation = (GalvoDexAppAnimation)FindObjectOfType(typeof(GalvoDexAppAnimation));
		
		//Load From Panel Children
		foreach (Transform child in gameObject.transform) {
			if (child.gameObject.name == "LoadingCircle") {
				loadingCircle = child.gameObject;
			}
			if (child.gameObject.name == "LoadingError") {
				loadingError = child.gameObject;
			}
			// Stops once both are known, so a same-named child after that point is ignored.
			if (loadingError != null && loadingCircle != null) {
				return;
			}
		}
	}

	public virtual void Start()
	{
		StartCoroutine(InitializeLoadingPanel());
	}

	public virtual void Update()
	{
		//Is Loading
		if (gameObject.activeInHierarchy && requiredState == "floatout") {
			if (appAnimation.isFading == false && appAnimation.isFloating == false) {
				LoadingPanelOut();
			}
		}
		
		if (gameObject.activeInHierarchy && requiredState == "fadeout") {
			if (appAnimation.isFading == false && appAnimation.isFloating == false) {
				LoadingPanelOutFade();
			}
		}
		
		if(loadingError.activeInHierarchy && loadingCircle.activeInHierarchy)
		{
			loadingError.SetActive(false);
		}
		timer += Time.deltaTime;
		// With the defaults circleTime and noNetTime are both 10, so at timer 10.02 both checks
		// pass and the error replaces the circle in the same frame. The circle only shows from
		// here when noNetTime is larger than circleTime.
		if (timer > circleTime)
		{
			loadingCircle.SetActive (true);
			loadingError.SetActive (false);
			if (timer > noNetTime)
			{
				loadingCircle.SetActive (false);
				loadingError.SetActive (true);
			}
		}
		else
		{
			// Until circleTime passes, both children are hidden every frame, which overrides what
			// InitializeLoadingPanel or LoadingPanelIn switched on.
			loadingCircle.SetActive (false);
			loadingError.SetActive (false);
		}
	}

	public virtual void LoadingPanelIn() {
		
		//Float Panel
		loadingCircle.SetActive(true);
		requiredState = "floatin";
		LoadingPanelFloatIn(0.3f);
	}
	
	public virtual void LoadingPanelOut() {
		
		//Float Panel
		requiredState = "floatout";
		LoadingPanelFloatOut(0.3f);
	}

	public virtual void LoadingPanelInFade() {
		
		//Float Panel
		StopAllCoroutines();
		loadingCircle.SetActive(false);
		loadingError.SetActive(false);
		requiredState = "fadein";
		LoadingPanelFadeIn(0.1f);
	}
	
	public virtual void LoadingPanelOutFade() {
		
		//Reset
		loadingCircle.SetActive(false);
		loadingError.SetActive(false);
		requiredState = "fadeout";
		LoadingPanelFadeOut(0.3f);
	}
	
	IEnumerator InitializeLoadingPanel() {
		if (loadingCircle.activeInHierarchy == false) {
			loadingCircle.SetActive(true);
		}
		
		if (loadingError.activeInHierarchy) {
			loadingError.SetActive(false);
		}
		
		yield return new WaitForSeconds(noNetTime);
		
		loadingCircle.SetActive(false);
		loadingError.SetActive(true);
	}
	
	private void LoadingPanelFloatIn(float _time) {
		appAnimation.Float(gameObject, _time, "right", 0, -1500, 0);	
	}
	
	private void LoadingPanelFloatOut(float _time) {
		appAnimation.Float(gameObject, _time, "right", 0, 0, -1500);	
	}
	
	private void LoadingPanelFadeIn(float _time) {
		// Starts transparent at local x 0 so the fade plays in place from invisible; needs a
		// CanvasGroup on this object.
		gameObject.GetComponent<CanvasGroup>().alpha = 0;
		Vector3 panelPosition = gameObject.transform.localPosition;
		panelPosition.x = 0;
		gameObject.transform.localPosition = panelPosition;
		appAnimation.Fade(gameObject, _time, 1);	
	}
	
	private void LoadingPanelFadeOut(float _time) {
		Vector3 panelPosition = gameObject.transform.localPosition;
		panelPosition.x = 0;
		gameObject.transform.localPosition = panelPosition;
		appAnimation.Fade(gameObject, _time, 0);	
	}

	public virtual void TryToLoad() {
		// Reuses OnEnable to zero the timer, so the circle and error timing starts over.
		OnEnable ();
	}

	public virtual void OnEnable()
	{
		timer = 0;
		loadingCircle.SetActive (false);
		loadingError.SetActive (false);
	}

	public virtual void Main () {}
}
