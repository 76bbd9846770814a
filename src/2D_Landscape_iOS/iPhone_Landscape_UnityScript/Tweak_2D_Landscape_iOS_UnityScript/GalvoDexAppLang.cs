/*
 * Loads localized UI strings from language service files, writes them into the scene's Text
 * objects, and mirrors text alignment for right-to-left languages. Awake parses the list of
 * selectable languages. Start builds the language picker and runs SetLanguage, which waits for
 * GetJSON to choose and parse the current language's service text and set isRTL; SetLanguageItems
 * then fills the id-to-text table, SetLanguageElements writes it into the scene, and SetLayout
 * runs when the direction changed. A string is looked up first in the current service, then in the
 * default language's service, then in any other app-supported language with the same text
 * direction. The fields service, serviceDefault and json are written by GetJSON and read by every
 * lookup, so lookups give results only after GetJSON has run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using RTLNS;
using NativeEdit;

/// <summary>
/// The component's state is the current translation table, the parsed service data and the
/// right-to-left flags. Every method reads the manager of the GalvoDexAppController fetched in
/// Awake.
/// </summary>
[Serializable]
public class GalvoDexAppLang : MonoBehaviour
{
    /// <summary>
    /// Current id-to-text table, rebuilt from scratch by SetLanguageItems on every language load.
    /// Lookups scan it linearly and stop at the first matching id, so an id added twice resolves to
    /// the earlier entry. Until the first load finishes the table is empty and every lookup returns
    /// null.
    /// </summary>
    private LanguageItem[] languageItems = new LanguageItem[0];
    /// <summary>
    /// Active language id. SetLanguage copies it from the manager, and GetJSON rewrites it through
    /// LanguageData.GetUppercaseLanguageId before comparing it with internal file ids and
    /// supported-language ids.
    /// </summary>
    public string languageId = "en";
    /// <summary>
    /// Raw service text of the current language as chosen by GetJSON. The lookup methods run a
    /// substring test on it before indexing the parsed json.
    /// </summary>
    private string service;
    /// <summary>
    /// Raw service text of the manager's default language, kept as the second source for lookups.
    /// GetJSON assigns it only when a file with the default id exists; otherwise it keeps its
    /// earlier value.
    /// </summary>
    private string serviceDefault;
    /// <summary>
    /// Parsed form of service, replaced by GetJSON. GetStringFromJSON reads its valdatroApp section
    /// and GetStringFromJSONWithParent reads its windows section.
    /// </summary>
    private JsonData json;
    /// <summary>
    /// Controller on the same GameObject, fetched in Awake. Its manager holds the shared language
    /// id, the default id, the app-supported languages and the page URL that ChangeLanguage
    /// rewrites.
    /// </summary>
    private GalvoDexAppController appController;

    /// <summary>
    /// Languages described in the service file's supportedLanguages object, each with caption,
    /// direction and order. Awake fills it before Start runs, so the picker and GetJSON's direction
    /// check see parsed data. CheckIdInEveryService uses it to compare text directions.
    /// </summary>
    public SupportedLanguageStruct[] supportedLanguages = new SupportedLanguageStruct[0];

    /// <summary>
    /// Set while ChangeLanguage runs its body, so a nested call during that body is ignored. It is
    /// cleared again before ChangeLanguage returns, while the coroutines it started may still be
    /// running.
    /// </summary>
    private bool changingLanguage;
    /// <summary>
    /// True when the current language's supportedLanguages entry is right-to-left. GetJSON sets it.
    /// It decides whether strings pass through kConverter.TextToRTL and which branch
    /// SetLanguageElements takes.
    /// </summary>
    public bool isRTL;
    /// <summary>
    /// Whether the scene's Text alignments are currently mirrored. SetLanguageElements compares it
    /// with isRTL and calls SetLayout only when the two differ, so alignment is never flipped twice
    /// in the same direction.
    /// </summary>
    public bool isRTLLayoutActive = false;

    /// <summary>
    /// Objects that always get the RTL conversion in right-to-left mode. Membership is tested
    /// before the NativeEditBox check, so a listed object under an edit box still receives
    /// converted text.
    /// </summary>
    public GameObject[] keepRTLAlways;

    /// <summary>
    /// Returns the stored translation for an id, or null when no item has that id or the table is
    /// not loaded yet. In right-to-left mode a non-empty result goes through kConverter.TextToRTL
    /// on every call, so callers receive the converted string rather than the stored one.
    /// </summary>
    public virtual string GetLanguageItem(string id)
    {
        string text = null;
        for (int i = 0; i < languageItems.Length; i++)
            if (languageItems[i].translationId == id)
            {
                text = languageItems[i].translationValue;
                break;
            }
        // Null and empty results skip conversion and are returned as they are.
        if (isRTL && !string.IsNullOrEmpty(text))
        {
            text = kConverter.TextToRTL(text);
        }
        return text;
    }

    /// <summary>
    /// Variant for a specific Text field that also supports one substitution and fits the result to
    /// the field. An id of the form key&amp;old&amp;new looks up key and replaces every occurrence
    /// of old with new. For example, "search_results&amp;%n&amp;12" reads search_results and turns
    /// "%n results" into "12 results". Right-to-left text is converted against the field's width
    /// and style; left-to-right text is fitted by m3DStatic.FitTextToRectWithSize.
    /// </summary>
    public virtual string GetLanguageItem(string _id, Text _field)
    {
        string id = _id;
        string text = null;
        string[] parameter = new string[0];
        // With an ampersand, the id must split into at least three parts, because indexes 1 and 2
        // are read unconditionally; fewer parts throw IndexOutOfRangeException. Any parts after
        // the third are ignored.
        if (id.Contains("&"))
        {
            // "&"[0] is the char '&', which selects the char overload of Split.
            string[] idParameters = id.Split("&"[0]);
            id = idParameters[0];
            // parameter ends as [old, new]; AddArrays appends each value as a one-element array.
            parameter = (string[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), (Array) parameter, (Array) new string[] {idParameters[1]});
            parameter = (string[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), (Array) parameter, (Array) new string[] {idParameters[2]});
        }
        // Same first-match scan as the single-argument overload, using only the key part of the
        // id.
        for (int i = 0; i < languageItems.Length; i++)
            if (languageItems[i].translationId == id)
            {
                text = languageItems[i].translationValue;
                break;
            }

        // The default style is read even when no text is found. Only the right-to-left conversion
        // below uses it.
        GUIStyle style = m3DStatic.GetDefaultStyle(_field);
        // Substitution runs only when a pair was parsed and the key was found. A missing key
        // leaves text null, and the method returns null.
        if (parameter.Length > 0 && text != null)
            text = text.Replace(parameter[0], parameter[1]);
        if (!string.IsNullOrEmpty(text))
        {
            // The right-to-left branch passes the field's rect width, its style and its GameObject
            // to TextToRTL. It does not assign the field; the caller receives the converted
            // string.
            if (isRTL)
                text = kConverter.TextToRTL(text, _field.rectTransform.rect.width, style, false, false, true, _field.gameObject);
            else
            {
                // The field receives the unfitted string first and is then handed to
                // FitTextToRectWithSize. The fitted string is only returned, not written back to
                // the field here.
                _field.text = text;
                text = m3DStatic.FitTextToRectWithSize(text, _field);
            }
        }
        return text;
    }

    /// <summary>
    /// Finds the supportedLanguages entry whose id equals the argument, or returns null if there is
    /// none. CheckIdInEveryService uses the null result to skip languages without an entry.
    /// </summary>
    SupportedLanguageStruct GetSupportedLanguage(string id)
    {
        SupportedLanguageStruct supportedLanguage = null;
        foreach (var su in supportedLanguages)
        {
            if (su.id == id)
            {
                supportedLanguage = su;
                break;
            }
        }

        return supportedLanguage;
    }

    /// <summary>
    /// Runs before Start, so supportedLanguages is built from the service file before
    /// SetLanguagePicker and GetJSON use it. An InternalData object must exist in the scene;
    /// FindObjectOfType returns null otherwise, and reading internalFiles then throws.
    /// </summary>
    public virtual void Awake()
    {
        // Both components must sit on the same GameObject, because every later step reads
        // appController.manager.
        appController = GetComponent<GalvoDexAppController>();

        // The service text is cleaned by kJson.CleanJsonDataString before LitJson parses it, and
        // invalid JSON throws here. SetupSupportedLanguages always returns an array, so
        // supportedLanguages is non-null after Awake.
        string fakeService = kJson.CleanJsonDataString(((InternalData) FindObjectOfType(typeof(InternalData))).internalFiles.service.text);
        var fakeJson = JsonMapper.ToObject<JsonData>(fakeService);
        supportedLanguages = SetupSupportedLanguages(fakeJson);
    }

    /// <summary>
    /// StartCoroutine runs SetLanguage up to its first yield immediately, and that yield starts
    /// GetJSON, which runs up to its final yield. So service, json and isRTL are already set when
    /// SetLanguagePicker executes, while SetLanguageItems and the scene update happen on a later
    /// frame.
    /// </summary>
    public virtual void Start()
    {
        StartCoroutine_Auto(SetLanguage());
        SetLanguagePicker();
    }

    /// <summary>
    /// No per-frame work. Changes happen through Start, ChangeLanguage and the coroutines they
    /// start.
    /// </summary>
    public virtual void Update()
    {
    }

    /// <summary>
    /// Fills the "Language Picker Holder" object with one item per language that appears both in
    /// supportedLanguages and in the manager's appSupportedLanguages, in supportedLanguages order.
    /// Each item shows the caption and, when a flag texture exists under Sprites/LanguageFlags, a
    /// flag sprite. The item for the manager's current language is activated. Nothing happens when
    /// the holder is not found.
    /// </summary>
    public virtual void SetLanguagePicker()
    {
        GameObject picker = m3DStatic.FindObject(gameObject, "Language Picker Holder");
        if (picker != null)
        {
            // Rebuilds the list from the service file if it is null at this point.
            if (Boo.Lang.Runtime.RuntimeServices.op_Equality((Array) supportedLanguages, (Array) null))
            {
                string fakeService = kJson.CleanJsonDataString(((InternalData) FindObjectOfType(typeof(InternalData))).internalFiles.service.text);
                var fakeJson = JsonMapper.ToObject<JsonData>(fakeService);
                supportedLanguages = SetupSupportedLanguages(fakeJson);
            }

            // The loop below indexes supportedLanguages, so it runs only when the array is
            // non-null.
            if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(supportedLanguages, null))
            {
                for (int i = 0; i < supportedLanguages.Length; i++)
                {
                    // Languages the app does not list in appSupportedLanguages get no picker item.
                    if (IsAppSupportLanguage(supportedLanguages[i].id))
                    {
                        // Every item is created from the same prefab; only its name is made
                        // language-specific below.
                        GameObject languagePickerItem = (GameObject) Resources.Load("Prefabs/language_%id%", typeof(GameObject));
                        // A missing prefab skips the item without any message.
                        if (languagePickerItem != null)
                        {
                            GameObject pickerItem = (GameObject) Instantiate(languagePickerItem);
                            GalvoDexAppLanguagePickerItem item =
                                pickerItem.GetComponent<GalvoDexAppLanguagePickerItem>();
                            // For right-to-left languages, SetupSupportedLanguages has already
                            // converted this caption.
                            item.text.text = supportedLanguages[i].caption;
                            Texture2D tex =
                                (Texture2D) Resources.Load("Sprites/LanguageFlags/flag_" + supportedLanguages[i].id, typeof(Texture2D));
                            // The sprite covers the whole texture and has a centered pivot.
                            if (tex != null)
                                item.flagImage.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height),
                                    new Vector2(0.5f, 0.5f));
                            // The clone's name starts as the prefab name plus "(Clone)". Replacing
                            // %id% with the language id and dropping the suffix gives names such
                            // as language_en, which ChangeLanguage later finds with
                            // GameObject.Find("language_" + id).
                            pickerItem.name =
                                pickerItem.name.Replace("%id%", supportedLanguages[i].id);
                            pickerItem.name = pickerItem.name.Replace("(Clone)", string.Empty);
                            // Passing false keeps the item's local layout values instead of
                            // preserving its world position under the new parent.
                            pickerItem.transform.SetParent(picker.transform, false);
                            item.id = supportedLanguages[i].id;
                            // An item with an empty caption is destroyed. Destroy takes effect at
                            // the end of the frame, so the activation check below still runs on
                            // that item.
                            if (item.text.text == string.Empty)
                            {
                                Destroy(pickerItem);
                            }
                            // The comparison uses the manager's id exactly as stored there,
                            // without upper-casing.
                            if (item.id == appController.manager.languageId)
                                item.ActivateUI();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// True if any entry of the manager's appSupportedLanguages has exactly this id. An empty list
    /// or no match gives false, and the comparison is case-sensitive string equality.
    /// </summary>
    public virtual bool IsAppSupportLanguage(string _id)
    {
        bool value = false;
        for (int i = 0; i < appController.manager.appSupportedLanguages.Length; i++)
        {
            if (appController.manager.appSupportedLanguages[i].id == _id)
            {
                value = true;
                break;
            }
            else
            {
                // Reset on each miss. A match sets true and breaks the loop, so the final value
                // shows whether any entry matched.
                value = false;
            }
        }

        return value;
    }

    /// <summary>
    /// Turns the service JSON's supportedLanguages object into an array with one struct per member.
    /// The member key becomes the id, and the struct fields come from caption, captionHu, latin,
    /// arNum, order and textDir. Members are appended in enumeration order; order is stored but not
    /// used for sorting here. When the input is null or lacks the key, the result is a single entry
    /// built from kConstants defaults, so the method never returns null.
    /// </summary>
    public virtual SupportedLanguageStruct[] SetupSupportedLanguages(JsonData _service)
    {
        SupportedLanguageStruct[] tempSupportedLanguages = null;
        if (_service != null && kJson.JsonContainsKey(_service, "supportedLanguages"))
        {
            // An object that is present but has no members yields an empty array, not the default
            // entry.
            tempSupportedLanguages = new SupportedLanguageStruct[0];
            foreach (KeyValuePair<string, JsonData> node in _service["supportedLanguages"])
            {
                // Any exception while reading one member, such as a missing field, drops that
                // member, and the loop continues with the next one.
                try
                {
                    var id = node.Key;
                    var json = node.Value;
                    SupportedLanguageStruct tempStruct = new SupportedLanguageStruct();
                    tempStruct.id = kJson.JsonToString(id);
                    tempStruct.caption = kJson.JsonToString(json["caption"]);
                    tempStruct.captionHu = kJson.JsonToString(json["captionHu"]);
                    tempStruct.isLatin = kJson.JsonToBoolean(json["latin"]);
                    tempStruct.arabNum = kJson.JsonToBoolean(json["arNum"]);
                    tempStruct.order = kJson.JsonToInt(json["order"]);
                    // Unrecognised direction strings become left-to-right; see
                    // TextDirectionToEnumApp.
                    tempStruct.textDirection = TextDirectionToEnumApp(kJson.JsonToString(json["textDir"]));

                    if (tempStruct.textDirection == TextDirection.RightToLeft)
                    {
                        // Right-to-left captions are converted once here, and the picker shows the
                        // converted text.
                        tempStruct.caption = kConverter.TextToRTL(tempStruct.caption);
                        tempSupportedLanguages = (SupportedLanguageStruct[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(SupportedLanguageStruct), (Array) tempSupportedLanguages, (Array) new SupportedLanguageStruct[] {tempStruct});
                    }
                    else
                    {
                        // Both branches append the same way; they differ only in the caption
                        // conversion.
                        tempSupportedLanguages = (SupportedLanguageStruct[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(SupportedLanguageStruct), (Array) tempSupportedLanguages, (Array) new SupportedLanguageStruct[] {tempStruct});
                    }
                }
                catch (Exception e)
                {
                }
            }
        }
        else
        {
            // Fallback entry: left-to-right, Latin script, order 0, with id and captions taken
            // from kConstants.
            SupportedLanguageStruct ruleTest = new SupportedLanguageStruct();
            ruleTest.id = kConstants.LANGUAGE_DEFAULT;
            ruleTest.caption = kConstants.LANGUAGE_DEFAULT_CAPTION;
            ruleTest.captionHu = kConstants.LANGUAGE_DEFAULT_CAPTION;
            ruleTest.isLatin = true;
            ruleTest.arabNum = false;
            ruleTest.order = 0;
            ruleTest.textDirection = TextDirection.LeftToRight;
            tempSupportedLanguages = new SupportedLanguageStruct[]{ruleTest};
        }

        return tempSupportedLanguages;
    }

    /// <summary>
    /// Maps a textDir string to the enum by comparing the trimmed, lower-cased input, so the
    /// kConstants values can match only if they are lower-case. Anything else, including an empty
    /// string, gives LeftToRight. A null argument throws, and SetupSupportedLanguages handles that
    /// by dropping the entry.
    /// </summary>
    private TextDirection TextDirectionToEnumApp(string directionString)
    {
        TextDirection direction = TextDirection.LeftToRight;
        string text = directionString.Trim().ToLower();
        if (text == kConstants.TEXT_DIRECTION_LTR) direction = TextDirection.LeftToRight;
        else if (text == kConstants.TEXT_DIRECTION_RTL) direction = TextDirection.RightToLeft;

        return direction;
    }

    /// <summary>
    /// Switches to another language id. Calls made while a switch is being processed, and calls
    /// with the current manager id, do nothing. The steps run in a fixed order: UI feedback,
    /// deactivating the old picker item, saving the choice, rewriting the page URL, updating the
    /// manager id, and finally restarting SetLanguage and the page reload.
    /// </summary>
    public virtual void ChangeLanguage(string id)
    {
        if (!changingLanguage)
        {
            if (id != appController.manager.languageId)
            {
                // The loading panel is faded in only if it is not already visible.
                if (!appController.loadingPanel.gameObject.activeInHierarchy)
                    appController.loadingPanel.LoadingPanelInFade();

                // Scrolling to the top runs as its own coroutine and is not awaited.
                StartCoroutine_Auto(appController.utilities.ScrollTop());

                changingLanguage = true;
                // Finds the old item by the current manager id, so this must run before that id is
                // replaced. If no object named language_<current id> exists, GameObject.Find
                // returns null and GetComponent throws; the choice is then not saved, and
                // changingLanguage stays set.
                GameObject.Find("language_" + appController.manager.languageId)
                    .GetComponent<GalvoDexAppLanguagePickerItem>().DeactivateUI();
                // Stores the raw id under the PlayerPrefs key languageId.
                PlayerPrefs.SetString("languageId", id);
                languageId = id;

                // The RenderPlayer's template URL has each LANGUAGETEMPLATE placeholder replaced
                // by the id as returned by LanguageData.GetUppercaseLanguageId.
                appController.manager.htmlURL = ((RenderPlayer) FindObjectOfType(typeof(RenderPlayer)))
                    .galvoDexOpenUrlLangTemplate.Replace("LANGUAGETEMPLATE",
                        LanguageData.GetUppercaseLanguageId(languageId));
                // Must happen before SetLanguage starts, because SetLanguage copies its id from
                // the manager.
                appController.manager.languageId = id;

                // Both coroutines start in the same frame, so the page reload does not wait for
                // the new strings to be loaded.
                StartCoroutine_Auto(SetLanguage());
                StartCoroutine_Auto(appController.manager.ReloadPage());
                changingLanguage = false;
            }
        }
    }

    /// <summary>
    /// Reloads strings for the manager's current language. It copies the id, waits until GetJSON
    /// has chosen and parsed the service text, and then rebuilds the table and applies it to the
    /// scene.
    /// </summary>
    public virtual IEnumerator SetLanguage()
    {
        languageId = appController.manager.languageId;
        yield return StartCoroutine_Auto(GetJSON());
        SetLanguageItems();
    }

    /// <summary>
    /// Rebuilds languageItems from scratch, with one LanguageItem per UI id. Each value comes from
    /// GetStringFromJSON (valdatroApp section) or GetStringFromJSONWithParent (windows section),
    /// including their fallbacks. The array order is the order SetLanguageElements uses to pair
    /// items with scene objects. Each AddArrays call concatenates into a new array. Values the
    /// lookups cannot resolve are stored as returned, whether null, empty or the MISSING marker.
    /// </summary>
    public virtual void SetLanguageItems()
    {
        // Clearing first means no string from the previous language survives a reload.
        languageItems = new LanguageItem[0];
        // Unless noted otherwise, the LanguageItem id and the valdatroApp key are the same string.
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("adv_guest_title", GetStringFromJSON("adv_guest_title"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("adv_guest_desc", GetStringFromJSON("adv_guest_desc"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("adv_guest_bottom", GetStringFromJSON("adv_guest_bottom"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("adv_user_title", GetStringFromJSON("adv_user_title"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("adv_user_desc", GetStringFromJSON("adv_user_desc"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("adv_user_bottom", GetStringFromJSON("adv_user_bottom"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("adv_premium_title", GetStringFromJSON("adv_premium_title"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("adv_premium_desc", GetStringFromJSON("adv_premium_desc"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("adv_premium_bottom", GetStringFromJSON("adv_premium_bottom"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("adv_scene_number_premium", GetStringFromJSON("adv_scene_number_premium"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("adv_scene_number_user", GetStringFromJSON("adv_scene_number_user"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("adv_free_number", GetStringFromJSON("adv_free_number"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("loading_error", GetStringFromJSON("loading_error"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("loading_reload", GetStringFromJSON("loading_reload"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("load_more_big", GetStringFromJSON("load_more_big"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("load_more_list", GetStringFromJSON("load_more_list"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("no_search_result", GetStringFromJSON("no_search_result"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("header_title", GetStringFromJSON("header_title"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("search_placeholder", GetStringFromJSON("search_placeholder"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("login_placeholder", GetStringFromJSON("login_placeholder"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("password_placeholder", GetStringFromJSON("password_placeholder"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("login_stay_logged_in", GetStringFromJSON("login_stay_logged_in"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("login_button_text", GetStringFromJSON("login_button_text"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("login_error", GetStringFromJSON("login_error"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("create_account", GetStringFromJSON("create_account"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem),(Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("reload", GetStringFromJSON("reload"))});
        
        // These ids are used as literal JSON keys, and both the Contains check and the LitJson
        // lookup are case-sensitive. The service file must therefore use exactly this
        // capitalisation.
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("ALLText", GetStringFromJSON("ALLText"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("NEWText", GetStringFromJSON("NEWText"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("FAVText", GetStringFromJSON("FAVText"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("FOLText", GetStringFromJSON("FOLText"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("KEMText", GetStringFromJSON("KEMText"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("BIOText", GetStringFromJSON("BIOText"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("MATText", GetStringFromJSON("MATText"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("FIZText", GetStringFromJSON("FIZText"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("TCHText", GetStringFromJSON("TCHText"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("TORText", GetStringFromJSON("TORText"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("VIZText", GetStringFromJSON("VIZText"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("RECText", GetStringFromJSON("RECText"))});

        // Registration form texts. A key spelled differently in the JSON is not found and falls
        // through to the default and cross-language searches.
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("register_username_placeholder", GetStringFromJSON("register_username_placeholder"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("register_email_placeholder", GetStringFromJSON("register_email_placeholder"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("register_email_confirm_placeholder", GetStringFromJSON("register_email_confirm_placeholder"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("register_password_placeholder", GetStringFromJSON("register_password_placeholder"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("register_password_info", GetStringFromJSON("register_password_info"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("register_password_confirm_placeholder", GetStringFromJSON("register_password_confirm_placeholder"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("register_country_placeholder", GetStringFromJSON("register_country_placeholder"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("register_city_placeholder", GetStringFromJSON("register_city_placeholder"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("register_institution_placeholder", GetStringFromJSON("register_institution_placeholder"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("register_neccesary", GetStringFromJSON("register_neccesary"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("register_create", GetStringFromJSON("register_create"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("register_error", GetStringFromJSON("register_error"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("register_error_panel", GetStringFromJSON("register_error_panel"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("registration_necessary", GetStringFromJSON("registration_necessary"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("register_country_pick", GetStringFromJSON("register_country_pick"))});

        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("sandwich_login", GetStringFromJSON("sandwich_login"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("sandwich_register", GetStringFromJSON("sandwich_register"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("sandwich_premium", GetStringFromJSON("sandwich_premium"))});
        // The item id and the JSON key differ here. Both sandwich_app_tittle and the later
        // about_app_title take their value from header_title, so they always show the same text as
        // the header title.
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("sandwich_app_tittle", GetStringFromJSON("header_title"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("sandwich_publisher", GetStringFromJSON("sandwich_publisher"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("sandwich_subscribe", GetStringFromJSON("sandwich_subscribe"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("sandwich_rate", GetStringFromJSON("sandwich_rate"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("sandwich_about", GetStringFromJSON("sandwich_about"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("sandwich_mozaik", GetStringFromJSON("sandwich_mozaik"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("sandwich_settings", GetStringFromJSON("sandwich_settings"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("sandwich_exit", GetStringFromJSON("sandwich_exit"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("sandwich_go_back", GetStringFromJSON("sandwich_go_back"))});

        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("about_app_title", GetStringFromJSON("header_title"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("about_publisher", GetStringFromJSON("about_publisher"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("about_rights_reserved", GetStringFromJSON("about_rights_reserved"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("about_version", GetStringFromJSON("about_version"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("about_legal", GetStringFromJSON("about_legal"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("about_eula", GetStringFromJSON("about_eula"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("about_send_feedback", GetStringFromJSON("about_send_feedback"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("about_go_back", GetStringFromJSON("about_go_back"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("about_contact", GetStringFromJSON("about_contact"))});

        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("container_free_reset_big", GetStringFromJSON("container_free_reset_big"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("container_free_reset_list", GetStringFromJSON("container_free_reset_list"))});

        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("profile_logout", GetStringFromJSON("profile_logout"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("profile_buy_premium", GetStringFromJSON("profile_buy_premium"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("profile_profile", GetStringFromJSON("profile_profile"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("profile_username", GetStringFromJSON("profile_username"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("profile_email", GetStringFromJSON("profile_email"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("profile_country", GetStringFromJSON("profile_country"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("profile_account", GetStringFromJSON("profile_account"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("profile_account_type", GetStringFromJSON("profile_account_type"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("profile_account_type", GetStringFromJSON("profile_account_type"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("details_extras_free", GetStringFromJSON("details_extras_free"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("details_extras_animation", GetStringFromJSON("details_extras_animation"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("details_extras_narration", GetStringFromJSON("details_extras_narration"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("details_extras_animnarr", GetStringFromJSON("details_extras_animnarr"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("details_extras_vr", GetStringFromJSON("details_extras_vr"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("details_extras_walk", GetStringFromJSON("details_extras_walk"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("details_extras_exercises", GetStringFromJSON("details_extras_exercises"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("details_favorite", GetStringFromJSON("details_favorite"))});
        // Read from windows.game.title instead of valdatroApp, via GetStringFromJSONWithParent.
        // That path never searches other languages, so a title missing from both the current and
        // the default service stays null and is skipped when applying.
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("details_extras_game", GetStringFromJSONWithParent("title", "game"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("details_share", GetStringFromJSON("details_share"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("details_similiar", GetStringFromJSON("details_similiar"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("details_all_category", GetStringFromJSON("details_all_category"))});

        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("options_app_title", GetStringFromJSON("options_app_title"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("options_app_publisher", GetStringFromJSON("options_app_publisher"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("options_delete_favorites", GetStringFromJSON("options_delete_favorites"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("options_delete_recent", GetStringFromJSON("options_delete_recent"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("options_stay_logged", GetStringFromJSON("options_stay_logged"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("options_watch_premium", GetStringFromJSON("options_watch_premium"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("options_restrict_data", GetStringFromJSON("options_restrict_data"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("options_language", GetStringFromJSON("options_language"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("options_go_back", GetStringFromJSON("options_go_back"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("options_go_back_sub", GetStringFromJSON("options_go_back_sub"))});

        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("quit_title", GetStringFromJSON("quit_title"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("quit_question", GetStringFromJSON("quit_question"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("quit_yes", GetStringFromJSON("quit_yes"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("quit_no", GetStringFromJSON("quit_no"))});

        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("register_star", GetStringFromJSON("register_star"))});

        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("no_search_result", GetStringFromJSON("no_search_result"))});

        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("suggested_category", GetStringFromJSON("suggested_category"))});

        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("rate_title", GetStringFromJSON("rate_title"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("rate_desc", GetStringFromJSON("rate_desc"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("rate_positive", GetStringFromJSON("rate_positive"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("rate_neutral", GetStringFromJSON("rate_neutral"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("rate_negative", GetStringFromJSON("rate_negative"))});

        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("login_toast", GetStringFromJSON("login_toast"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("login_no_fill", GetStringFromJSON("login_no_fill"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("logout", GetStringFromJSON("logout"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("register_success", GetStringFromJSON("register_success"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("register_failure", GetStringFromJSON("register_failure"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("register_try_again", GetStringFromJSON("register_try_again"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("register_error_email", GetStringFromJSON("register_error_email"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("register_error_pass", GetStringFromJSON("register_error_pass"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("search_results", GetStringFromJSON("search_results"))});

        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("profile_premium", GetStringFromJSON("profile_premium"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("profile_free", GetStringFromJSON("profile_free"))});

        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("favorites_deleted", GetStringFromJSON("favorite_deleted"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("recent_deleted", GetStringFromJSON("recent_deleted"))});

        // Picker captions come from supportedLanguages, not from these items.
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("language_english", GetStringFromJSON("language_english"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("language_hungarian", GetStringFromJSON("language_hungarian"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("language_go_back", GetStringFromJSON("language_go_back"))});

        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("feedback_message_placeholder", GetStringFromJSON("feedback_message_placeholder"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("feedback_email_placeholder", GetStringFromJSON("feedback_email_placeholder"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("feedback_send_button", GetStringFromJSON("feedback_send_button"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("feedback_header", GetStringFromJSON("feedback_header"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("feedback_success", GetStringFromJSON("feedback_success"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("feedback_fail", GetStringFromJSON("feedback_fail"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("feedback_error_email_empty", GetStringFromJSON("feedback_error_email_empty"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("feedback_error_email_format", GetStringFromJSON("feedback_error_email_format"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("feedback_error_message_empty", GetStringFromJSON("feedback_error_message_empty"))});

        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("share_promo_galvodex", GetStringFromJSON("share_promo_galvodex"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("share_promo_website", GetStringFromJSON("share_promo_website"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("share_promo_text", GetStringFromJSON("share_promo_text"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("share_new_scenes", GetStringFromJSON("share_new_scenes"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("share_new_month", GetStringFromJSON("share_new_month"))});

        // The three dialog groups read titleMessage, dialogMessage and the button texts from their
        // dialog objects under windows. The free-limit dialog has no noButton entry.
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("dialog_session_free_title", GetStringFromJSONWithParent("titleMessage", "galvodexOpenPremiumContentDialog"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("dialog_session_free_dialog", GetStringFromJSONWithParent("dialogMessage", "galvodexOpenPremiumContentDialog"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("dialog_session_free_yes", GetStringFromJSONWithParent("yesButton", "galvodexOpenPremiumContentDialog"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("dialog_session_free_no", GetStringFromJSONWithParent("noButton", "galvodexOpenPremiumContentDialog"))});

        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("dialog_registration_title", GetStringFromJSONWithParent("titleMessage", "galvodexRegisterNewAccountDialog"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("dialog_registration_dialog", GetStringFromJSONWithParent("dialogMessage", "galvodexRegisterNewAccountDialog"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("dialog_registration_yes", GetStringFromJSONWithParent("yesButton", "galvodexRegisterNewAccountDialog"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("dialog_registration_no", GetStringFromJSONWithParent("noButton", "galvodexRegisterNewAccountDialog"))});

        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("dialog_limit_title", GetStringFromJSONWithParent("titleMessage", "galvodexFreeLimitReachedDialog"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("dialog_limit_dialog", GetStringFromJSONWithParent("dialogMessage", "galvodexFreeLimitReachedDialog"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("dialog_limit_yes", GetStringFromJSONWithParent("yesButton", "galvodexFreeLimitReachedDialog"))});
        
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("options_energy", GetStringFromJSON("options_energy"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("options_energy_enabled", GetStringFromJSON("options_energy_enabled"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("options_energy_disabled", GetStringFromJSON("options_energy_disabled"))});

        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("recent_empty", GetStringFromJSON("recent_empty"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("favorites_empty", GetStringFromJSON("favorites_empty"))});

        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("SUGText", GetStringFromJSON("SUGText"))});

        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("options_choose_server", GetStringFromJSON("options_choose_server"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("options_server_pick", GetStringFromJSON("options_server_pick"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("options_us_server", GetStringFromJSON("options_us_server"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("options_eu_server", GetStringFromJSON("options_eu_server"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("options_zh_server", GetStringFromJSON("options_zh_server"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("options_cl_server", GetStringFromJSON("options_cl_server"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("options_nl_server", GetStringFromJSON("options_nl_server"))});

        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("sandwich_share", GetStringFromJSON("sandwich_share"))});

        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("register_prepanel_age", GetStringFromJSON("register_prepanel_age"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("register_prepanel_under16", GetStringFromJSON("register_prepanel_under16"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("register_prepanel_over16", GetStringFromJSON("register_prepanel_over16"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("register_read_privacy", GetStringFromJSON("register_read_privacy"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("register_button_info", GetStringFromJSON("register_button_info"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("register_profiling_title", GetStringFromJSON("register_profiling_title"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("register_profiling_description", GetStringFromJSON("register_profiling_description"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("register_newsletter", GetStringFromJSON("register_newsletter"))});
        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("register_password_not_valid", GetStringFromJSON("register_password_not_valid"))});

        languageItems = (LanguageItem[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), (Array) languageItems, (Array) new LanguageItem[] {new LanguageItem("register_name_placeholder", GetStringFromJSON("register_name_placeholder"))});
        
        // The table is applied only after the whole list is built, so every scene object is
        // updated from the same language in one pass.
        SetLanguageElements();
    }

    /// <summary>
    /// Chooses the service text for languageId, parses it into json and sets isRTL. languageId is
    /// upper-cased and compared with each internal language file id, and the file matching the
    /// manager's default id is captured as serviceDefault. When no file matches the current id, the
    /// default text is used and the manager's id is switched to the default id, while
    /// this.languageId keeps the requested value. The single yield at the end makes the caller's
    /// wait finish on the next frame.
    /// </summary>
    private IEnumerator GetJSON()
    {
        // The files come from the static RenderPlayer.renderPlayer instance, not from the
        // InternalData object Awake used.
        InternalFileStruct iFiles = RenderPlayer.renderPlayer.internalDataService.internalFiles;

        string defaultLanguageId = LanguageData.GetUppercaseLanguageId(appController.manager.defaultLanguageId);
        // Reset so that text from a previous language cannot be reused when the new id has no
        // file.
        service = null;
        for (int i = 0; i < iFiles.languages.Length; i++)
        {
            languageId = LanguageData.GetUppercaseLanguageId(languageId);
            if (iFiles.languages[i].id == languageId)
                service = iFiles.languages[i].service.text;
            if (iFiles.languages[i].id == defaultLanguageId)
                serviceDefault = iFiles.languages[i].service.text;
        }

        // Both null and empty file text trigger the fallback.
        if (string.IsNullOrEmpty(service))
        {
            service = serviceDefault;
            appController.manager.languageId = defaultLanguageId;
        }

        // Cleaned with kJson.CleanJsonDataString before LitJson parses it. Invalid JSON throws
        // here and ends GetJSON before isRTL is updated.
        json = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(service));
        
        // The first entry whose id equals languageId decides isRTL. If no entry matches, every
        // iteration sets false; with an empty array the loop body never runs and isRTL keeps its
        // previous value. For example, with entries [EN LTR, AR RTL] and languageId AR, the first
        // iteration sets false, and the second sets true and breaks.
        foreach (var su in supportedLanguages)
        {
            if (su.id == languageId && su.textDirection == TextDirection.RightToLeft)
            {
                isRTL = true;
                break;
            }
            else if (su.id == languageId && su.textDirection != TextDirection.RightToLeft)
            {
                isRTL = false;
                break;
            }
            else
            {
                isRTL = false;
            }
        }

        yield return null;
    }

    /// <summary>
    /// Resolves one valdatroApp string in three steps: the current service, then the default
    /// service, then any other app-supported language with the same text direction. Each step first
    /// checks whether the raw text contains the id anywhere. A hit is only a hint, because the id
    /// may also appear inside another key or value, such as logout inside profile_logout; the
    /// failed lookup is then caught and str stays null.
    /// </summary>
    public virtual string GetStringFromJSON(string id)
    {
        string str = null;
        // service must be non-null here, which holds once GetJSON has found a current or default
        // file.
        if (service.Contains(id))
        {
            try
            {
                str = kJson.JsonToString(json["valdatroApp"][id]);
            }
            catch (Exception e)
            {
            }
        }

        // Empty results fall through to the fallbacks just as null ones do.
        if (string.IsNullOrEmpty(str))
        {
            // The default service is parsed again on every call that reaches this branch. If the
            // default text contains the id but the lookup there fails, the result stays null, and
            // the cross-language search is not tried.
            if (!string.IsNullOrEmpty(serviceDefault) && serviceDefault.Contains(id))
            {
                try
                {
                    var fallbackJson = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(serviceDefault));
                    str = kJson.JsonToString(fallbackJson["valdatroApp"][id]);
                }
                catch (Exception e)
                {
                }
            }
            else
            {
                // Reached when the default text is empty or does not contain the id. This search
                // returns the literal MISSING when nothing is found; that marker is non-empty, so
                // SetLanguageElements displays it as the text.
                str = CheckIdInEveryService(id);
            }
        }

        return str;
    }

    /// <summary>
    /// Works like GetStringFromJSON but reads windows[parent][id], and falls back only to the
    /// default service, never to other languages. The substring test checks only id, not parent.
    /// For example, yesButton is found in the raw text whenever any dialog defines it; a lookup
    /// under a parent that lacks it then throws, and the exception is caught.
    /// </summary>
    public virtual string GetStringFromJSONWithParent(string id, string parent)
    {
        string str = null;
        if (service.Contains(id))
        {
            try
            {
                str = kJson.JsonToString(json["windows"][parent][id]);
            }
            catch (Exception e)
            {
            }
        }
        else
        {
            // Logs when id does not appear in the current raw text; the default service is still
            // tried.
            Debug.Log("Nincs benne");
        }
        if (string.IsNullOrEmpty(str))
        {
            // serviceDefault must be non-null here; a null value throws NullReferenceException.
            if (serviceDefault.Contains(id))
            {
                try
                {
                    var fallbackJson = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(serviceDefault));
                    str = kJson.JsonToString(fallbackJson["windows"][parent][id]);
                }
                catch (Exception e)
                {
                }
            }
        }

        return str;
    }

    /// <summary>
    /// Writes each non-empty translation into the scene object found for its id. The ids go to
    /// m3DStatic.FindObject in languageItems order, and the result is indexed in parallel, so the
    /// update runs only when both arrays have the same length. Afterwards, in left-to-right mode
    /// appText.ProcessTexts runs, and SetLayout mirrors alignment when the direction differs from
    /// the layout currently applied.
    /// </summary>
    private void SetLanguageElements()
    {
        // GalvoDexAppText must be on the same GameObject, because the left-to-right branch and the
        // final ProcessTexts call use it.
        GalvoDexAppText appText = GetComponent<GalvoDexAppText>();

        string[] ids = new string[0];
        foreach (var item in languageItems)
            ids = (string[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), (Array) ids, (Array) new string[] {item.translationId});

        GameObject[] texts = m3DStatic.FindObject(gameObject, ids);
        if (languageItems.Length == texts.Length)
        {
            for (int i = 0; i < languageItems.Length; i++)
            {
                // Empty values, and ids with no found object, are skipped, so the previous text
                // stays on screen. A found object with an empty value only produces a log message.
                if (!string.IsNullOrEmpty(languageItems[i].translationValue) && texts[i] != null)
                {
                    if (isRTL)
                    {
                        // Each target needs a Text component. Its rect width and default style are
                        // passed to the RTL conversion.
                        GUIStyle style = m3DStatic.GetDefaultStyle(texts[i].GetComponent<Text>());
                        if (m3DStatic.ArrayContains(keepRTLAlways, texts[i]))
                        {
                            texts[i].GetComponent<Text>().text = kConverter.TextToRTL(languageItems[i].translationValue, texts[i].GetComponent<Text>().rectTransform.rect.width, style, false, false, true, texts[i]);
                        }
                        else if (texts[i].transform.parent.gameObject.GetComponent<NativeEditBox>())
                        {
                            // Objects whose parent holds a NativeEditBox get the unconverted
                            // string, both as their Text and as the edit box placeholder. Every
                            // processed object must have a parent, because transform.parent is
                            // dereferenced for each one.
                            texts[i].GetComponent<Text>().text = languageItems[i].translationValue;
                            texts[i].transform.parent.gameObject.GetComponent<NativeEditBox>().placeholder = languageItems[i].translationValue;
                        } 
                        else
                        {
                            // Every other Text receives the converted string.
                            texts[i].GetComponent<Text>().text = kConverter.TextToRTL(languageItems[i].translationValue, texts[i].GetComponent<Text>().rectTransform.rect.width, style, false, false, true, texts[i]);
                        }
                    }
                    else
                    {
                        // In left-to-right mode, edit boxes are handled as in RTL mode. Text items
                        // with a GalvoDexAppTextItem are not set directly; they are handed to
                        // appText.AddToText together with their element's textGroup.
                        if (texts[i].transform.parent.gameObject.GetComponent<NativeEditBox>())
                        {
                            texts[i].GetComponent<Text>().text = languageItems[i].translationValue;
                            texts[i].transform.parent.gameObject.GetComponent<NativeEditBox>().placeholder = languageItems[i].translationValue;
                        } 
                        else if (texts[i].GetComponent<GalvoDexAppTextItem>())
                        {
                            appText.AddToText(texts[i].GetComponent<GalvoDexAppTextItem>().element.textGroup, texts[i].GetComponent<Text>(), languageItems[i].translationValue);
                        }
                        else 
                        {
                            texts[i].GetComponent<Text>().text = languageItems[i].translationValue;
                        }
                    }
                }
                else if (texts[i] != null)
                {
                    Debug.Log("Nincs translation value");
                }
            }
        }
        else
        {
            // Logs the found-object count next to the item count. On a mismatch no text is updated
            // at all, not even for ids that were found.
            Debug.Log(((Array) texts).Length + " nem " + languageItems.Length);
        }

        // ProcessTexts is skipped in right-to-left mode, where the texts were converted directly
        // above.
        if (!isRTL)
            appText.ProcessTexts();

        // Comparing with isRTLLayoutActive means two right-to-left loads in a row flip alignment
        // only once, and two left-to-right loads never flip it.
        if (isRTL && !isRTLLayoutActive)
            SetLayout(true);
        else if (!isRTL && isRTLLayoutActive)
            SetLayout(false);
    }

    /// <summary>
    /// Mirrors the horizontal alignment of every Text under this GameObject, including inactive
    /// ones. RTL turns UpperLeft, MiddleLeft and LowerLeft into their Right counterparts, and LTR
    /// does the reverse. Centered anchors are never touched.
    /// </summary>
    public virtual void SetLayout(bool _isRTL)
    {
        Text[] allText = FindAllText(gameObject);
        if (_isRTL)
        {
            foreach (Text text in allText)
            {
                TextAnchor anchor = text.alignment;

                // if RTL, left align becomes right align
                if (anchor == TextAnchor.LowerLeft)
                    text.alignment = TextAnchor.LowerRight;
                else if (anchor == TextAnchor.MiddleLeft)
                    text.alignment = TextAnchor.MiddleRight;
                else if (anchor == TextAnchor.UpperLeft)
                    text.alignment = TextAnchor.UpperRight;
            }

            // Recorded so SetLanguageElements knows that the mirroring has been applied.
            isRTLLayoutActive = true;
        }
        else
        {
            foreach (Text text in allText)
            {
                // Texts carrying GalvoDexAppTextRightAlignedDummy keep right alignment when
                // returning to LTR. The RTL pass records nothing about the original anchors, so
                // without this component a text that was right-aligned before RTL mode ends up
                // left-aligned after a round trip.
                GalvoDexAppTextRightAlignedDummy dummy = text.gameObject.GetComponent<GalvoDexAppTextRightAlignedDummy>();
                if (dummy == null)
                {
                    TextAnchor anchor = text.alignment;

                    // if LTR, right align becomes left align
                    if (anchor == TextAnchor.LowerRight)
                        text.alignment = TextAnchor.LowerLeft;
                    else if (anchor == TextAnchor.MiddleRight)
                        text.alignment = TextAnchor.MiddleLeft;
                    else if (anchor == TextAnchor.UpperRight)
                        text.alignment = TextAnchor.UpperLeft;
                }
            }

            // Recorded so the next RTL load mirrors the layout again.
            isRTLLayoutActive = false;
        }
    }

    /// <summary>
    /// Passing true includes inactive children, so hidden panels are mirrored as well and match the
    /// current direction when they are shown.
    /// </summary>
    public virtual Text[] FindAllText(GameObject parent) => parent.GetComponentsInChildren<Text>(true);

    /// <summary>
    /// Last-resort lookup for a valdatroApp key. It walks the manager's appSupportedLanguages in
    /// order, and for each one that has a supportedLanguages entry with the same text direction as
    /// the manager's current language, it searches that language's internal file. It returns the
    /// first non-empty value found, or the literal MISSING. For example, with a right-to-left
    /// current language and candidates EN (LTR) then FA (RTL), EN is skipped and only FA's file is
    /// read.
    /// </summary>
    private string CheckIdInEveryService(string id)
    {
        InternalFileStruct iFiles = RenderPlayer.renderPlayer.internalDataService.internalFiles;

        string str = "MISSING";

        foreach (var supportedLanguage in appController.manager.appSupportedLanguages)
        {
            // Candidates without an entry fail the first test and are skipped.
            // GetSupportedLanguage must return an entry for the manager's current id; if it
            // returns null, the direction comparison throws NullReferenceException.
            if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(GetSupportedLanguage(supportedLanguage.id), null) && GetSupportedLanguage(supportedLanguage.id).textDirection == GetSupportedLanguage(appController.manager.languageId).textDirection)
            {
                for (int i = 0; i < iFiles.languages.Length; i++)
                {
                    if (iFiles.languages[i].id == supportedLanguage.id)
                    {
                        var languageService = iFiles.languages[i].service.text;
                        // This uses the same substring hint as the other lookups, but an exception
                        // from the key lookup here is not caught and propagates to the caller.
                        if (languageService.Contains(id))
                        {
                            var tempJsonData = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(languageService));
                            str = kJson.JsonToString(tempJsonData["valdatroApp"][id]);
                            // Stops at the first file with a matching id. If that value is empty,
                            // the check below continues with the next language.
                            break;
                        }
                    }
                }

                // A null value also passes this test and ends the search, since it is neither
                // MISSING nor empty.
                if (str != "MISSING" && str != string.Empty)
                {
                    break;
                }
            }
        }

        return str;
    }
}
