using UnityEngine;

// A language of the 3D menu
[System.Serializable]
public class Menu3DManagerLanguageStruct
{
	public string id = string.Empty;
}
