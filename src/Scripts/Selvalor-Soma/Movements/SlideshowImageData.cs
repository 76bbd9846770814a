/*
 * Holds one slideshow image and keeps its quad sized to fill a share of the camera view. Update
 * reads the texture and name from the material and creates a quad parented to the slideshow camera
 * if no renderer is set. It then clamps depth between the clip planes, sets the quad height to the
 * view height at that depth times apparentSize, and sets the width from the texture aspect ratio.
 * SetSlideshowCamera has to be called before a quad is created.
 */
using UnityEngine;

[System.Serializable]
public class SlideshowImageData 
{
	[HideInInspector] public string name;
	
	public Renderer renderer;
	public Texture2D image;
	
	public Material material;
	
	public float depth;
	public float apparentSize = 0.8f;
	
	public kText2D text2D;
	
	/* auxiliary attributes */
	
	private float imageAspectRatio;
	
	private kCameraControl slideshowCamera;
	
	/* constructors and operators */
	
	/* methods */
	
	public virtual void SetSlideshowCamera(kCameraControl _slideshowCamera)
	{
		slideshowCamera = _slideshowCamera;
	}
	
	public virtual void Update()
	{
		if(image != null)
		{
			// Adding 0f forces float division, so 1920x1080 gives about 1.78. The ratio is taken
			// before image is re-read from the material below, so a new material's texture affects
			// it one call later.
			imageAspectRatio = (image.width + 0f)/image.height;
		}
		else
		{
			// A ratio of 0 skips the width step at the end.
			imageAspectRatio = 0;
		}
		
		if(material != null)
		{
			image = (Texture2D)material.mainTexture;
			name = material.name;
		
			if(renderer != null)
			{
				if(Application.isPlaying)
					renderer.material = material;
				else
					renderer.sharedMaterial = material;
			}
			else
			{
				renderer =	(Renderer) GameObject
									.CreatePrimitive(PrimitiveType.Quad)
									.GetComponent(typeof(Renderer));

				renderer.transform.parent = slideshowCamera.transform;
				renderer.name = material.name;
			}
		}
		
		if(renderer != null && slideshowCamera != null)
		{
			// The 0.01 margins keep the quad just inside the clip planes so it is not culled.
			depth = Mathf.Clamp(depth, slideshowCamera.camera.nearClipPlane+0.01f, slideshowCamera.camera.farClipPlane-0.01f);
			
			if(depth > 0)
			{
				Vector3 localPosition = renderer.transform.localPosition;
				localPosition.z = depth;
				renderer.transform.localPosition = localPosition;
			}
			
			// View height at distance depth is 2·tan(fov/2)·depth, so a 60° field of view at depth
			// 10 gives about 11.55 units.
			float yScale = 2 * Mathf.Tan(slideshowCamera.GetOriginals().fieldOfView * 0.5f * Mathf.Deg2Rad) * depth;
			Vector3 localScale = renderer.transform.localScale;
			localScale.y = yScale;
			renderer.transform.localScale = localScale;
			
			if(apparentSize > 0)
			{
				float newScale = renderer.transform.localScale.y * apparentSize;
				localScale = renderer.transform.localScale;
				localScale.y = newScale;
				renderer.transform.localScale = localScale;
			}
			
			if(imageAspectRatio > 0)
			{
				float xScale = renderer.transform.localScale.y * imageAspectRatio;
				localScale = renderer.transform.localScale;
				localScale.x = xScale;
				renderer.transform.localScale = localScale;
			}
		}
	}
}
