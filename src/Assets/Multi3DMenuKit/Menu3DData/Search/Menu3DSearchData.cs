/*
 * Holds an inverted word index for one language. searchData pairs each word with the scenes whose
 * title or tags contain it, and searchDataIndexTable maps each word to its position in that array.
 * CreateSearchData fills both from the manager's scenes after TrimWord normalises the text.
 * Expansion adds each word's prefix (the word minus its last character) with the same scenes, so
 * that shorter queries match; this runs in batches or all at once. FindScene intersects the scene
 * lists of the known query words. Inspector flags trigger these actions from Update, even in edit
 * mode.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

[System.Serializable]
[ExecuteInEditMode]
public class Menu3DSearchData : MonoBehaviour
{
	public string languageId = "hu";
	
	public bool createSearchData = false;
	public bool expandSearchData = false;
	/// <summary>
	/// While set, expandSearchData stays on, so one batch runs per frame until ExpandSearchData
	/// clears this.
	/// </summary>
	public bool autoExpandSearchData = false;
	public bool fullExpandSearchData = false;
	
	protected Menu3DManager manager;
	protected Menu3DSearch search;
	
	public Menu3DSearchDataStruct[] searchData = new Menu3DSearchDataStruct[0];
	/// <summary>
	/// FindScene rebuilds this from searchData whenever it is empty.
	/// </summary>
	public Hashtable searchDataIndexTable = new Hashtable();
	
	public int searchDataSize = 0;
	/// <summary>
	/// Number of expandable words handled per ExpandSearchData call.
	/// </summary>
	protected int searchDataExpansionSize = 10;
	/// <summary>
	/// Position where the next batch starts; it is reset to 0 when a full pass ends.
	/// </summary>
	protected int searchDataIndex = 0;
	protected int searchDataLength = 0;
	
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
		if (createSearchData)
		{
			CreateSearchData(true);
			createSearchData = false;
		}
		
		if (fullExpandSearchData)
		{
			FullExpandSearchData();
			fullExpandSearchData = false;
		}
		
		if (expandSearchData)
		{
			ExpandSearchData();
			if (!autoExpandSearchData)
				expandSearchData = false;
		}
		
		searchDataSize = searchData.Length;
	}
	
	public virtual void ExpandSearchData()
	{
		int i = 0;
		
		if (search == null)
			search = GameObject.FindObjectOfType(typeof(Menu3DSearch)) as Menu3DSearch;
		
		// This snapshot is taken before the batch, because prefix expansion can append new words
		// and grow searchData.
		searchDataLength = searchData.Length;
		int limit = searchDataIndex + searchDataExpansionSize;
		
		if (limit > searchDataLength)
		{
			limit = searchDataLength;
		}
		
		for (i = searchDataIndex; i < limit && i < searchData.Length; i++)
		{
			if (!AddSearchData(searchData[i]))
				limit ++;
		}
		
		searchDataIndex = limit;
		
		// The pass ends only when the batch reached the end and appended no new words; otherwise
		// the next batch continues into the new prefixes.
		if ((searchDataLength == searchData.Length) && (limit == searchDataLength))
		{
			autoExpandSearchData = false;
			searchDataIndex = 0;
		}
	}
	
	public virtual bool AddSearchData(Menu3DSearchDataStruct searchData)
	{
		int i = 0;
		
		if (search == null)
			search = GameObject.FindObjectOfType(typeof(Menu3DSearch)) as Menu3DSearch;
		
		// A word is expanded only if it is at least minimumKeywordLength long and has fewer scenes
		// than maximumExpandedSceneCount. With a minimum of 2, "cat" yields "ca", "ca" yields "c",
		// and "c" stops.
		if ( (searchData.word.Length >= search.minimumKeywordLength) &&
			 (searchData.scenes.Length < search.maximumExpandedSceneCount) )
		{
			string newWord = searchData.word.Substring(0, searchData.word.Length - 1);
			
			for (i = 0; i < searchData.scenes.Length; i++)
				AddSearchData(newWord, searchData.scenes[i]);
			
			return true;
		}
		else
			return false;
	}
	
	public virtual void FullExpandSearchData()
	{
		int i = 0;
		
		// The loop re-reads searchData.Length, so prefixes appended during this call are expanded
		// in the same call.
		for (i = 0; i < searchData.Length; i++)
			AddSearchData(searchData[i]);
	}
	
	public virtual Menu3DScene[] FindScene(string keyword)
	{
		if (searchDataIndexTable.Count == 0)
			InitSearchTable();
		
		// The query is split on single spaces. Unknown words, including empty ones from double
		// spaces, neither match nor narrow the result. Example: "red" maps to [A,B] and "car" to
		// [B,C], so "red car" gives [B] and "xyz car" gives [B,C]. A query with no known word
		// returns an empty array.
		string[] words = keyword.Split(" "[0]);
		Menu3DScene[] scenes = new Menu3DScene[0];
		bool knownWordFound = false;
		
		for (int i = 0; i < words.Length; i++)
		{
			if (searchDataIndexTable.Contains (words[i]))
			{
				Menu3DSearchDataStruct item = searchData[((int)searchDataIndexTable[words[i]])];
				
				if (knownWordFound)
					scenes = GetSceneArraySection(scenes, item.scenes);
				else
					scenes = item.scenes;
				knownWordFound = true;
			}
		}
		
		return scenes;
	}
	
	/// <summary>
	/// Returns the scenes present in both arrays, in scenes1 order, by comparing every pair.
	/// </summary>
	public virtual Menu3DScene[] GetSceneArraySection(Menu3DScene[] scenes1, Menu3DScene[] scenes2)
	{
		Menu3DScene[] sceneArray = new Menu3DScene[0];
		
		for (int i = 0; i < scenes1.Length; i++)
		{
			for (int j = 0; j < scenes2.Length; j++)
			{
				if (scenes1[i] == scenes2[j])
				{
					sceneArray = sceneArray.Concat(new Menu3DScene[] { scenes1[i] }).ToArray();
					break;
				}
			}
		}
		
		return sceneArray;
	}
	
	public virtual void InitSearchTable()
	{
		searchDataIndexTable.Clear();
		
		for (int i = 0; i < searchData.Length; i++)
		{
			if (!searchDataIndexTable.Contains(searchData[i].word))
				searchDataIndexTable.Add(searchData[i].word, i);
			else
				searchDataIndexTable[searchData[i].word] = i;
		}
	}
	
	public virtual void CreateSearchData()
	{
		CreateSearchData(false);
	}
	
	public virtual void CreateSearchData(bool forceCreation)
	{
		// The index is built only when empty unless forced; the Update flag always forces a
		// rebuild.
		if ((searchData.Length == 0) || (forceCreation))
		{
			if (manager == null)
				manager = GameObject.FindObjectOfType(typeof(Menu3DManager)) as Menu3DManager;
			
			searchData	= new Menu3DSearchDataStruct[0];
			searchDataIndexTable.Clear();
	
			int _languageIndex = manager.GetLanguageIndex(languageId);
			
			string title = string.Empty;
			string[] words;
			Menu3DScene scene;
			
			for (int i = 0; i < manager.scenes.Length; i++)
			{
				scene = manager.scenes[i];
				
				title = scene.GetTitle(languageId);
				if (!string.IsNullOrEmpty(title))
				{
					title = TrimWord(title);
					// Both titles and tags are split on spaces after TrimWord; empty pieces are
					// skipped.
					words = title.Split(" "[0]);
					
					for (int j = 0; j < words.Length; j++)
						if (words[j] != string.Empty)
							AddSearchData(words[j], scene);
				}
				
				string tags = scene.GetTags(languageId);
				if (!string.IsNullOrEmpty(tags))
				{
					tags = TrimWord(tags);
					string[] tagWords = tags.Split(" "[0]);
					
					for (int k = 0; k < tagWords.Length; k++)
					{
						// Tag words are also trimmed of straight and closing quotes, spaces and
						// line breaks.
						tagWords[k] = tagWords[k].Trim( new char[] { "\"" [0], "”" [0], " " [0], "\n" [0], "\r" [0] });
						if (tagWords[k] != string.Empty)
							AddSearchData(tagWords[k], scene);
					}
				}
			}
		}
	}
	
	public virtual void AddSearchData(string word, Menu3DScene scene)
	{
		// A known word gets the scene added without duplication; a new word is appended and its
		// last-position index recorded.
		if (searchDataIndexTable.Contains (word))
		{
			int index = (int)searchDataIndexTable[word];
			searchData[index].AddScene(scene);
		}
		else
		{
			Menu3DSearchDataStruct newSearchData = new Menu3DSearchDataStruct(word, scene);
			
			searchData = searchData.Concat(new Menu3DSearchDataStruct[] { newSearchData }).ToArray();
			searchDataIndexTable.Add(word, searchData.Length - 1);
		}
	}
	
	/// <summary>
	/// Brackets, dashes, commas, periods, quotes, angle brackets and degree signs become spaces.
	/// Superscript and subscript digits and signs become ASCII, and the result is lowercased.
	/// Example: "Water (H₂O)" becomes "water  h2o ". The "⁻" mapping runs after "-" is replaced, so
	/// that minus sign survives as "-".
	/// </summary>
	public virtual string TrimWord(string word)
	{
		word = word.Replace("(", " ");
		word = word.Replace(")", " ");
		word = word.Replace("[", " ");
		word = word.Replace("]", " ");
		word = word.Replace("-", " ");
		word = word.Replace("–", " ");
		word = word.Replace(",", " ");
		word = word.Replace(".", " ");
		word = word.Replace("„", " ");
		word = word.Replace("”", " ");
		word = word.Replace("﹤", " ");
		word = word.Replace("﹥", " ");
		word = word.Replace("°", " ");
		word = word.Replace("⁺", "+");
		word = word.Replace("⁻", "-");
		word = word.Replace("⁰", "0");
		word = word.Replace("¹", "1");
		word = word.Replace("²", "2");
		word = word.Replace("³", "3");
		word = word.Replace("⁴", "4");
		word = word.Replace("⁵", "5");
		word = word.Replace("⁶", "6");
		word = word.Replace("⁷", "7");
		word = word.Replace("⁸", "8");
		word = word.Replace("⁹", "9");
		word = word.Replace("₊", "+");
		word = word.Replace("₋", "-");
		word = word.Replace("₀", "0");
		word = word.Replace("₁", "1");
		word = word.Replace("₂", "2");
		word = word.Replace("₃", "3");
		word = word.Replace("₄", "4");
		word = word.Replace("₅", "5");
		word = word.Replace("₆", "6");
		word = word.Replace("₇", "7");
		word = word.Replace("₈", "8");
		word = word.Replace("₉", "9");
		
		word = word.ToLower();
		
		return word;
	}
}
