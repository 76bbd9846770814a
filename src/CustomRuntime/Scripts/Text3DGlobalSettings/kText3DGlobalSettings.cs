/*
 * Defines one serializable holder per Text3D property, each pairing an overrideProperty flag with
 * one value, plus a kText3DGlobalSettings component that gathers them. When its Awake runs, it
 * finds every kText3D under its own GameObject, inactive ones included. It copies each setting
 * whose flag is set, sending text layout values to the sibling TextMesh and the rest to kText3D
 * fields. Children with ignoreGlobalSettings set, or without a TextMesh, are skipped for all
 * settings but visible, which reaches every child found. A setting with its flag cleared leaves
 * the child's own value alone.
 */
using UnityEngine;

//Start Global Text3D Properties//
[System.Serializable]
public class Text3DSettingAnchor {
	/// <summary>
	/// Only when true does kText3DGlobalSettings.Awake copy the value below onto children; it
	/// starts false, so a new setting changes nothing.
	/// </summary>
	public bool overrideProperty;
	public TextAnchor anchor;
	/// <summary>
	/// New instances start at MiddleCenter, which reaches TextMesh.anchor only if the flag is set.
	/// </summary>
	public Text3DSettingAnchor(){
		anchor = TextAnchor.MiddleCenter;
	}
}
[System.Serializable]
public class Text3DSettingAlignment {
	public bool overrideProperty;
	public TextAlignment alignment;
	/// <summary>
	/// Center is the starting value pushed to TextMesh.alignment when overridden.
	/// </summary>
	public Text3DSettingAlignment(){
		alignment = TextAlignment.Center;
	}
}
[System.Serializable]
public class Text3DSettingBackground {
	public bool overrideProperty;
	public bool background;
	/// <summary>
	/// The empty constructor leaves background at false, its type default.
	/// </summary>
	public Text3DSettingBackground(){}
}
[System.Serializable]
public class Text3DSettingBackgroundColor {
	public bool overrideProperty;
	public Color backgroundColor;
	public Text3DSettingBackgroundColor(){
		// Half grey at half opacity: all four channels are 0.5.
		backgroundColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}
}
[System.Serializable]
public class Text3DSettingBackgroundSettings {
	public bool overrideProperty;
	public Text3DBackroundStruct backgroundSettings;
	public Text3DSettingBackgroundSettings(){
		// Filled with a new Text3DBackroundStruct at construction instead of being left at its
		// default.
		backgroundSettings = new Text3DBackroundStruct();
	}
}
[System.Serializable]
public class Text3DSettingBendValue {
	public bool overrideProperty;
	public float bendValue;
	/// <summary>
	/// bendValue starts at 0.
	/// </summary>
	public Text3DSettingBendValue(){}
}
[System.Serializable]
public class Text3DSettingCharacterSize {
	public bool overrideProperty;
	public float characterSize;
	public Text3DSettingCharacterSize(){
		// 0.5 is written to TextMesh.characterSize when overridden.
		characterSize = 0.5f;
	}
}
[System.Serializable]
public class Text3DSettingDataType {
	public bool overrideProperty;
	public DataType dataType;
	public Text3DSettingDataType(){
		// XML is the starting data type copied to kText3D.dataType.
		dataType = DataType.XML;
	}
}
[System.Serializable]
public class Text3DSettingExcludedFrom {
	public bool overrideProperty;
	public TextModeExclusion excludedFrom;
	public Text3DSettingExcludedFrom(){
		// None is the starting exclusion.
		excludedFrom = TextModeExclusion.None;
	}
}
/// <summary>
/// Each facing flag starts false and has its own override flag, so Awake can set any one of them
/// without the others.
/// </summary>
[System.Serializable]
public class Text3DSettingFacing {
	public bool overrideProperty;
	public bool facing;
	public Text3DSettingFacing(){}
}
[System.Serializable]
public class Text3DSettingFacingParented {
	public bool overrideProperty;
	public bool facingParented;
	public Text3DSettingFacingParented(){}
}
[System.Serializable]
public class Text3DSettingFacingYAxisOnly {
	public bool overrideProperty;
	public bool facingYAxisOnly;
	public Text3DSettingFacingYAxisOnly(){}
}
[System.Serializable]
public class Text3DSettingFacingUpdateIn {
	public bool overrideProperty;
	public UpdateIn facingUpdateIn;
	public Text3DSettingFacingUpdateIn(){
		// UpdateIn.Update is the starting value copied to facingUpdateIn.
		facingUpdateIn = UpdateIn.Update;
	}
}
[System.Serializable]
public class Text3DSettingFadeDistance {
	public bool overrideProperty;
	public FadeDistanceStruct fadeDistance;
	public Text3DSettingFadeDistance(){
		// Starts with a new FadeDistanceStruct instead of the field default.
		fadeDistance = new FadeDistanceStruct();
	}
}
[System.Serializable]
public class Text3DSettingFontSize {
	public bool overrideProperty;
	public int fontSize;
	public Text3DSettingFontSize(){
		// 21 is written to TextMesh.fontSize when overridden.
		fontSize = 21;
	}
}
[System.Serializable]
public class Text3DSettingFontStyle {
	public bool overrideProperty;
	public FontStyle fontStyle;
	public Text3DSettingFontStyle(){
		fontStyle = FontStyle.Normal;
	}
}
[System.Serializable]
public class Text3DSettingCustomHint {
	public bool overrideProperty;
	public kHint customHint;
	/// <summary>
	/// customHint keeps its field default because the constructor sets nothing.
	/// </summary>
	public Text3DSettingCustomHint(){}
}
[System.Serializable]
public class Text3DSettingHint {
	public bool overrideProperty;
	public string hint;
	public Text3DSettingHint(){
		// Starts as an empty string rather than null, as do both JSON ids and text; turning on the
		// override without editing the value writes an empty string.
		hint = string.Empty;
	}
}
[System.Serializable]
public class Text3DSettingHintMaxWidth {
	public bool overrideProperty;
	public float hintMaxWidth;
	public Text3DSettingHintMaxWidth(){
		// 350 is the starting hintMaxWidth.
		hintMaxWidth = 350.0f;
	}
}
[System.Serializable]
public class Text3DSettingHintShowWhenAnimated {
	public bool overrideProperty;
	public bool hintShowWhenAnimated;
	public Text3DSettingHintShowWhenAnimated(){
		// Starts true, unlike most boolean values here.
		hintShowWhenAnimated = true;
	}
}
[System.Serializable]
public class Text3DSettingHintUptime {
	public bool overrideProperty;
	public float hintUptime;
	/// <summary>
	/// hintUptime starts at 0.
	/// </summary>
	public Text3DSettingHintUptime(){}
}
[System.Serializable]
public class Text3DSettingIgnoreRightToLeft {
	public bool overrideProperty;
	public bool ignoreRightToLeft;
	public Text3DSettingIgnoreRightToLeft(){}
}
[System.Serializable]
public class Text3DSettingIsTrigger {
	public bool overrideProperty;
	public bool isTrigger;
	public Text3DSettingIsTrigger(){}
}
[System.Serializable]
public class Text3DSettingJsonDataGroupId {
	public bool overrideProperty;
	public string jsonDataGroupId;
	public Text3DSettingJsonDataGroupId(){
		jsonDataGroupId = string.Empty;
	}
}
[System.Serializable]
public class Text3DSettingJsonDataId {
	public bool overrideProperty;
	public string jsonDataId;
	public Text3DSettingJsonDataId(){
		jsonDataId = string.Empty;
	}
}
[System.Serializable]
public class Text3DSettingJsonDataIndex {
	public bool overrideProperty;
	public int jsonDataIndex;
	/// <summary>
	/// jsonDataIndex starts at 0, as do both XML indices below.
	/// </summary>
	public Text3DSettingJsonDataIndex(){}
}
[System.Serializable]
public class Text3DSettingLineSpacing {
	public bool overrideProperty;
	public float lineSpacing;
	public Text3DSettingLineSpacing(){
		// 0.65 is written to TextMesh.lineSpacing when overridden.
		lineSpacing = 0.65f;
	}
}
[System.Serializable]
public class Text3DSettingLoadFromDataFile {
	public bool overrideProperty;
	public bool loadFromDataFile;
	public Text3DSettingLoadFromDataFile(){}
}
[System.Serializable]
public class Text3DSettingText {
	public bool overrideProperty;
	public string text;
	public Text3DSettingText(){
		// With this override on and text left empty, Awake blanks the TextMesh text of every
		// affected child.
		text = string.Empty;
	}
}
[System.Serializable]
public class Text3DSettingTextColor {
	public bool overrideProperty;
	public Color textColor;
	public Text3DSettingTextColor(){
		// The three-argument Color sets alpha to 1, so this is opaque white.
		textColor = new Color(1, 1, 1);
	}
}
[System.Serializable]
public class Text3DSettingShadow {
	public bool overrideProperty;
	public bool shadow;
	public Text3DSettingShadow(){}
}
[System.Serializable]
public class Text3DSettingShadowColor {
	public bool overrideProperty;
	public Color shadowColor;
	public Text3DSettingShadowColor(){
		// Opaque black, alpha 1.
		shadowColor = new Color(0, 0, 0);
	}
}
[System.Serializable]
public class Text3DSettingShadowOffset {
	public bool overrideProperty;
	public Vector3 shadowOffset;
	public Text3DSettingShadowOffset(){
		// Offset of 0.4 on x and y and none on z.
		shadowOffset = new Vector3(0.4f, 0.4f, 0); 
	}
}
[System.Serializable]
public class Text3DSettingTranslatable {
	public bool overrideProperty;
	public bool translatable;
	public Text3DSettingTranslatable(){
		// translatable starts true.
		translatable = true;
	}
}
[System.Serializable]
public class Text3DSettingVisible {
	public bool overrideProperty;
	public bool visible;
	public Text3DSettingVisible(){
		// The only setting whose flag starts true, so by default Awake makes every kText3D it
		// finds visible.
		overrideProperty = true;
		visible = true;
	}
}
/// <summary>
/// Both XML index holders follow the same flag-and-value pattern as the settings above.
/// </summary>
[System.Serializable]
public class Text3DXMLParentIndex {
	public bool overrideProperty;
	public int xmlParentIndex;
	public Text3DXMLParentIndex(){}
}
[System.Serializable]
public class Text3DXMLChildIndex {
	public bool overrideProperty;
	public int xmlChildIndex;
	public Text3DXMLChildIndex(){}
}
//End Global Text3D Properties//
//////////////////

[System.Serializable]
[UnityEngine.AddComponentMenu("Teltatix Assets NG/Text Elements/Text3D/Text3DGlobalSettings")]
public class kText3DGlobalSettings : kAsset {
	//Start Global Settings//
	//Start Text3D Settings//
	public Text3DSettingAnchor					anchor 					= new Text3DSettingAnchor();
	/// <summary>
	/// Each field holds one setting object built with its constructor defaults, and Awake reads
	/// them all in one pass.
	/// </summary>
	public Text3DSettingAlignment				alignment				= new Text3DSettingAlignment();
	public Text3DSettingBackground				background 				= new Text3DSettingBackground();
	public Text3DSettingBackgroundColor 		backgroundColor 		= new Text3DSettingBackgroundColor();
	public Text3DSettingBackgroundSettings 		backgroundSettings 		= new Text3DSettingBackgroundSettings();
	public Text3DSettingBendValue	 			bendValue				= new Text3DSettingBendValue();
	public Text3DSettingCharacterSize			characterSize			= new Text3DSettingCharacterSize();
	public Text3DSettingDataType 				dataType				= new Text3DSettingDataType();
	public Text3DSettingExcludedFrom			excludedFrom			= new Text3DSettingExcludedFrom();
	public Text3DSettingFacing					facing					= new Text3DSettingFacing();
	public Text3DSettingFacingParented			facingParented			= new Text3DSettingFacingParented();
	public Text3DSettingFacingYAxisOnly			facingYAxisOnly			= new Text3DSettingFacingYAxisOnly();
	public Text3DSettingFacingUpdateIn			facingUpdateIn			= new Text3DSettingFacingUpdateIn();
	public Text3DSettingFadeDistance			fadeDistance			= new Text3DSettingFadeDistance();		
	public Text3DSettingFontSize 				fontSize 				= new Text3DSettingFontSize();
	public Text3DSettingFontStyle 				fontStyle 				= new Text3DSettingFontStyle();
	public Text3DSettingCustomHint 				customHint 				= new Text3DSettingCustomHint();
	public Text3DSettingHint					hint					= new Text3DSettingHint();
	public Text3DSettingHintMaxWidth			hintMaxWidth			= new Text3DSettingHintMaxWidth();
	public Text3DSettingHintShowWhenAnimated	hintShowWhenAnimated	= new Text3DSettingHintShowWhenAnimated();
	public Text3DSettingHintUptime				hintUptime				= new Text3DSettingHintUptime();
	public Text3DSettingIgnoreRightToLeft		ignoreRightToLeft		= new Text3DSettingIgnoreRightToLeft();
	public Text3DSettingIsTrigger				isTrigger				= new Text3DSettingIsTrigger();
	public Text3DSettingJsonDataGroupId 		jsonDataGroupId 		= new Text3DSettingJsonDataGroupId();
	public Text3DSettingJsonDataId 				jsonDataId 				= new Text3DSettingJsonDataId();
	public Text3DSettingJsonDataIndex 			jsonDataIndex 			= new Text3DSettingJsonDataIndex();
	public Text3DSettingLineSpacing				lineSpacing				= new Text3DSettingLineSpacing();
	public Text3DSettingLoadFromDataFile 		loadFromDataFile 		= new Text3DSettingLoadFromDataFile();
	public Text3DSettingText 					text 					= new Text3DSettingText();
	public Text3DSettingTextColor 				textColor 				= new Text3DSettingTextColor();
	public Text3DSettingShadow 					shadow 					= new Text3DSettingShadow();
	public Text3DSettingShadowColor 			shadowColor 			= new Text3DSettingShadowColor();
	public Text3DSettingShadowOffset 			shadowOffset 			= new Text3DSettingShadowOffset();
	public Text3DSettingTranslatable 			translatable 			= new Text3DSettingTranslatable();
	/// <summary>
	/// Awake reads visible outside the ignoreGlobalSettings check, unlike every other field here.
	/// </summary>
	public Text3DSettingVisible 				visible 				= new Text3DSettingVisible();
	public Text3DXMLParentIndex 				xmlParentIndex 			= new Text3DXMLParentIndex();
	public Text3DXMLChildIndex 					xmlChildIndex 			= new Text3DXMLChildIndex();
	//End Text3D Settings//
	//End Global Settings//

	public override void Awake()
	{
		// Passing true includes inactive objects, and GetComponentsInChildren also returns a
		// kText3D on this GameObject itself.
		Component[] textChildren = gameObject.GetComponentsInChildren(typeof(kText3D), true);
		TextMesh textMesh;
		for(int i=0; i<textChildren.Length; i++) {
			// The TextMesh is looked up on the same GameObject as the kText3D.
			textMesh = (TextMesh)((kText3D)textChildren[i]).GetComponent(typeof(TextMesh));
			// Children that opt out through ignoreGlobalSettings, or that lack a TextMesh, get
			// none of the settings in this block.
			if(textChildren[i] && textMesh && !((kText3D)textChildren[i]).ignoreGlobalSettings) {
				//Global//
				if(anchor.overrideProperty) textMesh.anchor = anchor.anchor;
				if(alignment.overrideProperty) textMesh.alignment = alignment.alignment;
				if(characterSize.overrideProperty) textMesh.characterSize = characterSize.characterSize;
				if(fontSize.overrideProperty) textMesh.fontSize = fontSize.fontSize;
				if(fontStyle.overrideProperty) textMesh.fontStyle = fontStyle.fontStyle;
				if(lineSpacing.overrideProperty) textMesh.lineSpacing = lineSpacing.lineSpacing;
				if(text.overrideProperty) textMesh.text = text.text;
				//kText3D//
				if(background.overrideProperty) ((kText3D)textChildren[i]).background = background.background;
				if(backgroundColor.overrideProperty) ((kText3D)textChildren[i]).backgroundColor = backgroundColor.backgroundColor;
				if(backgroundSettings.overrideProperty) ((kText3D)textChildren[i]).backgroundSettings = backgroundSettings.backgroundSettings;
				if(bendValue.overrideProperty) ((kText3D)textChildren[i]).bendValue = bendValue.bendValue;
				if(dataType.overrideProperty) ((kText3D)textChildren[i]).dataType = dataType.dataType;
				if(excludedFrom.overrideProperty) ((kText3D)textChildren[i]).excludedFrom = excludedFrom.excludedFrom;
				if(facing.overrideProperty) ((kText3D)textChildren[i]).facing = facing.facing;
				if(facingParented.overrideProperty) ((kText3D)textChildren[i]).facingParented = facingParented.facingParented;
				if(facingYAxisOnly.overrideProperty) ((kText3D)textChildren[i]).facingYAxisOnly = facingYAxisOnly.facingYAxisOnly;
				if(facingUpdateIn.overrideProperty) ((kText3D)textChildren[i]).facingUpdateIn = facingUpdateIn.facingUpdateIn;
				if(fadeDistance.overrideProperty) ((kText3D)textChildren[i]).fadeDistance = fadeDistance.fadeDistance;
				if(customHint.overrideProperty) ((kText3D)textChildren[i]).customHint = customHint.customHint;
				if(hint.overrideProperty) ((kText3D)textChildren[i]).hint = hint.hint;
				if(hintMaxWidth.overrideProperty) ((kText3D)textChildren[i]).hintMaxWidth = hintMaxWidth.hintMaxWidth;
				if(hintShowWhenAnimated.overrideProperty) ((kText3D)textChildren[i]).hintShowWhenAnimated = hintShowWhenAnimated.hintShowWhenAnimated;
				if(hintUptime.overrideProperty) ((kText3D)textChildren[i]).hintUptime = hintUptime.hintUptime;
				if(ignoreRightToLeft.overrideProperty) ((kText3D)textChildren[i]).ignoreRightToLeft = ignoreRightToLeft.ignoreRightToLeft;
				if(isTrigger.overrideProperty) ((kText3D)textChildren[i]).isTrigger = isTrigger.isTrigger;
				if(jsonDataGroupId.overrideProperty) ((kText3D)textChildren[i]).jsonDataGroupId = jsonDataGroupId.jsonDataGroupId;
				if(jsonDataId.overrideProperty) ((kText3D)textChildren[i]).jsonDataId = jsonDataId.jsonDataId;
				if(jsonDataIndex.overrideProperty) ((kText3D)textChildren[i]).jsonDataIndex = jsonDataIndex.jsonDataIndex;
				if(loadFromDataFile.overrideProperty) ((kText3D)textChildren[i]).loadFromDataFile = loadFromDataFile.loadFromDataFile;
				if(textColor.overrideProperty) ((kText3D)textChildren[i]).textColor = textColor.textColor;
				if(shadow.overrideProperty) ((kText3D)textChildren[i]).shadow = shadow.shadow;
				if(shadowColor.overrideProperty) ((kText3D)textChildren[i]).shadowColor = shadowColor.shadowColor;
				if(shadowOffset.overrideProperty) ((kText3D)textChildren[i]).shadowOffset = shadowOffset.shadowOffset;
				if(translatable.overrideProperty) ((kText3D)textChildren[i]).translatable = translatable.translatable;
				// XML parent and child indices are copied separately, so one can be overridden
				// while the other keeps the child's value.
				if(xmlParentIndex.overrideProperty) ((kText3D)textChildren[i]).xmlParentIndex = xmlParentIndex.xmlParentIndex;
				if(xmlChildIndex.overrideProperty) ((kText3D)textChildren[i]).xmlChildIndex = xmlChildIndex.xmlChildIndex;
			}
			// A child with ignoreGlobalSettings set or no TextMesh still gets this value when the
			// flag is on, which it is by default.
			if(visible.overrideProperty) ((kText3D)textChildren[i]).visible = visible.visible;
		}
	}

	/// <summary>
	/// Overrides the base Main with no work.
	/// </summary>
	public override void Main() {}
}
