/*
 * Loads the narration phase manager configuration once Initialize runs, either by downloading it
 * from an external source or by reading a bundled text asset, and registers its text with
 * kData.config. Each of the two handled access modes calls EndInitialization whether or not
 * loading succeeded. Any other mode ends the coroutine without calling it.
 */
using System;
using System.Collections;
using Boo.Lang;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class ConfigData : kAsset
{
	public ConfigData() { }

	public override void Start() { }

	public override void Initialize()
	{
		base.Initialize();
		StartCoroutine(LoadConfig());
	}

	public override void Update() { }

	private IEnumerator LoadConfig()
	{
		DataAccessMode accessMode = k.dataSource.accessMode;

		switch (accessMode)
		{
			case DataAccessMode.External:
			{
				//Get Narration Phase Manager config file from external data source
				string url = k.dataSource.GetFileUrl(k.dataSource.GetProjectRelativePath(kConstants.DIRECTORY_EXTERNAL_CONFIG + "/" + kConstants.FILENAME_CONFIG_NARRATION_PHASE_MANAGER));
				DownloadStruct www = k.downloadManager.CreateDownload(url);
				// The coroutine waits here until the download finishes, so error and text are read
				// only after completion.
				yield return StartCoroutine(www.WaitForDownload());
				if (String.IsNullOrEmpty(www.error))
					kData.config.AddConfig(ConfigType.NarrationPhaseManager, www.text);

				// This is reached even when the download failed, which leaves the narration config
				// unregistered.
				EndInitialization();
				break;
			}
			case DataAccessMode.Internal:
			{
				//Get Narration Phase Manager config file from internal data source
				TextAsset configTextAsset = k.dataSource.internalFiles.GetConfig(kConstants.FILENAME_CONFIG_NARRATION_PHASE_MANAGER);
				if (configTextAsset && !String.IsNullOrEmpty(configTextAsset.text))
					kData.config.AddConfig(ConfigType.NarrationPhaseManager, configTextAsset.text);

				EndInitialization();
				break;
			}
		}
	}
}
