using UnityEngine;

/**
* RenderPlayerMenuDataManager: the RenderPlayer menu's content (its languages, projects and synthetic categories);
* the menu's search finds its projects by id here.
*/
[System.Serializable]
[ExecuteInEditMode]
public class RenderPlayerMenuDataManager : MonoBehaviour
{
	public RenderPlayerMenuSceneData source = new RenderPlayerMenuSceneData();
	
	public virtual RenderPlayerMenuProjectData GetProject(string id)
	{
		for (int i = 0; i < source.projects.Length; i++)
			if (source.projects[i] && source.projects[i].id == id)
				return source.projects[i];
		
		return null;
	}
	
	// DoSerializeObject: stores a copy of a language's search index, which the search data uses from then on
	public virtual void DoSerializeObject(RenderPlayerMenuSearchData searchData)
	{
		searchData.CreateSearchData(false);
		
		SerializableRenderPlayerMenuSearchData serializedData = ScriptableObject.CreateInstance<SerializableRenderPlayerMenuSearchData>();
		serializedData.name = "searchData_" + searchData.languageId;
		serializedData.languageId = searchData.languageId;
		serializedData.searchData = searchData.container.searchData;
		
		searchData.container.serializedData = serializedData;
	}
}
