using UnityEngine;

// The 3D menu's data
[System.Serializable]
public class Menu3DManagerDataStruct
{
	public Menu3DManagerSettingsStruct settings = new Menu3DManagerSettingsStruct();
}
