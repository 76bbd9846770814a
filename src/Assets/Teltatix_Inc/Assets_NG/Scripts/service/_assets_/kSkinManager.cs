using UnityEngine;

/**
* kSkinManager: the GUI skin service behind k.skinManager.
*/
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/SkinManager")]
public class kSkinManager : kAsset
{
	// The screen size that the skins are drawn for (skin size 1)
	public float referenceWidth = 1024f;
	public float referenceHeight = 768f;


	// SetOptimalSkinSize: the skin size that fits the skin's reference screen into the current one
	public virtual void SetOptimalSkinSize()
	{
		kGlobals.skinSize = Mathf.Min(Screen.width / referenceWidth, Screen.height / referenceHeight);
	}


	// GetSkinBaseId: a skin id without its variant postfix ("flat_hd" → "flat")
	public virtual string GetSkinBaseId(string _skinId)
	{
		if (kUtils.StringEmpty(_skinId))
			return string.Empty;

		return _skinId.IndexOf("_") > -1 ? _skinId.Substring(0, _skinId.IndexOf("_")) : _skinId;
	}
}
