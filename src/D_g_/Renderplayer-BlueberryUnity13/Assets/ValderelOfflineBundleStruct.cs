/*
 * A serializable record of an offline bundle: its categories, ID, version data and main-bundle
 * flag.
 */
using UnityEngine;

[System.Serializable]
public class RenderPlayerOfflineBundleStruct {
	public string bundleID = string.Empty;
	public string mainCategory = string.Empty;
	public string subCategory = string.Empty;
	public RenderPlayerBundleVersionData bundleInfo = null;
	public bool mainBundle = false;
	
	public RenderPlayerOfflineBundleStruct() {}

	public RenderPlayerOfflineBundleStruct(string mainCategory, string subCategory, string bundleID, RenderPlayerBundleVersionData bundleInfo, bool mainBundle) {
		this.mainCategory = mainCategory;
		this.subCategory = subCategory;
		this.bundleID = bundleID;
		this.bundleInfo = bundleInfo;
		this.mainBundle = mainBundle;
	}

	/// <summary>
	/// Only checks that braces and each field name appear somewhere in the text, plus the version
	/// data's own check; it does not parse the structure. A null string throws.
	/// </summary>
	public static bool IsParseable(string json) {
		return (json.Contains("{") && json.Contains("}") && json.Contains("mainCategory") && json.Contains("subCategory") && json.Contains("bundleID") && json.Contains("bundleInfo") && json.Contains("mainBundle") &&
				RenderPlayerBundleVersionData.IsParseable(json));
	}
}
