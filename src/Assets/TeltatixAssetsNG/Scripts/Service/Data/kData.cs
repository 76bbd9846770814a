using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/**
* kData: the loaded project data (statics) and the service behind k.data that parses it.
*/
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Data/Data")]
public class kData : kAsset
{
	// Loaded data
	[NonSerialized]
	public static JsonData service;
	[NonSerialized]
	public static JsonData dbinit;
	[NonSerialized]
	public static XMLNode dataXML;
	[NonSerialized]
	public static ConfigStruct config = new ConfigStruct();
	[NonSerialized]
	public static SupportedLanguageStruct[] supportedLanguages = new SupportedLanguageStruct[0];
	[NonSerialized]
	public static LanguageStruct[] languages = new LanguageStruct[0];
	[NonSerialized]
	public static LanguageStruct language = new LanguageStruct();
	[NonSerialized]
	public static LanguageStruct secondaryLanguage = new LanguageStruct();
	[NonSerialized]
	public static string defaultLanguage = string.Empty;
	[NonSerialized]
	public static string sceneId = string.Empty;

	// Current languages
	public string languageId = string.Empty;
	public string secondaryLanguageId = string.Empty;


	// ParseService: service.js text → kData.service (the first file of a data load; the last project's data.xml and configs are dropped)
	public virtual bool ParseService(string _text)
	{
		dataXML = null;
		config = new ConfigStruct();

		try
		{
			service = JsonMapper.ToObject(kJson.CleanJsonDataString(_text));
		}
		catch (Exception)
		{
			return false;
		}

		return service != null && service.IsObject;
	}


	// ParseDataXML: the project's data.xml; languages without their own data.xml use it
	public virtual bool ParseDataXML(string _text)
	{
		XMLNode node = null;

		if (!kUtils.StringEmpty(_text))
		{
			try
			{
				node = kXML.Parse(_text);
			}
			catch (Exception)
			{
				node = null;
			}
		}

		if (node == null)
			return false;

		dataXML = node;
		foreach (LanguageStruct languageStruct in languages)
			if (languageStruct.dataXML == null)
				languageStruct.dataXML = dataXML;

		return true;
	}


	// SetupSupportedLanguages: the languages that the service knows ("supportedLanguages")
	public virtual void SetupSupportedLanguages()
	{
		supportedLanguages = new SupportedLanguageStruct[0];

		if (service != null && kJson.JsonContainsKey(service, "supportedLanguages"))
		{
			foreach (KeyValuePair<string, JsonData> node in service["supportedLanguages"])
			{
				SupportedLanguageStruct supportedLanguage = new SupportedLanguageStruct();
				supportedLanguage.id = node.Key;
				if (kJson.JsonContainsKey(node.Value, "caption")) supportedLanguage.caption = kJson.JsonToString(node.Value["caption"]);
				if (kJson.JsonContainsKey(node.Value, "captionHu")) supportedLanguage.captionHu = kJson.JsonToString(node.Value["captionHu"]);
				if (kJson.JsonContainsKey(node.Value, "latin")) supportedLanguage.isLatin = kJson.JsonToBoolean(node.Value["latin"]);
				if (kJson.JsonContainsKey(node.Value, "arNum")) supportedLanguage.arabNum = kJson.JsonToBoolean(node.Value["arNum"]);
				if (kJson.JsonContainsKey(node.Value, "order")) supportedLanguage.order = kJson.JsonToInt(node.Value["order"]);
				if (kJson.JsonContainsKey(node.Value, "textDir") && kJson.JsonToString(node.Value["textDir"]).Trim().ToLower() == kConstants.TEXT_DIRECTION_RTL)
					supportedLanguage.textDirection = RTLNS.TextDirection.RightToLeft;

				Array.Resize(ref supportedLanguages, supportedLanguages.Length + 1);
				supportedLanguages[supportedLanguages.Length - 1] = supportedLanguage;
			}
		}
		else
		{
			SupportedLanguageStruct defaultLanguageStruct = new SupportedLanguageStruct();
			defaultLanguageStruct.id = kConstants.LANGUAGE_DEFAULT;
			defaultLanguageStruct.caption = kConstants.LANGUAGE_DEFAULT_CAPTION;
			defaultLanguageStruct.captionHu = kConstants.LANGUAGE_DEFAULT_CAPTION;
			supportedLanguages = new SupportedLanguageStruct[] { defaultLanguageStruct };
		}
	}


	// GetSupportedLanguage
	public virtual SupportedLanguageStruct GetSupportedLanguage(string _id)
	{
		foreach (SupportedLanguageStruct supportedLanguage in supportedLanguages)
			if (kUtils.StringsEqual(supportedLanguage.id, _id, true))
				return supportedLanguage;

		return null;
	}


	// GetLanguage: a loaded language by its id
	public virtual LanguageStruct GetLanguage(string _id)
	{
		foreach (LanguageStruct languageStruct in languages)
			if (kUtils.StringsEqual(languageStruct.id, _id, true))
				return languageStruct;

		return null;
	}


	// GetSetting: a setting of the data, the host's (in the dbinit) before the service's (null if neither has it)
	public static JsonData GetSetting(string _id)
	{
		return kJson.JsonGetData(dbinit, "settings/" + _id) ?? kJson.JsonGetData(service, "settings/" + _id);
	}


	// IsRightToLeft: the primary (or the given) language is written right to left
	public virtual bool IsRightToLeft()
	{
		return IsRightToLeft(TextLanguageMode.Primary);
	}

	public virtual bool IsRightToLeft(TextLanguageMode _languageMode)
	{
		LanguageStruct languageStruct = _languageMode == TextLanguageMode.Secondary ? secondaryLanguage : language;
		return languageStruct != null && languageStruct.textDirection == RTLNS.TextDirection.RightToLeft;
	}


	// GetSceneId: the id of the running project
	public virtual string GetSceneId()
	{
		return sceneId;
	}
}
