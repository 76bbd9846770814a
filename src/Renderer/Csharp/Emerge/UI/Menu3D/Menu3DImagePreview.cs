using UnityEngine;

/**
* Menu3DImagePreview: the preview of a project on a wall of the 3D menu; its image plane shows the project's image
* (the menu's missing image when the project has none).
*/
[System.Serializable]
[ExecuteInEditMode]
public class Menu3DImagePreview : Menu3DImageBase
{
	public virtual void UpdateImagePlane()
	{
		RenderPlayerMenuProjectData project = data as RenderPlayerMenuProjectData;
		
		if (project && project.image)
			SetTexture(project.image);
		else if (manager)
			SetTexture(manager.data.settings.missingImage);
	}
}
