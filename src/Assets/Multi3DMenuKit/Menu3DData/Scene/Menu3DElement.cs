using UnityEngine;

/**
* Menu3DElement: an element of the 3D menu (a scene or a category): its id, its title and tags per language, its image,
* and the menu manager that owns it.
*/
[System.Serializable]
[ExecuteInEditMode]
public class Menu3DElement : MonoBehaviour
{
	public string id = string.Empty;
	public Menu3DElementLanguageData[] title = new Menu3DElementLanguageData[0];
	public Menu3DElementLanguageData[] tags = new Menu3DElementLanguageData[0];
	public Texture2D image;
	public Menu3DManager manager;
	
	public virtual void Awake()
	{
	}
	
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
	}
	
	// UpdateData: the element takes its texts and image from its data
	public virtual void UpdateData()
	{
	}
	
	public virtual string GetTitle(string languageId)
	{
		return GetLanguageText(title, languageId);
	}
	
	public virtual string GetTags(string languageId)
	{
		return GetLanguageText(tags, languageId);
	}
	
	protected virtual string GetLanguageText(Menu3DElementLanguageData[] texts, string languageId)
	{
		for (int i = 0; i < texts.Length; i++)
			if (texts[i].id == languageId)
				return texts[i].text;
		
		return string.Empty;
	}
	
	public virtual bool HasLanguage(string languageId)
	{
		return false;
	}
	
	public virtual bool HasIcon(string iconId)
	{
		return false;
	}
	
	public virtual void LoadImage(string imageUrl)
	{
	}
	
	public virtual string GetImagePath()
	{
		return string.Empty;
	}
	
	public virtual void AddCategory(Menu3DCategory category)
	{
	}
	
	public virtual void OnDrawGizmos()
	{
	}
}
