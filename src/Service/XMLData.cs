/*
 * Loads the data XML as a kAsset, starting from Initialize, either by downloading it from the
 * project directory or from a bundled asset, and passes the text to kService.data.ParseDataXML
 * before EndInitialization.
 */
using UnityEngine;
using System.Collections;

/**
* XMLData.
*/
[System.Serializable]
public class XMLData : kAsset
{
    // Constructor
    public XMLData()
    {
    }


    // Start
    public override void Start()
    {
    }


    // Initialize
    public override void Initialize()
    {
        base.Initialize();

        StartCoroutine(LoadDataXML());
    }


    // Update
    public override void Update()
    {
    }


    // LoadDataXML
    public virtual IEnumerator LoadDataXML()
    {
	    k.dataSource.SetLoadingState(DataLoadingState.DataXML);
        
        string text = string.Empty;
	    // Access modes other than External and Internal fall through the switch, so the coroutine
	    // ends without completing initialization.
	    switch (k.dataSource.accessMode)
	    {
		    case DataAccessMode.External:
		    {
			    // NOTE: bundle kijelöltt munkakönyvtárban is szerepelnie kell UTF-8 JS formátumban, könnyű szerkeszthetőség miatt
			    string url = k.dataSource.GetFileUrl(k.dataSource.GetProjectRelativePath(kConstants.FILENAME_DATA_XML));
			    DownloadStruct www = k.downloadManager.CreateDownload(url);
			    
			    yield return StartCoroutine(www.WaitForDownload());
			    // A failed download leaves the text empty, and the parse result alone decides
			    // whether an error is reported.
			    if (string.IsNullOrEmpty(www.error)) text = www.text;
			    
			    if (!kService.data.ParseDataXML(text))
			    {
				    k.dataSource.SetLoadingState(DataLoadingState.Error);
				    
				    kService.events.DoDataLoadError(url);
				    Debug.LogError(kLogMessages.ERR_DATA_FORMATERROR_DATA_XML + " (" + url + ")", this);
				    
				    yield break;
			    }
			    
			    EndInitialization();
			    break;
		    }

		    
		    case DataAccessMode.Internal:
		    {
			    // Internal file
			    if (k.dataSource.internalFiles.dataXML != null)
			    {
				    text = k.dataSource.internalFiles.dataXML.text;
				    if (!kService.data.ParseDataXML(text))
				    {
					    k.dataSource.SetLoadingState(DataLoadingState.Error);
					    
					    kService.events.DoDataLoadError(string.Empty);
					    Debug.LogError(kLogMessages.ERR_DATA_FORMATERROR_DATA_XML, this);
					    
					    yield break;
				    }
			    }
			    
			    // This is also reached when no bundled data XML is assigned, so initialization
			    // completes without any parsing.
			    EndInitialization();
			    break;
		    }
	    }
    }
}
