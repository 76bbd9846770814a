using UnityEngine;

// The menu's content: its languages, its projects and its synthetic categories
[System.Serializable]
public class RenderPlayerMenuSceneData
{
	public string[] languages = new string[0];
	public RenderPlayerMenuProjectData[] projects = new RenderPlayerMenuProjectData[0];
	public RenderPlayerMenuSyntheticCategoryData[] syntheticCategories = new RenderPlayerMenuSyntheticCategoryData[0];
}
