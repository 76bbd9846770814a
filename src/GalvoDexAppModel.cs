/*
 * Fetches scene metadata and preview images over HTTP and turns them into project entries under
 * the manager's page holder. PushFreeScenes runs GetFreeList, which fills freeList with
 * "sceneId#lexikonID" keys for free scenes, and then CreateFreeScenes, which builds a container
 * for each key whose lexikon id is not yet on a project in the scene. Each NewContainer call runs
 * GetContainer, which leaves its result in lastDownloadedContainer, and then SetupContainer, which
 * instantiates the prefab, stores its project in tempProject and fills in the image and texts.
 * Results pass between coroutines only through these two fields, so callers read them right after
 * the coroutine they await. Awake must have run first, because every method goes through
 * appController.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using Boo.Lang.Runtime;



    
    
    /// <summary>
    /// Component that drives downloading and placing project entries. It needs a
    /// GalvoDexAppController on the same GameObject.
    /// </summary>
    [Serializable]
    public class GalvoDexAppModel : MonoBehaviour
    {
        /// <summary>
        /// Cached in Awake. A missing controller component makes every later call throw a
        /// NullReferenceException.
        /// </summary>
        private GalvoDexAppController appController;
        /// <summary>
        /// Written by each GetContainer run and set to null on any failure. NewContainer and
        /// Push3DMenu test it to decide whether setup or special marking should happen.
        /// </summary>
        public GalvoDex3DContainer lastDownloadedContainer;
        /// <summary>
        /// Project component of the most recently instantiated entry, written by SetupContainer.
        /// Push3DMenu edits it right after its NewContainer call.
        /// </summary>
        public GalvoDexAppProject tempProject;

        /// <summary>
        /// Each entry is sceneId and lexikonID joined by '#'. For example, "s1#42" is later split
        /// into sceneId "s1" and lexikonID "42".
        /// </summary>
        public string[] freeList = new string[0];
        
        public virtual void Awake()
        {
            appController = this.gameObject.GetComponent<GalvoDexAppController>();
        }

        public virtual IEnumerator GetFreeList()
        {
            // Cleared first so repeated calls do not accumulate entries, and so a failed download
            // leaves the list empty rather than stale.
            freeList = new string[0];

            GalvoDex3DContainerStack freeStack = new GalvoDex3DContainerStack();
            // Requests page 1 with 20 items per page, so only that page is read. The language
            // segment comes from the manager's current language.
            string freeURL = "http://www.galvodex.example/" + LanguageData.GetUppercaseLanguageId(appController.manager.languageId) + "/Media/api/list?&m3dplayer_version=1." + RenderPlayer.renderPlayer.versionNumber + "&type=7&subject_id=ALL&page=1&items_per_page=20";
            DownloadStruct freeData = RenderPlayer.downloadManager.CreateDownload(freeURL);
            yield return StartCoroutine(freeData.WaitForDownload());

            // Parsing happens only when there was no download error and the body is non-empty.
            // Otherwise freeList stays empty.
            if (String.IsNullOrEmpty(freeData.error) && !kUtils.StringEmpty(freeData.text))
            {
              
                JsonData freeJSON = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(freeData.text));
                if (kJson.JsonContainsKey(freeJSON, "data/items"))
                {
                    JsonData itemsJSON = kJson.JsonGetData(freeJSON, "data/items");
                    appController.manager.GetScenesFromJSON(freeStack, itemsJSON);
                    // Non-free containers are nulled in place rather than removed, so the array
                    // length is unchanged before OrderArray.
                    for (int index = 0; index < freeStack.containers.Length; index++)
                    {
                        if (!freeStack.containers[index].isFree)
                            freeStack.containers[index] = null;
                    }
                    freeStack.containers = m3DStatic.OrderArray(freeStack.containers);
                    // RuntimeServices.AddArrays builds a new string array each time, appending one
                    // key per container.
                    foreach (GalvoDex3DContainer container in freeStack.containers)
                        freeList = (string[])RuntimeServices.AddArrays(typeof(string), freeList, new string[] { container.sceneId + "#" + container.lexikonID });
                }
            }
            yield return null;
           
        }
        public virtual IEnumerator Push3DMenu()
        {
            
            // Only premium users get the special 3D menu entry. For other users this coroutine
            // does nothing.
            if (appController.manager.galvodexLoginInfo.subscriptionType == SubscriptionType.premiumUser)
            {
                        // The big view asks for the small image and other views ask for the icon.
                        // The six-argument NewContainer overload requests the full image whatever
                        // type is passed.
                        switch (appController.views.activeView.type)
                        {
                            case ViewType.big:
                                        yield return StartCoroutine(NewContainer("260860", "3dmenu", appController.manager.languageId, ImageType.small, false, "projectContainer_3dmenu"));
                                break;
                            default:
                                yield return StartCoroutine(NewContainer("260860", "3dmenu", appController.manager.languageId, ImageType.icon, false, "projectContainer_3dmenu"));
                                break;
                        }
                        // The check stops tempProject from being touched when the download failed.
                        // A failed GetContainer skips SetupContainer, so tempProject would still
                        // point at an older entry.
                        if (lastDownloadedContainer != null)
                        {
                            tempProject.hasDetails = false;
                            tempProject.isSpecial = true;
                            tempProject.SetSpecial();
                        }
                    
            }

            yield return null;
        }
        public virtual IEnumerator PushFreeScenes()
        {


            // Order matters: CreateFreeScenes reads the freeList that GetFreeList has just
            // rebuilt.
            yield return StartCoroutine(GetFreeList());
            yield return StartCoroutine(CreateFreeScenes());

        }
        public virtual IEnumerator CreateFreeScenes()
        {
            string[] temp;
            // The scene is searched once before the loop, and every AlreadyExist check in the loop
            // uses this snapshot.
            GalvoDexAppProject[] projects = (GalvoDexAppProject[])FindObjectsOfType(typeof(GalvoDexAppProject));
            // Only free users get the free scenes added. Other subscription types leave the page
            // unchanged.
            if (appController.manager.galvodexLoginInfo.subscriptionType == SubscriptionType.freeUser)
            {
                switch (appController.views.activeView.type)
                {
                    case ViewType.big:
                        foreach (string temp1 in freeList)
                        {

                            // Splitting on '#' gives sceneId at index 0 and lexikonID at index 1.
                            // That is why NewContainer receives temp[1] first.
                            temp = temp1.Split("#"[0]);

                            if (!AlreadyExist(temp[1], temp[0], projects))
                                yield return StartCoroutine(NewContainer(temp[1], temp[0], appController.manager.languageId, ImageType.small, false));
                        }
                        break;
                    default:
                        foreach (string _temp in freeList)
                        {
                            string[] temp2 = _temp.Split("#"[0]);

                            if (!AlreadyExist(temp2[1], temp2[0], projects))
                                yield return StartCoroutine(NewContainer(temp2[1], temp2[0], appController.manager.languageId, ImageType.icon, false));
                        }
                        break;
                }
            }
            yield return null;

        }
        /// <summary>
        /// Matches on lexikonID alone and searches the whole scene on every call. It returns false
        /// when no projects exist.
        /// </summary>
        public virtual bool AlreadyExist(string lexikonId, string sceneId)
        {
           
            GalvoDexAppProject[] list = (GalvoDexAppProject[])FindObjectsOfType(typeof(GalvoDexAppProject));
            bool tempBool = false;
            for (int index = 0; index < list.Length; index++)
                if ((tempBool = list[index].container.lexikonID == lexikonId))
                    break;
            return tempBool;
        }
        /// <summary>
        /// Same check as the two-argument overload, but it uses a caller-supplied array so repeated
        /// checks avoid FindObjectsOfType.
        /// </summary>
        public virtual bool AlreadyExist(string lexikonId, string sceneId, GalvoDexAppProject[] projects)
        {

           
            bool tempBool = false;
            for (int index = 0; index < projects.Length; index++)
                if ((tempBool = projects[index].container.lexikonID == lexikonId))
                    break;
            return tempBool;
        }
        
        public virtual IEnumerator NewContainer(string lexikonID, string sceneID, string _languageID, ImageType imageType, bool loadAllImages)
        {
            // SetupContainer runs only when GetContainer left a non-null result. The entry is
            // placed at the active view's firstIndex with the view's default prefab.
            yield return StartCoroutine(GetContainer(lexikonID, sceneID, _languageID, imageType, false));
            if (lastDownloadedContainer != null)
                yield return StartCoroutine(SetupContainer(lastDownloadedContainer, appController.views.activeView.firstIndex, String.Empty));
        }

        public virtual IEnumerator NewContainer(string lexikonID, string sceneID, string _languageID, ImageType imageType, bool loadAllImages, string specialContainer)
        {
           
            // Requests ImageType.full regardless of the imageType argument, then builds the entry
            // from the named prefab under Resources/Prefabs.
            yield return StartCoroutine(GetContainer(lexikonID, sceneID, _languageID, ImageType.full, false));
            if (lastDownloadedContainer != null)
                yield return StartCoroutine(SetupContainer(lastDownloadedContainer, appController.views.activeView.firstIndex, specialContainer));
        }

        public virtual IEnumerator GetContainer(string lexikonID, string sceneID, string _languageID, ImageType imageType, bool loadAllImages)
        {
            string languageID = _languageID;
            // An empty language id falls back to the manager's current language.
            if (languageID == String.Empty)
                languageID = appController.manager.languageId;
            GalvoDex3DContainer result = null;
            SceneResults sceneResults = new SceneResults();
            if (m3DStatic.ValidateSceneId(sceneID))
            {
                
                string apiUrl = appController.manager.CreateUrl() + LanguageData.GetUppercaseLanguageId(appController.manager.languageId) + "/Media/api/detail?lexikon_id=";
                DownloadStruct sceneData = RenderPlayer.downloadManager.CreateDownload(apiUrl + lexikonID);
                yield return StartCoroutine(sceneData.WaitForDownload());
                // A download error or empty body clears lastDownloadedContainer and ends the
                // coroutine early, so no stale result survives.
                if (!String.IsNullOrEmpty(sceneData.error) || kUtils.StringEmpty(sceneData.text))
                {
                    lastDownloadedContainer = null;
                    yield break;
                }
                JsonData sceneJson = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(sceneData.text));
                if (!kJson.JsonContainsKey(sceneJson, "data/item"))
                {
                    lastDownloadedContainer = null;
                    yield break;
                }
                // Only the first path segment becomes the category. For example, "Biology/Cells"
                // gives "Biology", and Enum.Parse throws if no CatType member has that name.
                string category = kJson.JsonToString(sceneJson["data"]["item"]["category"]).Split("/"[0])[0];
                string categoryPath = kJson.JsonToString(sceneJson["data"]["item"]["category"]);
                // With categoryPath "Biology/Cells" and sceneID "s1", this yields
                // "elnono3D/Biology/Cells/s1".
                string sceneFolder = "elnono3D/" + categoryPath + "/" + sceneID;
                
                result = new GalvoDex3DContainer(kJson.JsonToString(sceneJson["data"]["item"]["url"]), kJson.JsonToString(sceneJson["data"]["item"]["title"]), kJson.JsonToString(sceneJson["data"]["item"]["description"]), true, kJson.JsonToBoolean(sceneJson["data"]["item"]["isFree"]), sceneFolder, lexikonID);
                result.sceneId = sceneID;
                result.categoryInString = category;
                result.category = (CatType)Enum.Parse(typeof(CatType), category);
                result.categoryPath = categoryPath;
                string imageURL = null;
                // The requested image type picks which of the container's URLs is downloaded. The
                // same choice decides below which sprite field is filled.
                switch (imageType)
                {
                    case ImageType.icon:
                        imageURL = result.iconImageUrl;
                        break;
                    case ImageType.small:
                        imageURL = result.smallImageUrl;
                        break;
                    case ImageType.full:
                        imageURL = result.fullImageUrl;
                        break;
                }
                DownloadStruct imageDownload = RenderPlayer.downloadManager.CreateDownload(imageURL);
                yield return StartCoroutine(imageDownload.WaitForDownload());
                // Waits one more frame end after the download before the texture is used.
                yield return new WaitForEndOfFrame();
                if (String.IsNullOrEmpty(imageDownload.error))
                {
                    if (imageDownload.texture != null)
                    {
                        Texture2D texture = imageDownload.texture;
                        // Clamp stops edge pixels from wrapping to the opposite side when the
                        // sprite is drawn.
                        texture.wrapMode = TextureWrapMode.Clamp;
                        switch (imageType)
                        {
                            case ImageType.icon:
                                  // Crops a centred square whose side is the texture height. For
                                  // example, a 300x200 texture gives the rect (50, 0, 200, 200).
                                  result.iconImage = Sprite.Create(texture, new Rect((texture.width - texture.height)/2, 0, texture.height, texture.height), new Vector2(0.5f, 0.5f));
                                break;
                            case ImageType.small:
                                result.smallImage = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                                break;
                            case ImageType.full:
                                result.fullImage = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                                break;
                        }
                        
                    }
                    else
                        Debug.Log("Nincs textúra");
                }
                else
                {
                    // A failed image download marks the whole result as failed, so no container is
                    // returned without its image.
                    sceneResults.success = false;
                    Debug.Log("Hiba a textúra letöltésében");
                }

            }
            else
            {
                sceneResults.success = false;
                Debug.Log("Hibás scene ID");
            }
            // The success flag alone decides whether the built container is published through
            // lastDownloadedContainer.
            if (sceneResults.success)
                lastDownloadedContainer = result;
            else
                lastDownloadedContainer = null;
            yield return null;
        }
        public virtual IEnumerator SetupContainer(GalvoDex3DContainer container, int index, string specialContainer)
        {
            GameObject projectContainerPrefab = null;
            
            // An empty name uses the active view's container prefab. Any other name is loaded from
            // Resources/Prefabs, and Instantiate fails if no such prefab exists.
            if (specialContainer == String.Empty)
            {
                projectContainerPrefab = (GameObject)Instantiate(appController.views.activeView.container);
            }
            else
            {
                GameObject specialPrefab = (GameObject)Resources.Load("Prefabs/" + specialContainer, typeof(GameObject));
                projectContainerPrefab = (GameObject)Instantiate(specialPrefab);
            }
            GalvoDexAppProject project = projectContainerPrefab.GetComponent<GalvoDexAppProject>();
            tempProject = project;
            project.container = container;
            // The container is assigned before InitProject, so initialisation can read it.
            project.InitProject();         
            // Passing false keeps the prefab's local layout values instead of preserving its world
            // position under the new parent.
            projectContainerPrefab.transform.SetParent(appController.manager.pageHolder.transform, false);
            // Puts the new entry at the active view's firstIndex among the page holder's children.
            projectContainerPrefab.transform.SetSiblingIndex(appController.views.activeView.firstIndex);
            projectContainerPrefab.transform.localScale = new Vector3(1, 1, 1);
			m3DStatic.RevereseTextAlignment(project.title);
			m3DStatic.RevereseTextAlignment(project.description);
			// The list view prefers the icon, then small, then full. The big view prefers full,
			// then small, then icon, and the preview view leaves the sprite as the prefab set it.
			// Unity objects test false when null, so the first image actually downloaded is used.
			switch (appController.views.activeView.type)
            {
                case ViewType.list:
                    if (container.iconImage)
                        project.mainImage.sprite = container.iconImage;
                    else if (container.smallImage)
                        project.mainImage.sprite = container.smallImage;
                    else if (container.fullImage)
                        project.mainImage.sprite = container.fullImage;
                    break;
                case ViewType.big:
                    if (container.fullImage)
                        project.mainImage.sprite = container.fullImage;
                    else if (container.smallImage)
                        project.mainImage.sprite = container.smallImage;
                    else if (container.iconImage)
                        project.mainImage.sprite = container.iconImage;
                    break;
                case ViewType.preview:

                    break;

            }
            // For right-to-left languages, both texts are converted with the description's style
            // and measured against their own rect widths. Otherwise each is fitted to its own text
            // component.
            if (appController.language.isRTL)
            {
                GUIStyle style = m3DStatic.GetDefaultStyle(project.description);
                project.title.text = kConverter.TextToRTL(container.title, project.title.rectTransform.rect.width, style, false, false, true);
                project.description.text = kConverter.TextToRTL(container.description, project.description.rectTransform.rect.width, style, false, false, true);
            }
            else
            {
                project.title.text = m3DStatic.FitTextToRectWithDots(container.title, project.title);
                project.description.text = m3DStatic.FitTextToRectWithDots(container.description, project.description);
            }
            
            yield return null;
        }
    }
