/*
 * Downloads external files by id as raw bytes, text, textures or audio, and keeps them in a static
 * table shared by every instance. Each typed loader turns a path into a URL through the data
 * source and registers an entry before downloading. It then waits on the download manager's
 * coroutine. On success it stores the content and raises the loaded event; on failure it retries
 * with another language variant. Requests for an id already in the table either log an error or
 * re-raise the loaded event for the existing entry. The void overloads start the coroutine
 * versions with default arguments.
 */
using System;
using System.Collections;
using LitJson;
using UnityEngine;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Utils/External")]
public class kExternal : kAsset
{
	/// <summary>
	/// Shared by all instances and never serialized. An id is present from the moment its load
	/// starts until the load fails or Unload removes it, so presence does not mean the content is
	/// ready.
	/// </summary>
	[System.NonSerialized]
	public static System.Collections.Generic.Dictionary<string, ExternalFileStruct> files = new System.Collections.Generic.Dictionary<string, ExternalFileStruct>();

	/// <summary>
	/// Tries the URL built with langId first. On a download error it drops the entry and tries once
	/// more with the uppercase language id, and raises the load-error event only if both attempts
	/// fail. A path that already carries a protocol is used as-is both times, so the retry fetches
	/// the same URL.
	/// </summary>
	public virtual IEnumerator LoadRaw(string id, string relativePath, string langId, bool errorIfExists)
	{
		if (files.ContainsKey(id))
		{
			if (errorIfExists)
			{
				Debug.LogError(kLogMessages.ERR_EXTERNAL_FILEID_EXISTS + " (" + id + ")", this);
			}
			else
			{
				ExternalFileStruct loadedFile = files[id];
				// The final true marks this event as reporting an existing entry rather than a
				// fresh download.
				kService.events.DoExternalLoaded(id, loadedFile.url, FileType.Raw, loadedFile, true);
			}
		}
		else
		{
			// Paths with a protocol are taken as full URLs; other paths are resolved relative to
			// the project for the given language.
			string url = !kUtils.HasProtocol(relativePath) ? kService.dataSource.GetProjectRelativeFileUrl(relativePath, langId) : relativePath;

			var file = new ExternalFileStruct();
			file.id = id;
			file.url = url;
			// Registered before the download so that a second request for the same id made while
			// this one is in flight takes the existing-id branch above.
			files.Add(id, file);

			file.SetDownload(k.downloadManager.CreateDownload(url));

			yield return StartCoroutine(file.GetDownload().WaitForDownload());

			if (file.GetDownload().error == null)
			{
				file.SetContent(file.GetDownload().bytes);
				kService.events.DoExternalLoaded(id, url, FileType.Raw, file, false);
			}
			else
			{
				// The failed entry is removed first so the Add below does not throw on a duplicate
				// key.
				files.Remove(id);
				url = !kUtils.HasProtocol(relativePath) ? kService.dataSource.GetProjectRelativeFileUrl(relativePath, LanguageData.GetUppercaseLanguageId(langId)) : relativePath;
				file = new ExternalFileStruct();
				file.id = id;
				file.url = url;
				files.Add(id, file);

				file.SetDownload(k.downloadManager.CreateDownload(url));

				yield return StartCoroutine(file.GetDownload().WaitForDownload());

				if (file.GetDownload().error == null)
				{
					file.SetContent(file.GetDownload().bytes);
					kService.events.DoExternalLoaded(id, url, FileType.Raw, file, false);
				}
				else
				{
					files.Remove(id);
					kService.events.DoExternalLoadError(id, url, FileType.Raw, file.GetDownload().error);
					Debug.LogError(kLogMessages.ERR_EXTERNAL_LOADERROR + " (" + url + ")", this);
				}
			}
		}
	}

	/// <summary>
	/// Starts the coroutine on this component with an empty language id, so CancelAllLoads can stop
	/// it.
	/// </summary>
	public virtual void LoadRaw(string id, string relativePath, bool errorIfExists)
	{
		StartCoroutine(LoadRaw(id, relativePath, string.Empty, errorIfExists));
	}

	public virtual void LoadRaw(string id, string relativePath, string langId)
	{
		StartCoroutine(LoadRaw(id, relativePath, langId, false));
	}

	public virtual void LoadRaw(string id, string relativePath)
	{
		StartCoroutine(LoadRaw(id, relativePath, string.Empty, false));
	}

	/// <summary>
	/// Same two-attempt flow as the raw loader, but stores the download's text instead of its
	/// bytes.
	/// </summary>
	public virtual IEnumerator LoadText(string id, string relativePath, string langId, bool errorIfExists)
	{
		if (files.ContainsKey(id))
		{
			if (errorIfExists)
			{
				Debug.LogError(kLogMessages.ERR_EXTERNAL_FILEID_EXISTS + " (" + id + ")", this);
			}
			else
			{
				ExternalFileStruct loadedFile = files[id];
				kService.events.DoExternalLoaded(id, loadedFile.url, FileType.Text, loadedFile, true);
			}
		}
		else
		{
			string url = !kUtils.HasProtocol(relativePath) ? kService.dataSource.GetProjectRelativeFileUrl(relativePath, langId) : relativePath;

			var file = new ExternalFileStruct();
			file.id = id;
			file.url = url;
			files.Add(id, file);

			file.SetDownload(k.downloadManager.CreateDownload(url));

			yield return StartCoroutine(file.GetDownload().WaitForDownload());

			if (file.GetDownload().error == null)
			{
				file.SetContent(file.GetDownload().text);
				kService.events.DoExternalLoaded(id, url, FileType.Text, file, false);
			}
			else
			{
				files.Remove(id);
				url = !kUtils.HasProtocol(relativePath) ? kService.dataSource.GetProjectRelativeFileUrl(relativePath, LanguageData.GetUppercaseLanguageId(langId)) : relativePath;
				file = new ExternalFileStruct();
				file.id = id;
				file.url = url;
				files.Add(id, file);

				file.SetDownload(k.downloadManager.CreateDownload(url));

				yield return StartCoroutine(file.GetDownload().WaitForDownload());

				if (file.GetDownload().error == null)
				{
					file.SetContent(file.GetDownload().text);
					kService.events.DoExternalLoaded(id, url, FileType.Text, file, false);
				}
				else
				{
					files.Remove(id);
					kService.events.DoExternalLoadError(id, url, FileType.Text, file.GetDownload().error);
					Debug.LogError(kLogMessages.ERR_EXTERNAL_LOADERROR + " (" + url + ")", this);
				}
			}
		}
	}

	public virtual void LoadText(string id, string relativePath, bool errorIfExists)
	{
		StartCoroutine(LoadText(id, relativePath, string.Empty, errorIfExists));
	}

	public virtual void LoadText(string id, string relativePath, string langId)
	{
		StartCoroutine(LoadText(id, relativePath, langId, false));
	}

	public virtual void LoadText(string id, string relativePath)
	{
		StartCoroutine(LoadText(id, relativePath, string.Empty, false));
	}


	/// <summary>
	/// Same two-attempt flow again, storing the download's texture.
	/// </summary>
	public virtual IEnumerator LoadTexture(string id, string relativePath, string langId, bool errorIfExists)
	{
		if (files.ContainsKey(id))
		{
			if (errorIfExists)
			{
				Debug.LogError(kLogMessages.ERR_EXTERNAL_FILEID_EXISTS + " (" + id + ")", this);
			}
			else
			{
				ExternalFileStruct loadedFile = files[id];
				k.events.DoExternalLoaded(id, loadedFile.url, FileType.Texture, loadedFile, true);
			}
		}
		else
		{
			string url = !kUtils.HasProtocol(relativePath) ? k.dataSource.GetProjectRelativeFileUrl(relativePath, langId) : relativePath;

			var file = new ExternalFileStruct();
			file.id = id;
			file.url = url;
			files.Add(id, file);

			file.SetDownload(k.downloadManager.CreateDownload(url));

			yield return StartCoroutine(file.GetDownload().WaitForDownload());

			if (file.GetDownload().error == null)
			{
				file.SetContent(file.GetDownload().texture);
				k.events.DoExternalLoaded(id, url, FileType.Texture, file, false);
			}
			else
			{
				files.Remove(id);

				url = !kUtils.HasProtocol(relativePath) ? k.dataSource.GetProjectRelativeFileUrl(relativePath, LanguageData.GetUppercaseLanguageId(langId)) : relativePath;
				file = new ExternalFileStruct();
				file.id = id;
				file.url = url;
				files.Add(id, file);

				file.SetDownload(k.downloadManager.CreateDownload(url));

				yield return StartCoroutine(file.GetDownload().WaitForDownload());

				if (file.GetDownload().error == null)
				{
					file.SetContent(file.GetDownload().texture);
					k.events.DoExternalLoaded(id, url, FileType.Texture, file, false);
				}
				else
				{
					files.Remove(id);
					k.events.DoExternalLoadError(id, url, FileType.Texture, file.GetDownload().error);
					Debug.LogError(kLogMessages.ERR_EXTERNAL_LOADERROR + " (" + url + ")", this);
				}
			}
		}
	}

	public virtual void LoadTexture(string id, string relativePath, bool errorIfExists)
	{
		StartCoroutine(LoadTexture(id, relativePath, string.Empty, errorIfExists));
	}

	public virtual void LoadTexture(string id, string relativePath, string langId)
	{
		StartCoroutine(LoadTexture(id, relativePath, langId, false));
	}

	public virtual void LoadTexture(string id, string relativePath)
	{
		StartCoroutine(LoadTexture(id, relativePath, string.Empty, false));
	}

	/// <summary>
	/// Start-and-forget entry point that always asks for the audio clip as soon as a download
	/// succeeds.
	/// </summary>
	public virtual void LoadAudio(string id, string relativePath, string langId, bool errorIfExists, bool threeD, ExternalAudioType audioType)
	{
		StartCoroutine(LoadAudio(id, relativePath, langId, errorIfExists, threeD, true, audioType));
	}

	/// <summary>
	/// Maps langId to its alternate id before anything else and makes one attempt, with no
	/// uppercase retry. On failure, if the service config has alternateNarrationLanguages, it tries
	/// each fallback listed for the current language in order and stops at the first success.
	/// </summary>
	public virtual IEnumerator LoadAudio(string id, string relativePath, string langId, bool errorIfExists, bool threeD, bool getAudioClipImmediately, ExternalAudioType audioType)
	{
		langId = LanguageData.GetAlternateLanguageId(langId);
		if (files.ContainsKey(id))
		{
			if (errorIfExists)
			{
				Debug.LogError(kLogMessages.ERR_EXTERNAL_FILEID_EXISTS + " (" + id + ")", this);
			}
			else
			{
				ExternalFileStruct loadedFile = files[id];
				k.events.DoExternalLoaded(id, loadedFile.url, FileType.Audio, loadedFile, true);
			}
		}
		else
		{
			string url = !kUtils.HasProtocol(relativePath) ? k.dataSource.GetProjectRelativeFileUrl(relativePath, langId) : relativePath;

			var file = new ExternalFileStruct();
			file.id = id;
			file.url = url;
			files.Add(id, file);

			file.SetDownload(k.downloadManager.CreateDownload(url));

			yield return StartCoroutine(file.GetDownload().WaitForDownload());

			// Unlike the other loaders, this also checks for a null download before reading its
			// error.
			if (file.GetDownload() != null && file.GetDownload().error == null)
			{
				file.audioClipThreeD = threeD;
				if (getAudioClipImmediately)
					file.GetAudioClip(audioType);

				k.events.DoExternalLoaded(id, url, FileType.Audio, file, false);
			}
			else if (kData.service != null && kJson.JsonContainsKey(kData.service, "alternateNarrationLanguages"))
			{
				bool hasAlternateLanguage = false;
				string alternateLanguage = string.Empty;

				// Each key is a language id and each value a list of fallback ids. Only the key
				// equal to kData.language.id triggers attempts, though every key is visited.
				foreach (System.Collections.Generic.KeyValuePair<string, JsonData> languageKvp in kData.service["alternateNarrationLanguages"])
				{
					var currentLanguage = languageKvp.Key;
					JsonData alternateLanguages = languageKvp.Value;

					if (kUtils.StringsEqual(currentLanguage, kData.language.id))
					{
						for (int i = 0; i < alternateLanguages.Count; i++)
						{
							// Clears the entry left by the previous attempt so the Add below does
							// not hit a duplicate key.
							files.Remove(id);

							alternateLanguage = kJson.JsonToString(alternateLanguages[i]);
							url = !kUtils.HasProtocol(relativePath) ? k.dataSource.GetProjectRelativeFileUrl(relativePath, alternateLanguage) : relativePath;
							file = new ExternalFileStruct();
							file.id = id;
							file.url = url;
							files.Add(id, file);

							file.SetDownload(k.downloadManager.CreateDownload(url));

							yield return StartCoroutine(file.GetDownload().WaitForDownload());

							if (file.GetDownload() != null && file.GetDownload().error == null)
							{
								file.audioClipThreeD = threeD;
								if (getAudioClipImmediately)
									file.GetAudioClip(audioType);

								k.events.DoExternalLoaded(id, url, FileType.Audio, file, false);
								hasAlternateLanguage = true;
								// Exits only the inner loop; the outer loop goes on visiting the
								// remaining keys without trying them.
								break;
							}
							else
							{
								files.Remove(id);
							}
						}
					}
				}

				// url and file still refer to the last attempt made, so the error reports that
				// attempt's URL. With no matching fallbacks, that is the original URL.
				if (!hasAlternateLanguage)
				{
					files.Remove(id);
					kService.events.DoExternalLoadError(id, url, FileType.Audio, file.GetDownload().error);
					Debug.LogError(kLogMessages.ERR_EXTERNAL_LOADERROR + " (" + url + ")", this);
				}
			}
			else
			{
				files.Remove(id);
				kService.events.DoExternalLoadError(id, url, FileType.Audio, file.GetDownload().error);
				Debug.LogError(kLogMessages.ERR_EXTERNAL_LOADERROR + " (" + url + ")", this);
			}
		}
	}

	public virtual void LoadAudio(string id, string relativePath, bool errorIfExists, bool threeD, ExternalAudioType audioType)
	{
		LoadAudio(id, relativePath, string.Empty, errorIfExists, threeD, audioType);
	}

	public virtual void LoadAudio(string id, string relativePath, string langId, bool threeD, ExternalAudioType audioType)
	{
		LoadAudio(id, relativePath, langId, false, threeD, audioType);
	}

	public virtual void LoadAudio(string id, string relativePath, bool threeD, ExternalAudioType audioType)
	{
		LoadAudio(id, relativePath, string.Empty, false, threeD, audioType);
	}

	/// <summary>
	/// Clears the stored content before dropping the entry, and ignores unknown ids. A load still
	/// in flight for the id keeps running.
	/// </summary>
	public virtual void Unload(string id)
	{
		if (files.ContainsKey(id))
		{
			files[id].ClearContent();
			files.Remove(id);
		}
	}

	/// <summary>
	/// True as soon as a load has started, not only once it has finished.
	/// </summary>
	public virtual bool IsLoaded(string id)
	{
		return files.ContainsKey(id);
	}

	/// <summary>
	/// Returns null for an unknown id.
	/// </summary>
	public virtual ExternalFileStruct GetLoadById(string id)
	{
		ExternalFileStruct file = null;
		if (files.ContainsKey(id))
			file = files[id];
		return file;
	}

	/// <summary>
	/// Stops every coroutine started by this component, including the download waits. Entries
	/// registered by interrupted loads stay in files until Unload removes them, and no loaded or
	/// error event fires for them.
	/// </summary>
	public virtual void CancelAllLoads()
	{
		StopAllCoroutines();
	}

	public override void Main()
	{
	}

	[System.Runtime.InteropServices.DllImport ("NVorbis")]
	private static extern float NVorbisPluginFunction();

}
