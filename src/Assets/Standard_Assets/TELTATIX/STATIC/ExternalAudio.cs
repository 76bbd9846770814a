using System.Collections;
using UnityEngine;

/**
* ExternalAudio: the audio source's clip in the scene's language (a narration). The clip comes from the project's files
* (kExternal), or from the internal data of the narration bundle that RenderPlayer loaded for the language.
* While RenderPlayer loads narration bundles, the audio waits for them.
*/
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Audio/ExternalAudio")]
public class ExternalAudio : MonoBehaviour
{
	public ExternalAudioType type = ExternalAudioType.Audio;
	public string path = string.Empty;
	public bool threeD = false;

	private bool waitBundleLoad = false;
	private bool wasBundleLoad = false;


	public virtual void SetWaitBundleLoad(bool _state)
	{
		waitBundleLoad = _state;
	}

	public virtual void SetWasBundleLoad(bool _state)
	{
		wasBundleLoad = _state;
	}


	// OnReady: the clip of the scene's language, unless a narration bundle gave it
	public virtual void OnReady()
	{
		if (!wasBundleLoad)
			Load(false);
	}


	// Load: the clip of the current language (_fromBundle: from the narration bundle that was just loaded)
	public virtual void Load(bool _fromBundle)
	{
		if (waitBundleLoad)
			return;

		if (_fromBundle)
			GetComponent<AudioSource>().clip = GetInternalClip();
		else
			StartCoroutine(LoadExternal());
	}


	// GetInternalClip: the clip of that name in the internal data (the language's files first)
	public virtual AudioClip GetInternalClip()
	{
		string clipName = kUtils.ExtractName(path);

		foreach (InternalDataHolderStruct holder in k.dataSource.internalDataHolders)
			if (holder.internalData)
				foreach (InternalFileLanguageStruct language in holder.internalData.internalFiles.languages)
					if (kUtils.StringsEqual(language.id, kGlobals.languageId, true))
						foreach (AudioClip clip in language.audio)
							if (clip && kUtils.StringsEqual(clip.name, clipName, true))
								return clip;

		foreach (InternalDataHolderStruct holder in k.dataSource.internalDataHolders)
			if (holder.internalData)
				foreach (AudioClip clip in holder.internalData.internalFiles.audio)
					if (clip && kUtils.StringsEqual(clip.name, clipName, true))
						return clip;

		return null;
	}


	// LoadExternal: the project's audio file of the current language
	public virtual IEnumerator LoadExternal()
	{
		kExternal external = (kExternal)FindObjectOfType(typeof(kExternal));
		string id = "ExternalAudio_" + GetInstanceID() + "_" + kGlobals.languageId;

		yield return StartCoroutine(external.LoadAudio(id, path, kGlobals.languageId, false, threeD, true, type));

		if (kExternal.files.ContainsKey(id))
			GetComponent<AudioSource>().clip = kExternal.files[id].audioClip;
	}
}
