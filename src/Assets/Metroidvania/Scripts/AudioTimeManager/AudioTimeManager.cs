/*
 * Drives a set of secondary AudioSources from one master timeline. The master is this component's
 * own AudioSource playing a silent generated clip, or the time of a reference animation. Awake
 * builds the silent clip and completes each entry's window. Each Update then maps the master time
 * onto every entry by starting, pitching, seeking or stopping it, but only while IsBeingPlayed
 * allows. Debug objects mirror state to the inspector, and their doPlay flag starts a source once.
 */
#pragma warning disable 0219, 0414, 0162

using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class AudioTimeManagerDebug
{
	public float length = 0.0f;
	public float time = 0.0f;
	public bool isPlaying = false;
	[HideInInspector]
	public bool doPlay = false;
}

[Serializable]
public class AudioTimeManagerData
{
	public AudioSource audio;
	public float startTime = 0.0f;
	public float length = 0.0f;
	public float endTime = 0.0f;
	[HideInInspector]
	public float pitch = 0.0f;	
	public AudioTimeManagerDebug debug = new AudioTimeManagerDebug();
}

[Serializable]
public class AudioTimeManager : MonoBehaviour 
{
	public float length = 0.0f;
	public kAnimationPlayer player = null;
	public int animationIndex = 0;
	public Animation referenceAnimation = null;
	public AudioTimeManagerData[] data = new AudioTimeManagerData[0];
	public AudioTimeManagerDebug debug = new AudioTimeManagerDebug();
	
	private int sampleRate = 0;
	private int position = 0;
	private float frequency = 440;
	public virtual void Awake()
	{
		if (!audio)
			gameObject.AddComponent(typeof(AudioSource));
		// The clip holds length*frequency samples at 440 Hz, so it lasts length seconds; for a
		// length of 10 that is 4400 samples.
		AudioClip myClip = AudioClip.Create("dummy", (int)(length * frequency), 1, (int)frequency, false, false, OnAudioRead, OnAudioSetPosition);
		sampleRate = AudioSettings.outputSampleRate;
		audio.clip = myClip;
		
		for (int i = 0; i < data.Length; i++)
			if (data[i].audio)
			{
				// An entry with only one of length and endTime set gets the other derived from
				// startTime, e.g. start 2 and end 5 give length 3. With neither set, the window
				// covers the whole clip.
				if (data[i].length > 0 || !(data[i].endTime <= 0))
				{
					if (!(data[i].length > 0) && !(data[i].endTime <= 0))
						data[i].length = data[i].endTime - data[i].startTime;
						
					if (!(data[i].endTime > 0) && !(data[i].length <= 0))
						data[i].endTime = data[i].startTime + data[i].length;
				}
				else
				{
					data[i].length = data[i].audio.clip.length;
					data[i].endTime = data[i].startTime + data[i].audio.clip.length;
				}
			}
	}
	
	public virtual void OnAudioRead(float[] data)
	{
		// Every sample is zeroed and position advances once per sample written.
		for (int i = 0; i < data.Length; i++)
		{
			data[i] = 0f; // To mantain a clean noise and mute any source with this clip.
			position++;
		}
	}
	
	public virtual void OnAudioSetPosition(int newPosition)
	{
		position = newPosition;
	}
	
	public virtual bool IsBeingPlayed()
	{
		// Without a player the entries always run. With one, it must be enabled, on this
		// animationIndex and not closing, and each check is made only if the previous one passed.
		bool useAnimationState;
		if ((bool)player)
		{
			object coercedObject0 = (object)player.enabled;
			if(RuntimeServices.ToBool(coercedObject0))
			{
				coercedObject0 = (player.animationIndex == animationIndex);
			}
			if(RuntimeServices.ToBool(coercedObject0))
			{
				coercedObject0 = !player.IsClosing();
			}
			useAnimationState = RuntimeServices.UnboxBoolean(coercedObject0);
		}
		else
			useAnimationState = true;
		
		return useAnimationState;
	}

	public virtual void Update()
	{
		float time = audio.time;
		// A reference animation's clip time overrides the master source time.
		if(referenceAnimation && referenceAnimation.clip)
			time = referenceAnimation[referenceAnimation.clip.name].time;
			
		if (audio && audio.clip)
		{
			debug.length = audio.clip.length;
			debug.isPlaying = audio.isPlaying;
			debug.time = time;
			if (debug.doPlay)
			{
				audio.Play();
				debug.doPlay = false;
			}
		}
		
		for (int i = 0; i < data.Length; i++)
		{
			if (data[i].audio && IsBeingPlayed())
			{
				if (audio.isPlaying)
				{
					// Entries outside the open interval from startTime to endTime are left as they
					// are, not stopped.
					if (!(data[i].startTime >= time) && !(data[i].endTime <= time))
					{
						if (!data[i].audio.isPlaying)
							data[i].audio.Play();
						// Pitch stretches the clip over its window and newTime seeks into it: a 6
						// s clip in a 3 s window plays at pitch 2, so master time 3.5 with start 2
						// seeks to 3 s.
						data[i].audio.pitch = data[i].audio.clip.length / data[i].length;
						data[i].pitch = data[i].audio.pitch;
						float newTime = (time - data[i].startTime) * data[i].audio.pitch;
						if (data[i].audio.loop)
							data[i].audio.time = Mathf.Repeat(newTime, data[i].audio.clip.length);
						else
							data[i].audio.time = newTime;
					}
				}
				else
					data[i].audio.Stop();
			}
			
			if (data[i].audio && data[i].audio.clip)
			{
				data[i].debug.length = data[i].audio.clip.length;
				data[i].debug.isPlaying = data[i].audio.isPlaying;
				data[i].debug.time = data[i].audio.time;
				if (data[i].debug.doPlay)
				{
					data[i].audio.Play();
					data[i].debug.doPlay = false;
				}					
			}
		}
	}
}
