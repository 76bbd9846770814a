using UnityEngine;

/**
* kInfoPage: the page with the scene's information (k.infoPage). The text selected on it is what a copy takes
* instead of the selected 3D/2D text.
*/
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/InfoPage")]
public class kInfoPage : kPage
{
	[HideInInspector] public string selectedText = string.Empty;


	public virtual string GetSelectedText()
	{
		return selectedText;
	}
}
