/*
 * Holds per-language settings as plain serializable classes. LanguageStruct carries captions,
 * script and numeral flags, sort order, text direction, flag textures and visibility, plus the
 * JSON and XML payloads attached to a language; SupportedLanguageStruct keeps only the descriptive
 * subset, without payloads, flags or visibility.
 */
using System;
using LitJson;
using UnityEngine;


[Serializable]
public class LanguageStruct
{
	public string id;
	public string caption;
	public string captionHu;
	
	public JsonData dbinit;
	public JsonData service;
	public XMLNode  dataXML;

	public bool isLatin;
	public bool arabNum;

	public int order;

	public RTLNS.TextDirection textDirection;

	public FlagStruct flags;

	public bool visible;

	// Constructor
	public LanguageStruct()
	{
		id          = string.Empty;
		caption     = string.Empty;
		captionHu   = string.Empty;

		// A new language defaults to Latin script and left-to-right text, while arabNum and order
		// stay false and 0.
		isLatin             = true;
		textDirection       = RTLNS.TextDirection.LeftToRight;

		flags   = new FlagStruct();

		visible = true;
	}
}


/**
* Structure for storing supported language data.
*/
[Serializable]
public class SupportedLanguageStruct
{
    public string id;
    public string caption;
    public string captionHu;

    public bool isLatin;
    public bool arabNum;

    public int order;
    
    public RTLNS.TextDirection textDirection;


    // Constructor
    public SupportedLanguageStruct()
    {
        id = string.Empty;
        caption = string.Empty;
        captionHu = string.Empty;

        isLatin = true;
        textDirection = RTLNS.TextDirection.LeftToRight;
    }
}
