/*
 * Represents one menu scene. UpdateData rebuilds its id, titles, tags, image, priority, languages,
 * icons and categories from projectData. It resolves language ids, icon ids and synthetic
 * categories through the inherited manager. HasLanguage and HasIcon then test the resolved arrays
 * by id. The Awake, Start and Update overrides only forward to the base class.
 */
using UnityEngine;
using System.Linq;

[System.Serializable]
[ExecuteInEditMode]
public class Menu3DScene : Menu3DElement
{
	/// <summary>
	/// Filled only by UpdateData with the structs the manager resolves; HasLanguage scans it by id.
	/// </summary>
	public Menu3DManagerLanguageStruct[] languages = new Menu3DManagerLanguageStruct[0];
	public Menu3DManagerIconStruct[] icons = new Menu3DManagerIconStruct[0];
	public Menu3DCategory[] categories = new Menu3DCategory[0];
       /// <summary>
       /// Copied from projectData.priority by UpdateData and cast to int.
       /// </summary>
       public int priority = 0;
	
	public WWW wwwImage;
	
	public RenderPlayerMenuProjectData projectData;
	
	public override void Awake()
	{
		base.Awake();
	}
	
	// Use this for initialization
	public override void Start()
	{
		base.Start();
	}
	
	// Update is called once per frame
	public override void Update()
	{
		base.Update();
	}
	
	public override void UpdateData()
	{
		// One index is reused by every copy loop below.
		int i = 0;
		
		if(projectData != null)
		{
			id = projectData.id;
			// Each array is reset to empty before refilling, so calling UpdateData again replaces
			// the data instead of appending duplicates.
			title = new Menu3DElementLanguageData[0];
			for (i = 0; i < projectData.titles.Length; i++)
				title = title.Concat(new Menu3DElementLanguageData[] { new Menu3DElementLanguageData(projectData.titles[i].id, projectData.titles[i].label.GetText()) }).ToArray();
			tags = new Menu3DElementLanguageData[0];
			for (i = 0; i < projectData.keywords.Length; i++)
				tags = tags.Concat(new Menu3DElementLanguageData[] { new Menu3DElementLanguageData(projectData.keywords[i].id, projectData.keywords[i].label.GetRawText()) }).ToArray();
			image = projectData.image;
                       priority = (int)projectData.priority;

			languages = new Menu3DManagerLanguageStruct[0];
			Menu3DManagerLanguageStruct langStruct = null;
		
			for (i = 0; i < projectData.languages.Length; i++)
			{
				langStruct = manager.GetLanguageStruct(projectData.languages[i]);
				// Ids the manager cannot resolve come back null and are dropped, so languages can
				// be shorter than projectData.languages; icons and categories follow the same
				// rule.
				if (langStruct != null)
					languages = languages.Concat(new Menu3DManagerLanguageStruct[] { langStruct }).ToArray();
			}
		
			icons = new Menu3DManagerIconStruct[0];
			Menu3DManagerIconStruct iconStruct = null;
		
			for (i = 0; i < projectData.icons.Length; i++)
			{
				iconStruct = manager.GetIconStruct(projectData.icons[i]);
				if (iconStruct != null)
					icons = icons.Concat(new Menu3DManagerIconStruct[] { iconStruct }).ToArray();
			}
			
			categories = new Menu3DCategory[0];
			Menu3DCategory cat = null;
			for (i = 0; i < projectData.syntheticCategories.Length; i++)
			{
				// A null category entry is skipped before the lookup, and a lookup that returns
				// null is skipped after it.
				if (projectData.syntheticCategories[i] != null)
				{
					cat = manager.FindSyntheticCategory(projectData.syntheticCategories[i]);
					if (cat!=null)
						categories = categories.Concat(new Menu3DCategory[] { cat }).ToArray();
				}
			}
		}
		else
			Debug.Log("!projectData - " + gameObject.name);
	}
	
	public override bool HasLanguage (string languageId)
	{
		// This is a linear, exact string match on id. An empty array returns false.
		for (int i = 0; i < languages.Length; i++)
			if (languages[i].id == languageId)
				return true;
		
		return false;
	}
	
	public override bool HasIcon (string iconId)
	{
		for (int i = 0; i < icons.Length; i++)
			if (icons[i].id == iconId)
				return true;
			
		return false;
	}
	
	/// <summary>
	/// This override and the next two only log a message; GetImagePath returns an empty string.
	/// </summary>
	public override void LoadImage(string imageUrl)
	{
		Debug.Log("deprecated - LoadImage()");
	}
	
	public override string GetImagePath ()
	{
		Debug.Log("deprecated - GetImagePath()");
		return string.Empty;
	}
	
	public override void AddCategory(Menu3DCategory category)
	{
		Debug.Log("deprecated - AddCategory(" + category.name + ")");
	}
	
	/// <summary>
	/// The empty override means nothing is drawn and the base implementation is not called.
	/// </summary>
	public override void OnDrawGizmos()
	{
	}
}
