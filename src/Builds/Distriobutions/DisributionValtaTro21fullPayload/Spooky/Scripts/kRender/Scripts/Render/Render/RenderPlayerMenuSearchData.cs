using UnityEngine;
using System.Linq;

/**
* RenderPlayerMenuSearchData: one language's search index of the RenderPlayer menu's projects ("searchData_<lang>" under RenderPlayerMenuSearch).
* It is the Menu3DSearchData of the menu's projects: the same language, creation flag and word trimming, but its words lead to
* project ids per search type (title, keyword, category), kept in the container (RenderPlayerMenuSearchDataContainer).
*/
[System.Serializable]
[ExecuteInEditMode]
public class RenderPlayerMenuSearchData : Menu3DSearchData
{
	public RenderPlayerMenuSearchDataContainer container = new RenderPlayerMenuSearchDataContainer();
	
	protected RenderPlayerMenuDataManager renderPlayerMenuDataManager;
	
	public override void Update()
	{
		base.Update();
		
		// With ExecuteInEditMode this size follows the array in the editor as well.
		container.searchDataSize = container.searchData.Length;
	}
	
	public override void InitSearchTable()
	{
		// Word → index in searchData; if a word occurs twice, the later index wins.
		container.searchDataIndexTable.Clear();
		
		for (int i = 0; i < container.searchData.Length; i++)
			container.searchDataIndexTable[container.searchData[i].word] = i;
	}
	
	public override void CreateSearchData(bool forceCreation)
	{
		// An index that already holds words is kept unless creation is forced.
		if ((container.searchData.Length == 0) || (forceCreation))
		{
			// a serialized index is used as it is
			if (!forceCreation && container.serializedData)
			{
				container.searchData = container.serializedData.searchData;
				InitSearchTable();
				return;
			}
			
			if (renderPlayerMenuDataManager == null)
				renderPlayerMenuDataManager = GameObject.FindObjectOfType(typeof(RenderPlayerMenuDataManager)) as RenderPlayerMenuDataManager;
			
			// A rebuild starts empty; words are appended in the order the projects are listed.
			container.searchData = new RenderPlayerMenuSearchDataStruct[0];
			container.searchDataIndexTable.Clear();
			
			RenderPlayerMenuProjectData project;
			
			for (int i = 0; i < renderPlayerMenuDataManager.source.projects.Length; i++)
			{
				project = renderPlayerMenuDataManager.source.projects[i];
				
				// Null projects and projects without this language add nothing.
				if (!project || !project.languages.Contains(languageId))
					continue;
				
				kText2D title = project.GetTitle(languageId);
				if (title)
					AddSearchData(title.GetRawText(), project.id, RenderPlayerMenuSearchType.Title);
				
				// Only the keywords of this language count.
				for (int j = 0; j < project.keywords.Length; j++)
					if (project.keywords[j].id == languageId && project.keywords[j].label)
						AddSearchData(project.keywords[j].label.GetRawText(), project.id, RenderPlayerMenuSearchType.Keyword);
				
				// Category names are added whatever the language.
				for (int j = 0; j < project.syntheticCategories.Length; j++)
					if (project.syntheticCategories[j])
						AddSearchData(project.syntheticCategories[j].name, project.id, RenderPlayerMenuSearchType.Category);
			}
		}
	}
	
	// AddSearchData: every word of the text leads to the project
	public virtual void AddSearchData(string text, string projectId, RenderPlayerMenuSearchType searchType)
	{
		if (string.IsNullOrEmpty(text))
			return;
		
		string[] words = TrimWord(text).Split(" "[0]);
		
		for (int i = 0; i < words.Length; i++)
		{
			// Quotes, spaces and line breaks are cut off each word's ends; pieces left empty, such
			// as those from double spaces, are skipped.
			string word = words[i].Trim( new char[] { "\"" [0], "”" [0], " " [0], "\n" [0], "\r" [0] });
			if (word == string.Empty)
				continue;
			
			if (!container.searchDataIndexTable.Contains(word))
			{
				// The new word goes last, so its index is Length - 1.
				container.searchData = container.searchData.Concat(new RenderPlayerMenuSearchDataStruct[] { new RenderPlayerMenuSearchDataStruct(word) }).ToArray();
				container.searchDataIndexTable.Add(word, container.searchData.Length - 1);
			}
			
			container.searchData[(int)container.searchDataIndexTable[word]].AddProjectId(projectId, searchType);
		}
	}
	
	// FindProjectId: the projects that hold every known word of the keyword, as Menu3DSearchData.FindScene finds scenes
	public virtual string[] FindProjectId(string keyword, RenderPlayerMenuSearchType searchType)
	{
		// An empty table is rebuilt from the array before the lookup.
		if (container.searchDataIndexTable.Count == 0)
			InitSearchTable();
		
		// Words are looked up as typed, with none of the trimming applied when the index was
		// built.
		string[] words = keyword.Split(" "[0]);
		string[] projectIds = new string[0];
		bool knownWordFound = false;
		
		for (int i = 0; i < words.Length; i++)
		{
			if (container.searchDataIndexTable.Contains(words[i]))
			{
				string[] wordProjectIds = container.searchData[(int)container.searchDataIndexTable[words[i]]].GetProjectIds(searchType);
				
				// Unknown words are ignored. With a → {1,2}, b → {2,3} and x unknown, "a b x"
				// gives {2}; no known word gives an empty array.
				if (knownWordFound)
					projectIds = projectIds.Intersect(wordProjectIds).ToArray();
				else
					projectIds = wordProjectIds;
				knownWordFound = true;
			}
		}
		
		return projectIds;
	}
}
