/*
 * Slides a UI element on or off screen by animating localPosition, along x or, when
 * isVerticalFloat is set, along y. floatHandler chooses the direction from whether the rounded x
 * equals visiblePosition, and ignores calls while MoveToPosition is running. Start copies the
 * inspector positions into the save fields so that later slides can restore them. A horizontal
 * slide-in starts from -4500 or 4500 depending on isLeftSide, and a vertical one from 1200 or
 * -1500 depending on isUpSide. A slide started through panelFloatHandler tells the root's panel
 * controller when it finishes.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GalvoDexAndroidFloat : MonoBehaviour {
	
	
	public float timeToFade;
	
	public bool isLeftSide;
	public bool isUpSide;
	public bool isVisible;
	
	public bool isVerticalFloat;
	/// <summary>
	/// This is compared with x rounded to a whole number, so it should be a whole value.
	/// </summary>
	public float visiblePosition;
	private float visibleYPosition;
	public float startPosition;
	public float startYPosition;
	public float endPosition;
	public float endYPosition;
	
	/// <summary>
	/// These hold the Start-time positions, which MoveToPosition and floatIn restore from.
	/// </summary>
	private float startPositionSave;
	private float startYPositionSave;
	private float endPositionSave;
	private float endYPositionSave;
	
	private float closeEnough;
	
	private bool isCorutineRunning;
	
	private GalvoDexAndroidPanelController panelController;
	
	private bool isPanelTransition;
	
	public GalvoDexAndroidFloat() {
		isLeftSide = true;
		isUpSide = true;
		closeEnough = 0.2f;
	}
	
	
	public virtual void Start () {
		panelController = gameObject.transform.root.GetComponent<GalvoDexAndroidPanelController>();
		
		if ( !isVerticalFloat ) {
			
			// A horizontal float begins at startPosition.
			this.gameObject.transform.localPosition = new Vector3( startPosition, this.gameObject.transform.localPosition.y, this.gameObject.transform.localPosition.z );
			
			startPositionSave = startPosition;
			endPositionSave = endPosition;
		}else {
			startYPositionSave = startYPosition;
		
			// For vertical floats the slide-in target becomes the object's y in the scene, and the
			// saved start is the inspector startYPosition.
			endYPosition = startYPosition;
			endYPositionSave = this.gameObject.transform.localPosition.y;	
		}	
	}
	
	
	public virtual void floatHandler () {
		if (isCorutineRunning) {
			return;
		}
		
		checkIfItsVisible();
		if (isVisible) {
			floatOut();
		} else {
			floatIn();
		}
	}
	
	public virtual void floatOut () {
		if ( !isVerticalFloat ) {
			checkIfItsVisible();
			if (gameObject.activeSelf && isVisible ) {
				
					// Swapping the two makes the slide run back from end to start: start -4500 and
					// end 0 become start 0 and end -4500.
					var save = endPosition;
					endPosition = startPosition;
					startPosition = save;
				
					StartCoroutine( MoveToPosition( timeToFade ) );
				
			}
			// isVisible is cleared even when no slide was started.
			isVisible = false;
					
		}else {
			if ( gameObject.activeSelf && isVisible ) {
				// The slide-out target is the last start y, which after floatIn is the off-screen
				// 1200 or -1500.
				endYPosition = startYPosition;
				startYPosition = this.gameObject.transform.localPosition.y;
				StartCoroutine( MoveToPosition( timeToFade ) );
			}
			isVisible = false;
		}
			
	}
	
	public virtual void panelFloatHandler () {
		isPanelTransition = true;
		floatHandler();
	}
	
	public virtual void floatIn () {
				
		// When active and horizontal, the element jumps off-screen to the side chosen by
		// isLeftSide and slides to the saved end position.
		if (gameObject.activeSelf && !isVerticalFloat) {
			if ( isLeftSide ) {
				this.transform.localPosition = new Vector3( -4500, this.transform.localPosition.y, this.transform.localPosition.z );
				startPosition = -4500;
			}else {
				this.transform.localPosition = new Vector3( 4500, this.transform.localPosition.y, this.transform.localPosition.z );
				startPosition = 4500;
			}
		
			endPosition = endPositionSave;
		
			StartCoroutine( MoveToPosition ( timeToFade ) );
		
			isVisible = true;
		}else if ( isUpSide ) {
			this.transform.localPosition = new Vector3( this.transform.localPosition.x, 1200, this.transform.localPosition.z );
			startYPosition = 1200;
		}else {
			this.transform.localPosition = new Vector3( this.transform.localPosition.x, -1500, this.transform.localPosition.z );
			startYPosition = -1500;
		}
			
		endYPosition = endYPositionSave;
			
		if (gameObject.activeSelf)
			StartCoroutine( MoveToPosition( timeToFade ) );
		isVisible = true;
		
		return;
	}
	
	/// <summary>
	/// Horizontal moves use Lerp eased by two SmoothSteps from 0 to 1, and vertical moves use a
	/// single SmoothStep between the positions. Both stop within 0.2 of the target and then snap to
	/// it.
	/// </summary>
	private System.Collections.IEnumerator MoveToPosition ( float timeToFadeIn ) {
	
		isCorutineRunning = true;
		float elapsedTime = 0;
		timeToFade = timeToFadeIn;
	
		if ( !isVerticalFloat ) {
			while ( !checkIfItsCloseEnough( closeEnough, this.transform.localPosition.x, endPosition ) ) {
				this.transform.localPosition = new Vector3( Mathf.Lerp( startPosition, endPosition, Mathf.SmoothStep( 0 , 1, Mathf.SmoothStep( 0, 1, elapsedTime / timeToFade ) ) ), this.transform.localPosition.y, this.transform.localPosition.z );
	
				elapsedTime += Time.deltaTime;
				yield return null;
			}
	
			this.transform.localPosition = new Vector3( endPosition, this.transform.localPosition.y, this.transform.localPosition.z );
		
		
			isCorutineRunning = false;
	
			// Only a completed slide-out resets and hides the element. With isLeftSide, sliding
			// from 0 to -4500 (start greater than end) restores startPositionSave and deactivates
			// the object, while the slide-in from -4500 to 0 does neither.
			if ( startPosition > endPosition && isLeftSide ) {
				this.transform.localPosition = new Vector3( startPositionSave, this.transform.localPosition.y, this.transform.localPosition.z );
				this.gameObject.SetActive( false );
			}
			else if ( startPosition < endPosition && !isLeftSide ) {
				this.transform.localPosition = new Vector3( startPositionSave, this.transform.localPosition.y, this.transform.localPosition.z );
				this.gameObject.SetActive( false );
			}
		}
		else {
			while ( !checkIfItsCloseEnough(  closeEnough, this.transform.localPosition.y, endYPosition ) ) {
				this.transform.localPosition = new Vector3( this.transform.localPosition.x, Mathf.SmoothStep( startYPosition, endYPosition, elapsedTime / timeToFade ), this.transform.localPosition.z );
			
				elapsedTime += Time.deltaTime;
				yield return null;
			}
			
			this.transform.localPosition = new Vector3( this.transform.localPosition.x, endYPosition, this.transform.localPosition.z );
			
			isCorutineRunning = false;
			
			// After a vertical slide-out, y goes back to the saved start, but the object stays
			// active.
			if ( startYPosition < endYPosition && isUpSide ) {
				this.transform.localPosition = new Vector3( this.transform.localPosition.x, startYPositionSave, this.transform.localPosition.z );
			}
			else if ( startYPosition > endYPosition && !isUpSide ) {
				this.transform.localPosition = new Vector3( this.transform.localPosition.x, startYPositionSave, this.transform.localPosition.z );
			}
			
		}
		
		if ( isPanelTransition ) {
			// This needs panelController, which Start found on the root.
			panelController.SetIsAlreadyTransitioning( false );
			isPanelTransition = false;
		}
	}
	
	private void checkIfItsVisible () {
		// x is rounded before the exact comparison: an x of 0.4 rounds to 0 and matches a
		// visiblePosition of 0. Vertical floats are checked by x too.
		if (Mathf.Round( this.transform.localPosition.x ) == visiblePosition) {
			isVisible = true;
		}else {
			isVisible = false;
		}
		
	}
	
	private bool checkIfItsCloseEnough ( float range, float number, float expected ) {
		// The range is inclusive at both ends: expected minus range up to expected plus range.
		bool result = ( number > expected + range ? false : (number < expected - range ? false : true ) ) ;
		return result;
	}
	
	
}
