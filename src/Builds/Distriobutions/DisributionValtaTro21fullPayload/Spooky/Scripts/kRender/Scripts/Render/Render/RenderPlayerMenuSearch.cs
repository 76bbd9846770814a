/*
 * Keeps a per-language keyword search over menu projects and publishes the ordered result list in
 * searchResults. In play mode, Update watches keyword for changes and runs a search whenever it
 * changes. Each search makes three passes (title, keyword, category) that append to one shared
 * result array. Each pass reads the RenderPlayerMenuSearchData child for languageId, turns the
 * project ids it finds into project objects through the data manager, and then broadcasts
 * OnVisibilityUpdate. The data manager has to be assigned or found in Awake before Start builds
 * the per-language children.
 */
using System;
using System.Collections;
using System.Diagnostics;
using UnityEngine.UI;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Debug=UnityEngine.Debug;

[Serializable]
[ExecuteInEditMode]
public class RenderPlayerMenuSearch : MonoBehaviour
{
	public string languageId = "hu";

	public string keyword;

	public bool search;

	public int minimumKeywordLength = 2;

	public int maximumExpandedProjectCount = 12;

	public string[] excludedProjectIds = new string[0];

	public RenderPlayerMenuProjectData[] searchResults = new RenderPlayerMenuProjectData[0];

	public RenderPlayerMenuSearchData[] languageData = new RenderPlayerMenuSearchData[0];

	public RenderPlayerMenuSearchData serializeSearchData;

	protected string lastKeyword;

	protected RenderPlayerMenuDataManager renderPlayerMenuDataManager;

	protected RenderPlayerMenuSearchData currentSearchData;

	protected GameObject queuedSyntheticCategory;

	protected RenderPlayerMenuProjectData[] tempSearchResults = new RenderPlayerMenuProjectData[0];

	public virtual void SetRenderPlayerMenuDataManager(RenderPlayerMenuDataManager _renderPlayerMenuDataManager)
	{
		renderPlayerMenuDataManager = _renderPlayerMenuDataManager;
	}

	public virtual void Awake()
	{
		if (Application.isPlaying)
		{
			// Seeding lastKeyword here keeps a keyword that is already set from starting a search
			// on the first Update.
			lastKeyword = keyword;
		}
		if (!renderPlayerMenuDataManager)
		{
			GetRenderPlayerMenuDataManager();
		}
	}

	public virtual void GetRenderPlayerMenuDataManager()
	{
		renderPlayerMenuDataManager = (RenderPlayerMenuDataManager)FindObjectOfType(typeof(RenderPlayerMenuDataManager));
	}

	public virtual void Start()
	{
		UpdateLanguageData();
	}

	public virtual void Update()
	{
		if (Application.isPlaying)
		{
			if (lastKeyword != keyword)
			{
				// An empty keyword clears the results instead of searching, so all three passes
				// are skipped.
				if (keyword != string.Empty)
				{
					Search(keyword);
				}
				else
				{
					searchResults = new RenderPlayerMenuProjectData[0];
				}
				lastKeyword = keyword;
			}
		}
		// search and serializeSearchData act as one-shot triggers that also work in edit mode:
		// set, handled once by Update, then reset.
		if (search)
		{
			Search();
			search = false;
		}
		if ((bool)serializeSearchData)
		{
			renderPlayerMenuDataManager.DoSerializeObject(serializeSearchData);
			serializeSearchData = null;
		}
	}

	public virtual void Search()
	{
		Search(keyword);
	}

	public virtual void Search(string keyword)
	{
		// Results are cleared once here and not between passes. Because duplicates are rejected, a
		// project matched by title keeps its place ahead of later keyword and category matches.
		searchResults = new RenderPlayerMenuProjectData[0];
		Search(keyword, RenderPlayerMenuSearchType.Title);
		Search(keyword, RenderPlayerMenuSearchType.Keyword);
		Search(keyword, RenderPlayerMenuSearchType.Category);
	}

	public virtual void Search(string keyword, RenderPlayerMenuSearchType searchType)
	{
		int i = default(int);
		int j = default(int);
		tempSearchResults = new RenderPlayerMenuProjectData[0];
		// When no search data exists for languageId, tempSearchResults stays empty and this pass
		// adds nothing, but the broadcast below still runs.
		currentSearchData = GetSearchData(languageId);
		if ((bool)currentSearchData)
		{
			keyword = keyword.ToLower();
			currentSearchData.CreateSearchData(false);
			string[] array = currentSearchData.FindProjectId(keyword, searchType);
			if (array.Length > 0)
			{
				for (i = 0; i < array.Length; i = i + 1)
				{
					RenderPlayerMenuProjectData project = renderPlayerMenuDataManager.GetProject(array[i]);
					// Blank ids, ids the manager can't resolve and ids in excludedProjectIds are
					// dropped.
					if (array[i]!=null && array[i] != string.Empty && project != null && !IsStringInArray(project.id, excludedProjectIds))
					{
						tempSearchResults = (RenderPlayerMenuProjectData[])RuntimeServices.AddArrays(typeof(RenderPlayerMenuProjectData), tempSearchResults, new RenderPlayerMenuProjectData[1] { project });
					}
				}
			}
		}
		// Matches are appended in descending priority from 5 down to 0, keeping found order within
		// a priority. For example, [A priority 1, B priority 3] becomes B then A. A project whose
		// priority is outside 0 to 5 is never added.
		for (j = 5; j >= 0; j--)
		{
			for (i = 0; i < tempSearchResults.Length; i = i + 1)
			{
				if (tempSearchResults[i].priority == j && !IsProjectDataInArray(tempSearchResults[i], searchResults))
				{
					searchResults = (RenderPlayerMenuProjectData[])RuntimeServices.AddArrays(typeof(RenderPlayerMenuProjectData), searchResults, new RenderPlayerMenuProjectData[1] { tempSearchResults[i] });
				}
			}
		}
		// The broadcast lets listeners under the manager's object, including this component's
		// OnVisibilityUpdate, react to the new results.
		if (Application.isPlaying && renderPlayerMenuDataManager != null)
		{
			((Component)renderPlayerMenuDataManager).gameObject.BroadcastMessage("OnVisibilityUpdate", null, SendMessageOptions.DontRequireReceiver);
		}
	}

	public virtual void UpdateSyntheticCategoryVisibility(GameObject syntheticCategory)
	{
		// Only the most recently queued category is refreshed on the next visibility update, and
		// it stays queued afterwards.
		queuedSyntheticCategory = syntheticCategory;
	}

	public virtual void OnVisibilityUpdate()
	{
		SyntheticCategoryVisibilityUpdate();
	}

	public virtual void SyntheticCategoryVisibilityUpdate()
	{
		if ((bool)queuedSyntheticCategory)
		{
			queuedSyntheticCategory.SendMessage("UpdateProjectVisibility", null, SendMessageOptions.DontRequireReceiver);
		}
	}

	public virtual bool IsProjectDataInArray(RenderPlayerMenuProjectData projectData, RenderPlayerMenuProjectData[] array)
	{
		int i = default(int);
		for (i = 0; i < array.Length; i = i + 1)
		{
			// Projects are treated as the same when their ids match, even if they are different
			// objects.
			if (projectData.id == array[i].id)
			{
				return true;
			}
		}
		return false;
	}

	public virtual bool IsStringInArray(string id, string[] array)
	{
		int i = default(int);
		for (i = 0; i < array.Length; i = i + 1)
		{
			if (id == array[i])
			{
				return true;
			}
		}
		return false;
	}

	public virtual void UpdateLanguageData()
	{
		if ((bool)renderPlayerMenuDataManager)
		{
			int i = default(int);
			for (i = 0; i < renderPlayerMenuDataManager.source.languages.Length; i = i + 1)
			{
				// A child is added only for languages that have no search data yet, so repeated
				// calls don't create duplicates.
				if (!GetSearchData(renderPlayerMenuDataManager.source.languages[i]))
				{
					CreateLanguageData(renderPlayerMenuDataManager.source.languages[i]);
				}
			}
		}
	}

	public virtual void CreateLanguageData(string _languageId)
	{
		GameObject gameObject = new GameObject(RuntimeServices.op_Addition("searchData_", _languageId));
		gameObject.transform.parent = ((Component)this).transform;
		RenderPlayerMenuSearchData renderPlayerMenuSearchData = (RenderPlayerMenuSearchData)gameObject.AddComponent(typeof(RenderPlayerMenuSearchData));
		renderPlayerMenuSearchData.languageId = _languageId;
		languageData = (RenderPlayerMenuSearchData[])RuntimeServices.AddArrays(typeof(RenderPlayerMenuSearchData), languageData, new RenderPlayerMenuSearchData[1] { renderPlayerMenuSearchData });
	}

	public virtual RenderPlayerMenuSearchData GetSearchData(string languageId)
	{
		// currentSearchData acts as a cache for the last language used, which skips the linear
		// scan over languageData.
		if ((bool)currentSearchData && ((string.Equals(currentSearchData.languageId, languageId))))
		{
			return currentSearchData;
		}
		int i = default(int);
		for (i = 0; i < languageData.Length; i = i + 1)
		{
			if (languageData[i].languageId == languageId)
			{
				return languageData[i];
			}
		}
		return null;
	}

	public virtual int LevenshteinDistance(string s, string t)
	{
		if (s.Length == 0)
		{
			return t.Length;
		}
		if (t.Length == 0)
		{
			return s.Length;
		}
		// Plain recursive edit distance with no memoization, so the work grows exponentially with
		// string length. The middle term swaps the arguments, which is harmless because the
		// distance is symmetric. Example: "ab" against "b" takes the deletion branch, "b" against
		// "b" gives 0, so the result is 1.
		return Mathf.Min(LevenshteinDistance(s.Substring(1), t) + 1, LevenshteinDistance(t.Substring(1), s) + 1, LevenshteinDistance(s.Substring(1), t.Substring(1)) + (((s[0] == t[0])) ? 0 : 1));
	}

	public virtual void OnReady()
	{
		// The language set here takes effect on the next search, because searches read languageId
		// each time.
		languageId = kGlobals.languageId;
	}

	public virtual void OnLanguageChanged(object[] @params)
	{
		// The new language id is expected as the second element of the message parameters.
		string text2 = (string)@params[1];
		languageId = text2;
	}
}
/// <summary>
/// Serializable holder pairing serialized search data with its struct array, a Hashtable index and
/// a stored size.
/// </summary>
[Serializable]
public class RenderPlayerMenuSearchDataContainer
{
	public SerializableRenderPlayerMenuSearchData serializedData;

	public RenderPlayerMenuSearchDataStruct[] searchData = new RenderPlayerMenuSearchDataStruct[0];

	public Hashtable searchDataIndexTable = new Hashtable();

	public int searchDataSize;
}
