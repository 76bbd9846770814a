/*
 * Converts book settings between two JSON shapes with LitJson. ParseValdatroBookJsonIntoService
 * maps a book JSON's bundleUrl, globals, locals and additional sections onto a freshly parsed
 * service template, checking some values against options in a service JSON.
 * ParseServiceStateIntoValdatroBookJson builds the reverse book JSON from kGlobals, a dbinit JSON
 * and a service JSON. Both templates are TextAssets loaded from Resources in Awake, so Awake must
 * run before either parse method reads their text. SetInitButton and
 * RemoveInitButtonFromValdatroJson edit locals.initButton in an existing book JSON, and
 * PrintDebugLogJsonData dumps JSON when printDebugMode is on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System;
using System.Text;

[System.Serializable]
public class JsonDataConverter : MonoBehaviour
{
	
	/// <summary>
	/// Turns on pretty-printed JSON dumps in PrintDebugLogJsonData and the method-name logs in both
	/// parse methods.
	/// </summary>
	public	bool		printDebugMode;
			
	/// <summary>
	/// Book-side template. Awake replaces any Inspector value with the Resources asset, and
	/// ParseServiceStateIntoValdatroBookJson parses its text on every call.
	/// </summary>
	public TextAsset passedValdatroBookJsonTemplate;
	/// <summary>
	/// Service-side template, read the same way by ParseValdatroBookJsonIntoService.
	/// </summary>
	public TextAsset passedValdatroBookJsonServiceTemplate;

	#region built-in methods
		
		/// <summary>
		/// Awake this instance.
		/// </summary>
		public virtual void Awake()
		{
			// Resources.Load yields null when no TextAsset exists at the path, so a missing
			// template leaves the field null; the checks below only log the path.
			passedValdatroBookJsonTemplate = Resources.Load(kConstants.JSONDATACONVERTER_PASSED_MOZABOOKJSON_TEMPLATE, typeof(TextAsset)) as TextAsset;
			passedValdatroBookJsonServiceTemplate = Resources.Load(kConstants.JSONDATACONVERTER_PASSED_MOZABOOKJSON_SERVICE_TEMPLATE, typeof(TextAsset)) as TextAsset;
			if (!passedValdatroBookJsonTemplate)
				Debug.Log("Fájl nem található: Resources/" + kConstants.JSONDATACONVERTER_PASSED_MOZABOOKJSON_TEMPLATE);
			if (!passedValdatroBookJsonServiceTemplate)
				Debug.Log("Fájl nem található: Resources/" + kConstants.JSONDATACONVERTER_PASSED_MOZABOOKJSON_SERVICE_TEMPLATE);
		}

	#endregion
	
	#region json tools
	
		/// <summary>
		/// Passeds the json of the mozabook into service template.
		/// Parses Mozabook json geted from engine into mozabook json for service control download and use.
		/// </summary>
		/// <returns>The mozabook json into service.</returns>
		/// <param name="valdatroBookJson">Valdatro book json.</param>
		public virtual JsonData ParseValdatroBookJsonIntoService(JsonData valdatroBookJson, string servicetxt)
		{
			// Parsing the template text on each call gives a new tree every time, so keys removed
			// below never carry over into later calls.
			JsonData jsonReturn			= JsonMapper.ToObject<JsonData>(passedValdatroBookJsonServiceTemplate.text);
			// The service text is passed through kJson.CleanJsonDataString before parsing. It
			// supplies the allowed fontSizes and the skins list used below.
			JsonData serviceJson		= JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(servicetxt));
			// This is the node inside jsonReturn, so writes and removals through
			// jsonReturnSettings change the result. The template must contain settings and
			// controls objects, since both are indexed directly.
			JsonData jsonReturnSettings	= jsonReturn["settings"];
			
			//localised variables
			JsonData json;
			IDictionary dict;
			IDictionary globalsSettingsDict = null;
			IDictionary additionalSettingsDict = null;
			IDictionary localsSettingsDict = null;
			string skin;
			int settingIndex;
			JsonData settingOptions;
			float floatValue;
			int intValue;
			bool found;
			
			if (printDebugMode)
				Debug.Log("ParseValdatroBookJsonIntoService");
			PrintDebugLogJsonData(valdatroBookJson);

			json = valdatroBookJson;
			// Without a bundleUrl the method returns at once with a JsonData wrapping an empty
			// string instead of an object. Below, each setting is copied or converted when present
			// and otherwise removed from the template; globals.volume is divided by 10, so 7
			// becomes 0.7.
			dict = json as IDictionary;
			
			//bundleUrl
			if (dict.Contains("bundleUrl"))
				jsonReturn["bundleUrl"] = (JsonData) dict["bundleUrl"];
			else return string.Empty;
			
			//globals
			if (dict.Contains("globals"))
				globalsSettingsDict = dict["globals"] as IDictionary;
			
			//volume
			if (globalsSettingsDict != null && globalsSettingsDict.Contains("volume"))
				jsonReturnSettings["volume"] = 0 + ((float) kJson.JsonToFloat((JsonData) globalsSettingsDict["volume"]) / 10.0f);
			else RemoveJsonDictionaryKey(jsonReturnSettings,"volume");
			//locales
			//allowedLanguages
			if (globalsSettingsDict != null && globalsSettingsDict.Contains("available_langs"))
			{
				// available_langs is copied only as a non-empty array. Below, a language or
				// dictionary of "undefined" counts as absent. secondaryLanguage then falls back to
				// language, which is set first for that reason, so when neither is usable both
				// keys are removed.
				settingOptions = (JsonData) globalsSettingsDict["available_langs"];
				if (settingOptions.IsArray && settingOptions.Count > 0)
					jsonReturnSettings["allowedLanguages"] = settingOptions;
				else RemoveJsonDictionaryKey(jsonReturnSettings,"allowedLanguages");
			}
			else RemoveJsonDictionaryKey(jsonReturnSettings,"allowedLanguages");
			
			//language
			if (globalsSettingsDict != null && globalsSettingsDict.Contains("language") && kJson.JsonToString((JsonData) globalsSettingsDict["language"]) != "undefined")
				jsonReturnSettings["language"] = (JsonData) globalsSettingsDict["language"];
			else RemoveJsonDictionaryKey(jsonReturnSettings,"language");
			//dictionary
			if (globalsSettingsDict != null && globalsSettingsDict.Contains("dictionary") && kJson.JsonToString((JsonData) globalsSettingsDict["dictionary"]) != "undefined")
				jsonReturnSettings["secondaryLanguage"] = (JsonData) globalsSettingsDict["dictionary"];
			else if (kJson.JsonContainsKey(jsonReturnSettings,"language"))
				jsonReturnSettings["secondaryLanguage"] = jsonReturnSettings["language"];
			else RemoveJsonDictionaryKey(jsonReturnSettings,"secondaryLanguage");
			
			//settings
			//fontSize
			if (globalsSettingsDict != null && globalsSettingsDict.Contains("fontSize") && kJson.JsonContainsKey(serviceJson, "settings/fontSizes"))
			{
				// fontSize is kept only when its integer value, as given by kJson.JsonToInt,
				// matches one of the service's fontSizes. With options 80, 100 and 120, an input
				// of 120 is copied as given and 110 becomes 100.
				settingOptions = serviceJson["settings"]["fontSizes"];
				intValue = kJson.JsonToInt((JsonData) globalsSettingsDict["fontSize"]);
				found = false;
				//originalfontsize is sometimes non integer
				for (settingIndex=0; settingIndex<settingOptions.Count; settingIndex++)
				{
					if (kJson.JsonToInt(settingOptions[settingIndex]) == intValue)
					{
						jsonReturnSettings["fontSize"] = (JsonData) globalsSettingsDict["fontSize"];
						found = true;
						break;
					}
				}
				if (!found) jsonReturnSettings["fontSize"] = 100;
			}
			else RemoveJsonDictionaryKey(jsonReturnSettings,"fontSize");
			//navigatorAlign
			
			if (globalsSettingsDict != null && globalsSettingsDict.Contains("navigatorAlign"))
			{
				// navigatorAlign 0, 1 and 2 become joystickAlign left, center and right; any other
				// number drops the key.
				intValue = kJson.JsonToInt((JsonData) globalsSettingsDict["navigatorAlign"]);
				if (intValue == 0)
					jsonReturnSettings["joystickAlign"] = "left";
				else if (intValue == 1)
					jsonReturnSettings["joystickAlign"] = "center";
				else if (intValue == 2)
					jsonReturnSettings["joystickAlign"] = "right";
				else
					RemoveJsonDictionaryKey(jsonReturnSettings,"joystickAlign");
			}
			else RemoveJsonDictionaryKey(jsonReturnSettings,"joystickAlign");
			//dragDrop
			if (globalsSettingsDict != null && globalsSettingsDict.Contains("dragDropEnabled"))
				jsonReturnSettings["dragDrop"] = (JsonData) globalsSettingsDict["dragDropEnabled"];
			else RemoveJsonDictionaryKey(jsonReturnSettings,"dragDrop");
			//exercise
			if (globalsSettingsDict != null && globalsSettingsDict.Contains("exerciseEnabled"))
				jsonReturnSettings["exercise"] = (JsonData) globalsSettingsDict["exerciseEnabled"];
			else RemoveJsonDictionaryKey(jsonReturnSettings,"exercise");
			//baseUrl
			if (globalsSettingsDict != null && globalsSettingsDict.Contains("baseUrl"))
				jsonReturnSettings["baseUrl"] = kJson.JsonToString((JsonData) globalsSettingsDict["baseUrl"]).TrimEnd("/"[0]);
			else RemoveJsonDictionaryKey(jsonReturnSettings,"baseUrl");
			//skin
			if (globalsSettingsDict != null && globalsSettingsDict.Contains("skin") && kJson.JsonContainsKey(serviceJson, "skins") && k.skinManager)
			{
				// The baseUrl above loses every trailing slash, so "a/b//" becomes "a/b". The skin
				// is reduced to its base ID by the skin manager and kept only when the service
				// JSON lists that ID under skins. guiscale below is divided by 100, so 150 gives
				// skinSize 1.5.
				skin = k.skinManager.GetSkinBaseId(kJson.JsonToString((JsonData) globalsSettingsDict["skin"]));
				if (kJson.JsonContainsKey(serviceJson, "skins/"+skin))
					jsonReturnSettings["skin"] = skin;
				else RemoveJsonDictionaryKey(jsonReturnSettings,"skin");
			}
			else RemoveJsonDictionaryKey(jsonReturnSettings,"skin");
			//skinSize
			if (globalsSettingsDict != null && globalsSettingsDict.Contains("guiscale"))
				jsonReturnSettings["skinSize"] = kJson.JsonToFloat((JsonData) globalsSettingsDict["guiscale"]) / 100.0f;
			else RemoveJsonDictionaryKey(jsonReturnSettings,"skinSize");
			//music
			if (globalsSettingsDict != null && globalsSettingsDict.Contains("music"))
				jsonReturnSettings["music"] = (JsonData) globalsSettingsDict["music"];
			else RemoveJsonDictionaryKey(jsonReturnSettings,"music");
			//vr
			if (globalsSettingsDict != null && globalsSettingsDict.Contains("vr"))
				jsonReturnSettings["vr"] = (JsonData) globalsSettingsDict["vr"];
			else RemoveJsonDictionaryKey(jsonReturnSettings,"vr");

			//controls
			bool hasControls = false;

			//related
			if (globalsSettingsDict != null && globalsSettingsDict.Contains("related") && kJson.JsonToString((JsonData) globalsSettingsDict["related"]) != "undefined")
			{
				// related and menu3D are skipped when their value reads "undefined". hasControls
				// records whether any of related, menu3D or screenshot was copied.
				jsonReturn["controls"]["related"] = (JsonData) globalsSettingsDict["related"];
				hasControls = true;
			}
			else RemoveJsonDictionaryKey(jsonReturn["controls"],"related");
			
			//menu3D
			if (globalsSettingsDict != null && globalsSettingsDict.Contains("menu3D") && kJson.JsonToString((JsonData) globalsSettingsDict["menu3D"]) != "undefined")
			{
				jsonReturn["controls"]["menu3D"] = (JsonData) globalsSettingsDict["menu3D"];
				hasControls = true;
			}
			else RemoveJsonDictionaryKey(jsonReturn["controls"],"menu3D");
			
			//screenshot
			if (globalsSettingsDict != null && globalsSettingsDict.Contains("screenshot"))
			{
				jsonReturn["controls"]["screenshot"] = (JsonData) globalsSettingsDict["screenshot"];
				hasControls = true;
			}
			else RemoveJsonDictionaryKey(jsonReturn["controls"],"screenshot");

			// When none of the three was copied, the whole controls object is dropped rather than
			// left empty.
			if (!hasControls) RemoveJsonDictionaryKey(jsonReturn,"controls");
			
			if (dict.Contains("locals"))
				localsSettingsDict = dict["locals"] as IDictionary;
			// initButton is copied to startButton only when its string form is not empty according
			// to kUtils.StringEmpty.
			if (localsSettingsDict != null && localsSettingsDict.Contains("initButton") && !kUtils.StringEmpty(kJson.JsonToString((JsonData) localsSettingsDict["initButton"])))
				jsonReturnSettings["startButton"] = (JsonData) localsSettingsDict["initButton"];
			else RemoveJsonDictionaryKey(jsonReturnSettings,"startButton");
			if (localsSettingsDict != null && localsSettingsDict.Contains("contrast"))
				jsonReturnSettings["contrast"] = (JsonData) localsSettingsDict["contrast"];
			else RemoveJsonDictionaryKey(jsonReturnSettings,"contrast");
			
			//additional
			if (dict.Contains("additional"))
				additionalSettingsDict = dict["additional"] as IDictionary;
			
			//generic
			if (additionalSettingsDict != null && additionalSettingsDict.Contains("starterSceneCategory"))
				jsonReturnSettings["starterCategoryId"] = (JsonData) additionalSettingsDict["starterSceneCategory"];
			else RemoveJsonDictionaryKey(jsonReturnSettings,"starterCategoryId");
			// starterScene is skipped when it reads "undefined", while starterSceneCategory above
			// is copied whenever present.
			if (additionalSettingsDict != null && additionalSettingsDict.Contains("starterScene") && kJson.JsonToString((JsonData) additionalSettingsDict["starterScene"]) != "undefined")
				jsonReturnSettings["starterId"] = (JsonData) additionalSettingsDict["starterScene"];
			else RemoveJsonDictionaryKey(jsonReturnSettings,"starterId");
			
			// When every settings key has been removed, settings itself is dropped, so callers
			// cannot assume the result has a settings object.
			if (jsonReturnSettings.Count == 0)
				RemoveJsonDictionaryKey(jsonReturn,"settings");

			PrintDebugLogJsonData(jsonReturn);
			
			return jsonReturn;
		}
		
		/// <summary>
		/// Passeds the service state json into mozabook json template.
		/// </summary>
		/// <returns>The service state into valdatro;</returns>
		/// <param name="service">Service.</param>
		/// <param name="dbinit">Dbinit.</param>
		public virtual JsonData ParseServiceStateIntoValdatroBookJson(JsonData service, JsonData dbinit, bool addInitButton)
		{
			// Builds a new tree from the book template on each call. Its globals and locals nodes
			// are filled in place through the two references below.
			JsonData jsonReturn				= JsonMapper.ToObject<JsonData>(passedValdatroBookJsonTemplate.text);
			// dbinit must contain settings, since it is indexed directly. For several keys its
			// value wins over kGlobals.
			JsonData dbinitSettings			= dbinit["settings"];
			JsonData jsonReturnGlobals		= jsonReturn["globals"];
			JsonData jsonReturnLocals		= jsonReturn["locals"];
			
			//localised variables
			string skin;
			int settingIndex;
			JsonData settingOptions;
			float floatValue;
			int intValue;
			bool found;
			
			if (printDebugMode)
				Debug.Log("ParseServiceStateIntoValdatroBookJson");
			// The globals below start with available_langs, which falls back to "all", then
			// language from kGlobals. dictionary falls back to the language when no secondary
			// language is set, and volume is scaled by 10 and floored, so 0.7 gives 7.
			PrintDebugLogJsonData(dbinit);
			
			//globals
			//available_langs
			if (kJson.JsonContainsKey(dbinitSettings,"allowedLanguages"))
				jsonReturnGlobals["available_langs"] = dbinitSettings["allowedLanguages"];
			else jsonReturnGlobals["available_langs"] = "all";
			//language
			jsonReturnGlobals["language"] = kGlobals.languageId;
			//dictionary
			if (!string.IsNullOrEmpty(kGlobals.secondaryLanguageId) && kGlobals.secondaryLanguageId != string.Empty)
				jsonReturnGlobals["dictionary"] = kGlobals.secondaryLanguageId;
			else jsonReturnGlobals["dictionary"] = kGlobals.languageId;
			//volume
			jsonReturnGlobals["volume"] = Mathf.FloorToInt(kGlobals.volume * 10.0f);
			//fontSize
			jsonReturnGlobals["fontSize"] = Mathf.FloorToInt(kGlobals.fontSize);
			//navigatorAlign
			JoystickHorizontalAlign passedAlign = kGlobals.joystickAlign;
			// Left, Center and Right give 0, 1 and 2, the inverse of the service direction; any
			// other alignment leaves the template's navigatorAlign.
			if (passedAlign == JoystickHorizontalAlign.Left)
				jsonReturnGlobals["navigatorAlign"] = 0;
			else if (passedAlign == JoystickHorizontalAlign.Center)
				jsonReturnGlobals["navigatorAlign"] = 1;
			else if (passedAlign == JoystickHorizontalAlign.Right)
				jsonReturnGlobals["navigatorAlign"] = 2;
			//dragDrop
			if (kJson.JsonContainsKey(dbinitSettings,"dragDrop"))
				jsonReturnGlobals["dragDropEnabled"] = dbinitSettings["dragDrop"];
			else jsonReturnGlobals["dragDropEnabled"] = kGlobals.dragDrop;
			//exercise
			if (kJson.JsonContainsKey(dbinitSettings,"exercise"))
				jsonReturnGlobals["exerciseEnabled"] = dbinitSettings["exercise"];
			else jsonReturnGlobals["exerciseEnabled"] = kGlobals.exercise;
			//screenshot
			if (kJson.JsonContainsKey(dbinit, "controls/screenshot"))
				jsonReturnGlobals["screenshot"] = dbinit["controls"]["screenshot"];
			else jsonReturnGlobals["screenshot"] = kGlobals.screenshotVisible;
			//baseUrl
			if (kJson.JsonContainsKey(dbinitSettings,"baseUrl"))
				jsonReturnGlobals["baseUrl"] = dbinitSettings["baseUrl"];
			else if (kJson.JsonContainsKey(service["settings"],"baseUrl"))
				jsonReturnGlobals["baseUrl"] = service["settings"]["baseUrl"];
			//skin
			jsonReturnGlobals["skin"] = k.skinManager.GetSkinBaseId(kGlobals.skinId);
			//skinSize
			jsonReturnGlobals["guiscale"] = Mathf.FloorToInt(kGlobals.skinSize * 100);
			//music
			jsonReturnGlobals["music"] = kGlobals.music;
			//vr
			jsonReturnGlobals["vr"] = kGlobals.vr;
			
			//related
			if (kJson.JsonContainsKey(dbinit, "controls/related"))
				jsonReturnGlobals["related"] = dbinit["controls"]["related"];
			else if (kJson.JsonContainsKey(service, "controls/related"))
				jsonReturnGlobals["related"] = service["controls"]["related"];
			else jsonReturnGlobals["related"] = kGlobals.relatedVisible;
			
			//menu3D
			if (kJson.JsonContainsKey(dbinit, "controls/menu3D"))
				jsonReturnGlobals["menu3D"] = dbinit["controls"]["menu3D"];
			else if (kJson.JsonContainsKey(service, "controls/menu3D"))
				jsonReturnGlobals["menu3D"] = service["controls"]["menu3D"];
			else jsonReturnGlobals["menu3D"] = kGlobals.menu3DVisible;
			
			//locals
			//startButton
			if (addInitButton && k.controlButtons && k.controlButtons.GetCurrentButton() != null)
				jsonReturnLocals["initButton"] = k.controlButtons.GetCurrentButton().id;
			else RemoveJsonDictionaryKey(jsonReturnLocals,"initButton");
			//contrast
			jsonReturnLocals["contrast"] = (double) kGlobals.contrast;

			// Above, dragDrop, exercise and screenshot come from dbinit, else kGlobals. related
			// and menu3D try dbinit, then service, then kGlobals. baseUrl tries dbinit, then
			// service settings, which must then exist, and otherwise keeps the template's value.
			// guiscale is skinSize times 100, floored. initButton is written only when requested
			// and a current control button exists. contrast is cast to double because LitJson's
			// JsonData converts implicitly from double but not from float.
			PrintDebugLogJsonData(jsonReturn);
			
			return jsonReturn;
		}
		
		/// <summary>
		/// Removes the init button from valdatro json.
		/// </summary>
		/// <param name="json">Json.</param>
		public virtual void RemoveInitButtonFromValdatroJson(JsonData json)
		{
			JsonData jsonReturnLocals = null;
			
			// Does nothing unless json is an object whose locals object holds initButton, so book
			// JSON without locals passes through unchanged.
			if (json != null && json.IsObject && (json as IDictionary).Contains("locals"))
			{
				jsonReturnLocals = json["locals"];
				if (jsonReturnLocals != null && jsonReturnLocals.IsObject && (jsonReturnLocals as IDictionary).Contains("initButton"))
					RemoveJsonDictionaryKey(jsonReturnLocals,"initButton");
			}
		}
		
		/// <summary>
		/// Sets the init button.
		/// </summary>
		public virtual void SetInitButton(JsonData json, string startButton)
		{
			JsonData jsonReturnLocals = null;
			
			// Writes initButton only into an existing locals object. It never creates locals, so a
			// JSON without one stays unchanged.
			if (json != null && json.IsObject && (json as IDictionary).Contains("locals"))
			{
				jsonReturnLocals = json["locals"];
				if (jsonReturnLocals != null && jsonReturnLocals.IsObject)
					jsonReturnLocals["initButton"] = startButton;
			}
		}
		
		/// <summary>
		/// Removes the json dictionary key.
		/// </summary>
		/// <param name="dictionary">Dictionary.</param>
		/// <param name="key">Key.</param>
		public virtual void RemoveJsonDictionaryKey(JsonData dictionary, string key)
		{
			(dictionary as IDictionary).Remove(key);
		}
		
		/// <summary>
		/// Prints the debug log json data.
		/// </summary>
		/// <param name="json">Json.</param>
		public virtual void PrintDebugLogJsonData(JsonData json)
		{
			if (printDebugMode)
			{
				// LitJson's JsonWriter with PrettyPrint writes indented JSON into the
				// StringBuilder, which is then logged as one message.
				StringBuilder sb = new StringBuilder();
				JsonWriter writer = new JsonWriter (sb);
				writer.PrettyPrint = true;
				JsonMapper.ToJson (json, writer);
				Debug.Log(sb.ToString());
			}
		}
		
	#endregion
}
