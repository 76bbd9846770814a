/*
 * On Awake, copies one xmlParentIndex value onto every kText2D on this object or its children,
 * inactive ones included, unless the override is off or the text sets ignoreGlobalSettings.
 */
using UnityEngine;

//Start Global Text2D Properties//
[System.Serializable]
public class Text2DXMLParentIndex {
	/// <summary>
	/// When false, Awake leaves every text's own xmlParentIndex as it was.
	/// </summary>
	public bool overrideProperty;
	public int xmlParentIndex;
	public Text2DXMLParentIndex(){}
}
//End Global Text2D Properties//
//////////////////

[System.Serializable]
[UnityEngine.AddComponentMenu("Teltatix Assets NG/Text Elements/Text2D/Text2DGlobalSettings")]
public class kText2DGlobalSettings : kAsset {
	//Start Global Settings//
	public Text2DXMLParentIndex 				xmlParentIndex 			= new Text2DXMLParentIndex();
	//End Global Settings//

	public override void Awake()
	{
		Component[] textChildren = gameObject.GetComponentsInChildren(typeof(kText2D), true);
		for(int i=0; i<textChildren.Length; i++) {
			if(textChildren[i] && !((kText2D)textChildren[i]).ignoreGlobalSettings) {
				if(xmlParentIndex.overrideProperty) ((kText2D)textChildren[i]).xmlParentIndex = xmlParentIndex.xmlParentIndex;
			}
		}
	}

	public override void Main() {}
}
