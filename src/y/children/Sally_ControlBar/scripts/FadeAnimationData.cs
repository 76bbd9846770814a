/*
 * Holds an animation and clip with a playback speed that defaults to 1.
 */
using System;
using UnityEngine;

[Serializable]
public class FadeAnimationData
{
	public Animation animation;
	[HideInInspector]
	public Animation lastAnimation;
	public AnimationClip clip;
	public float speed;

	public FadeAnimationData()
	{
		this.speed = 1f;
	}
}
