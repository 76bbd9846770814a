/*
 * Drives a looping slideshow both in the editor and in play mode. Each Update advances a
 * fractional progress through a shuffled queue of image indices, taken either from the attached
 * animation's clip time or from movementSpeed. While progress is positive it hides unused images,
 * gives movement entries to the previous, current and next queued images, derives their movement
 * progress and the cross-fade state, and spreads image depths between the clip planes. It then
 * updates every image, the transition and every movement entry, and these read their settings back
 * from this manager.
 */
using UnityEngine;

[ExecuteInEditMode]
[System.Serializable]
public class SlideshowManager : MonoBehaviour
{
	public kCameraControl slideshowCamera;
	
	/// <summary>
	/// Read by the movement entries: 0 turns an image toward the camera's forward point and 1 turns
	/// it toward the image's own position.
	/// </summary>
	[Range(0,1)]
	public float imageLeanWeight = 0.5f;
	public Vector2 screenSize = Vector2.zero;
	
	public SlideshowImageData[] imageData = new SlideshowImageData[0];
	
	public SlideshowTransitionData transitionData;
	public SlideshowMovementData[] movementData = new SlideshowMovementData[0];
	
	/* managed */
	
	public int[] imageQueue = new int[0];
	/// <summary>
	/// Positions in imageQueue. They wrap at both ends, so the previous slot of position 0 is the
	/// last slot.
	/// </summary>
	public int previousQueueIndex;
	public int currentQueueIndex;
	public int nextQueueIndex;
	
	/// <summary>
	/// Positions in movementData whose index matches the queued image, or -1 when no entry matches.
	/// </summary>
	public int previousMovementIndex;
	public int currentMovementIndex;
	public int nextMovementIndex;

	/// <summary>
	/// The whole part is the queue position and the fraction is how far through that image the show
	/// is.
	/// </summary>
	public float imageQueueProgress;
	public float animatedImageQueueProgress;
	[Range(0,1)]
	public float imageQueueProgressOffset;
	
	[Range(0,1)]
	public float transitionLength = 0.2f;
	
	public float movementSpeed = 0.1f;
	
	public float apparentSize = 0.8f;
	
	public kText2DGlobalSettings text2DGlobalSettings;
	
	public bool printTextXml;
	
	private float usedImageQueueProgress;
	private float normalizedImageQueueProgress;
	
	/* constructors and operators */
	
	/* methods */
	
	public virtual void Awake()
	{
	}
	
	public virtual void Start()
	{
		for(int i = 0; i < imageData.Length; i++)
			imageData[i].SetSlideshowCamera(slideshowCamera);
	}
	
	public virtual void UpdateImageQueueProgress()
	{
		// The offset moves the slide boundaries, and the modulo wraps the value around the queue.
		// Progress 7.3 with 3 queued images gives 1.3: current 1, next 2, previous 0.
		usedImageQueueProgress = (imageQueueProgress + imageQueueProgressOffset) % imageQueue.Length;
		
		currentQueueIndex = (int) Mathf.Floor(usedImageQueueProgress);
		nextQueueIndex = currentQueueIndex + 1;
		previousQueueIndex = currentQueueIndex - 1;
		
		if(nextQueueIndex >= imageQueue.Length)
			nextQueueIndex = 0;
		
		if(previousQueueIndex < 0)
			previousQueueIndex = imageQueue.Length - 1;

		// Reset every frame so that stale matches do not survive. UpdateMovementQueue reads -1 as
		// an empty slot. If two entries match the same image, the later one wins.
		previousMovementIndex = -1;
		currentMovementIndex = -1;
		nextMovementIndex = -1;
		
		for(int i = 0; i < movementData.Length; i++)
		{
			if(previousQueueIndex > -1 && previousQueueIndex < imageQueue.Length && movementData[i].index == imageQueue[previousQueueIndex])
				previousMovementIndex = i;
			
			if(currentQueueIndex > -1 && currentQueueIndex < imageQueue.Length && movementData[i].index == imageQueue[currentQueueIndex])
				currentMovementIndex = i;
				
			if(nextQueueIndex < imageQueue.Length && nextQueueIndex > -1 && movementData[i].index == imageQueue[nextQueueIndex])
				nextMovementIndex = i;
		}
		
		if(currentMovementIndex > -1)
		{
			normalizedImageQueueProgress = usedImageQueueProgress - currentQueueIndex;
			
			movementData[currentMovementIndex].normalizedProgress = normalizedImageQueueProgress;
			
			// Each image's movement spans its own slot plus half a transition on each side, so it
			// is rescaled over 1 + transitionLength.
			float transitionScaler = 1 + (transitionLength * 1);
			
			if(currentMovementIndex > -1 && previousMovementIndex > -1 && nextMovementIndex > -1)
			{
				// With transitionLength 0.2 the scaler is 1.2. At a normalized value of 0.95 the
				// next entry gets (0.95-0.9)/1.2 ≈ 0.04 and the current entry gets 1.05/1.2 =
				// 0.875. The slot after that starts at 0.1/1.2 ≈ 0.083, which continues the same
				// motion.
				if(movementData[currentMovementIndex].normalizedProgress > 1 - (transitionLength*0.5f))
				{
					movementData[nextMovementIndex].progress = (movementData[currentMovementIndex].normalizedProgress - (1 - (transitionLength*0.5f)))/transitionScaler;
				}
				else if(movementData[currentMovementIndex].normalizedProgress < (transitionLength*0.5f)) 
				{
					movementData[previousMovementIndex].progress = (1 + movementData[currentMovementIndex].normalizedProgress + (transitionLength*0.5f))/transitionScaler;
				}
				
				movementData[currentMovementIndex].progress = (movementData[currentMovementIndex].normalizedProgress + (transitionLength*0.5f))/transitionScaler;
			}
			
			// The fade runs from 0 to 0.5 over the last half-transition of a slot and from 0.5 to
			// 1 over the first half of the next slot. With length 0.2, a normalized 0.95 gives
			// 0.25 and 0.05 gives 0.75.
			float transitionNormRange = normalizedImageQueueProgress - (1 - (transitionLength*0.5f));
			
			if(transitionNormRange > 0)
			{
				transitionData.progress = transitionNormRange/transitionLength;
				transitionData.active = true;
			}
			else if(normalizedImageQueueProgress < (transitionLength*0.5f)) 
			{
				transitionData.progress = 0.5f + normalizedImageQueueProgress/transitionLength;
				transitionData.active = true;
			}
			else
			{
				transitionData.progress = 0;
				transitionData.active = false;
			}
			
			// The endpoints are fixed only while no fade runs, so they stay the same through a
			// fade even though currentQueueIndex changes partway through it.
			if(!transitionData.active)
				transitionData.indexFrom = movementData[currentMovementIndex].index;
		}
		
		if(nextMovementIndex > -1)
		{
			// A next image with no fade in progress is held at the start of its motion.
			if(transitionData.progress == 0)
				movementData[nextMovementIndex].progress = 0;
			
			if(!transitionData.active)
				transitionData.indexTo = movementData[nextMovementIndex].index;
		}
	}
	
	public virtual void InitializeImageQueue()
	{
		// Starts with the identity order. Each of ten passes then swaps every position with a
		// random one, since Random.Range with int arguments excludes the upper bound.
		imageQueue = new int[imageData.Length];
		
		for(int i = 0; i < imageData.Length; i++)
			imageQueue[i] = i;

		int rnd = 0;
		int tmp = 0;
				
		for(int i = 0; i < 10; i++)
		{
			for(int j = 0; j < imageQueue.Length; j++)
			{
				rnd = Random.Range(0, imageQueue.Length);
				tmp = imageQueue[rnd];
				imageQueue[rnd] = imageQueue[j];
				imageQueue[j] = tmp;
			}
		}
	}

	/// <summary>
	/// Compares references, with bounds checks, against the three entries currently assigned to the
	/// previous, current and next images.
	/// </summary>
	public virtual bool IsMovementDataLinked(SlideshowMovementData movementData)
	{
		return ((previousMovementIndex > -1 && previousMovementIndex < this.movementData.Length && this.movementData[previousMovementIndex] == movementData) ||
			(currentMovementIndex > -1 && currentMovementIndex < this.movementData.Length && this.movementData[currentMovementIndex] == movementData) ||
			(nextMovementIndex > -1 && nextMovementIndex < this.movementData.Length && this.movementData[nextMovementIndex] == movementData));
	}
	
	/// <summary>
	/// Returns the first entry whose index is none of the three queued images, or null when every
	/// entry is in use.
	/// </summary>
	public virtual SlideshowMovementData GetFirstFreeMovementData()
	{
		for(int i = 0; i < movementData.Length; i++)
		{
			if(movementData[i].index != imageQueue[previousQueueIndex] && movementData[i].index != imageQueue[currentQueueIndex] && movementData[i].index != imageQueue[nextQueueIndex])
				return movementData[i];
		}
		
		return null;
	}
	
	/// <summary>
	/// Runs before UpdateImageQueueProgress in Update, so it uses the indices from the previous
	/// frame. New assignments are matched on the next call.
	/// </summary>
	public virtual void UpdateMovementQueue()
	{
		SlideshowMovementData movementData = null;
		
		if(previousMovementIndex == -1)
		{
			// An entry that was just retargeted now matches a queued image, so the next lookup
			// skips it and no entry is handed out twice.
			movementData = GetFirstFreeMovementData();
			
			if(movementData != null)
				movementData.index = imageQueue[previousQueueIndex];
		}
			
		if(currentMovementIndex == -1)
		{
			movementData = GetFirstFreeMovementData();
			
			if(movementData != null)
				movementData.index = imageQueue[currentQueueIndex];
		}
			
		if(nextMovementIndex == -1)
		{
			movementData = GetFirstFreeMovementData();
			
			if(movementData != null)
				movementData.index = imageQueue[nextQueueIndex];
		}
	}
	
	/// <summary>
	/// During a fade, every image except the two endpoints is hidden and the transition then sets
	/// those two. Otherwise only the current entry's image is shown.
	/// </summary>
	public virtual void UpdateInactiveImages()
	{
		for(int i = 0; i < imageData.Length; i++)
		{
			if(transitionData.active)
			{
				if(i != transitionData.indexFrom && i != transitionData.indexTo)
				{
					float inactiveAlpha = 0;
					
					Color inactiveColor = imageData[i].material.color;
					inactiveColor.a = inactiveAlpha;
					imageData[i].material.color = inactiveColor;
					imageData[i].text2D.textColor.a = 0;
				}
			}
			else if(currentMovementIndex > -1)
			{
				if(i == movementData[currentMovementIndex].index)
				{
					float activeAlpha = 1;
					
					Color activeColor = imageData[i].material.color;
					activeColor.a = activeAlpha;
					imageData[i].material.color = activeColor;
					imageData[i].text2D.textColor.a = 1;
				}
				else
				{
					float inactiveAlpha = 0;
					
					Color inactiveColor = imageData[i].material.color;
					inactiveColor.a = inactiveAlpha;
					imageData[i].material.color = inactiveColor;
					imageData[i].text2D.textColor.a = 0;
				}
			}
		}
	}
	
	public virtual void UpdateImageDepth()
	{
		// The clip range is split into Length + 1 steps. With near 0.3, far 1000 and 3 images the
		// depths are about 250.2, 500.2 and 750.1.
		float delta = (slideshowCamera.camera.farClipPlane - slideshowCamera.camera.nearClipPlane)/(imageData.Length + 1);
		float fillerDepth = slideshowCamera.camera.nearClipPlane + delta;
				
		for(int i = 0; i < imageData.Length; i++)
		{			
			imageData[i].depth = fillerDepth;
			fillerDepth += delta;
		}
	}
	
	public virtual void Update()
	{
		// Built lazily, so the queue also exists in edit mode.
		if(imageQueue.Length == 0)
			InitializeImageQueue();
		
		if(Application.isPlaying)
		{
			// Maps clip time to image count. Half way through the clip with 4 images gives a
			// progress of 2.0.
			if(animation != null)
				imageQueueProgress = imageData.Length * (animation[animation.clip.name].time / animation[animation.clip.name].length);
			else
				imageQueueProgress += Time.deltaTime * movementSpeed;
		}

		// With a progress of 0 the queue steps are skipped, and images keep whatever alpha and
		// position they had.
		if(imageQueueProgress > 0)
		{
			UpdateInactiveImages();
		
			UpdateMovementQueue();
		
			UpdateImageQueueProgress();
		
			UpdateImageDepth();
		}
		
		screenSize.x = Screen.width;
		screenSize.y = Screen.height;
		
		for(int i = 0; i < imageData.Length; i++)
		{
			// Assigned every frame so that an image always has the camera before it creates its
			// quad.
			imageData[i].SetSlideshowCamera(slideshowCamera);
			imageData[i].Update();
		}
		
		transitionData.Update(this);
		
		for(int i = 0; i < movementData.Length; i++)
		{
			movementData[i].Update(this);
		}
		
		// Everything below runs only in the editor.
		if(Application.isPlaying)
			return;
		
		// Editor updates
		
		for(int i = 0; i < imageData.Length; i++)
		{
			imageData[i].SetSlideshowCamera(slideshowCamera);
		}
		
		if(printTextXml)
		{
			PrintTextXml();
			// Cleared after one print, so the flag acts as a one-shot button.
			printTextXml = false;
		}
		
		if(text2DGlobalSettings == null)
		{
			GameObject newText2DGlobalSettingsObject = new GameObject("text_slideshow");
			
			text2DGlobalSettings = (kText2DGlobalSettings)newText2DGlobalSettingsObject.AddComponent(typeof(kText2DGlobalSettings));
			text2DGlobalSettings.transform.parent = transform;
			
			text2DGlobalSettings.xmlParentIndex.overrideProperty = true;
		}
		
		for(int i = 0; i < imageData.Length; i++)
		{
			if(imageData[i].text2D == null)
			{
				// The object name is numbered from 1, while xmlChildIndex is the zero-based image
				// position.
				GameObject newText2DObject = new GameObject("text_slideshow_"+(i+1));
						
				imageData[i].text2D = (kText2D)newText2DObject.AddComponent(typeof(kText2D));
				
				imageData[i].text2D.xmlChildIndex = i;
				imageData[i].text2D.@fixed = true;
				imageData[i].text2D.fixedAlignTo = FixedAlignTo.VirtualScreen;
				imageData[i].text2D.fixedHorzAlign = HorizontalAlign.Center;
				imageData[i].text2D.fixedVertAlign = VerticalAlign.Top;
				
				imageData[i].text2D.transform.parent = text2DGlobalSettings.transform;
			}
		}
	}
	
	public virtual void PrintTextXml()
	{
		// Builds one entry per image from its texture name, with translation ids numbered from 1,
		// and logs the result to the console.
		string textXml = "<text[X] translation_id=\"text[X]\">"+"\n";
		
		for(int i = 0; i < imageData.Length; i++)
			textXml += "\t"+"<text text=\""+imageData[i].image.name+"\" translation_id=\"text[X].text_"+(i+1)+"\"/>" + "\n";
		
		textXml += "</text[X]>"+"\n";
		
		Debug.Log(textXml);
	}
}
