using UnityEngine;

/**
* LoaderMenuItem: one entry of the development project browser (a category, or a project bundle with its picture).
*/
[System.Serializable]
public class LoaderMenuItem
{
	public string menuText = string.Empty;
	public string translation = string.Empty;
	public bool isBundle = false;
	public bool isFiltered = false;
	public bool isLoaded = false;
	public Texture2D picture = null;

	public LoaderMenuItem(string menuText, bool isBundle)
	{
		this.menuText = menuText;
		this.isBundle = isBundle;
	}
}
