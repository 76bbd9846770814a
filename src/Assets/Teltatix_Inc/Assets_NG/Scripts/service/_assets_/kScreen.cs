/*
 * Tracks the device screen for the app: Awake records the starting window size, orientation and
 * base edge offsets, and Update then recomputes each frame the shared static virtual screen rect,
 * which is the area left over after the current page, tool bar and control bar. Changes to that
 * rect, to the physical size or to orientation are reported through k.events. The SetResolution
 * coroutine lowers the render resolution by performance level from the recorded original size.
 * Screenshots are captured at end of frame, made opaque and optionally downscaled through
 * ScaleTexture. The physical diagonal is estimated once for tablet detection, and the orientation
 * lock coroutines set a flag that Update checks.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using StringBuilder = System.Text.StringBuilder;
using DateTime = System.DateTime;

[AddComponentMenu("Teltatix Assets NG/Service/System/Screen")]
[Serializable]
public class kScreen : kAsset
{
	/// <summary>
	/// Edge margins in pixels added to the virtual rect, in constructor order left, right, top,
	/// bottom, so by default the right edge moves 4 px out and the top edge 4 px up; OnSkinChanged
	/// replaces it with a skin-scaled copy of originalScreenRectOffset.
	/// </summary>
	private VirtualScreenRect screenRectOffset = new VirtualScreenRect(0, 4, -4, 0);
	[NonSerialized]
	public static VirtualScreenRect rect = new VirtualScreenRect();
	/// <summary>
	/// These four sizes are what UpdateVirtualScreenRect compares against to decide whether to
	/// raise a resize event.
	/// </summary>
	private int lastVirtualScreenWidth;
	private int lastVirtualScreenHeight;
	private int lastPhysicalScreenWidth;
	private int lastPhysicalScreenHeight;
	private Texture2D screenshotTexture;
	/// <summary>
	/// Unscaled base offsets captured in Awake; OnSkinChanged always scales from these and assigns
	/// a new object, so repeated skin changes do not compound.
	/// </summary>
	private VirtualScreenRect originalScreenRectOffset = new VirtualScreenRect();
	/// <summary>
	/// Grows by one entry per AsyncScaleThumbnail call.
	/// </summary>
	private AsyncThumbnailScaleData[] asyncThumbnailScaleData = new AsyncThumbnailScaleData[0];
	
	private ScreenOrientation originalScreenOrientation = ScreenOrientation.AutoRotation;
	private bool scaleInProgress;
	/// <summary>
	/// Set and cleared by the lock and unlock coroutines; while true, Update ignores orientation
	/// changes and raises no orientation event.
	/// </summary>
	private bool screenOrientationLocked;
	private float physicalSize;
	private int originalWindowWidth;
	private int originalWindowHeight;
	private int lastWindowWidth;
	private int lastWindowHeight;
	private ScreenOrientation lastOrientation;
	private float currentResolutionMultiplier = 1f;
	/// <summary>
	/// Stays 1 when running at original resolution and becomes greater than 1 once SetResolution
	/// has reduced it; Update uses that to reapply the reduction after rotation.
	/// </summary>
	private float resolutionDivisor = 1f;
	
	private bool isRTL;
	private kPage currentPage;
	private float currentPageWidth;
	private float toolBarHeight;
	private float controlBarHeight;
	private int left;
	private int right;
	private int top;
	private int bottom;

	public override void Awake()
	{
		// The size and orientation are read before autorotation is enabled below, because
		// SetResolution and ResetResolution rebuild targets from these originals.
		this.originalWindowWidth = Screen.width;
		this.originalWindowHeight = Screen.height;
		this.lastWindowWidth = Screen.width;
		this.lastWindowHeight = Screen.height;
		this.originalScreenRectOffset = this.screenRectOffset;
		this.originalScreenOrientation = Screen.orientation;
		this.lastOrientation = Screen.orientation;
		
		// All four autorotation targets are enabled and AutoRotation is selected, so the device
		// may rotate freely until LockScreenOrientation runs.
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToPortrait = true;
		Screen.autorotateToPortraitUpsideDown = true;
		Screen.orientation = ScreenOrientation.AutoRotation;
		
		this.CheckScreenPhysicalSize();
	}
	
	
	public virtual Vector2 GetOriginalWindowSize()
	{
		return new Vector2((float)this.originalWindowWidth, (float)this.originalWindowHeight);
	}
	
	
	/// <summary>
	/// Polls once per frame and finishes only when either dimension differs from its value at the
	/// first step; if the resolution never changes, it never completes.
	/// </summary>
	public virtual System.Collections.IEnumerator WaitForScreenResolutionChange()
	{
		int origWidth = Screen.width;
		int origHeight = Screen.height;
		
		while(Screen.width == origWidth && Screen.height == origHeight)
		{
			yield return null;
		}
		
		yield break;
	}
	
	
	public virtual bool IsResolutionDivisorChanged()
	{
		return this.resolutionDivisor > 1;
	}
	
	
	public virtual void SetResolution()
	{
		this.StartCoroutine_Auto(this.SetResolution(false));
	}


	public virtual System.Collections.IEnumerator ResetResolution()
	{
		// Maps the original short and long sides onto the current orientation, e.g. an original
		// 1080x1920 window while in landscape gives SetResolution(1920, 1080).
		int resMin = Mathf.Min(this.originalWindowWidth, this.originalWindowHeight);
		int resMax = Mathf.Max(this.originalWindowWidth, this.originalWindowHeight);
		
		if(Screen.width > Screen.height)
		{
			Screen.SetResolution(resMax, resMin, true);
		}
		else
		{
			Screen.SetResolution(resMin, resMax, true);
		}
		
		yield return new WaitForEndOfFrame();
	}
	
	
	/// <summary>
	/// Builds the target from the original window size rather than the current one, so repeated
	/// calls do not shrink the resolution further; _reset true skips the reduction and restores the
	/// original size.
	/// </summary>
	public virtual System.Collections.IEnumerator SetResolution(bool _reset)
	{
		var lastWidth = Screen.width;
		var lastHeight = Screen.height;
		var origLandscapeWidth = (float)this.originalWindowWidth;
		var origLandscapeHeight = (float)this.originalWindowHeight;
		
		// If the original device orientation is one of the landscape ones and the current tilt
		// is one of the portrait orientation swap width and height to get landscape width and height.
		if((this.originalScreenOrientation == ScreenOrientation.LandscapeLeft || this.originalScreenOrientation == ScreenOrientation.LandscapeRight) && (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown)
			|| (this.originalScreenOrientation == ScreenOrientation.Portrait || this.originalScreenOrientation == ScreenOrientation.PortraitUpsideDown) && (Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight))
		{
			// Swaps without a temporary: width 1920, height 1080 gives width 3000, then height
			// 1920, then width 1080.
			origLandscapeWidth += origLandscapeHeight;
			origLandscapeHeight = origLandscapeWidth - origLandscapeHeight;
			origLandscapeWidth = origLandscapeWidth - origLandscapeHeight;
		}
		
		// Reset on every call so that the divisors below multiply onto 1 and not onto a previous
		// result.
		this.resolutionDivisor = 1f;
		
		// Only change resolution automatically if we are not manually resetting it.
		if(!_reset)
		{
			// Medium and Low both apply the medium divisor when the pixel count reaches the medium
			// threshold; Low can then apply a second divisor, tested on the already divided size,
			// and the two multiply.
			if(k.performance.GetLevel() == PerformanceLevel.Low || k.performance.GetLevel() == PerformanceLevel.Medium)
			{
				if(origLandscapeWidth * origLandscapeHeight >= kConstants.QUALIY_SETTINGS_MEDIUM_PIXEL_COUNT)
				{
					this.resolutionDivisor *= kConstants.PERFORMANCE_MEDIUM_RESOLUTION_DIVISOR;
				}
			}
			
			if(k.performance.GetLevel() == PerformanceLevel.Low)
			{
				if(origLandscapeWidth / this.resolutionDivisor * (origLandscapeHeight / this.resolutionDivisor) >= kConstants.QUALIY_SETTINGS_LOW_PIXEL_COUNT)
				{
					this.resolutionDivisor *= kConstants.PERFORMANCE_LOW_RESOLUTION_DIVISOR;
				}
			}
		}
		
		// High always uses the full original size; Medium and Low divide both sides by the divisor
		// and round, which gives the original size when _reset left the divisor at 1.
		switch(k.performance.GetLevel())
		{
			case PerformanceLevel.High:
				Screen.SetResolution((int)origLandscapeWidth, (int)origLandscapeHeight, true);
				break;
			
			case PerformanceLevel.Medium:
				Screen.SetResolution((int)Mathf.Round(origLandscapeWidth / this.resolutionDivisor), (int)Mathf.Round(origLandscapeHeight / this.resolutionDivisor), true);
				break;
			
			case PerformanceLevel.Low:
				Screen.SetResolution((int)Mathf.Round(origLandscapeWidth / this.resolutionDivisor), (int)Mathf.Round(origLandscapeHeight / this.resolutionDivisor), true);
				break;
		}
		
		// Waits one end of frame and then five more frames so Screen.width and Screen.height
		// reflect the new resolution; the skin is resized only if the size actually changed.
		yield return new WaitForEndOfFrame();
		yield return this.StartCoroutine_Auto(kUtils.WaitFrames(5));
		
		if(lastWidth != Screen.width || lastHeight != Screen.height)
		{
			k.skinManager.SetOptimalSkinSize();
		}
	}

	
	public override void Update()
	{
		// The rect is refreshed first, so handlers of the orientation event below see this frame's
		// virtual screen.
		this.UpdateVirtualScreenRect();
		
		if(!this.screenOrientationLocked && Screen.orientation != this.lastOrientation)
		{
			k.events.DoScreenOrientationChanged(this.lastOrientation, Screen.orientation);
			this.lastOrientation = Screen.orientation;
			
			if(this.resolutionDivisor > 1)
			{
				// While reduced, a rotation needs the orientation-dependent target recomputed, so
				// the reduction is applied again.
				this.SetResolution();
			}
		}
		
		this.UpdateAsyncThumbnailScale();
	}
	
	
	/// <summary>
	/// In left-to-right layout the page takes the right side, so right = width - pageWidth +
	/// offset; in right-to-left layout it takes the left side. Example, 1280x720 screen, 300 px
	/// page, 60 px tool bar, 80 px control bar, default offsets: left 0, right 984, top 56, bottom
	/// 640, width 984, height 584.
	/// </summary>
	public virtual void UpdateVirtualScreenRect()
	{
		this.isRTL = k.data.IsRightToLeft();
		this.currentPage = k.pageManager.GetCurrentPage();
		currentPageWidth = (this.currentPage != null && this.currentPage.enabled ? this.currentPage.GetVisibleWidth() : 0);
		this.toolBarHeight = (kService.toolBar.enabled ? kService.toolBar.GetVisibleHeight() : 0);
		this.controlBarHeight = (kService.controlBar.enabled ? kService.controlBar.GetVisibleHeight() : 0);
		// Each edge is clamped to the screen, so width and height can never exceed the screen
		// size.
		this.left = (int)Mathf.Clamp((this.isRTL ? this.currentPageWidth + this.screenRectOffset.left : 0), 0, Screen.width);
		this.right = (int)Mathf.Clamp((this.isRTL ? Screen.width : Screen.width - this.currentPageWidth + this.screenRectOffset.right), 0, Screen.width);
		this.top = (int)Mathf.Clamp(this.toolBarHeight + this.screenRectOffset.top, 0, Screen.height);
		this.bottom = (int)Mathf.Clamp(Screen.height - this.controlBarHeight + this.screenRectOffset.bottom, 0, Screen.height);
		rect.left = this.left;
		rect.right = this.right;
		rect.top = this.top;
		rect.bottom = this.bottom;
		rect.width = Mathf.Abs(right - left);
		rect.height = Mathf.Abs(bottom - top);

		// Before the scene starts the last-known values are only synced, so no event fires for
		// startup layout. A virtual size change takes precedence, and in that case the physical
		// values are not updated, so a simultaneous physical change is reported on a later frame.
		if(kGlobals.sceneStarted)
		{
			if(this.lastVirtualScreenWidth != rect.width || this.lastVirtualScreenHeight != rect.height) // virtual screen size has changed
			{
				k.events.DoScreenResize(rect, Screen.width, Screen.height, false);
				this.lastVirtualScreenWidth = rect.width;
				this.lastVirtualScreenHeight = rect.height;
			}
			else if(this.lastPhysicalScreenWidth != Screen.width || this.lastPhysicalScreenHeight != Screen.height) // physical screen size has changed
			{
				k.events.DoScreenResize(rect, Screen.width, Screen.height, true);
				this.lastPhysicalScreenWidth = Screen.width;
				this.lastPhysicalScreenHeight = Screen.height;
			}
		}
		else
		{
			this.lastVirtualScreenWidth = rect.width;
			this.lastVirtualScreenHeight = rect.height;
			this.lastPhysicalScreenWidth = Screen.width;
			this.lastPhysicalScreenHeight = Screen.height;
		}
	}
	
	
	/// <summary>
	/// The previous reference is dropped first, so GetScreenshotTexture returns null until the
	/// capture finishes and DoScreenshot fires. Zero width or height means no scaling.
	/// </summary>
	public virtual void TakeScreenshot(int width, int height)
	{
		this.ClearScreenshotTexture();
		this.StartCoroutine_Auto(this.CreateScreenshotTexture(width, height));
	}
	
	
	public virtual void TakeScreenshot()
	{
		this.TakeScreenshot(0, 0);
	}
	
	
	public virtual System.Collections.IEnumerator CreateScreenshotTexture(int width, int height)
	{
		// ReadPixels must run after rendering finishes, so capture waits for the end of the frame.
		yield return new WaitForEndOfFrame();
		
		this.screenshotTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, true);
		this.screenshotTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, true);
		
		// Forces every pixel opaque so that transparent framebuffer areas do not show through in
		// the image.
		for(int x = 0; x < Screen.width; x++)
		{
			for(int y = 0; y < Screen.height; y++)
			{
				Color pixel = this.screenshotTexture.GetPixel(x, y);
				pixel.a = 1f;
				this.screenshotTexture.SetPixel(x, y, pixel);
			}
		}
		
		this.screenshotTexture.Apply(true);
		
		if(width > 0 && height > 0)
		{
			Texture2D originalTexture = this.screenshotTexture;
			this.screenshotTexture = this.ScaleTexture(originalTexture, width, height);
			
			// ScaleTexture returns the same texture when the size already matches, so the original
			// is destroyed only when a new texture was produced.
			if(originalTexture != this.screenshotTexture)
			{
				Object.Destroy(originalTexture);
			}
		}
		k.events.DoScreenshot(this.screenshotTexture);
	}
	
	
	public virtual Texture2D GetScreenshotTexture()
	{
		return this.screenshotTexture;
	}
	
	
	/// <summary>
	/// Only drops the reference; the texture object itself is not destroyed here.
	/// </summary>
	public virtual void ClearScreenshotTexture()
	{
		this.screenshotTexture = null;
	}
	
	
	public virtual System.Collections.IEnumerator LockScreenOrientation()
	{
		yield return new WaitForEndOfFrame();
		
		this.screenOrientationLocked = true;
		
		// Forces LandscapeLeft when not already in a landscape orientation, then disables every
		// autorotation target so it stays there.
		if(Screen.orientation != ScreenOrientation.LandscapeLeft && Screen.orientation != ScreenOrientation.LandscapeRight)
		{
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		}
		
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;
	}
	
	
	/// <summary>
	/// Restores the same free-rotation settings that Awake applies.
	/// </summary>
	public virtual System.Collections.IEnumerator UnlockScreenOrientation()
	{
		yield return new WaitForEndOfFrame();
		
		this.screenOrientationLocked = false;
		
		Screen.autorotateToPortrait = true;
		Screen.autorotateToPortraitUpsideDown = true;
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.orientation = ScreenOrientation.AutoRotation;
	}
	
	
	public virtual bool IsDeviceTablet()
	{
		// The physical size is a diagonal in inches, because pixels divided by dots per inch gives
		// inches.
		return this.GetScreenPhysicalSize() >= kConstants.TABLET_MINIMUM_PHYSICAL_SCREEN_SIZE;
	}
	
	
	public virtual float GetScreenPhysicalSize()
	{
		return this.physicalSize;
	}


	// Taken from http://answers.unity3d.com/questions/501184/how-can-i-get-the-screen-physical-size.html
	// Updated code for display the physical size on Android.
	public virtual void CheckScreenPhysicalSize()
	{
		// Diagonal in pixels, e.g. 1920x1080 gives about 2203.
		float physicalDiagonalPixels = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height);
		
		try
		{
			// Reads Android DisplayMetrics through JNI; any exception from these calls falls
			// through to the dpi-only estimate below.
			var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			var displayMetricsObject = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getApplicationContext").Call<AndroidJavaObject>("getResources").Call<AndroidJavaObject>("getDisplayMetrics");
			float dpiX = displayMetricsObject.Get<float>("xdpi");
			float dpiY = displayMetricsObject.Get<float>("ydpi");
			int dpiCurrent = displayMetricsObject.Get<int>("densityDpi");
			float viaDpiCurrent = physicalDiagonalPixels / Screen.dpi;
			// Averages four density readings into one dpi, then averages that estimate with the
			// Screen.dpi-only one.
			float viaDpi = physicalDiagonalPixels / ((dpiX + dpiY + dpiCurrent + Screen.dpi) / 4);

			this.physicalSize = (viaDpiCurrent + viaDpi) / 2;
		}
		catch (Exception)
		{
			// Unity reports Screen.dpi as 0 when unknown, so values of 1 or less use 160, e.g.
			// 2203 / 160 gives about 13.8 inches.
			this.physicalSize = physicalDiagonalPixels / (Screen.dpi <= 1 ? 160 : Screen.dpi);
		}
	}
	
	
	public virtual void SwitchToFullScreen(bool _state)
	{
	}


	/// <summary>
	/// Resizes an image. Taken from http://answers.unity3d.com/questions/191017/modify-texture-without-changing-importer-read-writ.html
	/// </summary>
	/// <returns>Resized image.</returns>
	/// <param name="targetWidth">Target width.</param>
	/// <param name="targetHeight">Target height.</param>
	public virtual Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
	{
		// Defaults isScreenshot to true, which lets large reductions resize the passed source
		// texture in place.
		return this.ScaleTexture(source, targetWidth, targetHeight, true);
	}
	
	
	public virtual void UpdateAsyncThumbnailScale()
	{
	}


	public virtual void AsyncScaleThumbnail(ControlButtonStruct controlButtonStruct, int targetWidth, int targetHeight)
	{
		// Appends by building a new array one element longer on each call.
		this.asyncThumbnailScaleData = (AsyncThumbnailScaleData[])(RuntimeServices.AddArrays(typeof(AsyncThumbnailScaleData), (Array)(this.asyncThumbnailScaleData), (Array)(new AsyncThumbnailScaleData[]{ new AsyncThumbnailScaleData(controlButtonStruct, targetWidth, targetHeight) })));
	}
	

	/// <summary>
	/// Returns the source itself when the sizes already match, and null when there is no source or
	/// a target side is not positive. Otherwise each target pixel averages a 3x3 set of bilinear
	/// samples one source texel apart, with corners weighted 1, edge neighbours 2 and centre 1, so
	/// the total weight is 13.
	/// </summary>
	public virtual Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight, bool isScreenshot)
	{
		// Fix for scale down by 1.0 so source is returned instead of a copy.
		if(source && targetWidth > 0 && targetHeight > 0 && source.width == targetWidth && source.height == targetHeight)
		{
			return source;
		}
		else
		{
			Texture2D result = null;
			
			if(source && targetWidth > 0 && targetHeight > 0)
			{
				result = new Texture2D(targetWidth, targetHeight, source.format, true);
				
				Color[] pixels = result.GetPixels(0);
				float pixelWidth = 1f / (float)targetWidth * 1f;
				float pixelHeight = 1f / (float)targetHeight * 1f;
				float offsetX = 1f / (float)source.width * 1f;
				float offsetY = 1f / (float)source.height * 1f;
				Color32[] pixels32 = null;
				
				// No scaling necessary.
				if(targetWidth >= source.width || targetHeight >= source.height)
				{
					offsetX = 0f;
					offsetY = 0f;
				}
				// Scale down by 1/8.
				else if(targetWidth < source.width / 8f && targetHeight < source.height / 8f)
				{
					if(isScreenshot)
					{
						pixels32 = source.GetPixels32(3);
						source.Resize((int)((float)source.width / 8f), (int)((float)source.height / 8f), source.format, true);
					}
					else
					{
						pixels32 = source.GetPixels32(0);
					}

					source.SetPixels32(pixels32, 0);
				}
				// Scale down by 1/4.
				else if(targetWidth < source.width / 4f && targetHeight < source.height / 4f)
				{
					if(isScreenshot)
					{
						pixels32 = source.GetPixels32(2);
						source.Resize((int)((float)source.width / 4f), (int)((float)source.height / 4f), source.format, true);
					}
					else
					{
						pixels32 = source.GetPixels32(0);
					}
					
					source.SetPixels32(pixels32, 0);
				}
				// Scale down by 1/2.
				else if(targetWidth < source.width / 2f && targetHeight < source.height / 2f)
				{
					if(isScreenshot)
					{
						pixels32 = source.GetPixels32(1);
						source.Resize((int)((float)source.width / 2f), (int)((float)source.height / 2f), source.format, true);
					}
					else
					{
						pixels32 = source.GetPixels32(0);
					}
					
					source.SetPixels32(pixels32, 0);
				}

				for (int i = 0; i < pixels.Length; i++)
				{
					// The target column is i % targetWidth and the row is the integer i /
					// targetWidth; these are turned into UV coordinates by multiplying by
					// 1/targetWidth and 1/targetHeight.
					Color x0y0 = source.GetPixelBilinear(pixelWidth * (i % targetWidth) - offsetX, pixelHeight * Mathf.Floor(i / targetWidth) - offsetY);
					Color x0y1 = source.GetPixelBilinear(pixelWidth * (i % targetWidth) - 0, pixelHeight * Mathf.Floor(i / targetWidth) - offsetY);
					Color x0y2 = source.GetPixelBilinear(pixelWidth * (i % targetWidth) + offsetX, pixelHeight * Mathf.Floor(i / targetWidth) - offsetY);
					Color x1y0 = source.GetPixelBilinear(pixelWidth * (i % targetWidth) - offsetX, pixelHeight * Mathf.Floor(i / targetWidth) + 0);
					Color x1y1 = source.GetPixelBilinear(pixelWidth * (i % targetWidth) + 0, pixelHeight * Mathf.Floor(i / targetWidth) + 0);
					Color x1y2 = source.GetPixelBilinear(pixelWidth * (i % targetWidth) + offsetX, pixelHeight * Mathf.Floor(i / targetWidth) + 0);
					Color x2y0 = source.GetPixelBilinear(pixelWidth * (i % targetWidth) - offsetX, pixelHeight * Mathf.Floor(i / targetWidth) + offsetY);
					Color x2y1 = source.GetPixelBilinear(pixelWidth * (i % targetWidth) + 0, pixelHeight * Mathf.Floor(i / targetWidth) + offsetY);
					Color x2y2 = source.GetPixelBilinear(pixelWidth * (i % targetWidth) + offsetX, pixelHeight * Mathf.Floor(i / targetWidth) + offsetY);
					float r = (x0y0.r + x0y1.r + x0y2.r + x1y0.r + x1y1.r + x1y2.r + x2y0.r + x2y1.r + x2y2.r + x0y1.r + x1y0.r + x1y2.r + x2y1.r) / 13f;
					float g = (x0y0.g + x0y1.g + x0y2.g + x1y0.g + x1y1.g + x1y2.g + x2y0.g + x2y1.g + x2y2.g + x0y1.g + x1y0.g + x1y2.g + x2y1.g) / 13f;
					float b = (x0y0.b + x0y1.b + x0y2.b + x1y0.b + x1y1.b + x1y2.b + x2y0.b + x2y1.b + x2y2.b + x0y1.b + x1y0.b + x1y2.b + x2y1.b) / 13f;
					float a = (x0y0.a + x0y1.a + x0y2.a + x1y0.a + x1y1.a + x1y2.a + x2y0.a + x2y1.a + x2y2.a + x0y1.a + x1y0.a + x1y2.a + x2y1.a) / 13f;
					pixels[i] = new Color(r, g, b, a);
				}
				
				result.SetPixels(pixels, 0);
				// Apply uploads the pixels and regenerates the mipmaps created with the texture.
				result.Apply();
				
				return result;
			}
			else
			{
				return result;
			}
		}
	}
	
	
	public override void OnSkinChanged()
	{
		// Floor rounds negative offsets away from zero: with skinSize 1.3 the right offset 4
		// becomes 5 but the top offset -4 becomes -6.
		this.screenRectOffset = new VirtualScreenRect(
			(int)Mathf.Floor(this.originalScreenRectOffset.left * kGlobals.skinSize), 
			(int)Mathf.Floor(this.originalScreenRectOffset.right * kGlobals.skinSize), 
			(int)Mathf.Floor(this.originalScreenRectOffset.top * kGlobals.skinSize), 
			(int)Mathf.Floor(this.originalScreenRectOffset.bottom * kGlobals.skinSize));
	}
	
	
	public virtual void OnExecuteRelated()
	{
		this.SwitchToFullScreen(false);
	}
	
	
	public virtual void OnExecuteMenu3D()
	{
		this.SwitchToFullScreen(false);
	}
	
	
	public override void Main() {}
}
