/*
 * Builds kData.languages from the dbinit's settings/languages list, picks the default language,
 * then loads each language's files one after another in a coroutine. Each language takes its
 * display settings from the service's supported languages, then its service and dbinit JSON and an
 * optional data.xml, either downloaded or taken from the packed internal files. Load failures go
 * through LoadError, which sets the loading state to Error, and LoadLanguages stops without
 * calling EndInitialization once it sees that state.
 */
using System;
using System.Collections;
using LitJson;
using UnityEngine;

/**
* LanguageData: loads the languages that the dbinit lists (settings/languages), each with its own service, dbinit and data.xml.
*/
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Data/LanguageData")]
public partial class LanguageData : kAsset
{
	// Initialize
	public override void Initialize()
	{
		base.Initialize();

		StartCoroutine(LoadLanguages());
	}


	// LoadLanguages
	public virtual IEnumerator LoadLanguages()
	{
		// Assumes the merged dbinit already holds settings/languages as an array; its order sets
		// the language order.
		JsonData languageIds = kData.dbinit["settings"]["languages"];

		kData.languages = new LanguageStruct[0];
		for (int i = 0; i < languageIds.Count; i++)
		{
			Array.Resize(ref kData.languages, kData.languages.Length + 1);
			kData.languages[kData.languages.Length - 1] = CreateLanguage(kJson.JsonToString(languageIds[i]));
		}

		// Example: languages [de, hu] with no language setting give default de; an empty list
		// falls back to LANGUAGE_DEFAULT.
		kData.defaultLanguage = kData.languages.Length > 0 ? kData.languages[0].id : kConstants.LANGUAGE_DEFAULT;
		// A setting that names a language missing from kData.languages is skipped, so the default
		// stays as set above.
		foreach (JsonData data in new JsonData[] { kData.service, kData.dbinit })	// the host's language (in the dbinit) before the service's, where the project has it
			if (kJson.JsonContainsKey(data, "settings/language") && kService.data.GetLanguage(kJson.JsonToString(data["settings"]["language"])) != null)
				kData.defaultLanguage = kService.data.GetLanguage(kJson.JsonToString(data["settings"]["language"])).id;

		foreach (LanguageStruct languageStruct in kData.languages)
		{
			// Loading is strictly sequential, and LoadLanguage reports failure only through the
			// loading state.
			yield return StartCoroutine(LoadLanguage(languageStruct));

			if (k.dataSource.GetLoadingState() == DataLoadingState.Error)
				yield break;
		}

		EndInitialization();
	}


	// CreateLanguage: a language with the settings that the service gives for it
	public virtual LanguageStruct CreateLanguage(string _id)
	{
		LanguageStruct languageStruct = new LanguageStruct();
		// This is null for an id the service doesn't list, and the language then keeps only its
		// id.
		SupportedLanguageStruct supportedLanguage = kService.data.GetSupportedLanguage(_id);

		languageStruct.id = _id;
		if (supportedLanguage != null)
		{
			languageStruct.caption = supportedLanguage.caption;
			languageStruct.captionHu = supportedLanguage.captionHu;
			languageStruct.isLatin = supportedLanguage.isLatin;
			languageStruct.arabNum = supportedLanguage.arabNum;
			languageStruct.order = supportedLanguage.order;
			languageStruct.textDirection = supportedLanguage.textDirection;
		}

		return languageStruct;
	}


	// LoadLanguage: the language's service and dbinit (both needed) and its data.xml (the project's one if it has none)
	public virtual IEnumerator LoadLanguage(LanguageStruct _language)
	{
		string serviceText = string.Empty;
		string dbinitText = string.Empty;
		string dataXMLText = string.Empty;
		string url = string.Empty;

		// Only External and Internal are handled; in any other mode all three texts stay empty.
		switch (k.dataSource.accessMode)
		{
			case DataAccessMode.External:
			{
				url = k.dataSource.GetProjectRelativeFileUrl(kConstants.FILENAME_SERVICE, _language.id);
				DownloadStruct www = k.downloadManager.CreateDownload(url);
				yield return StartCoroutine(www.WaitForDownload());
				if (!string.IsNullOrEmpty(www.error))
				{
					LoadError(url, www.error);
					yield break;
				}
				serviceText = www.text;

				url = k.dataSource.GetProjectRelativeFileUrl(kConstants.FILENAME_DBINIT, _language.id);
				www = k.downloadManager.CreateDownload(url);
				yield return StartCoroutine(www.WaitForDownload());
				if (!string.IsNullOrEmpty(www.error))
				{
					LoadError(url, www.error);
					yield break;
				}
				dbinitText = www.text;

				// A data.xml download failure is not an error: the text stays empty and the
				// project's data.xml is used.
				www = k.downloadManager.CreateDownload(k.dataSource.GetProjectRelativeFileUrl(kConstants.FILENAME_DATA_XML, _language.id));
				yield return StartCoroutine(www.WaitForDownload());
				if (string.IsNullOrEmpty(www.error))
					dataXMLText = www.text;
				break;
			}

			case DataAccessMode.Internal:
			{
				InternalFileLanguageStruct internalLanguage = k.dataSource.GetInternalLanguageFiles(_language.id);
				// Retries with the upper-case id, e.g. "hu" and then "HU".
				if (internalLanguage == null)
					internalLanguage = k.dataSource.GetInternalLanguageFiles(GetUppercaseLanguageId(_language.id));

				if (internalLanguage == null || !internalLanguage.service || !internalLanguage.dbinit)
				{
					LoadError(string.Empty, kLogMessages.ERR_DATA_MISSINGKEY_DBINIT_LANG + " (" + _language.id + ")");
					yield break;
				}
				serviceText = internalLanguage.service.text;
				dbinitText = internalLanguage.dbinit.text;
				if (internalLanguage.dataXML)
					dataXMLText = internalLanguage.dataXML.text;

				_language.flags.icon = internalLanguage.iconFlag;
				_language.flags.large = internalLanguage.largeFlag;
				_language.flags.small = internalLanguage.smallFlag;
				break;
			}
		}

		try
		{
			// An exception from either parse stops this language with the service error message.
			_language.service = JsonMapper.ToObject(kJson.CleanJsonDataString(serviceText));
			_language.dbinit = JsonMapper.ToObject(kJson.CleanJsonDataString(dbinitText));
		}
		catch (Exception)
		{
			LoadError(url, kLogMessages.ERR_DATA_MISSINGKEY_SERVICE_LANG + " (" + _language.id + ")");
			yield break;
		}

		// Starts from the project's data.xml; if that isn't parsed yet this is null, and
		// kData.ParseDataXML fills it in later.
		_language.dataXML = kData.dataXML;
		if (!kUtils.StringEmpty(dataXMLText))
		{
			try
			{
				_language.dataXML = kXML.Parse(dataXMLText);
			}
			catch (Exception)
			{
				// There is no yield break here; the language keeps the project's data.xml, and
				// LoadLanguages stops on the Error state.
				LoadError(url, kLogMessages.ERR_DATA_FORMATERROR_DATA_XML + " (" + _language.id + ")");
			}
		}
	}


	// LoadError: the data loading stops with an error
	private void LoadError(string _url, string _error)
	{
		k.dataSource.SetLoadingState(DataLoadingState.Error);
		k.events.DoDataLoadError(_url, _error);
	}
}
