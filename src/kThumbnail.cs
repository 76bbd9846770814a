/*
 * Shows one thumbnail image above its parent button's rect, fading in and out, and swaps
 * thumbnails by fading the current one out before fading the next one in. When disabled, Show
 * stores the thumbnail and starts a fade-in. When visible, a request for the same parent fades it
 * out, and a request for another parent is queued in switchToThumbnail before fading out. Update
 * moves currentAlpha toward its target each frame. When a fade-out ends it calls HideImmediate,
 * then calls Show with the queued thumbnail if one was queued. OnGUI draws only while a thumbnail
 * with image, parent and a parentRect other than NULLRECT is set.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ThumbnailStruct
{
	public Texture2D image;

	public ControlButtonStruct parent;

	public Rect parentRect;

	public ThumbnailStruct()
	{
		parentRect = kConstants.NULLRECT;
	}

	public virtual void ResetData()
	{
		image = null;
		parent = null;
		parentRect = kConstants.NULLRECT;
	}

	public virtual bool HasParent()
	{
		// Compares parent to null through the Boo runtime equality operator rather than C#
		// reference equality.
		return !Boo.Lang.Runtime.RuntimeServices.EqualityOperator(parent, null);
	}
}

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/Thumbnail")]
public class kThumbnail : kGUIBase
{
	public float speed;

	private float currentAlpha;

	private GUIFadingState fadingState;

	private ThumbnailStruct thumbnail;

	private bool isSwitching;

	private ThumbnailStruct switchToThumbnail;

	public kThumbnail()
	{
		speed = 10f;
		fadingState = GUIFadingState.None;
		thumbnail = new ThumbnailStruct();
		switchToThumbnail = new ThumbnailStruct();
	}

	public override void Awake()
	{
		((kAsset)this).SetEnabled(false);
	}

	public override void Update()
	{
		if (fadingState != GUIFadingState.None)
		{
			switch (fadingState)
			{
			case GUIFadingState.FadingIn:
			{
				// Lerp factor is deltaTime times speed. At speed 10 and dt 0.016 that is 0.16, so
				// alpha goes 0, 0.16, about 0.29. The fade ends and snaps to 1 above 0.98, or
				// finishes below 0.02 when fading out.
				currentAlpha = Mathf.Lerp(currentAlpha, 1f, Time.deltaTime * speed);
				if (!(currentAlpha <= 0.98f))
				{
					fadingState = GUIFadingState.None;
					currentAlpha = 1f;
				}
				break;
			}
			case GUIFadingState.FadingOut:
			{
				currentAlpha = Mathf.Lerp(currentAlpha, 0f, Time.deltaTime * speed);
				if (!(currentAlpha >= 0.02f))
				{
					// The switch request is copied into locals before HideImmediate because
					// OnDisable resets isSwitching and switchToThumbnail.
					bool wasSwitching = isSwitching;
					ThumbnailStruct nextThumbnail = switchToThumbnail;
					HideImmediate();
					if (wasSwitching)
					{
						Show(nextThumbnail);
					}
				}
				break;
			}
			}
		}
	}

	public virtual void Show(ThumbnailStruct _thumbnail)
	{
		if (!enabled)
		{
			SetThumbnail(_thumbnail);
			currentAlpha = 0f;
			fadingState = GUIFadingState.FadingIn;
			isSwitching = false;
			switchToThumbnail = null;
			((kAsset)this).SetEnabled(true);
			kService.events.DoThumbnailShow(_thumbnail);
		}
		else
		{
			// Showing the thumbnail for the parent already shown works as a toggle and fades it
			// out.
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(thumbnail.parent, _thumbnail.parent))
			{
				Hide();
				return;
			}
			switchToThumbnail = _thumbnail;
			isSwitching = true;
			Hide();
		}
	}

	public override void Hide()
	{
		if (enabled)
		{
			fadingState = GUIFadingState.FadingOut;
		}
	}

	public override void HideImmediate()
	{
		((kAsset)this).SetEnabled(false);
		kService.events.DoThumbnailHide(thumbnail);
		thumbnail.ResetData();
		// thumbnail is left null here; OnGUI's null check covers the time until the next Show.
		thumbnail = null;
	}

	public virtual ThumbnailStruct GetThumbnail()
	{
		return thumbnail;
	}

	private void SetThumbnail(ThumbnailStruct _thumbnail)
	{
		thumbnail = _thumbnail;
	}

	public override void OnGUI()
	{
		if (thumbnail != null && (bool)thumbnail.image && thumbnail.parent != null && thumbnail.parentRect != kConstants.NULLRECT)
		{
			GUI.skin = k.skinManager.GetCurrentGUISkin();
			GUI.depth = kConstants.GUI_DEPTH_THUMBNAIL;
			Color color = GUI.color;
			color.a = currentAlpha;
			GUI.color = color;
			GUIStyle style = GUI.skin.GetStyle("Thumbnail");
			int imageWidth = (int)(kConstants.THUMBNAIL_WIDTH * kGlobals.skinSize);
			int imageHeight = (int)(kConstants.THUMBNAIL_HEIGHT * kGlobals.skinSize);
			// Centers the framed image horizontally over parentRect (image half-width uses integer
			// division). It then places it from the screen bottom minus parentRect.y, the image
			// height and vertical padding, adjusted by the vertical margin difference.
			Rect position = new Rect(thumbnail.parentRect.x + (thumbnail.parentRect.width / 2f - imageWidth / 2), kScreen.rect.bottom - thumbnail.parentRect.y - imageHeight - style.padding.top - style.padding.bottom + (style.margin.top - style.margin.bottom), (float)(imageWidth + style.padding.left + style.padding.right), (float)(imageHeight + style.padding.top + style.padding.bottom));
			// Keeps the frame at least 1 px from the left edge, or inside the right edge. The
			// margin offset is added after this clamp.
			if (position.x < 1f)
			{
				position.x = 1f;
			}
			else if (position.x + position.width > kScreen.rect.right)
			{
				position.x = kScreen.rect.right - position.width;
			}
			position.x = position.x + (float)(style.margin.left - style.margin.right);
			GUI.BeginGroup(position, string.Empty, style);
			GUI.DrawTexture(new Rect((float)style.padding.left, (float)style.padding.top, (float)imageWidth, (float)imageHeight), thumbnail.image);
			GUI.EndGroup();
			Color restoredColor = GUI.color;
			// GUI alpha is set back to 1 after drawing, not to its value before this call.
			restoredColor.a = 1f;
			GUI.color = restoredColor;
		}
	}

	public override void OnDisable()
	{
		fadingState = GUIFadingState.None;
		currentAlpha = 0f;
		isSwitching = false;
		switchToThumbnail = null;
	}

	public override void Main()
	{
	}
}
