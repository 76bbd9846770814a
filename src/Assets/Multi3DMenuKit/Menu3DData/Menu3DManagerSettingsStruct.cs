using UnityEngine;

/**
* The 3D menu's settings: the scenes that it leaves out, the dummy that fills the empty places of a wall,
* the image of a project that has none, and the preview that the walls' previews are made from.
*/
[System.Serializable]
public class Menu3DManagerSettingsStruct
{
	public string[] excludedScenes = new string[0];
	public RenderPlayerMenuData projectDummy;
	public Texture missingImage;
	public Menu3DImagePreview imagePreviewPrototype;
}
