using UnityEngine;

// A project of the menu (by its categories and id) and the kind of its synthetic category
[System.Serializable]
public class RenderPlayerMenuProjectLogoStruct
{
	public string mainCategoryId = string.Empty;
	public string subCategoryId = string.Empty;
	public string projectId = string.Empty;
	public RenderPlayerMenuSyntheticCategoryType categoryType;
}
