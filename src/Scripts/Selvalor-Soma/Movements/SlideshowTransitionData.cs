/*
 * Cross-fades two slideshow images, using indexFrom, indexTo and progress set by the manager. The
 * incoming material alpha follows progress and the outgoing one follows 1 - progress.
 */
using UnityEngine;

[System.Serializable]
public class SlideshowTransitionData
{
	public bool active;
	
	public int indexFrom;
	public int indexTo;
	
	[Range(0, 1)]
	public float progress;
	
	/* auxiliary attributes */
	
	private SlideshowManager manager;
	
	/* constructors and operators */
	
	public SlideshowTransitionData() {}
	
	/* methods */
	
	public virtual void Update(SlideshowManager _manager)
	{
		if(_manager != null)
		{
			manager = _manager;

			if(indexFrom < manager.imageData.Length && indexTo < manager.imageData.Length)
			{
				Color toColor = manager.imageData[indexTo].material.color;
				toColor.a = progress;
				manager.imageData[indexTo].material.color = toColor;
				// Text fades only in the second half for the incoming image and the first half for
				// the outgoing one. At progress 0.75 the incoming text alpha is 0.5 and the
				// outgoing one is 0.
				manager.imageData[indexTo].text2D.textColor.a = Mathf.Max(0, progress -0.5f)*2;

				float fadeOutProgress = 1f - progress;
				
				Color fromColor = manager.imageData[indexFrom].material.color;
				fromColor.a = fadeOutProgress;
				manager.imageData[indexFrom].material.color = fromColor;
				manager.imageData[indexFrom].text2D.textColor.a = Mathf.Max(0, 1f - progress-0.5f)*2;
			}
		}
	}
}
