/*
 * Loads the service description as a kAsset whose loading starts from Initialize rather than
 * Start. The coroutine takes the text either from a bundled asset or from a download, passes it to
 * k.data.ParseService, and on success finishes through EndInitialization, which sets up supported
 * languages before the base completion. Every failure sets the Error loading state and raises a
 * data load error event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;
using RTLNS;

/**
* ServiceData.
*/
[Serializable]
public class ServiceData : kAsset
{
    private string wwwText;
    private string wwwUrl;


    // Constructor
    public ServiceData()
    {
        wwwText = string.Empty;
        wwwUrl  = string.Empty;
    }


    // Start
    public override void Start()
    {
    }


    // Initialize
    public override void Initialize()
    {
        base.Initialize();

        StartCoroutine(LoadService());
    }


    // LoadService
    public virtual IEnumerator LoadService()
    {
        // The Service stage is marked before any branch runs, so it is reported even when loading
        // then fails.
        k.dataSource.SetLoadingState(DataLoadingState.Service);

        // Internal file
        if (k.dataSource.accessMode == DataAccessMode.Internal || kGlobals.renderPlayer)
        {
            // This branch runs in internal mode and for the render player in any mode; a missing
            // bundled service asset counts as a load error.
            if (k.dataSource.internalFiles.service != null) {
                if (!k.data.ParseService(k.dataSource.internalFiles.service.text)) {
                    k.dataSource.SetLoadingState(DataLoadingState.Error);
                    k.events.DoDataLoadError(string.Empty);

                    Debug.LogError(kLogMessages.ERR_DATA_FORMATERROR_SERVICE, this);
                } else {
                    EndInitialization();

                    Debug.Log("Service (internal) betöltése sikeres.", this);
                }
            } else {
                
                k.dataSource.SetLoadingState(DataLoadingState.Error);
                k.events.DoDataLoadError(string.Empty);

                Debug.LogError(kLogMessages.ERR_DATA_LOADERROR_SERVICE, this);
            }

         // jelenlegi working directory-n belül
        } else if (k.dataSource.accessMode == DataAccessMode.External) {

            // service.js path
            string url = k.dataSource.GetFileUrl(
                (kUtils.StringEmpty(k.dataSource.GetBundlePath()) == true ? kConstants.DIRECTORY_SERVICE_MODIFIED : kConstants.DIRECTORY_SERVICE_RELATIVE)
                + "/" + kConstants.DIRECTORY_SERVICE_JS + "/" + kConstants.FILENAME_SERVICE);

            // start downloading service.js
            DownloadStruct www = k.downloadManager.CreateDownload(url);
            // The path root depends on the bundle path: an empty one selects the modified service
            // directory, otherwise the relative one is used, followed by the JS directory and the
            // service file name. The download must finish before its error is checked.
            yield return StartCoroutine(www.WaitForDownload());

            if (String.IsNullOrEmpty(www.error)) {
                if (!k.data.ParseService(www.text)) {
                    k.dataSource.SetLoadingState(DataLoadingState.Error);
                    k.events.DoDataLoadError(url);
                    Debug.LogError(kLogMessages.ERR_DATA_FORMATERROR_SERVICE + " (" + url + ")", this);

                    yield break;
                } else {
                    EndInitialization();

                    Debug.Log("Service (external) betöltése sikeres. (" + url + ")", this);
                }
            } else {

                k.dataSource.SetLoadingState(DataLoadingState.Error);
                // Download failures pass the transport error along with the URL, whereas format
                // errors pass only the URL.
                k.events.DoDataLoadError(url, www.error);
                Debug.LogError(kLogMessages.ERR_DATA_LOADERROR_SERVICE + " (" + url + ")", this);

                yield break;
            }
        }
    }


    // EndInitialization
    public override void EndInitialization()
    {
        kService.data.SetupSupportedLanguages();

        base.EndInitialization();
    }
}
