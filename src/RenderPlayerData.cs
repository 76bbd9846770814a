/*
 * Turns configuration text into nested structures for a narration phase manager, and also declares
 * a holder for flag textures. ConfigStruct dispatches on the config type, and the narration config
 * parses the XML once. Each level's constructor walks its node's children to build the next level:
 * root children become narrations, their children become languages, and those children become
 * phases. Phases read their attributes through helper converters, which the language level also
 * borrows to read its length.
 */
using System;
using UnityEngine;
using System.Linq;
using LitJson;
using RTLNS;

/**
* Structure for storing configurations.
*/
[Serializable]
public class ConfigStruct
{
	public NarrationPhaseManagerConfigStruct narrationPhaseManager;


	// AddConfig
	public virtual void AddConfig(ConfigType configType, string textData)
	{
		// Only the NarrationPhaseManager type is handled; any other type is ignored, and a
		// repeated call replaces the earlier narration config.
		switch (configType)
		{
			case ConfigType.NarrationPhaseManager:
				narrationPhaseManager = new NarrationPhaseManagerConfigStruct(textData);
				break;
		}
	}
}


/**
* Structure for storing NarrationPhaseManager configurations.
*/
[Serializable]
public class NarrationPhaseManagerConfigStruct
{
	public string textData;

	public XMLNode xmlData;

	public NarrationPhaseManagerConfigNarrationStruct[] narrations;

	
	public NarrationPhaseManagerConfigStruct(string _textData)
	{
		textData = _textData;
		xmlData  = kXML.Parse(textData);

		NarrationPhaseManagerConfigNarrationStruct narrationStruct;

		// Starts empty so a root without children yields a zero-length array; each child is
		// appended by building a new array.
		narrations = new NarrationPhaseManagerConfigNarrationStruct[0];
		foreach (XMLNode xmlChildNarrationNode in xmlData.children) {
			narrationStruct = new NarrationPhaseManagerConfigNarrationStruct(xmlChildNarrationNode);
			narrations = narrations.Concat(new NarrationPhaseManagerConfigNarrationStruct[] {narrationStruct}).ToArray();
		}
	}
}


/**
* Structure for storing NarrationPhaseManager narration configurations.
*/
[Serializable]
public class NarrationPhaseManagerConfigNarrationStruct
{
	public NarrationPhaseManagerConfigLanguageStruct[] languages;


	public NarrationPhaseManagerConfigNarrationStruct(XMLNode xmlData)
	{
		// A null node leaves languages null rather than empty.
		if (xmlData != null) {
			NarrationPhaseManagerConfigLanguageStruct languageStruct;

			languages = new NarrationPhaseManagerConfigLanguageStruct[0];
			foreach (XMLNode xmlChildLanguageNode in xmlData.children) {
				languageStruct = new NarrationPhaseManagerConfigLanguageStruct(xmlChildLanguageNode);
				languages = languages.Concat(new NarrationPhaseManagerConfigLanguageStruct[] {languageStruct}).ToArray();
			}
		}
	}
}


/**
* Structure for storing NarrationPhaseManager language configurations.
*/
[Serializable]
public class NarrationPhaseManagerConfigLanguageStruct
{
	public string id;
	public float  length;

	public NarrationPhaseManagerConfigLanguagePhaseStruct[] phases;


	public NarrationPhaseManagerConfigLanguageStruct(XMLNode xmlData)
	{
		// As with narrations, a null node leaves phases null.
		if (xmlData != null) {
			NarrationPhaseManagerConfigLanguagePhaseStruct phaseStruct;

			phases = new NarrationPhaseManagerConfigLanguagePhaseStruct[0];
			foreach (XMLNode xmlChildPhaseNode in xmlData.children) {
				phaseStruct = new NarrationPhaseManagerConfigLanguagePhaseStruct(xmlChildPhaseNode);
				phases = phases.Concat(new NarrationPhaseManagerConfigLanguagePhaseStruct[] {phaseStruct}).ToArray();
			}

			// The id and length are read only when at least one phase exists, because the length
			// is converted through the first phase's StringToFloat; without phases, id stays null
			// and length stays 0.
			if (phases.Length > 0) {
				if (xmlData.HasAttribute(kConstants.CONFIG_NARRATION_PHASE_MANAGER_LANGUAGE_ID_ATTRIBUTE)) id = xmlData.attributes[kConstants.CONFIG_NARRATION_PHASE_MANAGER_LANGUAGE_ID_ATTRIBUTE];
				if (xmlData.HasAttribute(kConstants.CONFIG_NARRATION_PHASE_MANAGER_NARRATION_LENGTH_ATTRIBUTE)) length = phases[0].StringToFloat(xmlData.attributes[kConstants.CONFIG_NARRATION_PHASE_MANAGER_NARRATION_LENGTH_ATTRIBUTE]);
			}
		}
	}
}


/**
* Structure for storing NarrationPhaseManager language phase configurations.
*/
[Serializable]
public class NarrationPhaseManagerConfigLanguagePhaseStruct
{
	[HideInInspector]
	public string name;

	public float                        from;
	public bool                         skip;
	public NarrationPhaseManagerPhaseType type;


	public NarrationPhaseManagerConfigLanguagePhaseStruct(XMLNode xmlData)
	{
		if (xmlData != null) {
			if (xmlData.HasAttribute(kConstants.CONFIG_NARRATION_PHASE_MANAGER_FROM_ATTRIBUTE)) from = StringToFloat(xmlData.attributes[kConstants.CONFIG_NARRATION_PHASE_MANAGER_FROM_ATTRIBUTE]);
			if (xmlData.HasAttribute(kConstants.CONFIG_NARRATION_PHASE_MANAGER_SKIP_ATTRIBUTE)) skip = StringToBoolean(xmlData.attributes[kConstants.CONFIG_NARRATION_PHASE_MANAGER_SKIP_ATTRIBUTE]);
			if (xmlData.HasAttribute(kConstants.CONFIG_NARRATION_PHASE_MANAGER_TYPE_ATTRIBUTE)) type = StringToNarrationPhaseManagerPhaseType(xmlData.attributes[kConstants.CONFIG_NARRATION_PHASE_MANAGER_TYPE_ATTRIBUTE]);
			
			// Builds a readable label such as "1.5 SKIP Stretch" from from 1.5, skip "1" and type
			// Stretch; the number is formatted with the current culture, unlike the invariant
			// parse.
			name = from + (skip == true ? " SKIP" : string.Empty) + " " + type;
		}
	}


	// StringToFloat
	// @string: string
	public virtual float StringToFloat(string @string)
	{
		// Null, empty or unparseable text yields 0; parsing uses the invariant culture, so "2.5"
		// gives 2.5 while "2,5" fails and gives 0.
		if (!string.IsNullOrEmpty(@string)) {
			float @float;
			if (float.TryParse(@string, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out @float)) {
				return (@float);
			}
		}
		
		return (0);
	}


	// StringToBoolean
	// @string: string
	public virtual bool StringToBoolean(string @string)
	{
		// Only the exact text "1" is true; "true", "0" and null are all false.
		return (@string == "1");
	}


	// StringToNarrationPhaseManagerPhaseType
	// @string: string
	public virtual NarrationPhaseManagerPhaseType StringToNarrationPhaseManagerPhaseType(string @string)
	{
		// Text matching none of the three type constants leaves the enum's default value.
		NarrationPhaseManagerPhaseType type = default(NarrationPhaseManagerPhaseType);

		if (@string == kConstants.CONFIG_NARRATION_PHASE_MANAGER_TYPE_STRETCH) {
			type = NarrationPhaseManagerPhaseType.Stretch;
		} else if (@string == kConstants.CONFIG_NARRATION_PHASE_MANAGER_TYPE_BEGIN) {
			type = NarrationPhaseManagerPhaseType.Begin;
		} else if (@string == kConstants.CONFIG_NARRATION_PHASE_MANAGER_TYPE_END) {
			type = NarrationPhaseManagerPhaseType.End;
		}

		return type;
	}
}


/**
* Structure for storing flag textures.
*/
[Serializable]
public class FlagStruct
{
	public Texture2D large;		// nagygrafikás gombokon lévő zászlók
	public Texture2D small;		// gombokon megjelenő zászlók
	public Texture2D icon;		// menüben, vagy riasztásoknál megjelenő zászlók


	// Constructor
	public FlagStruct()
	{
	}
}
