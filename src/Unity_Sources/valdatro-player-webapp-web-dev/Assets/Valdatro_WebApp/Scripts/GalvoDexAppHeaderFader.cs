/*
 * Slides a header rect in and out in step with the shared "Scroll" ScrollRect and the page holder
 * it scrolls. Each LateUpdate reads the scroll's normalized position and shifts the header's
 * anchored y by however far the page holder moved since the last frame, clamped between 0 and the
 * header's height. When neither Fire1 nor any touch is held, the header eases to whichever end is
 * nearer at fadeSpeed units per second. The more buttons and OnViewChange reset the content-height
 * tracking. LateUpdate sets it again only after the page holder's height is the same on two
 * consecutive frames.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class GalvoDexAppHeaderFader : MonoBehaviour 
{
	// Header fader treshold
	float headerFadeTreshold = 0.3f;
	// The scrollrect which is currently being used
	ScrollRect targetScroll;
	// 0 is minimum and 1 is maximum header opacity value -->(float)
	Vector2 fadeMinMax = new Vector2(0, 1);
	
	public GalvoDexAppController appController;
	public RectTransform headerRectTransform;
	
	/// <summary>
	/// FadingIn and FadingOut move the header each frame until it reaches an end, then become
	/// Visible or Hidden; ShowHeader and HideHeader only set this value.
	/// </summary>
	OnScreenHelpFadingState fadingState = OnScreenHelpFadingState.None;
	
	/// <summary>
	/// Units per second added to or taken from the header's y while easing; with 250 and a 100-unit
	/// header, a full slide takes 0.4 s.
	/// </summary>
	public float fadeSpeed = 250;

	float scrollValue;
	float previousScrollValue;
	// Canvas group component of the header foreground gameobject
	CanvasGroup thisCanvasGroup;

	float canvasAlpha;
	
	//variables to store positions for lerp
	float startPoint;
	 	
	
	GalvoDexAppHeaderFloat header;

	bool canFloatIn = true;
	bool canFloatOut = true;

	float headerHeight;
	float headerRelativeHeight;
	float contentHeight;

	bool isScrollingDown = false;
	bool isScrollingUp = false;

	/// <summary>
	/// True only once contentHeight holds a height the page holder kept for two frames; cleared by
	/// either more button, by InitializeScrollValues, or by a later height change.
	/// </summary>
	bool isHeightSet = false;

	/// <summary>
	/// Scroll position where the last movement came to rest; the next distance in the opposite
	/// direction is measured from it.
	/// </summary>
	float lastScrollStopPosUp;
	float lastScrollStopPosDown;

	RectTransform pageHolder;
	float pageHolderLastHeight;
	/// <summary>
	/// Page holder y at the end of the previous LateUpdate; its difference from the current y is
	/// how far the header moves this frame.
	/// </summary>
	float pageHolderLastAnchoredPosiotionY;

	float scrollDistanceDown;
	float scrollDistanceUp;

	Button moreButton;
	Button bigMoreButton;
	Button listMoreButton;
	bool isMoreButtonPressed = false;
	/// <summary>
	/// Starts at 1 and rises by 1 per more press; WaitForFitter uses 1/timesPressed, and
	/// OnViewChange resets it to 1.
	/// </summary>
	float timesPressed = 1;
	float cutValue;

	GalvoDexAppViews view;

	public virtual void Start(){
		headerHeight = this.gameObject.GetComponent<RectTransform>().sizeDelta.y;
		// An object named "Scroll" with a ScrollRect must exist at Start.
		targetScroll = GameObject.Find("Scroll").GetComponent<ScrollRect>();
		previousScrollValue = targetScroll.verticalNormalizedPosition;
		lastScrollStopPosUp = previousScrollValue;
		lastScrollStopPosDown = previousScrollValue;
		thisCanvasGroup = GetComponent<CanvasGroup>();

		header = GetComponentInParent<GalvoDexAppHeaderFloat>();
		pageHolder = appController.manager.pageHolder.GetComponent<RectTransform>();
		
		bigMoreButton = appController.bigMoreButton.GetComponent<Button>();
		listMoreButton = appController.listMoreButton.GetComponent<Button>();

		view = (GalvoDexAppViews)FindObjectOfType(typeof(GalvoDexAppViews));


		// Both buttons count the press, make LateUpdate call WaitForFitter, and drop the known
		// content height so the grown page is measured again.
		bigMoreButton.onClick.AddListener(()=>{
			timesPressed += 1;
			isMoreButtonPressed = true;
			isHeightSet = false;
		});

		listMoreButton.onClick.AddListener(()=>{
			timesPressed += 1;
			isMoreButtonPressed = true;
			isHeightSet = false;
		});

	}

	public virtual void Update()
	{
		// Any view type other than big selects the list button.
		if(appController.views.activeView.type == ViewType.big) moreButton = bigMoreButton;
		else moreButton = listMoreButton;

	}
	
	public virtual void LateUpdate(){
	
		if(targetScroll)	scrollValue = targetScroll.verticalNormalizedPosition;

		// Runs before the distance step so a pinned scroll value and origins are what the
		// distances use.
		if(isMoreButtonPressed) WaitForFitter();

		// The first frame after a change only records the height; the next frame with the same
		// height commits it. Heights 800, 1200, 1200 set contentHeight to 1200 on the third frame.
		if(!isHeightSet) if(pageHolderLastHeight == pageHolder.rect.height) SetContentHeight(pageHolderLastHeight); else pageHolderLastHeight = pageHolder.rect.height;

		if(isHeightSet){
			if(contentHeight != pageHolder.rect.height) isHeightSet = false;
		}

		if(targetScroll)
		{
			// Distances are taken only when the height is known and no press is pending; scrolling
			// down lowers the normalized value, so the down distance is stop minus current.
			if(isScrollingDown && isHeightSet && !isMoreButtonPressed)
			{
				scrollDistanceDown = lastScrollStopPosDown - scrollValue;
				scrollDistanceUp = 0;
			}
			else if(isScrollingUp && isHeightSet && !isMoreButtonPressed)
			{
				scrollDistanceUp = Mathf.Abs(lastScrollStopPosUp - scrollValue);
				scrollDistanceDown = 0;
			}

			// Near the top the value is capped just under 1, the group made opaque and the header
			// floated in, for list and non-list views alike; at the bottom the value is zeroed and
			// vertical velocity stopped.
			if(scrollValue >= 0.9999999f && view.activeView.type != ViewType.list)
			{
				scrollValue = 0.9999999f;
				thisCanvasGroup.alpha = 1;
				header.floatIn();
			}
			else if(scrollValue <= 0.0000001f)
			{
				scrollValue = 0;
				targetScroll.velocity = new Vector2(targetScroll.velocity.x,0);
			}
			else if(scrollValue >= 0.9999999f && view.activeView.type == ViewType.list)
			{
				scrollValue = 0.9999999f;
				thisCanvasGroup.alpha = 1;
				header.floatIn();
			}

			if(previousScrollValue >= 0.9999999f) previousScrollValue = 0.9999999f;
			else if(previousScrollValue <= 0.0000001f) previousScrollValue = 0;

			if(headerRectTransform)
			{
				// Header at 100 of 120 with the page holder up 40 gives 140, clamped to 120.
				headerRectTransform.anchoredPosition = new Vector2(
				headerRectTransform.anchoredPosition.x, 
				Mathf.Clamp(headerRectTransform.anchoredPosition.y + (pageHolder.anchoredPosition.y - pageHolderLastAnchoredPosiotionY),
					0, headerRectTransform.sizeDelta.y));
			}

			// Released above half its height (70 of 120) the header eases in, otherwise out; while
			// pressed it only follows the page.
			if(!Input.GetButton("Fire1")  && Input.touchCount ==0)
						{
				
						if(headerRectTransform.anchoredPosition.y > headerRectTransform.sizeDelta.y*0.5f) 
						{
						ShowHeader();			
						}
					else
						{
						HideHeader();
						}
						}
			

			if(fadingState == OnScreenHelpFadingState.FadingIn)
			{
				headerRectTransform.anchoredPosition = new Vector2(
					headerRectTransform.anchoredPosition.x,
					Mathf.Clamp(
						headerRectTransform.anchoredPosition.y + Time.deltaTime*fadeSpeed, 0, headerRectTransform.sizeDelta.y)
					);

				// Clamp returns the bound exactly, so this equality is reached.
				if(headerRectTransform.anchoredPosition.y == headerRectTransform.sizeDelta.y) fadingState = OnScreenHelpFadingState.Visible;
			}
			if(fadingState == OnScreenHelpFadingState.FadingOut)
			{
				headerRectTransform.anchoredPosition = new Vector2(
					headerRectTransform.anchoredPosition.x,
					Mathf.Clamp(
						headerRectTransform.anchoredPosition.y - Time.deltaTime*fadeSpeed, 0, headerRectTransform.sizeDelta.y)
					);

				if(headerRectTransform.anchoredPosition.y == 0) fadingState = OnScreenHelpFadingState.Hidden;
			}

			if(scrollValue - previousScrollValue > 0)
			{
				isScrollingUp = true;
				if(scrollDistanceUp > headerHeight/contentHeight)
				{
					
				
				}
			}
			else if(previousScrollValue - scrollValue > 0)
			{
				isScrollingDown = true;

				if(scrollDistanceDown > headerHeight/contentHeight)
				{
				}
			}
			// A frame without change ends the movement and stores its position as the origin for
			// the opposite direction.
			if(scrollValue == previousScrollValue && isScrollingUp == true)
			{
				lastScrollStopPosDown = scrollValue;
				isScrollingUp = false;
			}
			else if(scrollValue == previousScrollValue && isScrollingDown == true)
			{
				lastScrollStopPosUp = scrollValue;
				isScrollingDown = false;
			}
			previousScrollValue = scrollValue;
			pageHolderLastAnchoredPosiotionY = pageHolder.anchoredPosition.y;

			canFloatIn = true;
			canFloatOut = true;
		}
	}

	/// <summary>
	/// A page holder named PageHolder is looked up by that name, anything else maps to
	/// PageHolder_list; either way the press count and origins reset.
	/// </summary>
	public virtual void OnViewChange(GameObject pH){
		if(pH.name.Equals("PageHolder"))
		{
			pageHolder = GameObject.Find("PageHolder").GetComponent<RectTransform>();
			timesPressed = 1;
			InitializeScrollValues();
		}
		else
		{
			pageHolder = GameObject.Find("PageHolder_list").GetComponent<RectTransform>();
			timesPressed = 1;
			InitializeScrollValues();
		}
	}

	/// <summary>
	/// With a press pending and the scroll at rest, a value at or above 1/timesPressed is pinned to
	/// it as the new origin, ending the press. One press: cut 0.5, so 0.8 becomes 0.5 while 0.3
	/// keeps waiting.
	/// </summary>
	public virtual void WaitForFitter()
	{
		cutValue = 1/timesPressed;

		if(scrollValue == previousScrollValue)
		{
			if(scrollValue >= cutValue)
			{
				scrollValue = cutValue;
				lastScrollStopPosDown = cutValue;
				lastScrollStopPosUp = cutValue;
				previousScrollValue = cutValue;
				isMoreButtonPressed = false;
				

			}
		} 

	}

	public virtual void InitializeScrollValues()
	{
		scrollDistanceDown = 0;
		scrollDistanceUp = 0;
		lastScrollStopPosUp = 0;
		lastScrollStopPosDown = 0;
		isHeightSet = false;
	}

	/// <summary>
	/// cHeight must be a boxed float; unboxing any other type throws InvalidCastException.
	/// </summary>
	public virtual void SetContentHeight(object cHeight)
	{
		contentHeight = (float)cHeight;
		isHeightSet = true;
	}

	public virtual void ShowHeader()
	{
		fadingState = OnScreenHelpFadingState.FadingIn;
	}

	public virtual void HideHeader()
	{
		fadingState = OnScreenHelpFadingState.FadingOut;
	}
	
}
