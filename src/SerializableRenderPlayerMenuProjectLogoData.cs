using System;
using UnityEngine;

/**
* SerializableRenderPlayerMenuProjectLogoData: the synthetic category of each project of the menu, for the logo of the loader.
*/
[Serializable]
public class SerializableRenderPlayerMenuProjectLogoData : ScriptableObject
{
	public RenderPlayerMenuProjectLogoStruct[] projects = new RenderPlayerMenuProjectLogoStruct[0];


	// GetCategoryType: the category of the project (None when it is not listed)
	public virtual RenderPlayerMenuSyntheticCategoryType GetCategoryType(string _mainCategoryId, string _subCategoryId, string _projectId)
	{
		foreach (RenderPlayerMenuProjectLogoStruct project in projects)
			if (project.mainCategoryId == _mainCategoryId && project.subCategoryId == _subCategoryId && project.projectId == _projectId)
				return project.categoryType;

		return RenderPlayerMenuSyntheticCategoryType.None;
	}
}
