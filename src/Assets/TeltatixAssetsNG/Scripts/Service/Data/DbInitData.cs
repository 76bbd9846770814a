using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/**
* DbInitData: loads the project's dbinit (or takes the one the host passed), then merges the additive dbinits into it.
*/
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Data/DbInitData")]
public class DbInitData : kAsset
{
	[NonSerialized]
	public JsonData[] additiveDbInitJsons = new JsonData[0];

	private string passedDbinitString = string.Empty;


	// SetPassedDbinitString: a dbinit given by the host, used instead of the project's file
	public virtual void SetPassedDbinitString(string _jsonString)
	{
		passedDbinitString = _jsonString;
	}


	// Initialize
	public override void Initialize()
	{
		base.Initialize();

		StartCoroutine(LoadDbinit());
	}


	// LoadDbinit
	public virtual IEnumerator LoadDbinit()
	{
		k.dataSource.SetLoadingState(DataLoadingState.DbinitLang);

		string text = string.Empty;
		string url = string.Empty;

		if (!kUtils.StringEmpty(passedDbinitString))
		{
			text = passedDbinitString;
		}
		else if (k.dataSource.accessMode == DataAccessMode.Internal)
		{
			if (k.dataSource.internalFiles.dbinit != null)
				text = k.dataSource.internalFiles.dbinit.text;
		}
		else
		{
			url = k.dataSource.GetFileUrl(k.dataSource.GetProjectRelativePath(kConstants.FILENAME_DBINIT));
			DownloadStruct www = k.downloadManager.CreateDownload(url);
			yield return StartCoroutine(www.WaitForDownload());

			if (!string.IsNullOrEmpty(www.error))
			{
				k.dataSource.SetLoadingState(DataLoadingState.Error);
				k.events.DoDataLoadError(url, www.error);
				yield break;
			}
			text = www.text;
		}

		if (!ParseDbinit(text))
		{
			k.dataSource.SetLoadingState(DataLoadingState.Error);
			k.events.DoDataLoadError(url);
			yield break;
		}

		EndInitialization();
	}


	// ParseDbinit: kData.dbinit with the additive dbinits merged in, and the scene id it names
	public virtual bool ParseDbinit(string _text)
	{
		JsonData json;

		try
		{
			json = JsonMapper.ToObject(kJson.CleanJsonDataString(_text));
		}
		catch (Exception)
		{
			return false;
		}

		if (json == null || !json.IsObject)
			return false;

		foreach (JsonData additiveDbInitJson in additiveDbInitJsons)
			Merge(json, additiveDbInitJson);

		kData.dbinit = json;
		if (kJson.JsonContainsKey(json, "id"))
			kData.sceneId = kJson.JsonToString(json["id"]);

		return true;
	}


	// Merge: the keys of _source into _target (objects key by key, everything else replaced)
	private void Merge(JsonData _target, JsonData _source)
	{
		if (_source == null || !_source.IsObject)
			return;

		foreach (KeyValuePair<string, JsonData> node in _source)
		{
			if (node.Value != null && node.Value.IsObject && (_target as IDictionary).Contains(node.Key) && _target[node.Key] != null && _target[node.Key].IsObject)
				Merge(_target[node.Key], node.Value);
			else
				_target[node.Key] = node.Value;
		}
	}
}
