using System.Collections;
using UnityEngine;

/**
* RenderPlayerBundleWWW: one bundle of a project (the main bundle, a narration or a custom one) that the player downloads and
* instantiates. It lives on the player's object until the scene is cleared.
* Beside each bundle file lies its version file (same name, .txt: "version\ncrc" or the JSON of RenderPlayerBundleVersionData);
* with it the bundle is taken from the cache when it is there.
*/
[System.Serializable]
public class RenderPlayerBundleWWW : MonoBehaviour
{
	public string bundleID = string.Empty;
	public string url = string.Empty;
	public RenderPlayerBundleVersionData bundleInfo = null;
	public AssetBundle assetBundle = null;
	public GameObject bundleInstance = null;
	public bool loadFailed = false;
	public string error = string.Empty;

	private DownloadStruct download = null;


	// GetWWW: the player's bundle of that id and URL (a new one if it has none)
	public static RenderPlayerBundleWWW GetWWW(string _bundleID, string _url)
	{
		foreach (RenderPlayerBundleWWW bundleWWW in RenderPlayer.renderPlayer.GetComponents<RenderPlayerBundleWWW>())
			if (bundleWWW.bundleID == _bundleID && bundleWWW.url == _url)
				return bundleWWW;

		RenderPlayerBundleWWW newBundleWWW = RenderPlayer.renderPlayer.gameObject.AddComponent<RenderPlayerBundleWWW>();
		newBundleWWW.bundleID = _bundleID;
		newBundleWWW.url = _url;
		return newBundleWWW;
	}


	// LoadRenderPlayerBundle: downloads the bundle and instantiates its main asset (_mainBundle: the project's bundle, shown by the loading progress)
	public virtual IEnumerator LoadRenderPlayerBundle(bool _mainBundle)
	{
		loadFailed = false;
		error = string.Empty;

		if (RenderPlayer.renderPlayer.GetOfflineModeOn())
			bundleInfo = RenderPlayer.offlineBundleManager.GetBundleInfo(bundleID);
		else
		{
			DownloadStruct versionDownload = RenderPlayer.downloadManager.CreateDownload(GetVersionUrl(), false);
			download = versionDownload;
			yield return StartCoroutine(versionDownload.WaitForDownload());

			if (string.IsNullOrEmpty(versionDownload.error))
				bundleInfo = RenderPlayerBundleVersionData.ParseRenderPlayerBundleVersionData(versionDownload.text);

			versionDownload.Dispose();
		}

		if (bundleInfo != null && !RenderPlayer.renderPlayer.GetIgnoreCachedBundleLoading())
			download = RenderPlayer.downloadManager.CreateDownload(url, bundleInfo.version, (int)bundleInfo.crc);
		else
			download = RenderPlayer.downloadManager.CreateDownload(url, false);

		if (_mainBundle)
			RenderPlayer.loadingProgress.StartBundleLoadingPhase(download);

		yield return StartCoroutine(download.WaitForDownload());

		if (!string.IsNullOrEmpty(download.error) || !download.assetBundle || !download.assetBundle.mainAsset)
		{
			loadFailed = true;
			error = !string.IsNullOrEmpty(download.error) ? download.error : "FileNotFoundException: no bundle in " + url;
			yield break;
		}

		assetBundle = download.assetBundle;

		AssetBundleRequest request = assetBundle.LoadAsync(assetBundle.mainAsset.name, typeof(GameObject));

		if (_mainBundle)
			RenderPlayer.loadingProgress.Start3DInitialisingPhase(request);

		yield return request;

		bundleInstance = (GameObject)Instantiate(request.asset);

		RenderPlayer.offlineBundleManager.AddToOfflineSet(new RenderPlayerOfflineBundleStruct(
			RenderPlayer.renderPlayer.GetCurrent3DMainCategory(),
			RenderPlayer.renderPlayer.GetCurrent3DSubCategory(),
			bundleID,
			bundleInfo,
			_mainBundle));
	}


	// GetVersionUrl: the version file beside the bundle file
	public virtual string GetVersionUrl()
	{
		string bundleFileUrl = kUtils.ClearUrlParameterListFromEnd(url);
		return kUtils.ExtractDirectory(bundleFileUrl) + "/" + kUtils.ExtractName(bundleFileUrl) + ".txt" + url.Substring(bundleFileUrl.Length);
	}


	public virtual DownloadStruct GetDownload()
	{
		return download;
	}


	// ResultLog: how the load ended
	public virtual string ResultLog()
	{
		if (loadFailed)
			return "Bundle load failed: " + bundleID + " (" + url + ") " + error;

		return "Bundle loaded: " + bundleID + " (" + url + ") version: " + (bundleInfo != null ? bundleInfo.version.ToString() : "-");
	}
}
