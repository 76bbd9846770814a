using UnityEngine;

// A text of a 3D menu element in one language
[System.Serializable]
public class Menu3DElementLanguageData
{
	public string id = string.Empty;
	public string text = string.Empty;
	
	public Menu3DElementLanguageData(string _id, string _text)
	{
		id = _id;
		text = _text;
	}
}
