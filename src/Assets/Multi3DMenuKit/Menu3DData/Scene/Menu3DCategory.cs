using UnityEngine;

/**
* Menu3DCategory: a category of the 3D menu; a synthetic one stands for a synthetic category of the menu's data.
*/
[System.Serializable]
[ExecuteInEditMode]
public class Menu3DCategory : Menu3DElement
{
	public RenderPlayerMenuSyntheticCategoryData syntheticCategory;
}
