/*
 * Fades a UI element in and out by animating its CanvasGroup alpha in coroutines, and sets raycast
 * blocking so the element takes input only while it is shown. fadeHandler chooses the direction
 * from the current state and does nothing while FadeInOut is running, because FadeInOut holds
 * isCorutineRunning for its whole run. At alpha 0, FadeInOut deactivates the GameObject unless
 * isOnlyVisualFade is set. If the fade was started through panelFadeHandler, the root's panel
 * controller is told when it ends. FadeOutWithWait runs a separate animation that squeezes
 * localScale.x and alpha to zero together.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GalvoDexAndroidFade : MonoBehaviour {
	
	
	private CanvasGroup thisCanvasGroup;
	/// <summary>
	/// This is the stopping tolerance for FadeInOut, set to 0.2 in the constructor: the loop ends
	/// once alpha is within 0.2 of its target, and the alpha is then snapped to the target.
	/// </summary>
	private float closeEnough;
	private float startAlpha;
	private float endAlpha;
	public float timeToFade;
	
	private bool isCorutineRunning;
	
	private bool isVisible;
	public bool isOnlyVisualFade;
	
	private GalvoDexAndroidPanelController panelController;
	
	private bool isPanelTransition;
	
	public GalvoDexAndroidFade() {
		closeEnough = 0.2f;
	}
	
	/// <summary>
	/// Later calls use this cached CanvasGroup, so the GameObject must carry one.
	/// </summary>
	public virtual void Awake () {
		thisCanvasGroup = gameObject.GetComponent<CanvasGroup>();
	}
	
	public virtual void Start () {
		// This is looked up on the transform root and used only when a fade was started as a panel
		// transition.
		panelController = gameObject.transform.root.GetComponent<GalvoDexAndroidPanelController>();
	}
	
	/// <summary>
	/// Forces the shown, interactive state whatever fade is in progress.
	/// </summary>
	public virtual void InitBaseState () {
		thisCanvasGroup.transform.gameObject.SetActive( true );
		startAlpha = 1;
		endAlpha = 0;
		
		thisCanvasGroup.blocksRaycasts = true;
		
		thisCanvasGroup.alpha = 1;
	}
	
	public virtual void panelFadeHandler () {
		isPanelTransition = true;
		fadeHandler();
	}
	
	public virtual void fadeHandler () {
		if (isCorutineRunning) {
			return;
		}
		checkIfItsVisible();
		if (isVisible) {
			fadeOut();
		} else {
			fadeIn();
		}
	}
	
	public virtual void FadeWithWait ( int time ) {
		StartCoroutine( FadeWithWaitRoutine( time ) );
	}
		
	public virtual void FadeOutWithWait () {
		StartCoroutine( FadeOutWithWaitRoutine() );
	}
	
	/// <summary>
	/// Fades in, waits time seconds, then fades out only if the element counts as visible at that
	/// moment. With timeToFade 0.5 and time 3, alpha is snapped to 1 long before the check, so the
	/// fade-out runs.
	/// </summary>
	private System.Collections.IEnumerator FadeWithWaitRoutine ( int time ) {
		startAlpha = 0;
		endAlpha = 1;
		
		StartCoroutine( FadeInOut( timeToFade ) );
		
		thisCanvasGroup.blocksRaycasts = true;
		
		yield return new WaitForSeconds( time );
		checkIfItsVisible();
		if (isVisible) {
			endAlpha = 0;
			startAlpha = 1;
	
			thisCanvasGroup.blocksRaycasts = false;
					
			StartCoroutine( FadeInOut( timeToFade ) );
		}
	}
	
	private System.Collections.IEnumerator FadeOutWithWaitRoutine () {
		// Only the two named holders are sent SetFadeAllowed false for the duration of the
		// squeeze, and true afterwards.
		if ( this.gameObject.name == "BigMoreHolder" )
			SendMessage( "SetFadeAllowed", false );
		if ( this.gameObject.name == "ListMoreHolder" )
			SendMessage( "SetFadeAllowed", false );
		
		float elapsedTime = 0;
		isVisible = true;
		
		// The curve runs from 1 to 0 over timeToFade: at t=0 the inner SmoothStep gives 1, the
		// outer gives 0, and Lerp gives 1; at t=1 these give 0, 1 and 0. Since SmoothStep clamps
		// t, the value reaches exactly 0 and the loop ends.
		while ( !checkIfItsCloseEnough( 0.000001f, this.transform.localScale.x, 0 ) ) {
			this.transform.localScale = new Vector3( Mathf.Lerp( 1, 0, Mathf.SmoothStep( 1 , 0, Mathf.SmoothStep( 1, 0, elapsedTime / timeToFade ) ) ), this.transform.localScale.y, this.transform.localScale.z );
			
			thisCanvasGroup.alpha = Mathf.Lerp( 1, 0, Mathf.SmoothStep( 1 , 0, Mathf.SmoothStep( 1, 0, elapsedTime / timeToFade) ) );

			elapsedTime += Time.deltaTime;
			yield return null;
		}
		if ( this.gameObject.name == "BigMoreHolder" )
			SendMessage( "SetFadeAllowed", true );
		if ( this.gameObject.name == "ListMoreHolder" )
			SendMessage( "SetFadeAllowed", true );
		
		// Width comes back to 1 after the squeeze, but alpha stays at 0.
		this.transform.localScale = new Vector3( 1, this.transform.localScale.y, this.transform.localScale.z );
	}
	
	public virtual void fadeOut () {
		checkIfItsVisible();
		if (isVisible) {
			endAlpha = 0;
			startAlpha = 1;
	
			thisCanvasGroup.blocksRaycasts = false;
					
			// Unity will not start a coroutine on an inactive GameObject.
			if ( gameObject.activeInHierarchy )
				StartCoroutine( FadeInOut( timeToFade ) );
		}
	}
	
	/// <summary>
	/// Unlike fadeOut, this skips the visibility check and starts blocking raycasts right away,
	/// while alpha is still low.
	/// </summary>
	public virtual void fadeIn () {
		startAlpha = 0;
		endAlpha = 1;
	
		StartCoroutine( FadeInOut( timeToFade ) );
	
		thisCanvasGroup.blocksRaycasts = true;
	}
	
	private System.Collections.IEnumerator FadeInOut ( float timeToFadeIn ) {
		isCorutineRunning = true;
		float elapsedTime = 0;
		timeToFade = timeToFadeIn;
	
		// With timeToFade 1 and a fade from 0 to 1, the loop stops once alpha reaches 0.8, after
		// about 0.8 seconds, and the next line snaps it to 1.
		while ( !checkIfItsCloseEnough( closeEnough, thisCanvasGroup.alpha, endAlpha ) ) {
			thisCanvasGroup.alpha = Mathf.Lerp( startAlpha, endAlpha, elapsedTime / timeToFade );
	
			elapsedTime += Time.deltaTime;
			yield return null;
		}
			
		thisCanvasGroup.alpha = endAlpha;
	
		isCorutineRunning = false ;
	
		
		// Exact comparisons work here because alpha was just set to endAlpha.
		if ( thisCanvasGroup.alpha == 0 && !isOnlyVisualFade )
			gameObject.SetActive( false );
		else if ( thisCanvasGroup.alpha == 0 && isOnlyVisualFade )
			thisCanvasGroup. blocksRaycasts = false;
				
		if ( isPanelTransition ) {
			// If panelController is null, the exception is caught and only logged.
			try {
				panelController.SetIsAlreadyTransitioning( false );
			}
			catch ( System.Exception ) {
				Debug.Log("még nincs beállítva");
			}
			isPanelTransition = false;
		}
		
	}
	
	private void checkIfItsVisible () {
		bool isInteractable = true;
		thisCanvasGroup = gameObject.GetComponent<CanvasGroup>();
		// Only an alpha of exactly 1 with raycasts blocked counts as visible, so a half-faded
		// element is treated as hidden and fadeHandler fades it in.
		if ( thisCanvasGroup.alpha == 1 &&  thisCanvasGroup.blocksRaycasts == isInteractable ) {
			isVisible = true;
		}else {
			isVisible = false;
		}
		
	}
	
	private bool checkIfItsCloseEnough ( float range, float number, float expected ) {
		// The range is inclusive: with range 0.2 and expected 0, the value 0.15 passes and 0.25
		// fails.
		bool result = ( number > expected + range ? false : (number < expected - range ? false : true ) ) ;
		return result;
	}
		
}
