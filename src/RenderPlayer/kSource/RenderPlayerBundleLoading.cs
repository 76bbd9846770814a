using LitJson;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

/**
* The bundle loading of RenderPlayer (the other half of the partial class).
* A project is opened with a ValdatroBook JSON: {"bundleUrl": "<base>/<main>/<sub>/<id>", "globals": {...}, "locals": {...}, "additional": {...}}
* (a prefix such as "internals=" before it is cut off). Its main bundle is <bundleUrl>/bundles/<platform>/<id><ext>; the host's
* settings, converted into the service's form, are added to the scene's dbinit. In the development modes the project comes from
* the development server: <developmentBundleBaseUrl><directory><id>.
*/
public partial class RenderPlayer
{
    public virtual IEnumerator LoadBundleFromValdatroBook(string json)
    {
        if (loadingInProgress)
            yield break;

        loadingInProgress = true;
        SetBundleIsLoading(true);
        BundleLoadFailedHide();

        lastValdatroBookJson = json;
        JsonData valdatroBookJson = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(json));

        yield return StartCoroutine(ClearRunningScene());

        bundleUrl = kJson.JsonToString(valdatroBookJson["bundleUrl"]).TrimEnd(new char[] { "/"[0] });
        string[] bundleUrlParts = bundleUrl.Split(new char[] { "/"[0] });
        sceneId = bundleUrlParts[bundleUrlParts.get_length() - 1];
        SetCurrentCategories(bundleUrl);

        if (kJson.JsonContainsKey(valdatroBookJson, "globals/language"))
            langId = kJson.JsonToString(valdatroBookJson["globals"]["language"]).ToLower();
        else
            langId = GetPreferableLanguage();

        if (kJson.JsonContainsKey(valdatroBookJson, "webSessionID"))
            SetSessionID(kJson.JsonToString(valdatroBookJson["webSessionID"]));

        // A state that the host saved for the scene comes with the JSON; otherwise the host is asked for it once the scene runs
        hasSceneState = kJson.JsonContainsKey(valdatroBookJson, "locals/sceneState");

        if (hasSceneState)
            sceneStateManager.SetJson(JsonMapper.ToJson(valdatroBookJson["locals"]["sceneState"]));

        string skin = null;

        if (kJson.JsonContainsKey(valdatroBookJson, "globals/skin"))
            skin = kJson.JsonToString(valdatroBookJson["globals"]["skin"]);

        Prepare3DLoading(bundleUrl, skin, sceneId);

        if (useGUIServerLoader)
            GetComponent<Camera>().enabled = false;

        // The project's main bundle
        mainBundle = RenderPlayerBundleWWW.GetWWW(sceneId, bundleUrl + bundleDir + platformDir + "/" + sceneId + platformSpecificBundleExtension + urlSessionPostFix);
        AddBundleWWW(mainBundle);

        yield return StartCoroutine(mainBundle.LoadRenderPlayerBundle(true));
        WriteLog(mainBundle.ResultLog());

        if (mainBundle.loadFailed)
        {
            loadingProgress.FailedToLoadCleanup(sceneId, false);

            loadingInProgress = false;
            SetBundleIsLoading(false);

            if (useGUIServerLoader)
                GetComponent<Camera>().enabled = true;

            SetBundleLoadFailedErrorIdFromWWWError(mainBundle.error);
            BundleLoadFailedDisplay(false, bundleLoadFailedErrorId);
            yield break;
        }

        forceInternalDataMode = k.dataSource && k.dataSource.accessMode == DataAccessMode.Internal;
        StartCoroutine(TestInternet());

        // The extra bundles of the project
        foreach (AssetBundleContainer container in customBundleLoading)
        {
            SetupAssetBundleContainer(container);

            RenderPlayerBundleWWW customBundle = RenderPlayerBundleWWW.GetWWW(container.bundleId, container.bundleUrl + container.urlPostFix);
            AddBundleWWW(customBundle);

            yield return StartCoroutine(customBundle.LoadRenderPlayerBundle(false));
            WriteLog(customBundle.ResultLog());

            if (!customBundle.loadFailed && customBundle.bundleInstance.GetComponent<InternalData>())
                k.dataSource.AddInternalData(customBundle.bundleInstance.GetComponent<InternalData>());
        }

        // The site lock checks where the project came from
        kSiteLock siteLock = (kSiteLock)FindObjectOfType(typeof(kSiteLock));

        if (siteLock)
        {
            siteLock.URLCheck(bundleUrl);
            hijacked = siteLock.hijacked;
        }

        JsonData additiveDbInitJson = k.jsonDataConverter.ParseValdatroBookJsonIntoService(valdatroBookJson, internalDataService.internalFiles.service.text);

        EndSuccessfullBundleLoadProcess(mainBundle.bundleInstance, sceneId, additiveDbInitJson);

        loadingInProgress = false;
        SetBundleIsLoading(false);
    }

    public virtual IEnumerator LoadFromTestServer(string bundleId)
    {
        yield return StartCoroutine(LoadBundleFromValdatroBook("{\"bundleUrl\":\"" + devGUI.developmentBundleBaseUrl + directory + bundleId + "\"}"));
    }
}
