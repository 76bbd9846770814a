using UnityEngine;
using System.Linq;

/**
* RenderPlayerMenuSearchDataStruct: a word of the menu's search index and the projects whose title, keywords or categories hold it
* (Menu3DSearchDataStruct keeps the 3D menu's scenes per word; this keeps the projects' ids, per search type).
*/
[System.Serializable]
public class RenderPlayerMenuSearchDataStruct
{
	public string word = string.Empty;
	public string[] titleProjectIds = new string[0];
	public string[] keywordProjectIds = new string[0];
	public string[] categoryProjectIds = new string[0];
	
	public RenderPlayerMenuSearchDataStruct(string _word)
	{
		word = _word;
	}
	
	public virtual string[] GetProjectIds(RenderPlayerMenuSearchType searchType)
	{
		if (searchType == RenderPlayerMenuSearchType.Title)
			return titleProjectIds;
		else if (searchType == RenderPlayerMenuSearchType.Keyword)
			return keywordProjectIds;
		else
			return categoryProjectIds;
	}
	
	public virtual void AddProjectId(string projectId, RenderPlayerMenuSearchType searchType)
	{
		string[] projectIds = GetProjectIds(searchType);
		
		if (projectIds.Contains(projectId))
			return;
		
		projectIds = projectIds.Concat(new string[] { projectId }).ToArray();
		
		if (searchType == RenderPlayerMenuSearchType.Title)
			titleProjectIds = projectIds;
		else if (searchType == RenderPlayerMenuSearchType.Keyword)
			keywordProjectIds = projectIds;
		else
			categoryProjectIds = projectIds;
	}
}
