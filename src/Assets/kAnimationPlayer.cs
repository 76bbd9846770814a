using UnityEngine;

/**
* The narration/animation player: plays the entry animationIndex of its animation list. It turns opaque while the
* animation starts, and closes (fades out and disables itself) when the animation has ended.
*/
[System.Serializable()]
public class kAnimationPlayer : MonoBehaviour
{
	public kAnimationPlayerItem[] animationList = new kAnimationPlayerItem[0];
	public int animationIndex;
	
	private const float FADE_TIME = 0.5f;
	private float alpha;
	private bool playing;
	private bool closing;
	
	public virtual bool IsPlaying() { return playing; }
	public virtual bool IsClosing() { return closing; }
	public virtual bool IsOpaque() { return alpha >= 1; }
	
	// Plays the current entry without waiting for its narration
	public virtual void PlayWithoutNarration()
	{
		var item = animationList[animationIndex];
		
		enabled = true;
		closing = false;
		playing = true;
		
		for (var i=0;i<item.animations.Length;i++)
		{
			item.animations[i].Play();
			if (item.animations[i].clip) item.animations[i][item.animations[i].clip.name].speed = item.speed;
		}
	}
	
	public virtual void Update()
	{
		if (playing)
		{
			alpha = Mathf.Min(1, alpha + Time.deltaTime / FADE_TIME);
			
			// The animation has ended: close
			var ended = true;
			var item = animationList[animationIndex];
			for (var i=0;i<item.animations.Length;i++)
				if (item.animations[i].isPlaying) ended = false;
			
			if (ended)
			{
				playing = false;
				closing = true;
			}
		}
		else if (closing)
		{
			alpha = Mathf.Max(0, alpha - Time.deltaTime / FADE_TIME);
			
			if (alpha <= 0)
			{
				closing = false;
				enabled = false;
			}
		}
	}
}
