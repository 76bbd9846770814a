using UnityEngine;

/**
* RenderPlayerMenuSyntheticCategoryData: a category made up for the menu (its name is the object's name) and its projects.
*/
[System.Serializable]
public class RenderPlayerMenuSyntheticCategoryData : RenderPlayerMenuData
{
	public RenderPlayerMenuProjectData[] projects = new RenderPlayerMenuProjectData[0];
}
