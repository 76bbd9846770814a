using UnityEngine;

/**
* RenderPlayerOfflineBundleManager: the set of bundles in the device's cache, with their version data (RenderPlayer.offlineBundleManager).
* The set is kept in the PlayerPrefs, one JSON line a bundle.
*/
[System.Serializable]
public class RenderPlayerOfflineBundleManager : MonoBehaviour {

	public string OFFLINE_BUNDLES_KEY = "RENDERPLAYER_OFFLINE_BUNDLES";
	public RenderPlayerOfflineBundleStruct[] offlineBundles = new RenderPlayerOfflineBundleStruct[0];
	private bool clearOnNextAction = false;

	public virtual void Awake() {
		RenderPlayer.offlineBundleManager = this;
	}

	public virtual void LoadOfflineBundleList() {
		offlineBundles = new RenderPlayerOfflineBundleStruct[0];
		string[] lines = PlayerPrefs.GetString(OFFLINE_BUNDLES_KEY).Split(new []{"\n"[0]});
		for (int i = 0; i < lines.Length; i++) {
			if (RenderPlayerOfflineBundleStruct.IsParseable(lines[i])) {
				System.Array.Resize(ref offlineBundles, offlineBundles.Length + 1);
				offlineBundles[offlineBundles.Length - 1] = LitJson.JsonMapper.ToObject<RenderPlayerOfflineBundleStruct>(lines[i]);
			}
		}
	}

	public virtual void SaveOfflineBundleList() {
		string text = string.Empty;
		for (int i = 0; i < offlineBundles.Length; i++)
			text += LitJson.JsonMapper.ToJson(offlineBundles[i]) + "\n";
		PlayerPrefs.SetString(OFFLINE_BUNDLES_KEY, text);
		PlayerPrefs.Save();
	}

	// AddToOfflineSet: a loaded bundle (it replaces the entry of the same id)
	public virtual void AddToOfflineSet(RenderPlayerOfflineBundleStruct bundle) {
		RemoveFromOfflineSet(bundle.bundleID, false);
		System.Array.Resize(ref offlineBundles, offlineBundles.Length + 1);
		offlineBundles[offlineBundles.Length - 1] = bundle;
		SaveOfflineBundleList();
	}

	public virtual void RemoveFromOfflineSet(string bundleID, bool save) {
		RenderPlayerOfflineBundleStruct[] list = new RenderPlayerOfflineBundleStruct[0];
		for (int i = 0; i < offlineBundles.Length; i++) {
			if (offlineBundles[i].bundleID != bundleID) {
				System.Array.Resize(ref list, list.Length + 1);
				list[list.Length - 1] = offlineBundles[i];
			}
		}
		offlineBundles = list;
		if (save)
			SaveOfflineBundleList();
	}

	// GetBundleInfo: the version data of a bundle in the set (null if it is not there)
	public virtual RenderPlayerBundleVersionData GetBundleInfo(string bundleID) {
		for (int i = 0; i < offlineBundles.Length; i++)
			if (offlineBundles[i].bundleID == bundleID)
				return offlineBundles[i].bundleInfo;
		return null;
	}

	// ClearOfflineBundles: the cache and the set are emptied; while a bundle runs, its cache is in use: then on the next action
	public virtual void ClearOfflineBundles() {
		if (RenderPlayer.renderPlayer.bundleRun) {
			clearOnNextAction = true;
			return;
		}
		Caching.CleanCache();
		offlineBundles = new RenderPlayerOfflineBundleStruct[0];
		SaveOfflineBundleList();
	}

	public virtual void DoClearOfflineBundlesOnNextAction() {
		if (clearOnNextAction) {
			clearOnNextAction = false;
			ClearOfflineBundles();
		}
	}
}
