/*
 * Loads link definitions from the links section of kData.dbinit during Initialize and opens them
 * on request. Each key of that object is a translation id holding an array of link objects;
 * LoadLinks turns each key into a LinkTextStruct whose LinkStruct entries are filled by
 * JsonToObject. The OpenLink overloads find entries by translation id or button id and hand the
 * first link to DoOpenLink, which shows a related-scene dialog or opens a web address.
 * GetLinkIdBySceneId maps a scene id back to its translation id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;

// Osztály definiciók
[Serializable]
public class LinkTextStruct {
	public string translationId;
	public LinkStruct[] links;

	//Konstruktor
	public LinkTextStruct() {
		translationId = String.Empty;
		links = new LinkStruct[0];
	}
}
[Serializable]
public class LinkStruct { 
	public string id;
	public LinkType type;
	public string category;
	public string startButton;
	public string url;

	// Konstruktor
	public LinkStruct() {
		id = String.Empty;
		type = LinkType.Scene3D;
		category = String.Empty;
		startButton = String.Empty;
		url = String.Empty;
	}
	
	/// <summary>
	/// Only keys present in the JSON overwrite the constructor defaults, and a null argument leaves
	/// them all. On an exception the error is logged and fields read before the failure keep their
	/// new values.
	/// </summary>
	public virtual void JsonToObject(JsonData jsonData) {
		if (jsonData != null) {
			try {
				if (kJson.JsonContainsKey(jsonData, "id")) id = kJson.JsonToString(jsonData["id"]);
				if (kJson.JsonContainsKey(jsonData, "type")) type = LinkTypeToEnum(kJson.JsonToString(jsonData["type"]));
				if (kJson.JsonContainsKey(jsonData, "category")) category = kJson.JsonToString(jsonData["category"]);
				if (kJson.JsonContainsKey(jsonData, "startButton")) startButton = kJson.JsonToString(jsonData["startButton"]);
				if (kJson.JsonContainsKey(jsonData, "url")) url = kJson.JsonToString(jsonData["url"]);
			}
			catch (Exception) {
				Debug.LogError("A linkek betöltése nem sikerült.");
			}
		}
	}
	
	/// <summary>
	/// Matching is exact, so any name other than "Scene3D" or "WebPage" yields Scene3D.
	/// </summary>
	public virtual LinkType LinkTypeToEnum(string typeName) {
		LinkType value = LinkType.Scene3D;

		if (!kUtils.StringEmpty(typeName)) {
			switch (typeName) {
				case "Scene3D":
					value = LinkType.Scene3D;
					break;
				case "WebPage":
					value = LinkType.WebPage;
					break;
			}
		}

		return value;
	}
}

// Osztály definiciók
[Serializable]
[AddComponentMenu("Teltatix Assets NG/System/Links")]
public class kLinks : kAsset {

	// Változók
	public LinkTextStruct[] linkTexts;

	// Konstruktor
	public kLinks() {
		linkTexts = new LinkTextStruct[0];
	}

	// Az Initialize esemény
	public override void Initialize() {
		base.Initialize();
		LoadLinks();
		EndInitialization();
	}

	// A linkek betöltése
	public virtual void LoadLinks() {
		// Entries are appended to linkTexts, which is not cleared here, so a second call adds
		// duplicates. Example: {"links":{"t1":[{...},{...}]}} yields one LinkTextStruct with
		// translationId t1 and two links.
		if (kJson.JsonContainsKey(kData.dbinit, "links")) {
			foreach (KeyValuePair<string, JsonData> value in (IEnumerable)kData.dbinit["links"]) {

				LinkTextStruct linkText = new LinkTextStruct();
				linkText.translationId = value.Key;

				int count = value.Value.Count;

				for (int i = 0; i < count; i++) {

					LinkStruct link = new LinkStruct();
					link.JsonToObject(value.Value[i]);
					// Concat with ToArray builds a new array on each append.
					linkText.links = linkText.links.Concat(new LinkStruct[] { link }).ToArray();

				}

				linkTexts = linkTexts.Concat(new LinkTextStruct[] { linkText }).ToArray();

			}
		}
	}

	// Visszadja, hogy egy szöveghez tartozik-e link
	public virtual bool HasLink(string _translationId) {
		bool value = false;

		for (int i = 0; i < linkTexts.Length; i++) {
			if (kUtils.StringsEqual(_translationId, linkTexts[i].translationId)) {
				value = true;
				break;
			}
		}

		return value;
	}

	// Megnyitja a szöveghez tartozó linket
	public virtual void OpenLink(string _translationId) {
		for (int i = 0; i < linkTexts.Length; i++) {
			if (kUtils.StringsEqual(_translationId, linkTexts[i].translationId)) {
				// Every matching entry is opened, each through its first link only; an entry with
				// an empty links array throws IndexOutOfRangeException here.
				DoOpenLink(linkTexts[i].links[0]);
			}
		}
	}

	// Megnyitja a gombhoz tartozó linket
	public virtual void OpenLink(ControlButtonStruct _button) {
		for (int i = 0; i < linkTexts.Length; i++) {
			if (kUtils.StringsEqual(_button.id, linkTexts[i].translationId)) {
				DoOpenLink(linkTexts[i].links[0]);
			}
		}
	}
	public virtual void OpenLink(object[] _params) {
		// The first parameter must be the translation id as a string, or the cast throws.
		string _translationId = (string)_params[0];
		for (int i = 0; i < linkTexts.Length; i++) {
			if (kUtils.StringsEqual(_translationId, linkTexts[i].translationId)) {
				DoOpenLink(linkTexts[i].links[0]);
			}
		}
	}

	// Elvégzi a link nyitását
	public virtual void DoOpenLink(LinkStruct _link) {
		switch (_link.type) {
			case LinkType.Scene3D:
				// Scene links go through the related dialog, passing startButton along.
				RelatedStruct related = new RelatedStruct();
				related.id = _link.id;
				related.category = _link.category;
				k.windowDialogManager.ShowOpenRelatedDialog(related, _link.startButton);
				break;
			case LinkType.WebPage:
				// Web links open only when url is not empty and kGlobals.telrilia is false.
				if (!kUtils.StringEmpty(_link.url) && !kGlobals.telrilia) Application.OpenURL(_link.url);
				break;
			default:
				break;
		}
	}

	// Visszaadja, hogy egy jelenethez melyik szöveg tartozik
	public virtual string GetLinkIdBySceneId(string _sceneId) {
		string value = String.Empty;

		for (int i = 0; i < linkTexts.Length; i++) {
			for (int j = 0; j < linkTexts[i].links.Length; j++) {
				// There is no break, so when several entries list the same scene id the last one
				// wins; the empty string is returned when none match.
				if (kUtils.StringsEqual(_sceneId, linkTexts[i].links[j].id)) value = linkTexts[i].translationId;
			}
		}

		return value;
	}

	// Főprogram
	public override void Main() {
	}

	// A link ablak láthatóságának visszadása
	public virtual bool GetVisible() {
		return kGlobals.linksVisible;
	}

}
