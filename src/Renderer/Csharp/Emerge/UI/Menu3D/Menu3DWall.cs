using UnityEngine;

/**
* Menu3DWall: a wall of the 3D menu: the curve that its rows' images stand on, the gap between two images,
* and the synthetic categories that it shows. Only the active wall's rows follow the menu camera.
* (Menu3DWallDataStruct, in Target/.../3D_Wall/Menu3DWall.cs, is its creation data.)
*/
[System.Serializable]
[ExecuteInEditMode]
public class Menu3DWall : MonoBehaviour
{
	public bool isActive = true;
	public Menu3DCurve curve;
	public float gapUnitSize = 0.2f;
	public RenderPlayerMenuSceneData sceneData = new RenderPlayerMenuSceneData();
	
	protected Menu3DManager manager;
	
	public virtual Menu3DManager GetManager()
	{
		if (!manager)
			manager = GameObject.FindObjectOfType(typeof(Menu3DManager)) as Menu3DManager;
		
		return manager;
	}
	
	public virtual float GetGapUnitSize()
	{
		return gapUnitSize;
	}
}
