/*
 * Lets a single touch dragged vertically along the left or right screen edge adjust a contrast
 * value, which is applied to an instantiated material's _C property. LateUpdate rebuilds the two
 * edge rectangles each frame. It tracks a drag that began on them through isTouched and ignores
 * moves while the zoom control is touched. SetContrast clamps the value, updates the material,
 * contrast bar and control, and raises a change event only when the clamped value actually
 * changes.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;
using Object = UnityEngine.Object;
using Touch = UnityEngine.Touch;
using TouchPhase = UnityEngine.TouchPhase;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Camera/Contrast")]
public class kContrast : kModifiedInput
{
	/// <summary>
	/// Set when a touch begins inside either rectangle on a free spot. kZoom reads it to avoid
	/// handling the same drag.
	/// </summary>
	[HideInInspector] public bool isTouched;

	public float contrast;
	public float minimum;
	public float maximum;
	public float rectWidth;
	/// <summary>
	/// Fraction of the screen height used for each edge rectangle; the default is a quarter.
	/// </summary>
	public float rectRelativeHeight;

	private Material contrastMaterial;
	private float lastContrast;
	private Rect rectLeft;
	private Rect rectRight;

	public kContrast()
	{
		contrast = 0.5f;
		minimum = 0.4f;
		maximum = 0.6f;
		rectWidth = 45.0f;
		rectRelativeHeight = 0.25f;
		rectLeft = kConstants.NULLRECT;
		rectRight = kConstants.NULLRECT;
	}

	public override void Awake()
	{
		// The material must exist before any SetContrast call, because SetContrast does nothing
		// without it.
		CreateMaterial();
		contrastMaterial.SetFloat("_C", contrast);
		lastContrast = contrast;
	}

	public override void LateUpdate()
	{
		StoreOldAxes();

		// The limits are forced into 0..1 every frame, so inspector edits cannot push them outside
		// that range.
		minimum = Mathf.Clamp(minimum, 0, 1.0f);
		maximum = Mathf.Clamp(maximum, 0, 1.0f);

		if (kGlobals.contrastVisible && k.contrastBar.IsVisible())
		{
			if (k.drawTool == null || (k.drawTool != null && !k.drawTool.GetDrawMode()))
			{
				// This picks up changes written directly to the contrast field and applies them.
				// The bar is shown only once it is initialized and the scene has started.
				if (lastContrast != contrast) SetContrast(contrast, k.contrastBar.initialized && kGlobals.sceneStarted);
				if (k.contrastBar.initialized && kGlobals.sceneStarted)
				{
					float heightRect = kScreen.rect.height * rectRelativeHeight;
					float contrastAxis = 0;
					bool isOverRect = false;

					float yLocation = kUtils.ReverseY(kScreen.rect.top + heightRect);
					rectLeft = new Rect(kScreen.rect.left, yLocation, rectWidth * kGlobals.skinSize, heightRect);
					rectRight = new Rect(kScreen.rect.right - rectWidth * kGlobals.skinSize, yLocation, rectWidth * kGlobals.skinSize, heightRect);

					if (Input.touchCount == 1)
					{
						Touch touch = Input.GetTouch(0);
						isOverRect = rectLeft.Contains(touch.position) || rectRight.Contains(touch.position);
						if (touch.phase == TouchPhase.Began && isOverRect && kService.input.IsTouchFree(FreeExclude.GUIElement, FreeExclude.ContrastBar, FreeExclude.ZoomBar, FreeExclude.MenuButton, FreeExclude.Text2D, FreeExclude.Text3D))
							isTouched = isOverRect;
						else if (isTouched && kService.input.IsTouchFree(FreeExclude.GUIElement, FreeExclude.ContrastBar, FreeExclude.ZoomBar, FreeExclude.MenuButton, FreeExclude.Text2D, FreeExclude.Text3D))
						{
							kService.menuButtonBar.Show();
							if (touch.phase == TouchPhase.Moved)
							{
								if (isOverRect && !kService.zoom.isTouched)
								{
									contrastAxis = Input.touches[0].deltaPosition.y;
									// Subtracting the negated axis adds the vertical delta, scaled
									// so a drag across the full rectangle covers the range 1.5
									// times. Example: min 0.4, max 0.6 and heightRect 200 give
									// 0.001 per pixel; a 20 px upward move adds 0.03.
									SetContrast(contrast - -contrastAxis * ((maximum - minimum) / heightRect) * 1.5f, contrastAxis != 0);
									isTouched = true;
								}
							}
						}
						else if (isTouched)
							isTouched = false;
					}
					else
						isTouched = false;
				}
			}
			else
				contrast = lastContrast;
		}

		StoreNewAxes();
	}

	public virtual void SetContrast(float value, bool showContrastBar)
	{
		if (contrastMaterial)
		{
			contrast = Mathf.Clamp(value, minimum, maximum);
			// The change is detected before lastContrast is updated, so repeated calls with the
			// same clamped value raise no event.
			bool sendEvent = !(lastContrast == contrast);
			lastContrast = contrast;
			contrastMaterial.SetFloat("_C", contrast);
			if (showContrastBar) kService.contrastBar.Show();
			// The bar and control receive the raw value passed in, while the material and the
			// event use the clamped one.
			kService.contrastBar.SetValue(1.0f - kUtils.NormalizeMinMax(value, minimum, maximum));
			kService.control.SetContrast(value, minimum, maximum, SenderType.Value);
			if (sendEvent) kService.events.DoContrastChanged(contrast);
		}
	}

	public virtual void SetContrast(float value)
	{
		SetContrast(value, true);
	}

	public override bool IsMouseOverBar()
	{
		// The mouse counts as over the bar only while a touch drag is active.
		return enabled && kGlobals.contrastVisible && isTouched && (rectLeft.Contains(Input.mousePosition) || rectRight.Contains(Input.mousePosition));
	}

	public override bool IsTouchOverBar()
	{
		// Only the first touch is tested.
		bool isOverRect = Input.touchCount > 0 && (rectLeft.Contains(Input.GetTouch(0).position) || rectRight.Contains(Input.GetTouch(0).position));
		return enabled && kGlobals.contrastVisible && isTouched && isOverRect;
	}

	public virtual Material GetMaterial()
	{
		return contrastMaterial;
	}

	public override Rect GetLeftRect()
	{
		// While contrast is hidden, NULLRECT is returned in place of the stored rectangle.
		return (!kGlobals.contrastVisible) ? kConstants.NULLRECT : rectLeft;
	}

	public override Rect GetRightRect()
	{
		return (!kGlobals.contrastVisible) ? kConstants.NULLRECT : rectRight;
	}

	private void CreateMaterial()
	{
		contrastMaterial = (Material) Instantiate((Material) Resources.Load(kConstants.CONTRAST_MATERIAL, typeof(Material)));
	}
	public override void Main(){ /* Do nothing */ }
}
