using System;
using LitJson;
using UnityEngine;

[Serializable]
public class TextData {
	public string text;
	public string hint;
	
	#region Public

	/// <summary>
	/// Class constructor.
	/// </summary>
	public TextData () {
		// This placeholder stays in place when the JSON "text" key or XML "text" attribute cannot
		// be read, because the catch blocks leave the field unchanged.
		text = kConstants.STRING_TRIPLE_DOTS;
		hint = kConstants.STRING_EMPTY;
	}
	
	/// <summary>
	/// Sets the property values that are correspondent to the received JSON data.
	/// </summary>
	/// <param name="jsonData">JSON data.</param>
	public virtual void JsonToObject (JsonData jsonData) {
		if (jsonData != null) {
			try {
				text = kJson.JsonToString (jsonData["text"]);
				// JSON text can hold a literal backslash-n sequence, and this turns it into a real
				// line break.
				text = text.Replace ("\\n", "\n");
			}
			catch (Exception) {
				Debug.LogError (kLogMessages.ERR_DATA_MISSINGKEY_DBINIT_LANG);
			}
			if (kJson.JsonContainsKey (jsonData, "hint")) { 
				try {
					hint = kJson.JsonToString (jsonData["hint"]);
					hint = hint.Replace ("\\n", "\n");
					// HTML_TAGS and HTML_UNITY_TAGS are paired by index and applied in order, so a
					// later replacement also sees the output of earlier ones. Only the hint gets
					// this conversion.
					for (int i = 0; i < kConstants.HTML_TAGS.Length; i++) hint = hint.Replace (kConstants.HTML_TAGS[i], kConstants.HTML_UNITY_TAGS[i]);
				}
				catch (Exception) {
					Debug.LogError (kLogMessages.ERR_DATA_MISSINGKEY_DBINIT_LANG);
				}
			}
		}
	}
	
	/// <summary>
	/// Sets the property values that are correspondent to the received XML node.
	/// </summary>
	/// <param name="xmlNode">XML node.</param>
	public virtual void XMLToObject (XMLNode xmlNode) {
		if (xmlNode != null) {
			try {
				text = xmlNode.attributes["text"];
			}
			catch (Exception) {
				Debug.LogError (kLogMessages.ERR_DATA_MISSINGATTR_DATA_XML);
			}
			if (xmlNode.HasAttribute ("hint")) {
				try {
					hint = xmlNode.attributes["hint"];
				}
				catch (Exception) {
					Debug.LogError (kLogMessages.ERR_DATA_MISSINGATTR_DATA_XML);
				}
			}
		}
	}
	#endregion
}
