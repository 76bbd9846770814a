/*
 * Builds, in the editor, AnimateAnimation objects that drive existing Animation components. Each
 * AnimateAnimationFactoryData entry lists targets and clips. When an entry's create flag is set,
 * the factory's Update calls Create, which makes a child object with an Animation and an
 * AnimateAnimation. Create then has the AnimationAssembler write a driver clip whose curves lay
 * the clips end to end, and rewires the kAnimationPlayer list to point at the new driver.
 * InitializeData fills entries from the player's list when its flag is set, and Init fills clips
 * when an entry's first target changes.
 */
using UnityEngine;
using System.Linq;

[System.Serializable()]

public class AnimateAnimationFactoryData
{
	public string name;
	public int animationIndex;
	public Animation[] animations;
	public AnimationClip[] clips;
	public float[] clipLengths;
	/// <summary>
	/// Created by Create when empty, and kept so later Create calls rebuild the clip on the same
	/// object.
	/// </summary>
	public AnimateAnimation animateAnimation;
	/// <summary>
	/// One-shot inspector toggle; the factory's Update calls Create and clears it.
	/// </summary>
	public bool create;
	/// <summary>
	/// First target seen by the last Init, used to notice when it changes.
	/// </summary>
	[HideInInspector] public Animation lastAnimation;
	
	private AnimateAnimationFactory factory;
	
	/// <summary>
	/// Always false when a constructor starts, so both constructors reset the arrays.
	/// </summary>
	bool adf = false;
	
	/// <summary>
	/// Keeps one target and records its default clip and that clip's length.
	/// </summary>
	public AnimateAnimationFactoryData(Animation _animation)
	{
		if (!adf)
		{
			animations = new Animation[0];
			clips = new AnimationClip[0];
			clipLengths = new float[0];
			
			adf = true;
		}
		
		animations = new Animation[]{_animation};
		
		clips = clips.Concat(new AnimationClip[]{_animation.clip}).ToArray();
		clipLengths = clipLengths.Concat(new float[]{_animation.clip.length}).ToArray();
	}
	
	/// <summary>
	/// Appends every target but only the clips of targets that have a default clip. clips and
	/// clipLengths therefore stay parallel to each other but may be shorter than animations.
	/// </summary>
	public AnimateAnimationFactoryData(Animation[] _animations)
	{
		if (!adf)
		{
			animations = new Animation[0];
			clips = new AnimationClip[0];
			clipLengths = new float[0];
			
			adf = true;
		}
	
		for (var i=0;i<_animations.Length;i++)
		{
			animations = animations.Concat(new Animation[]{_animations[i]}).ToArray();
			
			if (_animations[i].clip)
			{
				clips = clips.Concat(new AnimationClip[]{_animations[i].clip}).ToArray();
				clipLengths = clipLengths.Concat(new float[]{_animations[i].clip.length}).ToArray();
			}
		}
	}
	
	public virtual void Create(AnimateAnimationFactory _factory)
	{				
		KeyframeStruct keyframe = null;
		KeyframeStruct keyframeClip = null;
		KeyframeStruct keyframeEnable = null;
		
		factory = _factory;
		
		if (factory && animations.Length > 0)
		{
			// A driver object is made only once; its name falls back to the first target's name
			// when name is empty.
			if (!animateAnimation)
			{
				var animateObject = (name == string.Empty) ? animations[0].name : name;
			
				var go = new GameObject("animateAnimation_"+animateObject);
				go.transform.parent = factory.transform;
				go.transform.localPosition = Vector3.zero;
				
				// Animation is added before AnimateAnimation, which requires it.
				go.AddComponent<Animation>();
				animateAnimation = go.AddComponent<AnimateAnimation>();
				
				animateAnimation.animations = animations;
				animateAnimation.clips = clips;
			}
			
			if (factory.animationAssembler)
			{
				factory.animationAssembler.anim = animateAnimation.animation;
				factory.animationAssembler.targetAnim = animateAnimation.animation;
			
				// Reuses the driver's current clip as the target when both exist; otherwise the
				// assembler creates one named after the driver object.
				if (!factory.animationAssembler.targetClip || !animateAnimation.animation.clip)
				{
					factory.animationAssembler.CreateTargetClip(animateAnimation.name);
					factory.animationAssembler.clip = factory.animationAssembler.targetClip;
				}
				else
					factory.animationAssembler.targetClip = animateAnimation.animation.clip;			
			
				if (factory.animationAssembler.targetClip)
				{
					// Curves are rebuilt from scratch on each Create.
					factory.animationAssembler.curves = new AnimationCurveStruct[0];
				
					var aniCurve = new AnimationCurveStruct("AnimateAnimation", "time", string.Empty);										
					var clipCurve = new AnimationCurveStruct("AnimateAnimation", "clip", string.Empty);
					var enabledCurve = new AnimationCurveStruct("AnimateAnimation", "m_Enabled", string.Empty);
				
					var time = 0f;
					// One frame at the target clip's frame rate, used to pull each segment's end
					// key back.
					var offset = 1f/factory.animationAssembler.targetClip.frameRate;
				
					// Clips are laid end to end. With lengths 2 and 3 at 30 fps, time keys run 0
					// to 2 over 0 to 1.967 s and 0 to 3 over 2 to 5 s. Clip keys are 0 at 0 s and
					// 1 at 2 s, so AnimateAnimation gets the local time and index of whichever
					// clip the driver is in.
					for (var i=0;i<clips.Length;i++)
					{
						var t = time;
						var v = 0f;
					
						keyframe = new KeyframeStruct(
													t,
													v,
													KeyframeStructTangentTpye.Constant,
													KeyframeStructTangentTpye.Linear
												);
						
						aniCurve.keys = aniCurve.keys.Concat(new KeyframeStruct[]{keyframe}).ToArray();
						
						if (clips.Length > 0)
						{
							// Constant tangents make the clip index step rather than interpolate
							// between keys.
							keyframeClip = new KeyframeStruct(
															t,
															i,
															KeyframeStructTangentTpye.Constant,
															KeyframeStructTangentTpye.Constant
														);
														
							clipCurve.keys = clipCurve.keys.Concat(new KeyframeStruct[]{keyframeClip}).ToArray();
							
							// The enabled curve gets keys only when the last clip loops: 1 at that
							// clip's start and 0 at its end.
							if (clips[i])
							if (clips[i].wrapMode == WrapMode.Loop)
							if (i == clips.Length - 1)
							{
								keyframeEnable = new KeyframeStruct(
															t,
															1,
															KeyframeStructTangentTpye.Constant,
															KeyframeStructTangentTpye.Constant
														);
														
								enabledCurve.keys = enabledCurve.keys.Concat(new KeyframeStruct[]{keyframeEnable}).ToArray();
							}
						}
						
						t = time + clips[i].length;
						v = clips[i].length;
						
						// The end key is pulled back one frame, except for the last clip, so it
						// does not share a time with the next segment's start key.
						if (i < clips.Length-1) t -= offset;
					
						keyframe = new KeyframeStruct(
													t,
													v,
													KeyframeStructTangentTpye.Linear,
													KeyframeStructTangentTpye.Constant
												);
						
						aniCurve.keys = aniCurve.keys.Concat(new KeyframeStruct[]{keyframe}).ToArray();
						
						if (clips.Length > 0)
						{
							if (clips[i])
							if (clips[i].wrapMode == WrapMode.Loop)
							if (i == clips.Length - 1)
							{
								keyframeEnable = new KeyframeStruct(
															t,
															0,
															KeyframeStructTangentTpye.Constant,
															KeyframeStructTangentTpye.Constant
														);
								enabledCurve.keys = enabledCurve.keys.Concat(new KeyframeStruct[]{keyframeEnable}).ToArray();
							}
						}
						
						time += clips[i].length;
					}
				
					factory.animationAssembler.curves = factory.animationAssembler.curves.Concat(new AnimationCurveStruct[]{aniCurve}).ToArray();
					// Clip and enabled curves are added only when they have keys.
					if (clipCurve.keys.Length > 0) factory.animationAssembler.curves = factory.animationAssembler.curves.Concat(new AnimationCurveStruct[]{clipCurve}).ToArray();
					if (enabledCurve.keys.Length > 0) factory.animationAssembler.curves = factory.animationAssembler.curves.Concat(new AnimationCurveStruct[]{enabledCurve}).ToArray();
				
					factory.animationAssembler.SetTangents();
				
					factory.animationAssembler.CreateAnimation();
				
					var found = false;
				
					// The generated clip is added to the driver only if no state already has its
					// name. It then becomes the default clip and holds its last frame with
					// ClampForever.
					foreach (AnimationState state in animateAnimation.animation)
						if (state.clip.name == factory.animationAssembler.targetClip.name) 
						{
							found = true;
							break;
						}
				
					if (!found) animateAnimation.animation.AddClip(factory.animationAssembler.targetClip, factory.animationAssembler.targetClip.name);
				
					factory.animationAssembler.targetClip.wrapMode = WrapMode.ClampForever;
					animateAnimation.animation.clip = factory.animationAssembler.targetClip;
				}
			}
			
			// Every player list slot holding one of the targets is replaced by the driver's
			// Animation, which links driver and player and names the entry. When several entries
			// match, the last one sets animationIndex.
			if (factory.player)
			{
				for (var i=0;i<factory.player.animationList.Length;i++)
					for (var j=0;j<factory.player.animationList[i].animations.Length;j++)
						if (IsAnimationInArray(factory.player.animationList[i].animations[j], animateAnimation.animations))
						{
							factory.player.animationList[i].animations[j] = animateAnimation.animation;
							animationIndex = i;
							animateAnimation.animationIndex = animationIndex;
							animateAnimation.player = factory.player;
							factory.player.animationList[i].id = name;
						}
			}
		}
	}
	
	/// <summary>
	/// Linear scan comparing references.
	/// </summary>
	public virtual bool IsAnimationInArray(Animation animation, Animation[] array)
	{
		for (var i=0;i<array.Length;i++)
			if (array[i] == animation) return true;
		
		return false;
	}
	
	/// <summary>
	/// Stores the factory and, when no clips are set, takes the first target's default clip.
	/// </summary>
	public virtual void Init(AnimateAnimationFactory _factory)
	{
		factory = _factory;
	
		if (clips.Length == 0 && animations.Length > 0) 
		{
			clips = clips.Concat(new AnimationClip[]{animations[0].clip}).ToArray();
			clipLengths = clipLengths.Concat(new float[]{animations[0].clip.length}).ToArray();
		}
	}
}


[System.Serializable()]
[ExecuteInEditMode]

public class AnimateAnimationFactory : MonoBehaviour
{
	public kAnimationPlayer player;
	
	public AnimateAnimationFactoryData[] data = new AnimateAnimationFactoryData[0];
	
	/// <summary>
	/// One-shot inspector toggle that runs InitializeData and is then cleared.
	/// </summary>
	public bool initializeData;
	
	public AnimationAssembler animationAssembler;
	
	public virtual void Start()
	{
	}
	
	/// <summary>
	/// Adds an entry for each player list entry whose id matches no data name. With no player
	/// assigned, it only looks one up, so entries appear on a later call.
	/// </summary>
	public virtual void InitializeData()
	{
		if (player)
		{
			for (var i=0;i<player.animationList.Length;i++)
					if (!IsPlayerListNameRegistered(i)) data = data.Concat(new AnimateAnimationFactoryData[]{
					new AnimateAnimationFactoryData(player.animationList[i].animations)
					}).ToArray();
		}
		else player = FindObjectOfType(typeof(kAnimationPlayer)) as kAnimationPlayer;
	}
	
	/// <summary>
	/// False when no player is set or the index is out of range.
	/// </summary>
	public virtual bool IsPlayerListNameRegistered(int animationIndex)
	{
		if (player)
		if (animationIndex >= 0 && animationIndex < player.animationList.Length)
			for (var i=0;i<data.Length;i++)
				if (player.animationList[animationIndex].id == data[i].name) return true;
		
		return false;	
	}
	
	public virtual void Update () 
	{
		// Editor-only work; in play mode this does nothing.
		if (Application.isPlaying) return;
		
		// Ensures an AnimationAssembler on the same GameObject, reusing one that already exists.
		if (!animationAssembler) 
		{
			animationAssembler = gameObject.GetComponent<AnimationAssembler>();
			if (!animationAssembler) animationAssembler = gameObject.AddComponent<AnimationAssembler>();
		}
		
		for (var i=0;i<data.Length;i++)
		{
			// Init runs only when the first target differs from the one last recorded.
			if (data[i].animations.Length > 0)
				if (data[i].animations[0] != data[i].lastAnimation)
				{
					data[i].Init(this);
					data[i].lastAnimation = data[i].animations[0];
				}
		
			if (data[i].create)
			{				
				data[i].Create(this);
				
				data[i].create = false;
			}
		}
		
		if (initializeData)
		{
			InitializeData();
			initializeData = false;
		}
	}
}
