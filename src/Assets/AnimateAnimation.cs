/*
 * Drives one or more target Animation components from two fields, time and clip, which curves on
 * the clip playing on this object's own Animation set each frame. In play mode, Update reads those
 * fields for each target. It chooses or weights clip states and pushes time and speed into them. A
 * fractional clip value blends two clips using key times and values looked up in clipCurveDatas by
 * the driver clip's name. An optional kAnimationPlayer gates all of this by animationIndex,
 * enabled and closing state. When this instance starts, StartAnimate stops other started instances
 * that share a target.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

[System.Serializable()]
[RequireComponent(typeof(Animation))]
[ExecuteInEditMode]

public class AnimateAnimation : MonoBehaviour
{
	public kAnimationPlayer player;
	/// <summary>
	/// Index into player.animationList. Awake overwrites it with the entry that holds this object's
	/// own Animation, and every gate compares it with player.animationIndex.
	/// </summary>
	public int animationIndex;
	public Animation[] animations = new Animation[0];
	public AnimationClip[] clips = new AnimationClip[0];
	/// <summary>
	/// Playback position written into each target state; values beyond a state's length wrap with
	/// modulo.
	/// </summary>
	public float time;
	/// <summary>
	/// Index into clips held as a float: whole values select one clip, fractional values take the
	/// weighted blend path in Update.
	/// </summary>
	public float clip;
	public bool stopAnimsOnRelease;
	/// <summary>
	/// Seconds for which BreakAnim suspends the time and speed sync.
	/// </summary>
	[HideInInspector] public float breakTime = 0.1f;
	/// <summary>
	/// Parallel to clipCurveNames: entry k holds key times and values for the driver clip named
	/// clipCurveNames[k], and the values are used as indices into clips.
	/// </summary>
	[HideInInspector] public AnimationCurveKeyStruct[] clipCurveDatas = new AnimationCurveKeyStruct[0];
	[HideInInspector] public string[] clipCurveNames = new string[0];
	
	/// <summary>
	/// Tolerance before a target's time is rewritten, so a target already within 0.001 s of time is
	/// left alone.
	/// </summary>
	private float epsilon = 0.001f;
	private bool breakAnim;
	private bool playerEnabled;
	/// <summary>
	/// One-entry cache for GetIndexAtValue, together with lastRequestedValue.
	/// </summary>
	private int lastReturnedIndex = -1;
	private string lastRequestedValue = string.Empty;
	/// <summary>
	/// Driver state found as the other side of a crossfade. While it is set, the blend uses the
	/// fade fields captured below and time is not forced onto targets.
	/// </summary>
	private AnimationState crossfadingTo;
	private bool clipInTransition;
	private float fadeFromPrevKeyTime;
	private float fadeFromPrevKeyValue;
	private float fadeFromNextKeyTime;
	private float fadeFromNextKeyValue;
	private float fadeToPrevKeyTime;
	private float fadeToPrevKeyValue;
	private float fadeToNextKeyTime;
	private float fadeToNextKeyValue;
	private bool animatingStarted;
	/// <summary>
	/// Snapshot taken in Awake, so instances created afterwards are not seen by StartAnimate.
	/// </summary>
	private AnimateAnimation[] allAnimators = new AnimateAnimation[0];
	
	/// <summary>
	/// Linear search with a one-entry cache keyed only on value, so repeating the same value
	/// returns the earlier index without scanning, whichever array is passed. A miss caches -1.
	/// </summary>
	public virtual int GetIndexAtValue(string[] array, string value)
	{
		if(lastRequestedValue == value)	return lastReturnedIndex;
		lastRequestedValue = value;
		for(var i = 0; i < array.Length; i++)
			if(array[i] == value)
			{
				lastReturnedIndex = i;
				return i;			
			}
		lastReturnedIndex = -1;
		return -1;
	}
	
	public virtual void Awake()
	{
		var i = 0;
		var j = 0;
		
		// Records the index of the player list entry that contains this object's own Animation; if
		// several entries do, the last one wins.
		if (player)
			for (i=0;i<player.animationList.Length;i++) 
				for (j=0;j<player.animationList[i].animations.Length;j++) 
					if (player.animationList[i].animations[j] == animation) animationIndex = i;
		
		// In play mode with exactly one target, any clip state of that target missing from clips
		// is appended, so clip indices can reach it.
		if (Application.isPlaying)
			if (animations.Length == 1)
				if (animations[0])
					if (clips.Length > 0)
						foreach (AnimationState state in animations[0])
						{
							var found = false;
							
							for (i=0;i<clips.Length;i++) 
								if(state.clip == clips[i]) 
								{
									found = true;
									break;
								}
							
							if(!found) clips = clips.Concat(new AnimationClip[]{state.clip}).ToArray();
						}
		
		allAnimators = FindObjectsOfType(typeof(AnimateAnimation)) as AnimateAnimation[];
	}
	
	/// <summary>
	/// Stops the own Animation of every other started instance that shares at least one target and
	/// is not tied to this instance's player entry.
	/// </summary>
	public virtual void StartAnimate()
	{
		var i = 0;
		var j = 0;
		
		foreach(AnimateAnimation animator in allAnimators)
			if (animator != this)
				if (animator.IsStarted())
					if ((!animator.player) || (animator.player && animator.animationIndex != animationIndex))
					{
						var found = false;
						
						for (i=0;i<animator.animations.Length;i++) 
						{
							for (j=0;j<animations.Length;j++) 
								if (animator.animations[i] == animations[j])
								{
									found = true;
									break;
								}
						
							if(found) break;
						}
						
						if (found)
						{
							// Toggling enabled runs that instance's OnDisable, clearing its
							// started flag around the Stop. Re-enabling it lets its Update keep
							// running.
							animator.enabled = false;
							animator.animation.Stop();
							animator.enabled = true;
						}
					}
	}
	
	public virtual bool IsStarted() { return animatingStarted; }
	/// <summary>
	/// Clearing the flag lets Update call StartAnimate again the next time the driver plays.
	/// </summary>
	public virtual void OnDisable() { animatingStarted = false; }
	
	/// <summary>
	/// Coroutine: for breakTime seconds, the sync block at the end of Update is skipped, leaving
	/// target time and speed untouched.
	/// </summary>
	public virtual IEnumerator BreakAnim()
	{
		breakAnim = true;
		yield return new WaitForSeconds(breakTime);
		breakAnim = false;
	}
	
	/// <summary>
	/// Re-enables every state of every target and stops the target, so playback starts cleanly when
	/// the player takes over.
	/// </summary>
	public virtual void ResetQueue()
	{
		for (var i=0;i<animations.Length;i++) 
			foreach (AnimationState state in animations[i])
			{
				state.enabled = true;
				animations[i].Stop();
			}
	}
	
	/// <summary>
	/// True with no player. Otherwise it is true only when the player is on this animationIndex,
	/// not closing and enabled, since &amp;&amp; binds tighter than ||.
	/// </summary>
	public virtual bool AnimatingAllowed()
	{
		return 	(!player) || 
				(player && player.animationIndex == animationIndex) && 
				(!player.IsClosing()) && 
				(player.enabled);
	}
	
	public virtual void Update()
	{		
		// All driving happens only in play mode, although the component also runs in the editor.
		if(Application.isPlaying)
		{
			// Rising edge of the driver playing: StartAnimate runs once per start, and the flag
			// drops again when the driver stops.
			if (animation.isPlaying && !animatingStarted && AnimatingAllowed())
			{
				StartAnimate();
				animatingStarted = true;
			}
			
			if (!animation.isPlaying && animatingStarted) animatingStarted = false;
			
			var noPlayer = !player;
			
			// Player was released: restore normal speed on every target state, and stop the
			// targets if stopAnimsOnRelease is set.
			if (playerEnabled && (player && !player.enabled))
			{
				for (var i=0;i<animations.Length;i++)
				{
					foreach (AnimationState state in animations[i])
					{
						state.speed = 1;
					}
					
					if (stopAnimsOnRelease) animations[i].Stop();
				}
				
				playerEnabled = false;
			}
			
			// Player has taken this entry and is opaque: reset the targets once and latch
			// playerEnabled.
			if (!playerEnabled && (player) && player.enabled && player.animationIndex == animationIndex && player.IsOpaque())
			{
				ResetQueue();
				playerEnabled = true;
			}
			
			if (playerEnabled && AnimatingAllowed() || noPlayer && animation.isPlaying)
			{
				float prevKeyTime = 0;
				float prevKeyValue = 0;
				float nextKeyTime = 0;
				float nextKeyValue = 0;
				
				for (var i=0;i<animations.Length;i++) 
				{
					// clip must index an existing clip; a fractional value selects the blend path.
					if (clips.Length > clip && clips[(int)clip])
						if (clip != Mathf.Round(clip))
						{						
							var times = 0;
							var keysTimes = 0;
							
							var index = (int)GetIndexAtValue(clipCurveNames, animation.clip.name);
							
							if (index > -1 && clipCurveDatas.Length > index)
							{
								var data = clipCurveDatas[index];
								
								// Finds the keys around the driver time wrapped to its length.
								// times ends at the last key not past that time, and keysTimes at
								// the first key past it. With keys at 0, 2, 4 and time 3, prev is
								// key 1 and next is key 2. Past the last key, next falls back to
								// key 0.
								for (var j=0;j<data.times.Length;j++)
								{
									if (data.times[j] > animation[animation.clip.name].time % animation[animation.clip.name].length)
									{
										keysTimes = j;
										break;
									}
						
									times = j;
								}
						
								prevKeyTime = data.times[times];
								prevKeyValue = data.values[times];
								nextKeyTime = data.times[keysTimes];
								nextKeyValue = data.values[keysTimes];
							}
							
							// A target's current clip weight strictly between 0 and 1 means a
							// crossfade is under way.
							var blend = (animations[i][animations[i].clip.name].weight < 1 && animations[i][animations[i].clip.name].weight > 0);
							
							// Differing key values mean the clip curve itself steps between two
							// clips at this point.
							clipInTransition = (prevKeyValue != nextKeyValue);
							
							float blendRatio = 0;
					
							if (blend && !clipInTransition)
							{
								if(!crossfadingTo)
								{
									// Looks for the driver state carrying the complementary
									// weight, matched to tenths: with the current weight at 0.3,
									// it picks a state at 0.7.
									for (var j=0;j<clipCurveNames.Length;j++)
										if (Mathf.Round(animation[clipCurveNames[j]].weight * 10) == Mathf.Round(Mathf.Abs(1f - this.animation[animation.clip.name].weight) * 10))
										{
											crossfadingTo = animation[clipCurveNames[j]];
											break;
										}	
											
									if (crossfadingTo)
									{
										var crossfadeIndex = GetIndexAtValue(clipCurveNames, crossfadingTo.clip.name);
									
										var crossfadeData = clipCurveDatas[crossfadeIndex];
									
										// Keys of the crossfade target are found at the current
										// driver time. Both sides are then frozen into the fade
										// fields for later frames.
										for (var j=0;j<crossfadeData.times.Length;j++)
										{
											if (crossfadeData.times[j] > animation[animation.clip.name].time % animation[animation.clip.name].length)
											{
												keysTimes = j;
												break;
											}
									
											times = j;
										}
										
										fadeFromPrevKeyTime = prevKeyTime;
										fadeFromPrevKeyValue = prevKeyValue;
										fadeFromNextKeyTime = nextKeyTime;
										fadeFromNextKeyValue = nextKeyValue;
										fadeToPrevKeyTime = crossfadeData.times[times];
										fadeToPrevKeyValue = crossfadeData.values[times];
										fadeToNextKeyTime = crossfadeData.times[keysTimes];
										fadeToNextKeyValue = crossfadeData.values[keysTimes];
									}
								}
								else
								{
									// While crossfading, the driver's own weight sets the mix
									// between the captured source clip and the captured target
									// clip.
									blendRatio = animation[animation.clip.name].weight;
							
									animations[i][clips[(int)fadeFromPrevKeyValue].name].enabled = true;
									animations[i][clips[(int)fadeFromPrevKeyValue].name].weight = blendRatio;
									
									animations[i][clips[(int)fadeToNextKeyValue].name].enabled = true;
									animations[i][clips[(int)fadeToNextKeyValue].name].weight = 1-blendRatio;
								}
							}
							else
							{
								// Linear position between the two keys. With prev at 2, next at 4
								// and driver time 3, the ratio is 0.5, so both clips get weight
								// 0.5. Equal key times give 1, which puts full weight on the next
								// clip.
								blendRatio = (nextKeyTime != prevKeyTime) ? (animation[animation.clip.name].time % animation[animation.clip.name].length - prevKeyTime) / (nextKeyTime - prevKeyTime) : 1f;
					
								// Key values must be valid clip indices before they are used.
								if (prevKeyValue >= 0 && prevKeyValue < clips.Length)
									if (nextKeyValue >= 0 && nextKeyValue < clips.Length)
									{
										animations[i][clips[(int)prevKeyValue].name].enabled = true;
										animations[i][clips[(int)prevKeyValue].name].weight = 1-blendRatio;
										
										animations[i][clips[(int)nextKeyValue].name].enabled = true;
										animations[i][clips[(int)nextKeyValue].name].weight = blendRatio;
										
										// Both blended states get the same time so they stay in
										// step.
										animations[i][clips[(int)prevKeyValue].name].time = time;
										animations[i][clips[(int)nextKeyValue].name].time = time;
									}
							}
						}
						else 
						{
							// Whole clip value: any crossfade capture is dropped.
							clipInTransition = false;
							crossfadingTo = null;
							
							// Switches only when the chosen state is disabled or the target's
							// default clip differs. The chosen clip gets weight 1, and every other
							// clip is disabled at weight 0.
							if (!animations[i][clips[(int)clip].name].enabled || clips.Length > clip && clips[(int)clip] && animations[i].clip != clips[(int)clip])
							{
								animations[i].clip = clips[(int)clip];
								
								for (var j=0;j<clips.Length;j++)
									if (j==clip)
									{
										animations[i].clip = clips[j];
										animations[i][clips[j].name].enabled = true;
										animations[i][clips[j].name].weight = 1;
									}
									else
									{
										animations[i][clips[j].name].enabled = false;
										animations[i][clips[j].name].weight = 0;
									}
							}
						}
					
					// Once the driver's current clip has faded to zero weight, the state at full
					// weight becomes the default clip, so later lookups by animation.clip.name
					// read the live driver.
					if (animation[animation.clip.name].weight == 0)
						foreach (AnimationState state in animation)
						{
							if(state.weight == 1)
							{
								animation.clip = state.clip;
								break;
							}
						}
				}
			}
			
			
			// Time and speed sync, skipped during BreakAnim and when the player is on another
			// entry, closing or disabled.
			if (!breakAnim)
			if ((player && player.enabled && player.animationIndex == animationIndex && !player.IsClosing()) || noPlayer && animation.isPlaying)
			{		
				for (var i=0;i<animations.Length;i++) 
				{
					// Playing: speed follows the curve data at the driver time. With no matching
					// data it uses the player entry's speed, and otherwise stays at 1.
					if ((player && player.IsPlaying()) || noPlayer && animation[animation.clip.name].speed > 0)
					{
						var speedScale = 1f;
						
						var index = (int)GetIndexAtValue(clipCurveNames, animation.clip.name);
					
						if (index > -1 && clipCurveDatas.Length > index)
						{
							var data = clipCurveDatas[index];
							speedScale = data.GetSpeedAtTime(animation[animation.clip.name].time);
						}
						else if (player) speedScale = player.animationList[player.animationIndex].speed;
						
						if (!animations[i].isPlaying) animations[i].Play();
						
						if (animations[i].clip && animations[i][animations[i].clip.name])
						{
							animations[i][animations[i].clip.name].speed = speedScale;
							
							// Time is not forced during a crossfade, and only when it is off by
							// more than epsilon; a time of 5.5 on a 2 s clip wraps to 1.5.
							if (!crossfadingTo)
							if (Mathf.Abs(animations[i][animations[i].clip.name].time - time) > epsilon)
							{
								if (time <= animations[i][animations[i].clip.name].length)
									animations[i][animations[i].clip.name].time = time;
								else 
									animations[i][animations[i].clip.name].time = time % animations[i][animations[i].clip.name].length;
							}
						}
					}
					else if (animations[i].clip)
							if (animations[i].clip)
								if (animations[i][animations[i].clip.name])
								{
									// Paused: speed is set to 0 and time is always written, so
									// targets follow time like a scrub.
									animations[i][animations[i].clip.name].speed = 0;
							
									if (time <= animations[i][animations[i].clip.name].length)
										animations[i][animations[i].clip.name].time = time;
									else 
										animations[i][animations[i].clip.name].time = time % animations[i][animations[i].clip.name].length;
								}
				}
			}
		}
	}
}
