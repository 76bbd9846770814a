/*
 * Maps file extensions to Unity AudioType values through a fixed static table. GetAudioType scans
 * it in order, returns the first matching entry and falls back to UNKNOWN; both "aiff" and "aif"
 * map to AIFF.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class kExternalAudioTypeExtensions  {

	public string extension = string.Empty;
	public AudioType audioType;

	public kExternalAudioTypeExtensions (string extension, AudioType audioType) {
		this.extension = extension;
		this.audioType = audioType;
	}

	[System.NonSerializedAttribute]
	public static kExternalAudioTypeExtensions[] audioTypeExtensions = new kExternalAudioTypeExtensions[] {
		new kExternalAudioTypeExtensions("mp3", AudioType.MPEG), 
		new kExternalAudioTypeExtensions("ogg", AudioType.OGGVORBIS), 
		new kExternalAudioTypeExtensions("wav", AudioType.WAV), 
		new kExternalAudioTypeExtensions("aiff", AudioType.AIFF), 
		new kExternalAudioTypeExtensions("aif", AudioType.AIFF), 
		new kExternalAudioTypeExtensions("mod", AudioType.MOD), 
		new kExternalAudioTypeExtensions("it", AudioType.IT), 
		new kExternalAudioTypeExtensions("s3m", AudioType.S3M), 
		new kExternalAudioTypeExtensions("xm", AudioType.XM) 
	}; // audioTypeExtensions

	public static AudioType GetAudioType (string extension) {
		for (var i = 0; i < audioTypeExtensions.Length; i++)
			if (kUtils.StringsEqual(audioTypeExtensions[i].extension, extension, true)) return audioTypeExtensions[i].audioType;
		return AudioType.UNKNOWN;
	} // GetAudioType

} // kExternalAudioTypeExtensions
