using System;
using System.Collections.Generic;
using UnityEngine;

/**
* Loads the project's external images (under the current language's folder when they are multi-language) and keeps them.
*/
[Serializable]
public class ImageLoader : MonoBehaviour
{
	protected Dictionary<string, WWW> downloads = new Dictionary<string, WWW>();
	protected Dictionary<string, Texture> images = new Dictionary<string, Texture>();

	// The image at the path, null until it has been downloaded
	public virtual Texture GetImage(string path, bool multiLanguage)
	{
		string url = multiLanguage ? k.dataSource.GetFileUrl(path, kGlobals.languageId) : k.dataSource.GetFileUrl(path);

		if (images.ContainsKey(url))
			return images[url];

		if (!downloads.ContainsKey(url))
			downloads.Add(url, new WWW(url));

		if (downloads[url].isDone && string.IsNullOrEmpty(downloads[url].error))
			images.Add(url, downloads[url].texture);

		return images.ContainsKey(url) ? images[url] : null;
	}
}
