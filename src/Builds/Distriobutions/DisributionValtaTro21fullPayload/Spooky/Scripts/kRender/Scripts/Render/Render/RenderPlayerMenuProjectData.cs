using UnityEngine;

/**
* RenderPlayerMenuProjectData: one project (scene) of the RenderPlayer menu:
* its titles and keywords per language, its preview image, its priority (5 = first), its languages and icons,
* the synthetic categories that it belongs to, and the categories that RenderPlayer opens it from.
*/
[System.Serializable]
public class RenderPlayerMenuProjectData : RenderPlayerMenuData
{
	public string id = string.Empty;
	public string mainCategoryId = string.Empty;
	public string subCategoryId = string.Empty;
	public RenderPlayerMenuProjectTextData[] titles = new RenderPlayerMenuProjectTextData[0];
	public RenderPlayerMenuProjectTextData[] keywords = new RenderPlayerMenuProjectTextData[0];
	public Texture2D image;
	public float priority = 0;
	public string[] languages = new string[0];
	public string[] icons = new string[0];
	public RenderPlayerMenuSyntheticCategoryData[] syntheticCategories = new RenderPlayerMenuSyntheticCategoryData[0];
	
	// GetTitle: the title's label in the given language
	public virtual kText2D GetTitle(string languageId)
	{
		for (int i = 0; i < titles.Length; i++)
			if (titles[i].id == languageId)
				return titles[i].label;
		
		return null;
	}
	
	public virtual string GetTitleText(string languageId)
	{
		kText2D label = GetTitle(languageId);
		return label ? label.GetText() : string.Empty;
	}
	
	// GetTitleText: the title right to left, broken into lines of the given width in the given style
	public virtual string GetTitleText(string languageId, GUIStyle style, int width)
	{
		kText2D label = GetTitle(languageId);
		return label ? kConverter.TextToRTL(label.GetRawText(), width, style) : string.Empty;
	}
}
