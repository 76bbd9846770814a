/*
 * Fades a CanvasGroup out as the target ScrollRect scrolls, and floats a background and a button
 * out or back in as the alpha crosses a threshold. OnEnable caches the manager, the ScrollRect and
 * the CanvasGroup, and Start finds the views object. FixedUpdate then reads the vertical scroll
 * position on each physics step and drives the alpha and raycast blocking from it.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class GalvoDexUIHeaderFooterFader : MonoBehaviour
{
	
	public GameObject targetUIElement;
	public ScrollRect targetScrollRect;
	public Vector2 fadeMinMax = new Vector2(0.0f,1.0f);
	public bool isVisibleInLastPage = false;
	public float scrollValue;
	public int numberOfTiles;
	public float imageAlpha;
	public float canvasAlpha;
	private GalvoDexFreeViewManager manager;
	private bool isVisibleInCurrentPage = false;
	private bool isTrueOne = false;
	public CanvasGroup thisCanvas;
	private GalvoDexAppViews view;
	private int childCount;
	public bool fadeAllowed=true;
    public GameObject backGround;
    public GameObject button;
    public float alphaTreshold;

	void OnEnable()
	{
		manager = FindObjectOfType< GalvoDexFreeViewManager >();
        targetScrollRect = targetUIElement.GetComponent<ScrollRect>();
        thisCanvas = GetComponent<CanvasGroup> ();
    }

	void Start()
	{
		view = (GalvoDexAppViews)FindObjectOfType(typeof(GalvoDexAppViews));
	}
	
	void FixedUpdate ()
	{
		if( targetUIElement && targetScrollRect )
		{
			scrollValue = targetScrollRect.verticalNormalizedPosition;
			numberOfTiles = manager.GetNumberOfTiles();
			isVisibleInCurrentPage = ( ( isVisibleInLastPage || ( !manager.isLastPage && !manager.appController.searchActive ) ) ? true : false );

			// isTrueOne latches with hysteresis: it turns on at 0.8 or more, off at 0.2 or less,
			// and keeps its last state in between.
			if( scrollValue >= 0.8f ){
				isTrueOne = true;
			}
			if( scrollValue <= 0.2f ){
				isTrueOne = false;
			}

			// A reading of exactly 1 counts as 0 unless the latch is on, so a position of 1
			// reached straight from 0.1 is treated as 0.
			if( scrollValue == 0 || ( scrollValue == 1 && !isTrueOne ) )
				scrollValue = 0;			
			// The !(> 0) form also maps negative values and NaN to 0.
			if( !( scrollValue > 0 ) ){
				scrollValue = 0;
			}

			childCount = 0;
			if (view.activeView!=null && view.activeView.prefab != null && view.activeView.prefab.transform != null)
				childCount = view.activeView.prefab.transform.childCount;

			// The canvas only shows when the active view's prefab has more than three children;
			// otherwise it is hidden and stops taking raycasts.
			if( thisCanvas != null && childCount > 3 && scrollValue >= 0 ){
			if (fadeAllowed == true) {
					thisCanvas.blocksRaycasts = true;
					// The scroll position is mapped into fadeMinMax and then inverted, so with
					// (0.2, 0.6) and a scroll of 0.4, (0.2 × 2.5) = 0.5 gives an alpha of 0.5.
					thisCanvas.alpha = 1 - Mathf.Clamp (((scrollValue - fadeMinMax.x) * (1 / (fadeMinMax.y - fadeMinMax.x))), 0, 1f);

					if (thisCanvas.alpha <= alphaTreshold) {
						// Both objects float out only while both are visible, so the call isn't
						// repeated on every step.
						if (backGround != null && button != null && backGround.GetComponent<GalvoDexAndroidFloat> ().isVisible && button.GetComponent<GalvoDexAndroidFloat> ().isVisible) {
							backGround.GetComponent<GalvoDexAndroidFloat> ().floatOut ();
							button.GetComponent<GalvoDexAndroidFloat> ().floatOut ();
						}
					} else {
						if (backGround != null && button != null && backGround.GetComponent<GalvoDexAndroidFloat> ().isVisible == false && button.GetComponent<GalvoDexAndroidFloat> ().isVisible == false) {
							backGround.GetComponent<GalvoDexAndroidFloat> ().floatIn ();
							button.GetComponent<GalvoDexAndroidFloat> ().floatIn ();
						}
					}
				}
			}else{
				thisCanvas.alpha = 0f;
				thisCanvas.blocksRaycasts = false;
			}
		}
	}
	/// <summary>
	/// When this is false, the canvas keeps its last alpha while it stays shown.
	/// </summary>
	public void SetFadeAllowed(bool b)
	{
		fadeAllowed = b;
	}
}
