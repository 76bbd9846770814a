/*
 * Reads and writes Unity's static AudioListener.volume, so every instance shares one value;
 * setting passes the number on unchanged.
 */
using UnityEngine;

/**
* kAudioListener: the scene's master volume (k.audioListener).
*/
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Audio/AudioListener")]
public class kAudioListener : kAsset
{
	public virtual float GetMasterVolume()
	{
		return AudioListener.volume;
	}

	public virtual void SetMasterVolume(float _volume)
	{
		AudioListener.volume = _volume;
	}
}
