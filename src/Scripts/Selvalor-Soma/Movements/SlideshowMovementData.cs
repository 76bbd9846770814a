/*
 * Moves and zooms one slideshow image across the camera view. The manager points index at a queued
 * image and sets progress. Update rebuilds a text progress bar in name for the inspector and
 * stores the manager. When the entry is active it places the image between two anchor positions,
 * lerps apparentSize around the manager's value by zoom, and turns the quad toward a point between
 * straight ahead and itself.
 */
using UnityEngine;

[System.Serializable]
public class SlideshowMovementData
{
	[HideInInspector] public string name;
	
	public bool active;
	
	public int index;
	
	public TextAnchor anchorFrom;
	public TextAnchor anchorTo;
	
	public float zoom;
	public float magnitude;
	
	[Range(0, 1)]
	public float progress;
	
	[Range(0, 1)]
	public float normalizedProgress;
	
	/* auxiliary attributes */
	
	private Vector3 positionFrom;
	private Vector3 positionTo;
	
	private SlideshowManager manager;
	
	public Vector3 scale;
	
	/* constructors and operators */
	
	public SlideshowMovementData()
	{
		zoom = 0.2f;
	}
	
	/* methods */
	
	public virtual void Update(SlideshowManager _manager)
	{
		const int textProgressBarLength = 50;
		
		name = index + " ] ";
		
		// The bar has 50 characters: dashes for the finished part and bars for the rest, so
		// progress 0.3 gives 15 dashes and 35 bars.
		for(int i = 0; i < textProgressBarLength; i++)
			name += (i >= progress * textProgressBarLength)? "|": "-";
		
		name += " [";
		
		manager = _manager;

		if(active && manager != null && index < manager.imageData.Length)
			Update(manager.imageData[index]);
	}
	
	/// <summary>
	/// The anchor picks a sign per axis: -1 for left or lower, +1 for right or upper, 0 for center.
	/// UpperRight with scale (1.78, 1) and magnitude 0.1 gives (0.178, 0.1, depth).
	/// </summary>
	public virtual Vector3 GetPositionVector(TextAnchor textAnchor, Vector3 scale, float _magnitude, float _depth)
	{
		Vector3 result = Vector3.zero;
		
		result.z = _depth;
		
		switch(textAnchor)
		{
			case TextAnchor.UpperLeft:	result.x = scale.x * -1 * _magnitude;
										result.y = scale.y * 1 * _magnitude;
										break;
			
			case TextAnchor.UpperCenter:result.x = 0;
										result.y = scale.y * 1 * _magnitude;
										break;
			
			case TextAnchor.UpperRight:	result.x = scale.x * 1 * _magnitude;
										result.y = scale.y * 1 * _magnitude;
										break;
			
			case TextAnchor.MiddleLeft:	result.x = scale.x * -1 * _magnitude;
										result.y = 0;
										break;
			
			case TextAnchor.MiddleCenter:result.x = 0;
										result.y = 0;
										break;
			
			case TextAnchor.MiddleRight:result.x = scale.x * 1 * _magnitude;
										result.y = 0;
										break;
			
			case TextAnchor.LowerLeft:	result.x = scale.x * -1 * _magnitude;
										result.y = scale.y * -1 * _magnitude;
										break;
			
			case TextAnchor.LowerCenter:result.x = 0;
										result.y = scale.y * -1 * _magnitude;
										break;
			
			case TextAnchor.LowerRight:	result.x = scale.x * 1 * _magnitude;
										result.y = scale.y * -1 * _magnitude;
										break;
		}
		
		return result;
	}
	
	public virtual void Update(SlideshowImageData imageData)
	{
		scale = Vector3.zero;
		
		if(Application.isPlaying && k.service.IsInitialized())
		{
			// scale.x starts as the screen aspect ratio. In play mode, once the service is
			// initialized, the kScreen rect height is used instead of the stored height.
			scale.x = (manager.screenSize.x + 0)/(kScreen.rect.bottom - (kScreen.rect.top));
		}
		else
		{
			scale.x = (manager.screenSize.x + 0)/(manager.screenSize.y);
		}
		
		// Multiplied by the quad's width-to-height ratio so that horizontal travel follows the
		// image proportions.
		if(imageData.renderer.transform.localScale.x > 0 && imageData.renderer.transform.localScale.y > 0)
			scale.x *= imageData.renderer.transform.localScale.x / imageData.renderer.transform.localScale.y;
		
		scale.y = 1;
		scale.z = 1;
		
		if(imageData != null)
		{
			positionFrom = GetPositionVector(anchorFrom, scale, magnitude, imageData.depth);
			positionTo = GetPositionVector(anchorTo, scale, magnitude, imageData.depth);
			
			imageData.renderer.transform.localPosition = Vector3.Lerp(positionFrom, positionTo, progress);
			
			if(zoom > 0)
				imageData.apparentSize = Mathf.Lerp(manager.apparentSize - zoom * 0.5f, manager.apparentSize + zoom * 0.5f, progress);
			else
				imageData.apparentSize = manager.apparentSize;
			
			// The look target lies between the point at depth straight ahead of the camera and the
			// quad's own position, weighted by imageLeanWeight. The red line is drawn only in the
			// scene view.
			Vector3 targetLook = Vector3.Lerp(manager.slideshowCamera.transform.position + manager.slideshowCamera.transform.forward * imageData.depth, imageData.renderer.transform.position, manager.imageLeanWeight);
			Debug.DrawLine(targetLook, manager.slideshowCamera.transform.position, Color.red);
			imageData.renderer.transform.rotation = Quaternion.LookRotation(targetLook - manager.slideshowCamera.transform.position);
		}
	}
}
