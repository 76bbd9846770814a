/*
 * Positions and draws a scrollable text hint beside a parent kText2D or kText3D, or at
 * hint.position when it has no parent, and scrolls it by touch drag. Content runs inside GUI
 * calls: it measures the text, asks CalcRect for a screen rect, sets viewRect, scrollSize and
 * scrollbarStyle, and draws the text through a scroll view. Update runs each frame and handles
 * input. Touch drags over viewRect add to desiredScrollY, and currentScrollY eases toward it and
 * is written into scrollPosition for the next draw. A horizontal swipe in the reading direction
 * hides the hint. Update relies on viewRect and scrollbarStyle that an earlier Content call has
 * set.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/TextHint")]
public class kTextHint : kHint
{
	/// <summary>
	/// While isScrolling is set, it is cleared once currentScrollY is closer than this to
	/// desiredScrollY.
	/// </summary>
	public float scrollThreshold;

	/// <summary>
	/// Lerp rate per second used to ease currentScrollY toward desiredScrollY; zero or less makes
	/// the scroll jump straight to the target.
	/// </summary>
	public float scrollDamping;

	public float scrollSpeed;

	protected Vector2 scrollPosition;

	protected Rect viewRect;

	/// <summary>
	/// currentScrollY is the eased value copied into scrollPosition.y; desiredScrollY is the target
	/// built from touch deltas.
	/// </summary>
	protected float currentScrollY;

	protected float desiredScrollY;

	protected bool isTouched;

	protected bool canGesture;

	protected bool canScroll;

	protected bool isScrolling;

	/// <summary>
	/// How far the content can scroll, which is the content height minus the view height; set in
	/// Content and used to clamp desiredScrollY.
	/// </summary>
	protected float scrollSize;

	protected bool scrollable;

	protected GUIStyle scrollbarStyle;

	public kTextHint()
	{
		scrollThreshold = 5f;
		scrollDamping = 5f;
		scrollSpeed = 1f;
		scrollPosition = Vector2.zero;
		viewRect = new Rect(0f, 0f, 0f, 0f);
		canScroll = true;
		scrollable = true;
	}

	protected override Rect CalcRect(Vector2 size, bool isRTL)
	{
		// Height is capped at k.textHint.maxHeight only while placing the rect; the full size.y is
		// put back before returning. With size.y 600 and a cap of 400, placement checks use 400
		// and the result is 600 high.
		Rect result = new Rect(0f, 0f, size.x, k.textHint.maxHeight >= size.y ? size.y : k.textHint.maxHeight);
		if ((bool)hint.parent)
		{
			// For a 2D parent, the result.y set in this block is always overwritten by the
			// vertical placement further down.
			Rect parentRect = default(Rect);
			bool isBackgroundVisible = default(bool);
			if (hint.IsParentText2D())
			{
				// The hint lines up with the parent's left edge, or its right edge in RTL. The
				// pixelCorrection offset depends on whether the parent draws a background.
				parentRect = kUtils.ReverseY(((kText2D)hint.parent).GetScreenRect());
				isBackgroundVisible = ((kText2D)hint.parent).IsBackgroundVisible();
				if (isBackgroundVisible)
				{
					if (isRTL)
					{
						result.x = parentRect.x + parentRect.width - size.x - pixelCorrection.bgText2D.x;
					}
					else
					{
						result.x = parentRect.x + pixelCorrection.bgText2D.x;
					}
					result.y = parentRect.y + pixelCorrection.bgText2D.y;
				}
				else
				{
					if (isRTL)
					{
						result.x = parentRect.x + parentRect.width - size.x - pixelCorrection.text2D.x;
					}
					else
					{
						result.x = parentRect.x + pixelCorrection.text2D.x;
					}
					result.y = parentRect.y + pixelCorrection.text2D.y;
				}
			}
			else if (hint.IsParentText3D())
			{
				parentRect = kUtils.ReverseY(((kText3D)hint.parent).GetScreenRect());
				// The hint object's projected screen point is compared with the parent rect's
				// center to choose a quadrant. That choice decides which side and corner of the
				// parent the hint opens from.
				Vector3 viewportPoint = ((Component)k.cameraManager.GetCurrentCamera()).camera.WorldToViewportPoint(((kText3D)hint.parent).GetHintObject().transform.position);
				viewportPoint.x = viewportPoint.x * (float)Screen.width;
				viewportPoint.y = kUtils.ReverseY(viewportPoint.y * (float)Screen.height);
				Vector2 parentCenter = new Vector2(parentRect.x + parentRect.width * 0.5f, parentRect.y + parentRect.height * 0.5f);
				if (viewportPoint.x > parentCenter.x)
				{
					if (viewportPoint.y > parentCenter.y)
					{
						if (isRTL)
						{
							result.x = parentRect.x + parentRect.width - result.width;
							result.y = parentRect.y + parentRect.height;
							if (result.x < kScreen.rect.left)
							{
								result.y = parentRect.y + parentRect.height;
								if (result.y + result.height > kScreen.rect.bottom)
								{
									// Upward placements use viewRect.height, which holds the view
									// size from the previous Content call, not the size being
									// placed now.
									result.y = parentRect.y - viewRect.height;
								}
							}
						}
						else
						{
							result.x = parentRect.x + parentRect.width;
							result.y = parentRect.y + parentRect.height;
							if (result.x + result.width > kScreen.rect.right)
							{
								result.y = parentRect.y + parentRect.height;
								if (result.y + result.height > kScreen.rect.bottom)
								{
									result.y = parentRect.y - viewRect.height;
								}
							}
						}
					}
					else if (isRTL)
					{
						result.x = parentRect.x + parentRect.width - result.width;
						result.y = parentRect.y - viewRect.height;
						if (result.x < kScreen.rect.left)
						{
							result.y = parentRect.y - viewRect.height;
							if (result.y < kScreen.rect.top)
							{
								result.y = parentRect.y + parentRect.height;
							}
						}
					}
					else
					{
						result.x = parentRect.x + parentRect.width;
						result.y = parentRect.y;
						if (result.x + result.width > kScreen.rect.right)
						{
							result.y = parentRect.y - viewRect.height;
							if (result.y < kScreen.rect.top)
							{
								result.y = parentRect.y + parentRect.height;
							}
						}
					}
				}
				else if (viewportPoint.y > parentCenter.y)
				{
					if (isRTL)
					{
						result.x = parentRect.x - viewRect.width;
						result.y = parentRect.y + parentRect.height;
						if (result.x < kScreen.rect.left)
						{
							result.y = parentRect.y + parentRect.height;
							if (result.y + result.height > kScreen.rect.bottom)
							{
								result.y = parentRect.y - viewRect.height;
							}
						}
					}
					else
					{
						result.x = parentRect.x;
						result.y = parentRect.y + parentRect.height;
						if (result.x + result.width > kScreen.rect.right)
						{
							result.y = parentRect.y + parentRect.height;
							if (result.y + result.height > kScreen.rect.bottom)
							{
								result.y = parentRect.y - viewRect.height;
							}
						}
					}
				}
				else if (isRTL)
				{
					result.x = parentRect.x - result.width;
					result.y = parentRect.y;
					if (result.x < kScreen.rect.left)
					{
						result.y = parentRect.y - viewRect.height;
						if (result.y < kScreen.rect.top)
						{
							result.y = parentRect.y + parentRect.height;
						}
					}
				}
				else
				{
					result.x = parentRect.x;
					result.y = parentRect.y - viewRect.height;
					if (result.x + result.width > kScreen.rect.right)
					{
						result.y = parentRect.y - viewRect.height;
						if (result.y < kScreen.rect.top)
						{
							result.y = parentRect.y + parentRect.height;
						}
					}
				}
			}
			// Horizontal clamp to the screen. For a 2D parent that would overflow on the right,
			// the hint is first right-aligned to the parent's right edge if that edge is on
			// screen. Example: parent x 300, width 100, hint width 200, screen right 450 gives 500
			// > 450 and 400 < 450, so x becomes 200.
			if (result.x < kScreen.rect.left)
			{
				result.x = kScreen.rect.left;
			}
			else if (hint.IsParentText2D() && result.x + result.width > kScreen.rect.right && result.x + parentRect.width < kScreen.rect.right)
			{
				result.x = result.x + parentRect.width - result.width;
			}
			else if (result.x + result.width > kScreen.rect.right)
			{
				result.x = kScreen.rect.right - result.width;
			}
			// Shifting left can push a hint wider than the screen past the left edge, so the left
			// clamp is applied again.
			if (result.x < kScreen.rect.left)
			{
				result.x = kScreen.rect.left;
			}
			if (hint.IsParentText2D())
			{
				// Free space above the parent's top edge (parentRect.y - height) and below its
				// bottom edge (parentRect.y), truncated to whole pixels.
				int spaceAbove = (int)(parentRect.y - parentRect.height - kScreen.rect.top);
				int spaceBelow = (int)(kScreen.rect.bottom - parentRect.y);
				// The side and size are chosen again only when not fading out. During a fade-out
				// the stored hintSizeType is reused so the box stays on the same side while it
				// fades.
				if (fadingState != GUIFadingState.FadingOut)
				{
					if (spaceBelow > result.height)
					{
						hintSizeType = HintSizeType.LowerNormal;
						result.y = parentRect.y;
					}
					else if (spaceAbove > result.height)
					{
						hintSizeType = HintSizeType.UpperNormal;
						result.y = parentRect.y - result.height - parentRect.height;
					}
					else if (spaceBelow > spaceAbove)
					{
						// Neither side fits, so the hint takes the larger side and maxHeight
						// shrinks to that space. Example: top 0, bottom 800, parent y 300, height
						// 40, hint 600 gives below 500 and above 260, so LowerMinimized with
						// maxHeight 500.
						hintSizeType = HintSizeType.LowerMinimized;
						maxHeight = spaceBelow;
						result.y = parentRect.y;
					}
					else
					{
						hintSizeType = HintSizeType.UpperMinimized;
						result.y = kScreen.rect.top;
						maxHeight = (int)(parentRect.y - parentRect.height - kScreen.rect.top);
					}
				}
				else if (hintSizeType == HintSizeType.LowerNormal)
				{
					result.y = parentRect.y;
				}
				else if (hintSizeType == HintSizeType.UpperNormal)
				{
					result.y = parentRect.y - result.height - parentRect.height;
				}
				else if (hintSizeType == HintSizeType.LowerMinimized)
				{
					maxHeight = spaceBelow;
					result.y = parentRect.y;
				}
				else
				{
					result.y = kScreen.rect.top;
					maxHeight = (int)(parentRect.y - parentRect.height - kScreen.rect.top);
				}
			}
			else if (hint.IsParentText3D())
			{
				// For a 3D parent off the top or bottom edge, a hint that overlaps the parent
				// horizontally jumps to the parent's other side with a 1-pixel gap. Otherwise it
				// is pinned to the screen edge.
				if (result.y < kScreen.rect.top)
				{
					if (result.x < parentRect.x + parentRect.width && result.x > parentRect.x - result.width)
					{
						result.y = parentRect.y + parentRect.height + 1f;
					}
					else
					{
						result.y = kScreen.rect.top;
					}
				}
				else if (result.y + result.height > kScreen.rect.bottom)
				{
					if (result.x < parentRect.x + parentRect.width && result.x > parentRect.x - result.width)
					{
						result.y = result.y - parentRect.height - result.height - 1f;
					}
					else
					{
						result.y = kScreen.rect.bottom - result.height - 1f;
					}
				}
			}
		}
		else
		{
			// With no parent, hint.position is an offset from the screen top. Bottom overflow
			// moves the rect up by its own height and is not clamped further.
			result.x = hint.position.x;
			result.y = kScreen.rect.top + hint.position.y;
			if (result.x < kScreen.rect.left)
			{
				result.x = kScreen.rect.left;
			}
			else if (result.x + result.width > kScreen.rect.right)
			{
				result.x = kScreen.rect.right - result.width;
			}
			if (result.y < kScreen.rect.top)
			{
				result.y = kScreen.rect.top;
			}
			else if (result.y + result.height > kScreen.rect.bottom)
			{
				result.y = result.y - result.height;
			}
		}
		result.height = size.y;
		return result;
	}

	public override void Update()
	{
		base.Update();
		if (enabled)
		{
			((kModifiedInput)this).StoreOldAxes();
			bool isRTL = k.data.IsRightToLeft();
			if (Input.touchCount == 1 && IsPositionOverScroll(Input.GetTouch(0).position))
			{
				Touch touch = Input.touches[0];
				if (touch.phase == TouchPhase.Began)
				{
					isTouched = true;
				}
				else if (touch.phase == TouchPhase.Moved && isTouched)
				{
					// Rescales the touch delta from the touch's own interval to this frame. A
					// touch deltaTime of 0.032 at a 0.016 frame gives 0.5. A zero touch deltaTime
					// yields infinity, so it falls back to 1.
					float timeScale = Time.deltaTime / touch.deltaTime;
					if (timeScale == 0f || float.IsNaN(timeScale) || float.IsInfinity(timeScale))
					{
						timeScale = 1f;
					}
					Vector2 delta = touch.deltaPosition * timeScale;
					// A swipe counts as a gesture when its vertical movement is under 10 px and it
					// moves over 50 px rightward, or leftward in RTL.
					if (canGesture && !(Mathf.Abs(delta.y) >= 10f) && ((isRTL && delta.x < -50f) || (!isRTL && delta.x > 50f)))
					{
						Hide();
					}
					if (canScroll && scrollable)
					{
						desiredScrollY += delta.y;
						// Any vertical drag marks the hint as scrolling and closes
						// kService.submenu if it is open.
						if (delta.y != 0f)
						{
							isScrolling = true;
							if (((Behaviour)kService.submenu).enabled)
							{
								kService.submenu.Hide();
							}
						}
					}
				}
				else if (touch.phase == TouchPhase.Ended)
				{
					isTouched = false;
				}
			}
			else
			{
				isTouched = false;
			}
			// Scroll easing pauses during fades and while canScroll is cleared, which happens when
			// the scroll view itself used the last GUI event.
			if (canScroll && fadingState != GUIFadingState.FadingIn && fadingState != GUIFadingState.FadingOut)
			{
				// Within 1 px the value snaps to the ceiling of the target. Otherwise the target
				// is clamped to [0, scrollSize] and approached by lerp. Example: current 0, target
				// 100, dt 0.02, damping 5 gives a factor of 0.1, so current becomes 10.
				if (!(Mathf.Abs(currentScrollY - desiredScrollY) >= 1f))
				{
					currentScrollY = Mathf.Ceil(desiredScrollY);
				}
				else
				{
					desiredScrollY = Mathf.Clamp(desiredScrollY, 0f, scrollSize);
					currentScrollY = ((!(scrollDamping > 0f)) ? desiredScrollY : Mathf.Lerp(currentScrollY, desiredScrollY, Time.deltaTime * scrollDamping));
				}
				scrollPosition.y = currentScrollY;
				if (isScrolling && !(Mathf.Abs(currentScrollY - desiredScrollY) >= scrollThreshold))
				{
					isScrolling = false;
				}
			}
			((kModifiedInput)this).StoreNewAxes();
		}
	}

	protected override bool IsPositionOverScroll(Vector2 _position)
	{
		// Takes the scrollbar's width off the right side of viewRect, so touches there do not
		// count as drags on the text. Needs scrollbarStyle, which Content assigns.
		Rect rect = new Rect(viewRect.x, viewRect.y, viewRect.width - scrollbarStyle.fixedWidth, viewRect.height);
		return rect.Contains(kUtils.ReverseY(_position));
	}

	protected override void Content(bool isRTL)
	{
		base.Content(isRTL);
		// Both styles are separate GUIStyle instances built from the skin's Hint style, so padding
		// and wrap changes below apply to those instances.
		GUIStyle boxStyle = new GUIStyle("Hint");
		GUIStyle textStyle = new GUIStyle("Hint");
		scrollbarStyle = new GUIStyle("Page Light Scrollbar");
		string text = hint.textNowrap;
		bool wordWrap = boxStyle.wordWrap;
		textStyle.wordWrap = false;
		boxStyle.wordWrap = false;
		// The unwrapped text is measured first. Only when it is wider than hint.maxWidth is the
		// wrapped text used, with height measured at wrappedMaxWidth.
		Vector2 size = boxStyle.CalcSize(new GUIContent(text));
		if (hint.maxWidth > 0f && size.x > hint.maxWidth)
		{
			text = hint.textWrapped;
			size.x = hint.wrappedMaxWidth;
			size.y = boxStyle.CalcHeight(new GUIContent(text), hint.wrappedMaxWidth);
		}
		Rect contentRect = CalcRect(size, isRTL);
		// When the content is taller than maxHeight, the view is capped at maxHeight and widened
		// by the scrollbar. Otherwise the view equals the content rect.
		viewRect = new Rect(contentRect.xMin, contentRect.yMin, ((float)maxHeight >= contentRect.height) ? contentRect.width : (contentRect.width + scrollbarStyle.fixedWidth), ((float)maxHeight >= contentRect.height) ? contentRect.height : ((float)maxHeight));
		GUI.Box(viewRect, string.Empty, boxStyle);
		// When scrolling, the top and bottom padding move out of the scroll area into the outer
		// box, and the copies' padding is zeroed so the text begins at the scroll origin.
		if (contentRect.height > viewRect.height)
		{
			viewRect.y = viewRect.y + boxStyle.padding.top;
			viewRect.height = viewRect.height - (float)(boxStyle.padding.top + boxStyle.padding.bottom);
			contentRect.height = contentRect.height - (float)(boxStyle.padding.top + boxStyle.padding.bottom);
			boxStyle.padding.top = 0;
			boxStyle.padding.bottom = 0;
			textStyle.padding.top = 0;
			textStyle.padding.bottom = 0;
		}
		Rect scrollContentRect = new Rect(contentRect.x, contentRect.y, 0f, contentRect.height);
		Rect scrollbarRect = new Rect(viewRect.x, viewRect.y, scrollbarStyle.fixedWidth, viewRect.height);
		scrollSize = contentRect.height - viewRect.height;
		// RTL uses two scroll views. The first has a zero-width content rect at the view's left
		// and draws only the vertical scrollbar, and it returns the scroll position. The second
		// draws the text without bars at that position, shifted right past the bar when the bar is
		// shown.
		if (k.data.IsRightToLeft())
		{
			Rect textViewRect = new Rect(viewRect);
			if (scrollContentRect.height > scrollbarRect.height)
			{
				textViewRect.x = textViewRect.x + scrollbarStyle.fixedWidth;
			}
			scrollPosition = GUI.BeginScrollView(scrollbarRect, scrollPosition, scrollContentRect, GUIStyle.none, scrollbarStyle);
			GUI.EndScrollView();
			GUI.BeginScrollView(textViewRect, scrollPosition, contentRect, GUIStyle.none, GUIStyle.none);
		}
		else
		{
			scrollPosition = GUI.BeginScrollView(viewRect, scrollPosition, contentRect, GUIStyle.none, scrollbarStyle);
		}
		textStyle.normal.background = null;
		GUI.Box(contentRect, text, textStyle);
		GUI.EndScrollView();
		textStyle.wordWrap = wordWrap;
		boxStyle.wordWrap = wordWrap;
		// For input events, canScroll tracks whether the scroll view used the event. A used event
		// (such as a scrollbar drag) copies its position into both scroll values so Update does
		// not pull it back.
		if (Event.current.type != EventType.Layout && Event.current.type != EventType.Repaint)
		{
			canScroll = Event.current.type != EventType.Used;
			if (Event.current.type == EventType.Used)
			{
				currentScrollY = scrollPosition.y;
				desiredScrollY = scrollPosition.y;
			}
		}
	}

	public override bool IsMouseOverTextHint()
	{
		bool isOver = default(bool);
		// Always false while the component is disabled.
		if (enabled)
		{
			isOver = viewRect.Contains(kUtils.ReverseY(Input.mousePosition));
		}
		return isOver;
	}

	public override bool IsTouchOverTextHint()
	{
		bool hasTouch = default(bool);
		if (enabled)
		{
			hasTouch = Input.touchCount > 0;
		}
		bool isOver = default(bool);
		if (hasTouch)
		{
			// Only the most recent touch is tested against viewRect.
			isOver = viewRect.Contains(kUtils.ReverseY(Input.GetTouch(Input.touchCount - 1).position));
		}
		return isOver;
	}

	public override void OnDisable()
	{
		base.OnDisable();
		// The next showing starts scrolled to the top.
		scrollPosition = new Vector2(0f, 0f);
		currentScrollY = 0f;
		desiredScrollY = 0f;
	}

	public override void Main()
	{
	}
}
