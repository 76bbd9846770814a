/*
 * Places two tap zones at the bottom-left and bottom-right screen corners, sized from the current
 * GUI skin's "Menu Button" style. When a single touch begins in one of them on a free spot, the
 * popup menu opens at that corner and the menu button bar is hidden. The rectangles are rebuilt in
 * LateUpdate only while the bar is visible and the popup menu, skin and scene are ready; otherwise
 * they keep their last values. kZoom reads the left rect's height to place its own bars above
 * these zones.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Touch = UnityEngine.Touch;
using TouchPhase = UnityEngine.TouchPhase;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Camera/MenuButton")]
public class kMenuButton : kModifiedInput
{
	public float rectWidth;

	private Rect rectLeft;
	private Rect rectRight;

	public kMenuButton()
	{
		rectWidth = 45.0f;
		rectLeft = kConstants.NULLRECT;
		rectRight = kConstants.NULLRECT;
	}

	public override void LateUpdate()
	{
		if (kGlobals.menuButtonVisible && k.menuButtonBar.IsVisible() && k.popupMenu.popupMenuEnabled && k.menuButtonBar.initialized && kGlobals.sceneStarted && kService.skinManager.GetCurrentGUISkin())
		{
			var buttonStyle = k.skinManager.GetCurrentGUISkin().GetStyle("Menu Button");
			// The zone height includes the style's top and bottom margins, not only its fixed
			// height.
			float buttonHeight = buttonStyle.fixedHeight + buttonStyle.margin.top + buttonStyle.margin.bottom;
			float yLocation = kUtils.ReverseY((float) kScreen.rect.bottom);
			rectLeft = new Rect(kScreen.rect.left, yLocation, rectWidth * kGlobals.skinSize, buttonHeight);
			rectRight = new Rect(kScreen.rect.right - rectWidth * kGlobals.skinSize, yLocation, rectWidth * kGlobals.skinSize, buttonHeight);

			if (Input.touchCount == 1)
			{
				Touch touch = Input.GetTouch(0);
				if (touch.phase == TouchPhase.Began && kService.input.IsTouchFree(FreeExclude.GUIElement, FreeExclude.ContrastBar, FreeExclude.ZoomBar, FreeExclude.MenuButton, FreeExclude.Text2D, FreeExclude.Text3D))
				{
					// The left zone is tested first, so a touch inside both opens the menu at the
					// left corner.
					if (rectLeft.Contains((Vector2) touch.position))
					{
						kService.popupMenu.Show(new Vector2(kScreen.rect.left, kScreen.rect.bottom));
						kService.menuButtonBar.Hide();					
					}
					else if (rectRight.Contains((Vector2) touch.position))
					{
						kService.popupMenu.Show(new Vector2(kScreen.rect.right, kScreen.rect.bottom));
						kService.menuButtonBar.Hide();					
					}
				}
			}
		}
	}

	public virtual bool IsMouseOverButton()
	{
		return enabled && kGlobals.menuButtonVisible && k.popupMenu.popupMenuEnabled && (rectLeft.Contains(Input.mousePosition) || rectRight.Contains(Input.mousePosition));
	}

	public virtual bool IsTouchOverButton()
	{
		// This tests the most recent touch, at the last index, whereas the zoom and contrast
		// checks use touch 0.
		bool isOverRect = Input.touchCount > 0 && (rectLeft.Contains(Input.GetTouch(Input.touchCount - 1).position) || rectRight.Contains(Input.GetTouch(Input.touchCount - 1).position));
		return enabled && kGlobals.menuButtonVisible && k.popupMenu.popupMenuEnabled && Input.touchCount > 0 && isOverRect;
	}

	public override Rect GetLeftRect()
	{
		// NULLRECT is returned when the button is hidden or the popup menu is disabled.
		return (!kGlobals.menuButtonVisible || !k.popupMenu.popupMenuEnabled) ? kConstants.NULLRECT : rectLeft;
	}

	public override Rect GetRightRect()
	{
		return (!kGlobals.menuButtonVisible || !k.popupMenu.popupMenuEnabled) ? kConstants.NULLRECT : rectRight;
	}
	public override void Main(){ /* Do nothing */ }
}
