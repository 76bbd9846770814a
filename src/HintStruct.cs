using System;
using UnityEngine;

/**
* HintStruct: one hint shown by a hint popup: its text, where it belongs (a 2D or 3D text, or a screen position) and how wide it may be.
*/
[Serializable]
public class HintStruct
{
	public kAsset parent;
	public string rawText = string.Empty;
	public string textNowrap = string.Empty;
	public string textWrapped = string.Empty;
	public float uptime;
	public float maxWidth;
	public float wrappedMaxWidth;
	public TextLanguageMode languageMode = TextLanguageMode.Primary;
	public Vector2 position = Vector2.zero;


	public virtual bool IsParentText2D()
	{
		return parent && parent is kText2D;
	}

	public virtual bool IsParentText3D()
	{
		return parent && parent is kText3D;
	}
}


/**
* HintPixelCorrectionStruct: where the popup sits from the corner of a 2D text's rect, with and without the text's background.
*/
[Serializable]
public class HintPixelCorrectionStruct
{
	public Vector2 bgText2D = Vector2.zero;
	public Vector2 text2D = Vector2.zero;
}
