using UnityEngine;
using System.Collections;

/**
* Menu3DManager: the owner of the 3D menu: its languages, icons, scenes and categories, its settings,
* the menu camera that runs on the rail in front of the walls, and the opening of a chosen project.
*/
[System.Serializable]
[ExecuteInEditMode]
public class Menu3DManager : MonoBehaviour
{
	public Menu3DManagerLanguageStruct[] languages = new Menu3DManagerLanguageStruct[0];
	public Menu3DManagerIconStruct[] icons = new Menu3DManagerIconStruct[0];
	public Menu3DScene[] scenes = new Menu3DScene[0];
	public Menu3DCategory[] categories = new Menu3DCategory[0];
	
	public Menu3DManagerDataStruct data = new Menu3DManagerDataStruct();
	
	public Menu3DCamera menuCamera;
	
	public bool updateData = false;
	
	// how far each project is from the top of the search page's list, and each preview from the menu camera on the rail (by project id)
	public Hashtable projectScrollPositionDifferences = new Hashtable();
	public Hashtable projectRailIndexDifferences = new Hashtable();
	
	protected object[] startSceneParams = new object[0];
	
	// Start: the scenes and categories take their data
	public virtual void Start()
	{
		UpdateData();
	}
	
	public virtual void Update()
	{
		if (updateData)
		{
			UpdateData();
			updateData = false;
		}
	}
	
	public virtual void UpdateData()
	{
		int i = 0;
		
		for (i = 0; i < categories.Length; i++)
		{
			categories[i].manager = this;
			categories[i].UpdateData();
		}
		
		for (i = 0; i < scenes.Length; i++)
		{
			scenes[i].manager = this;
			scenes[i].UpdateData();
		}
	}
	
	public virtual Menu3DManagerLanguageStruct GetLanguageStruct(string languageId)
	{
		int index = GetLanguageIndex(languageId);
		
		return index > -1 ? languages[index] : null;
	}
	
	public virtual int GetLanguageIndex(string languageId)
	{
		for (int i = 0; i < languages.Length; i++)
			if (languages[i].id == languageId)
				return i;
		
		return -1;
	}
	
	public virtual Menu3DManagerIconStruct GetIconStruct(string iconId)
	{
		for (int i = 0; i < icons.Length; i++)
			if (icons[i].id == iconId)
				return icons[i];
		
		return null;
	}
	
	// FindSyntheticCategory: the category that stands for a synthetic category of the menu's data
	public virtual Menu3DCategory FindSyntheticCategory(RenderPlayerMenuSyntheticCategoryData syntheticCategory)
	{
		for (int i = 0; i < categories.Length; i++)
			if (categories[i].syntheticCategory == syntheticCategory)
				return categories[i];
		
		return null;
	}
	
	// GetModuloIndex: an index on a closed curve of the given length, in [0, length)
	public virtual float GetModuloIndex(float index, int length)
	{
		return index - Mathf.Floor(index / length) * length;
	}
	
	public virtual void UpdateProjectScrollPositionDifference(RenderPlayerMenuProjectData project, float position, float scrollPosition)
	{
		if (project)
			projectScrollPositionDifferences[project.id] = position - scrollPosition;
	}
	
	public virtual void UpdateProjectRailIndexDifference(Menu3DImagePreview preview, float previewRailSegmentIndex, float cameraRailSegmentIndex)
	{
		RenderPlayerMenuProjectData project = preview ? preview.data as RenderPlayerMenuProjectData : null;
		
		if (project)
			projectRailIndexDifferences[project.id] = previewRailSegmentIndex - cameraRailSegmentIndex;
	}
	
	// StartScene: the project opens in RenderPlayer; with the GalvoDex api only once the scene access allows it (OnHasAccessToScene)
	public virtual void StartScene(RenderPlayerMenuProjectData project)
	{
		startSceneParams = new object[] { project.mainCategoryId, project.subCategoryId, project.id };
		
		if (!kGlobals.mozabook && k.galvoDexSceneAccessManager.GetUsingGalvodexApi())
		{
			k.events.AddToReceivers(gameObject, MessageSendingMethod.SendMessage);
			StartCoroutine(k.galvoDexSceneAccessManager.RequestOpenFrom3DMenu(startSceneParams));
		}
		else
			OpenScene(startSceneParams);
	}
	
	public virtual void OnHasAccessToScene(object[] @params)
	{
		if (startSceneParams.Length > 0)
			OpenScene(startSceneParams);
	}
	
	protected virtual void OpenScene(object[] @params)
	{
		startSceneParams = new object[0];
		kService.fromMenu3D = true;
		RenderPlayer.renderPlayer.OpenSceneFrom3DMenu((string)@params[0], (string)@params[1], (string)@params[2]);
	}
}
