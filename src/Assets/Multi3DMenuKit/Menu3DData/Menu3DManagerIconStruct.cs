using UnityEngine;

// An icon of the 3D menu (a scene shows the icons that its project names)
[System.Serializable]
public class Menu3DManagerIconStruct
{
	public string id = string.Empty;
}
