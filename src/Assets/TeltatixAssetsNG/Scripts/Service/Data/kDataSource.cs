/*
 * Gathers a project's data sources, from inspector-assigned internal assets or from external files
 * and URLs, and drives a small loading state machine until service, dbinit, language and flag data
 * are all present. Awake checks the settings, applies any stored lightmaps, finds the sibling data
 * components and, in internal access mode, merges every InternalData object in the scene into one
 * internalFiles set. Initialize starts the service load coroutine, and each Update merges holders
 * added later, enforces the download timeout and moves the state from DbinitLang through Testing
 * to Done. The URL helpers turn relative paths into file or web URLs that depend on the runtime
 * platform, on whether a bundle URL has been set, and on base URL overrides read from the loaded
 * dbinit and service JSON.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using LitJson;
using UnityScript;
using System.Linq;

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Data/DataSource")]
public class kDataSource : kAsset  {
	/// <summary>
	/// Only used by GetProjectRelativePath, and only in the editor outside bundle scenes, to prefix
	/// paths with the project directory.
	/// </summary>
	public string projectId = string.Empty;
    /// <summary>
    /// Internal mode makes Awake collect and merge InternalData objects from the scene; other modes
    /// skip that step.
    /// </summary>
    public DataAccessMode accessMode = DataAccessMode.External;
    /// <summary>
    /// Lowest-priority base URL: GetBaseUrl prefers a settings/baseUrl value from dbinit, then one
    /// from service, before falling back to this.
    /// </summary>
    public string baseUrl = kConstants.DEFAULT_BASEURL;
    public string category = kConstants.DEFAULT_CATEGORY;
    public string subcategory = kConstants.DEFAULT_SUBCATEGORY;
    public string projectName = kConstants.DEFAULT_PROJECTNAME;
    /// <summary>
    /// Seconds; reset in Awake.
    /// </summary>
    public float loadTimeout = 999.0f;
    /// <summary>
    /// Seconds measured from startTime; Update switches to Timeout once this much time has passed
    /// while loading is neither None nor Done.
    /// </summary>
    public float downloadTimeout = 999.0f;
    
    /// <summary>
    /// Merged set of internal assets; MergeInternalData adds to it and the GetInternal* lookups
    /// read from it.
    /// </summary>
    public InternalFileStruct internalFiles = new InternalFileStruct();
    /// <summary>
    /// Lightmap textures saved by GetLightMaps and restored into LightmapSettings by Awake.
    /// </summary>
    public UnityEngine.Texture2D[] bundleLightMaps;
    /// <summary>
    /// Holders whose isLoaded flag is false are merged on the next Update, so holders added later
    /// still reach internalFiles.
    /// </summary>
    public InternalDataHolderStruct[] internalDataHolders = new InternalDataHolderStruct[0];
    
    /// <summary>
    /// These five components are fetched from the same GameObject in Awake and are null if it lacks
    /// them.
    /// </summary>
    [HideInInspector]
    public ServiceData serviceData;
    [HideInInspector]
    public DbInitData dbinitData;
    [HideInInspector]
    public XMLData xmlData;
    [HideInInspector]
    public ConfigData configData;
    [HideInInspector]
    public LanguageData languageData;
    
    /// <summary>
    /// Moves None -&gt; (other states, also set from outside via SetLoadingState) -&gt; DbinitLang
    /// -&gt; Testing -&gt; Done, or to Error or Timeout.
    /// </summary>
    private DataLoadingState loadingState = DataLoadingState.None;
    private int languageCounter = 0;
    private int flagCounter = 0;
    /// <summary>
    /// Set in Awake and reset in Initialize; the download timeout counts from here.
    /// </summary>
    private float startTime;
    private string projectWebUrl = string.Empty;
    /// <summary>
    /// A non-empty value marks a bundle scene and switches GetFileUrl to bundle-relative URLs.
    /// </summary>
    private string bundleUrl = string.Empty;
    private string bundleUrlPostFix = string.Empty;
    /// <summary>
    /// Starts true; only TestGalvodexConnection changes it, and only to false.
    /// </summary>
    private bool hasGalvodexConnection = true;
    
    /// <summary>
    /// Each missing setting is logged as an error, but Awake still carries on.
    /// </summary>
    public override void Awake()
    {
        if (kUtils.StringEmpty(this.baseUrl))
        {
            Debug.LogError(kLogMessages.ERR_DATA_MISSING_BASEURL, this);
        }
        
        if (kUtils.StringEmpty(this.category))
        {
            Debug.LogError(kLogMessages.ERR_DATA_MISSING_CATEGORY, this);
        }
        
        if (kUtils.StringEmpty(this.subcategory))
        {
            Debug.LogError(kLogMessages.ERR_DATA_MISSING_SUBCATEGORY, this);
        }
        
        if (kUtils.StringEmpty(this.projectName))
        {
            Debug.LogError(kLogMessages.ERR_DATA_MISSING_PROJECTNAME, this);
        }

        this.baseUrl = string.Empty;
        this.loadTimeout = 999.0f;
        this.downloadTimeout = 999.0f;

        // Builds one LightmapData per stored texture, using it as the far lightmap, and replaces
        // the scene's lightmaps only when at least one texture is stored.
        if (this.bundleLightMaps != null && this.bundleLightMaps.Length > 0)
        {
            LightmapData[] lData = new LightmapData[this.bundleLightMaps.Length];
            for (int i = 0; i < this.bundleLightMaps.Length; i++)
            {
                LightmapData lightmapData = new LightmapData();
                lightmapData.lightmapFar = this.bundleLightMaps[i];
                lData[i] = lightmapData;
            }
            LightmapSettings.lightmaps = lData;
        }
        
        this.startTime = Time.time;
        
        // In the editor the service directory is moved two levels up; for example "a/b" becomes
        // "../../a/b".
        if (kPlatform.IsEditor())
        {
            kConstants.DIRECTORY_SERVICE_MODIFIED = AddUpperDirToPath(kConstants.DIRECTORY_SERVICE_RELATIVE, 2);
        }

        // Adds a protocol when the URL has none; an empty URL stays empty.
        this.baseUrl = PrepareWebUrl(this.baseUrl);
        this.projectWebUrl = GetProjectWebUrl();
        
        this.serviceData = (ServiceData) GetComponent(typeof(ServiceData));
        this.dbinitData = (DbInitData) GetComponent(typeof(DbInitData));
        this.xmlData = (XMLData) GetComponent(typeof(XMLData));
        this.languageData = (LanguageData) GetComponent(typeof(LanguageData));
        this.configData = (ConfigData) GetComponent(typeof(ConfigData));
        
        // Each scene InternalData is kept as a holder and merged at once; the merge sets isLoaded,
        // so Update skips it later.
        if (this.accessMode == DataAccessMode.Internal)
        {
        	InternalData[] internalDatas = (InternalData[]) GameObject.FindObjectsOfType(typeof(InternalData));
            foreach (InternalData internalData in internalDatas)
            {
            	InternalDataHolderStruct iHolder = new InternalDataHolderStruct(internalData);
                // AddArrays returns a new array that is one element longer, so the field is
                // replaced rather than grown in place.
                internalDataHolders = (InternalDataHolderStruct[]) RuntimeServices.AddArrays(typeof(InternalDataHolderStruct), internalDataHolders, new InternalDataHolderStruct[] { iHolder });
                MergeInternalData(iHolder);
            }
        }
    }

    /// <summary>
    /// Returns the missing component itself, a falsy object, when there is no LanguageData, and
    /// otherwise its IsInitialized result; Update turns this into a bool with
    /// RuntimeServices.ToBool.
    /// </summary>
    public virtual object DefaultLanguageDataLoaded()
    {
    	LanguageData data = this.languageData;
        return !data ? (object) data : this.languageData.IsInitialized();
    }

    /// <summary>
    /// Runs every frame: Error stops the loader, and otherwise pending merges, the timeout check
    /// and the last state steps happen in that order.
    /// </summary>
    public override void Update()
    {
        if (loadingState == DataLoadingState.Error)
        {
            // Stops every coroutine this component started and disables it, so an error ends all
            // loading work.
            StopAllCoroutines();
            SetEnabled(false);
        }
        else
        {
            for (int i = 0; i < internalDataHolders.Length; i++)
            {
                if (!internalDataHolders[i].isLoaded)
                {
                    MergeInternalData(internalDataHolders[i]);
                }
            }
            
            // The timeout applies only while loading is in progress; None and Done never time out.
            if (loadingState != DataLoadingState.None && loadingState != DataLoadingState.Done)
            {
                if (downloadTimeout <= (Time.time - startTime))
                {
                    loadingState = DataLoadingState.Timeout;
                    StopAllCoroutines();
                    SetEnabled(false);
            
                    kService.events.DoDataLoadTimeout();
                    Debug.LogError(kLogMessages.ERR_DATA_LOADTIMEOUT, this);
                    // Returning here skips the language and completion steps for this frame.
                    return;
                }
            }

            // Both checks below run in the same frame, so DbinitLang can reach Done in a single
            // Update once language data is initialized.
            if (loadingState == DataLoadingState.DbinitLang && RuntimeServices.ToBool(DefaultLanguageDataLoaded()))
            {
                loadingState = DataLoadingState.Testing;
            }

            if (loadingState == DataLoadingState.Testing)
            {
                // Done is set before the language is applied and the event fires, so code run from
                // DoDataLoaded already sees the finished state.
                loadingState = DataLoadingState.Done;
                k.control.SetLanguage(kData.defaultLanguage);
                StopAllCoroutines();
                k.events.DoDataLoaded();
            }
        }
    }
    
    /// <summary>
    /// Starts loading only from None; calling it again during or after a load does nothing apart
    /// from the base initialization.
    /// </summary>
    public override void Initialize()
    {
    	base.Initialize();
        if (loadingState == DataLoadingState.None)
        {
            languageCounter = 0;
            flagCounter = 0;
            this.startTime = Time.time;
            
            // The service load is the first step; the steps after it are not started here.
            StartCoroutine(serviceData.LoadService());
        }
    }
    
    /// <summary>
    /// Every check must pass, tested in this order and stopping at the first failure; the Done
    /// state is checked last, so data can be complete before this returns true.
    /// </summary>
    public virtual bool AllDataLoaded()
    {
        bool testDone = this.serviceData.IsInitialized();
        if (testDone)
        {
            testDone = this.dbinitData.IsInitialized();
        }

        if (testDone)
        {
            testDone = this.AllLanguagesLoaded();
        }

        if (testDone)
        {
            testDone = AllFlagsLoaded();
        }

        if (testDone)
        {
            testDone = this.loadingState == DataLoadingState.Done;
        }

        return testDone;
    }
    
    public virtual DataLoadingState GetLoadingState()
    {
        return this.loadingState;
    }
    
    public virtual void SetLoadingState(DataLoadingState _loadingState)
    {
        this.loadingState = _loadingState;
    }
    
    /// <summary>
    /// Uses Unity's reachability setting only, so true means a network may be reachable, not that a
    /// request will succeed.
    /// </summary>
    public virtual bool HasInternetConnection()
    {
        return TestInternetConnection();
    }

    public virtual bool HasGalvodexConnection()
    {
        return hasGalvodexConnection;
    }

    /// <summary>
    /// Coroutine: downloads the check URL under GetBaseUrl and clears hasGalvodexConnection on any
    /// download error; it never sets the flag back to true.
    /// </summary>
    public virtual IEnumerator TestGalvodexConnection()
    {
        DownloadStruct test = k.downloadManager.CreateDownload(GetBaseUrl() + kConstants.INTERNET_CHECK_URL);
        yield return StartCoroutine(test.WaitForDownload());
        if (!string.IsNullOrEmpty(test.error))
        {
            hasGalvodexConnection = false;
        }
    }

    /// <summary>
    /// Returns the first config asset whose name matches; with no match the caller gets a new
    /// TextAsset, not null.
    /// </summary>
    public virtual TextAsset GetInternalConfigFile(string filename)
    {
        TextAsset result = new TextAsset();
        foreach (TextAsset configFile in internalFiles.config)
        {
            if (kUtils.StringsEqual(filename, configFile.name, true))
            {
                result = configFile;
                break;
            }
        }
        return result;
    }
    
    /// <summary>
    /// Returns the first language entry whose id matches, or null when none does.
    /// </summary>
    public virtual InternalFileLanguageStruct GetInternalLanguageFiles(string langId)
    {
        InternalFileLanguageStruct result = null;
        for (int i = 0; i < internalFiles.languages.Length; i++)
        {
            if (kUtils.StringsEqual(langId, internalFiles.languages[i].id, false))
            {
                result = internalFiles.languages[i];
                break;
            }
        }
        return result;
    }
    
    /// <summary>
    /// Returns the first skin entry whose id matches, or null when none does.
    /// </summary>
    public virtual InternalFileSkinStruct GetInternalSkin(string skinId)
    {
        InternalFileSkinStruct result = null;
        for (int i = 0; i < internalFiles.skins.Length; i++)
        {
            if (kUtils.StringsEqual(skinId, internalFiles.skins[i].id, false))
            {
                result = internalFiles.skins[i];
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Only queues the holder; Update merges it on the next frame because its isLoaded flag starts
    /// unset.
    /// </summary>
    public virtual void AddInternalData(InternalData internalData)
    {
        internalDataHolders = (InternalDataHolderStruct[]) RuntimeServices.AddArrays(typeof(InternalDataHolderStruct), internalDataHolders, new InternalDataHolderStruct[] { new InternalDataHolderStruct(internalData) });
    }
    
    /// <summary>
    /// Marks the holder as merged first, then copies its assets into internalFiles; a null holder
    /// is ignored.
    /// </summary>
    private void MergeInternalData(InternalDataHolderStruct iHolder)
    {
        if (iHolder != null)
        {
        	iHolder.isLoaded = true;
        	InternalFileStruct internalFilesHolder = iHolder.internalData.internalFiles;
            
            // Single files are replaced only when the holder provides one, so the holder merged
            // last wins, while a holder without the file keeps the earlier one.
            if (internalFilesHolder.service)
            {
                internalFiles.service = internalFilesHolder.service;
            }
            
            if (internalFilesHolder.dbinit)
            {
                internalFiles.dbinit = internalFilesHolder.dbinit;
            }
            
            if (internalFilesHolder.dataXML)
            {
                internalFiles.dataXML = internalFilesHolder.dataXML;
            }
            
            // Array assets are appended only when that reference is not already present, so
            // merging the same holder again adds nothing.
            foreach (InternalFileSkinStruct skinStructHolder in internalFilesHolder.skins)
            {
                if (!IsInArray(internalFiles.skins, skinStructHolder))
                {
                    internalFiles.skins = (InternalFileSkinStruct[]) RuntimeServices.AddArrays(typeof(InternalFileSkinStruct), internalFiles.skins, new InternalFileSkinStruct[] { skinStructHolder });
                }
            }
            
            foreach (AudioClip audioHolder in internalFilesHolder.audio)
            {
                if (!IsInArray(internalFiles.audio, audioHolder))
                {
                    internalFiles.audio = (AudioClip[]) RuntimeServices.AddArrays(typeof(AudioClip), internalFiles.audio, new AudioClip[] { audioHolder });
                }
            }
            
            foreach (AudioClip musicHolder in internalFilesHolder.music)
            {
                if (!IsInArray(internalFiles.music, musicHolder))
                {
                    internalFiles.music = (AudioClip[]) RuntimeServices.AddArrays(typeof(AudioClip), internalFiles.music, new AudioClip[] { musicHolder });
                }
            }
            
            foreach (UnityEngine.Texture2D imageHolder in internalFilesHolder.images)
            {
                if (!IsInArray(internalFiles.images, imageHolder))
                {
                    internalFiles.images = (UnityEngine.Texture2D[]) RuntimeServices.AddArrays(typeof(UnityEngine.Texture2D), internalFiles.images, new UnityEngine.Texture2D[] { imageHolder });
                }
            }
            
            foreach (TextAsset textHolder in internalFilesHolder.texts)
            {
                if (!IsInArray(internalFiles.texts, textHolder))
                {
                    internalFiles.texts = (TextAsset[]) RuntimeServices.AddArrays(typeof(TextAsset), internalFiles.texts, new TextAsset[] { textHolder });
                }
            }
            
            foreach (TextAsset textHolder in internalFilesHolder.config)
            {
                if (!IsInArray(internalFiles.config, textHolder))
                {
                    internalFiles.config = (TextAsset[]) RuntimeServices.AddArrays(typeof(TextAsset), internalFiles.config, new TextAsset[] { textHolder });
                }
            }
            
            // Languages are matched by id; a match is merged field by field into the existing
            // entry, with single files overwritten and arrays extended without duplicates.
            bool langFound = false;
            for (int i = 0; i < internalFilesHolder.languages.Length; i++)
            {
                langFound = false;
                // langHolder is the entry already stored in internalFiles, so the assignments
                // below change the merged set directly.
                foreach (InternalFileLanguageStruct langHolder in internalFiles.languages)
                {
                    if (internalFilesHolder.languages[i].id == langHolder.id)
                    {
                        langFound = true;
                        if (internalFilesHolder.languages[i].service)
                        {
                            langHolder.service = internalFilesHolder.languages[i].service;
                        }
                        
                        if (internalFilesHolder.languages[i].dbinit)
                        {
                            langHolder.dbinit = internalFilesHolder.languages[i].dbinit;
                        }

                        if (internalFilesHolder.languages[i].dataXML)
                        {
                            langHolder.dataXML = internalFilesHolder.languages[i].dataXML;
                        }

                        if (internalFilesHolder.languages[i].iconFlag)
                        {
                            langHolder.iconFlag = internalFilesHolder.languages[i].iconFlag;
                        }
                        if (internalFilesHolder.languages[i].largeFlag)
                        {
                            langHolder.largeFlag = internalFilesHolder.languages[i].largeFlag;
                        }
                        if (internalFilesHolder.languages[i].smallFlag)
                        {
                            langHolder.smallFlag = internalFilesHolder.languages[i].smallFlag;
                        }

                        foreach (AudioClip audioHolder in internalFilesHolder.languages[i].audio)
                        {
                            if (!IsInArray(langHolder.audio, audioHolder))
                            {
                                langHolder.audio = (AudioClip[]) RuntimeServices.AddArrays(typeof(AudioClip), langHolder.audio, new AudioClip[] { audioHolder });
                            }
                        }

                        foreach (AudioClip musicHolder in internalFilesHolder.languages[i].music)
                        {
                            if (!IsInArray(langHolder.music, musicHolder))
                            {
                                langHolder.music = (AudioClip[]) RuntimeServices.AddArrays(typeof(AudioClip), langHolder.music, new AudioClip[] { musicHolder });
                            }
                        }
                        
                        foreach (UnityEngine.Texture2D imageHolder in internalFilesHolder.languages[i].images)
                        {
                            if (!IsInArray(langHolder.images, imageHolder))
                            {
                                langHolder.images = (UnityEngine.Texture2D[]) RuntimeServices.AddArrays(typeof(UnityEngine.Texture2D), langHolder.images, new UnityEngine.Texture2D[] { imageHolder });
                            }
                        }
                        
                        foreach (TextAsset textHolder in internalFilesHolder.languages[i].texts)
                        {
                            if (!IsInArray(langHolder.texts, textHolder))
                            {
                                langHolder.texts = (TextAsset[]) RuntimeServices.AddArrays(typeof(TextAsset), langHolder.texts, new TextAsset[] { textHolder });
                            }
                        }
                        
                    }
                }

                // A language id with no match is appended as the holder's own entry object, so
                // later merges into that id change that same object.
                if (!langFound)
                {
                    internalFiles.languages = (InternalFileLanguageStruct[]) RuntimeServices.AddArrays(typeof(InternalFileLanguageStruct), internalFiles.languages, new InternalFileLanguageStruct[] { internalFilesHolder.languages[i] });
                }
            }
        }
    }

    /// <summary>
    /// Compares Unity object references with ==; a null array holds nothing and gives false.
    /// </summary>
    public virtual bool IsInArray(UnityEngine.Texture2D[] array, UnityEngine.Texture2D item)
    {
        if (array != null)
        {
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i] == item)
                {
                    return true;
                }
            }
        }
        else
        {
            array = new UnityEngine.Texture2D[0];
        }
        return false;
    }

    public virtual bool IsInArray(TextAsset[] array, TextAsset item)
    {
        if (array != null)
        {
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i] == item)
                {
                    return true;
                }
            }
        }
        else
        {
            array = new TextAsset[0];
        }
        return false;
    }

    public virtual bool IsInArray(AudioClip[] array, AudioClip item)
    {
        if (array != null)
        {
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i] == item)
                {
                    return true;
                }
            }
        }
        else
        {
            array = new AudioClip[0];
        }
        return false;
    }

    /// <summary>
    /// Skins are compared with RuntimeServices.EqualityOperator; a null array holds nothing and
    /// gives false.
    /// </summary>
    public virtual bool IsInArray(InternalFileSkinStruct[] array, InternalFileSkinStruct item)
    {
        if (array != null)
        {
            for (int i = 0; i < array.Length; i++)
            {
                if (RuntimeServices.EqualityOperator(array[i], item))
                {
                    return true;
                }
            }
        }
        else
        {
            array = new InternalFileSkinStruct[0];
        }
        return false;
    }

    /// <summary>
    /// Trailing slashes are trimmed from bundleUrl before joining, so "x/" with "a.png" gives
    /// "x/a.png", and the file protocol is added if the result has none.
    /// </summary>
    public virtual string GetBundleExternalDataUrl(string relativePath)
    {
        string url = string.Empty;
        url = PrepareFileUrl((bundleUrl.TrimEnd(new char[] { "/"[0] })) + "/" + relativePath);
        return url;
    }
    
    /// <summary>
    /// langId must not be null because it is trimmed first; " EN " becomes "en", and the path is
    /// placed under the external languages directory for that id.
    /// </summary>
    public virtual string GetFileUrl(string relativePath, string langId)
    {
        string url = string.Empty;
        langId = langId.Trim().ToLower();
        if (kUtils.StringEmpty(langId))
        {
            url = GetFileUrl(relativePath);
        }
        else
        {
            url = GetFileUrl(kConstants.DIRECTORY_EXTERNAL_LANGUAGES + "/" + langId.Trim().ToLower() + "/" + relativePath);
        }
        return url;
    }
    
    /// <summary>
    /// Chooses the URL by platform, then by whether this is a bundle scene and whether the path
    /// already has a protocol.
    /// </summary>
    public virtual string GetFileUrl(string relativePath)
    {
        string url = string.Empty;
        string dbinitId = string.Empty;
        string dbinitCategoryId = string.Empty;
        
        if (Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.OSXEditor)
        {
            // In bundle scenes paths without a protocol resolve against bundleUrl, and paths with
            // one are used as given.
            if (IsBundleScene())
            {
                if (!kUtils.HasProtocol(relativePath))
                {
                    url = GetBundleExternalDataUrl(relativePath);
                }
                else
                {
                    url = relativePath;
                }
            }
            else
            {
                // Outside bundles the editor reads from the external directory inside the
                // project's Assets folder.
                url = PrepareFileUrl(Application.dataPath + "/" + kConstants.DIRECTORY_EXTERNAL + "/" + relativePath);
            }
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer ||
                 Application.platform == RuntimePlatform.Android ||
                 Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (IsBundleScene())
            {
                if (!kUtils.HasProtocol(relativePath))
                {
                    url = GetBundleExternalDataUrl(relativePath);
                }
                else
                {
                    url = relativePath;
                }
            }
            else
            {
                if (kUtils.HasProtocol(relativePath))
                {
                    url = PrepareFileUrl(RemoveLastDirectoryFromPath(relativePath));
                }
                else
                {
                    url = PrepareFileUrl(RemoveLastDirectoryFromPath(Application.dataPath) + "/" + relativePath);
                }
            }
        }
        else if (Application.platform == RuntimePlatform.WindowsWebPlayer ||
                 Application.platform == RuntimePlatform.OSXWebPlayer)
        {
            // When dbinit has both an id and a categoryId, the web player builds the path three
            // levels above dataPath under categoryId/id.
            if (kJson.JsonContainsKey(kData.dbinit, "id") &&
                kJson.JsonContainsKey(kData.dbinit, "categoryId") &&
                Application.platform != RuntimePlatform.WindowsEditor &&
                Application.platform != RuntimePlatform.OSXEditor)
            {
                dbinitId = kJson.JsonToString(kData.dbinit["id"]);
                dbinitCategoryId = kJson.JsonToString(kData.dbinit["categoryId"]);
                url = PrepareWebUrl(Application.dataPath + "/../../../" + dbinitCategoryId + "/" + dbinitId + "/" + relativePath);
            }
            else
            {
                if (kUtils.HasProtocol(relativePath))
                {
                    url = PrepareWebUrl(relativePath);
                }
                else
                {
                    url = PrepareWebUrl(Application.dataPath + "/" + relativePath);
                }
            }
        }
        else
        {
            // Any other platform follows the standalone rules, except that protocol paths keep all
            // their segments and get a web protocol if needed.
            if (IsBundleScene())
            {
                if (!kUtils.HasProtocol(relativePath))
                {
                    url = GetBundleExternalDataUrl(relativePath);
                }
                else
                {
                    url = relativePath;
                }
            }
            else
            {
                if (kUtils.HasProtocol(relativePath))
                {
                    url = PrepareWebUrl(relativePath);
                }
                else
                {
                    url = PrepareFileUrl(RemoveLastDirectoryFromPath(Application.dataPath) + "/" + relativePath);
                }
            }
        }
        // The chosen URL always goes through the three kConverter calls, innermost first, before
        // it is returned.
        return kConverter.ApplyParentsInUrl(kConverter.RemoveDoubleSlashes(kConverter.SpecialCharactersToASCII(url)));
    }

    /// <summary>
    /// Uses the same language mapping as the two-argument GetFileUrl; an empty langId gives the
    /// plain file URL.
    /// </summary>
    public virtual string GetProjectRelativeFileUrl(string relativePath, string langId)
    {
        string url = string.Empty;
        langId = langId.Trim().ToLower();
        if (kUtils.StringEmpty(langId))
        {
            url = GetFileUrl(relativePath);
        }
        else
        {
            url = GetFileUrl(kConstants.DIRECTORY_EXTERNAL_LANGUAGES + "/" + langId.Trim().ToLower() + "/" + relativePath);
        }
        return url;
    }
        
    public virtual string GetProjectRelativeFileUrl(string relativePath)
    {
        return GetProjectRelativeFileUrl(relativePath, string.Empty);
    }
    
    /// <summary>
    /// Only in the editor outside bundle scenes, and only with a projectId; for projectId "12" and
    /// "data.json" the result is the prefix, a space, then "12/data.json".
    /// </summary>
    public virtual string GetProjectRelativePath(string relativePath)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.OSXEditor)
        {
            if (!IsBundleScene() && !kUtils.StringEmpty(projectId))
            {
                relativePath = kConstants.DIRECTORY_EXTERNAL_PROJECT_PREFIX + " " + projectId + "/" + relativePath;
            }
        }
        return relativePath;
    }
    
    /// <summary>
    /// Joins baseUrl, category, subcategory and projectName with slashes; an empty baseUrl adds no
    /// slash because LastIndexOf gives -1, which equals Length - 1.
    /// </summary>
    public virtual string GetProjectWebUrl()
    {
        string projectWebUrl = baseUrl;
        if (projectWebUrl.LastIndexOf("/") != projectWebUrl.Length - 1)
        {
            projectWebUrl += "/";
        }
        projectWebUrl += category + "/" + subcategory + "/" + projectName;
        return PrepareWebUrl(projectWebUrl);
    }

    /// <summary>
    /// The dbinit setting beats the service setting, which beats the inspector value; a non-empty
    /// result always ends in a slash.
    /// </summary>
    public virtual string GetBaseUrl()
    {
        string url = baseUrl;
        if (kJson.JsonContainsKey(kData.dbinit, "settings/baseUrl"))
        {
            url = kJson.JsonToString(kData.dbinit["settings"]["baseUrl"]);
        }
        else if (kJson.JsonContainsKey(kData.service, "settings/baseUrl"))
        {
            url = kJson.JsonToString(kData.service["settings"]["baseUrl"]);
        }

        url = PrepareWebUrl(url);
        if (url.Length > 0 && url.LastIndexOf("/") != url.Length - 1)
        {
            url += "/";
        }
        return url;
    }

    /// <summary>
    /// Passes the string on only when DbinitData is present, and otherwise drops it.
    /// </summary>
    public virtual void SetPassedDbinitString(string jsonString)
    {
        if (dbinitData)
        {
            dbinitData.SetPassedDbinitString(jsonString);
        }
    }

    /// <summary>
    /// The protocol test looks for each protocol string anywhere in the URL, not just at its start.
    /// </summary>
    public virtual string PrepareWebUrl(string url)
    {
        if (url.Length > 0 && url.IndexOf(kConstants.PROTOCOL_FILE) == -1 && url.IndexOf(kConstants.PROTOCOL_HTTP) == -1 && url.IndexOf(kConstants.PROTOCOL_HTTPS) == -1)
        {
            url = kConstants.PROTOCOL_HTTP + url;
        }
        return url;
    }

    /// <summary>
    /// Same test as PrepareWebUrl, but the file protocol is the one prepended.
    /// </summary>
    public virtual string PrepareFileUrl(string url)
    {
        if (url.Length > 0 && url.IndexOf(kConstants.PROTOCOL_FILE) == -1 && url.IndexOf(kConstants.PROTOCOL_HTTP) == -1 && url.IndexOf(kConstants.PROTOCOL_HTTPS) == -1)
        {
            url = kConstants.PROTOCOL_FILE + url;
        }
        return url;
    }

    public virtual string GetCurrentProjectId()
    {
        return this.projectId;
    }

    public virtual string GetBundlePath()
    {
        return bundleUrl;
    }
    
    public virtual void SetBundlePath(string _bundleUrl)
    {
        bundleUrl = _bundleUrl;
    }
    
    public virtual string GetBundleUrlPostFix()
    {
        return bundleUrlPostFix;
    }
    
    public virtual void SetBundleUrlPostFix(string postFix)
    {
        this.bundleUrlPostFix = postFix;
    }
    
    /// <summary>
    /// A bundle scene is one whose bundle URL has been set through SetBundlePath to a non-empty
    /// value.
    /// </summary>
    public virtual bool IsBundleScene()
    {
        return (!kUtils.StringEmpty(bundleUrl));
    }

    /// <summary>
    /// True only when the number of loaded languages equals the number listed in dbinit settings
    /// and every language has a non-blank id and dbinit data; kData.dbinit must already hold
    /// settings/languages.
    /// </summary>
    private bool AllDbinitLangLoaded()
    {
        bool testDone = true;
        if (kData.languages.Length != kData.dbinit["settings"]["languages"].Count)
        {
            testDone = false;
        }
        else
        {
            for (int i = 0; i < kData.languages.Length; i++)
            {
                if (kData.languages[i].id.Trim() == string.Empty ||
                    RuntimeServices.EqualityOperator(kData.languages[i].dbinit, null))
                {
                    testDone = false;
                    break;
                }
            }
        }
        return testDone;
    }

    /// <summary>
    /// Same count and id checks as AllDbinitLangLoaded, but requires service data for each
    /// language.
    /// </summary>
    private bool AllServiceLangLoaded()
    {
        bool testDone = true;
        if (kData.languages.Length != kData.dbinit["settings"]["languages"].Count)
        {
            testDone = false;
        }
        else
        {
            for (int i = 0; i < kData.languages.Length; i++)
            {
                if (kData.languages[i].id.Trim() == string.Empty ||
                    RuntimeServices.EqualityOperator(kData.languages[i].service, null))
                {
                    testDone = false;
                    break;
                }
            }
        }

        return testDone;
    }
    
    /// <summary>
    /// Unlike the two checks above, a null dbinit or a null languages array returns false instead
    /// of being indexed.
    /// </summary>
    public virtual bool AllDataXMLLoaded()
    {
        bool dataTableDone = true;
        if (RuntimeServices.EqualityOperator(kData.dbinit, null) ||
            kData.languages == null ||
            kData.languages.Length != kData.dbinit["settings"]["languages"].Count)
        {
            dataTableDone = false;
            return dataTableDone;
        }
        else
        {
            for (int i = 0; i < kData.languages.Length; i++)
            {
                if (kData.languages[i].id.Trim() == string.Empty ||
                    RuntimeServices.EqualityOperator(kData.languages[i].dataXML, null))
                {
                    dataTableDone = false;
                    break;
                }
            }
        }
        return dataTableDone;
    }

    /// <summary>
    /// Needs both large and small flags for every language; an empty languages array counts as
    /// loaded.
    /// </summary>
    public virtual bool AllFlagsLoaded()
    {
        bool testDone = true;
        for (int i = 0; i < kData.languages.Length; i++)
        {
            if (kData.languages[i].flags.large == null ||
                kData.languages[i].flags.small == null)
            {
                testDone = false;
                break;
            }
        }
        return testDone;
    }

    /// <summary>
    /// Runs the dbinit, service and flag checks in order and stops at the first failure.
    /// </summary>
    private bool AllLanguagesLoaded()
    {
        bool testDone = this.AllDbinitLangLoaded();
        if (testDone)
        {
            testDone = this.AllServiceLangLoaded();
        }
        if (testDone)
        {
            testDone = AllFlagsLoaded();
        }        
        return testDone;
    }
    
    /// <summary>
    /// Cuts from the last "/" to the end, so "C:/Game/Game_Data" becomes "C:/Game"; a path without
    /// "/" or an empty path comes back unchanged.
    /// </summary>
    private string RemoveLastDirectoryFromPath(string path)
    {
        string result = path;
        if (!kUtils.StringEmpty(result))
        {
            if (result.IndexOf("/") > -1)
            {
                // With that path the last "/" is at index 7 and the length is 17, so 9 characters
                // follow it and Remove deletes 10 characters, the slash included.
                int lastDirLength = result.Length - 1 - result.LastIndexOf("/");
                result = result.Remove(result.LastIndexOf("/"), lastDirLength + 1);
            }
        }
        return result;
    }
    
    /// <summary>
    /// Adds count parent steps; a path already starting with "/" gets ".." so "/x" becomes "../x"
    /// and then "../../x".
    /// </summary>
    public virtual string AddUpperDirToPath(string relativePath, int count)
    {
        for (int i = 0; i < count; i++)
        {
            if (relativePath.IndexOf("/") != 0)
            {
                relativePath = "../" + relativePath;
            }
            else
            {
                relativePath = ".." + relativePath;
            }
        }
        return relativePath;
    }
    
    private bool TestInternetConnection()
    {
        return (!(Application.internetReachability == NetworkReachability.NotReachable));
    }
    
    /// <summary>
    /// Stores the far texture of each current scene lightmap so that Awake can restore them later.
    /// </summary>
    public virtual void GetLightMaps()
    {
        bundleLightMaps = new UnityEngine.Texture2D[LightmapSettings.lightmaps.Length];
        
        for (int i = 0; i < LightmapSettings.lightmaps.Length; i++)
        {
            bundleLightMaps[i] = LightmapSettings.lightmaps[i].lightmapFar;
        }
    }
    
    /// <summary>
    /// A skin change refreshes the language icons through the skin manager.
    /// </summary>
    public override void OnSkinChanged()
    {
        k.skinManager.UpdateLanguageIcons();
    }
    
}
