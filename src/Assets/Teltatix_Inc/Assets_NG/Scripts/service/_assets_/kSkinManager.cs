using System;
using LitJson;
using UnityEngine;
using Object = UnityEngine.Object;

/**
* kSkinManager: the GUI skin service behind k.skinManager. The skin's assets are named "<skin prefix><name>";
* the development skin's are loaded from Resources ("<folder>/<development prefix><name>").
*/
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/SkinManager")]
public class kSkinManager : kAsset
{
	[NonSerialized]
	public static SkinStruct skin = new SkinStruct();

	public SkinStruct currentSkin = new SkinStruct();
	public bool developmentSkin = false;
	public string developmentSkinPrefix = string.Empty;

	// The screen size that the skins are drawn for (skin size 1)
	public float referenceWidth = 1024f;
	public float referenceHeight = 768f;

	private GUISkin guiSkin;


	public override void Awake()
	{
		skin = currentSkin;
	}


	// Initialize: the data's skin and skin size (the host's in the dbinit before the service's) are taken, the skin's GUI skin
	// is loaded and the receivers get OnSkinChanged
	public override void Initialize()
	{
		JsonData skinId = kData.GetSetting("skin");
		JsonData skinSize = kData.GetSetting("skinSize");

		if (skinId != null)
			kGlobals.skinId = kJson.JsonToString(skinId);
		if (skinSize != null)
			kGlobals.skinSize = kJson.JsonToFloat(skinSize);
		skin = currentSkin;
		guiSkin = null;
		GetCurrentGUISkin();
		EndInitialization();
		k.events.DoSkinChanged();
	}


	// GetCurrentGUISkin: the GUI skin of the current skin (null until it can be loaded)
	public virtual GUISkin GetCurrentGUISkin()
	{
		if (!guiSkin)
		{
			if (developmentSkin)
				guiSkin = Resources.Load(kConstants.SKIN_GUI + "/" + developmentSkinPrefix + kConstants.SKIN_GUI_SKIN, typeof(GUISkin)) as GUISkin;
			else
				guiSkin = LoadAsset(skin.prefix + kConstants.SKIN_GUI_SKIN, typeof(GUISkin)) as GUISkin;
		}
		return guiSkin;
	}


	// LoadAsset: an asset of the current skin by its full name
	public virtual Object LoadAsset(string _name, Type _type)
	{
		return Resources.Load(_name, _type);
	}


	// UpdateLanguageIcons: the languages' menu flags drawn in the current skin, where the skin has them
	public virtual void UpdateLanguageIcons()
	{
		foreach (LanguageStruct language in kData.languages)
		{
			Texture2D icon;
			if (developmentSkin)
				icon = Resources.Load(kConstants.SKIN_GUI_LANGUAGE_ICONS + "/" + developmentSkinPrefix + kConstants.SKIN_LANGUAGE_ICON + " " + language.id, typeof(Texture2D)) as Texture2D;
			else
				icon = LoadAsset(skin.prefix + kConstants.SKIN_LANGUAGE_ICON + " " + language.id, typeof(Texture2D)) as Texture2D;

			if (icon)
				language.flags.icon = icon;
		}
	}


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
