/*
 * Runs keyword searches against per-language Menu3DSearchData children and stores the matching
 * scenes in searchResults. Start creates a child for each manager language that lacks one. Update,
 * which also runs in edit mode, searches when the search flag is set or when keyword changes.
 * minimumKeywordLength and maximumExpandedSceneCount are read by Menu3DSearchData when it expands
 * words into prefixes.
 */
using UnityEngine;
using System.Linq;

[System.Serializable]
[ExecuteInEditMode]
public class Menu3DSearch : MonoBehaviour
{
	public string languageId = "hu";
	
	public string keyword = string.Empty;
	/// <summary>
	/// Update compares this with keyword each frame to detect edits; both start empty, so nothing
	/// is searched until keyword changes.
	/// </summary>
	protected string lastKeyword = string.Empty;

	public bool search = false;
	public int minimumKeywordLength = 2;
	public int maximumExpandedSceneCount = 12;
	
	public Menu3DScene[] searchResults = new Menu3DScene[0];
	
	public Menu3DSearchData[] languageData = new Menu3DSearchData[0];
	
	protected Menu3DManager manager;
	protected Menu3DSearchData currentSearchData;
	
	public virtual void Start()
	{
		if (Application.isPlaying)
		{
		}
		
		UpdateLanguageData();
	}
	
	public virtual void Update()
	{
		if (Application.isPlaying)
		{
		}
		
		// One-shot trigger, cleared after use; if keyword also changed this frame, the search runs
		// twice.
		if (search)
		{
			Search();
			search = false;
		}
		
		if (lastKeyword != keyword)
		{
			Search(keyword);
			lastKeyword = keyword;
		}
	}
	
	public virtual void Search()
	{
		Search(keyword);
	}
	
	public virtual void Search(string keyword)
	{
		// Results are cleared first, so a language with no search data leaves an empty result.
		searchResults = new Menu3DScene[0];
		currentSearchData = GetSearchData(languageId);
		
		if (currentSearchData != null)
		{
			int i = 0;
			// Lowercased to match the index words, which TrimWord lowercases.
			keyword = keyword.ToLower();
			// Passing false builds the index only if it is still empty.
			currentSearchData.CreateSearchData(false);
			Menu3DScene[] sceneResults = currentSearchData.FindScene(keyword);
			string results = string.Empty;
			if (sceneResults != null)
			{
				for (i = 0; i < sceneResults.Length; i++)
				{
					// Null scene entries are left out of searchResults.
					if (sceneResults[i] != null)
					{
						results += sceneResults[i].name + " ";
						searchResults = searchResults.Concat(new Menu3DScene[] { sceneResults[i] }).ToArray();
					}
				}
			}
		}
	}
	
	public virtual void UpdateLanguageData()
	{
		if (manager == null)
			manager = GameObject.FindObjectOfType(typeof(Menu3DManager)) as Menu3DManager;
		
		for (int i = 0; i < manager.languages.Length; i++)
		{
			// Only languages without a child are created, so repeated calls add no duplicates. The
			// loop needs a Menu3DManager in the scene.
			if (GetSearchData(manager.languages[i].id) == null)
				CreateLanguageData(manager.languages[i].id);
		}
	}
	
	public virtual void CreateLanguageData(string _languageId)
	{
		// Each child is named "searchData_" plus the id and parented under this object.
		GameObject go = new GameObject("searchData_" + _languageId);
		go.transform.parent = this.transform;
		Menu3DSearchData instance = go.AddComponent(typeof(Menu3DSearchData)) as Menu3DSearchData;
		instance.languageId = _languageId;
		
		languageData = languageData.Concat(new Menu3DSearchData[] { instance }).ToArray();
	}
	
	public virtual Menu3DSearchData GetSearchData(string languageId)
	{
		// The cached current data is checked before the linear scan.
		if ((currentSearchData != null) && (currentSearchData.languageId == languageId))
			return currentSearchData;
		
		for (int i = 0; i < languageData.Length; i++)
		{
			if (languageData[i].languageId == languageId)
			{
				return languageData[i];
			}
		}
		
		return null;
	}
	
	//! string comparison result ALGORITHM
	// Compute the edit distance between the two given strings
	public virtual int LevenshteinDistance(string s, string t)
	{
		if (s.Length == 0)
		return t.Length;
		if (t.Length == 0)
			return s.Length;
		// Recursion tries deleting the first character of either string or matching both first
		// characters. Trace for "a" and "b": the deletions give 1+1 and 1+1, the pair gives 0+1,
		// so the minimum is 1.
		return Mathf.Min(LevenshteinDistance(s.Substring(1), t) + 1, LevenshteinDistance(t.Substring(1), s) + 1, LevenshteinDistance(s.Substring(1), t.Substring(1)) + (s[0] == t[0] ? 0 : 1));
	}

}
