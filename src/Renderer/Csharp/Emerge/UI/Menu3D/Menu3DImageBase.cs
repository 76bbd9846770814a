using UnityEngine;

/**
* Menu3DImageBase: an image on a wall of the 3D menu, showing one item of the menu's data (a project, a synthetic category or the dummy).
* It sits on its base position (Menu3DImageBasePosition), which stands on the wall's curve; its texture is on its image plane.
* While it is in the menu camera's view its filter display is attached.
*/
[System.Serializable]
[ExecuteInEditMode]
public class Menu3DImageBase : MonoBehaviour
{
	public RenderPlayerMenuData data;
	public Menu3DImageBasePosition imageBasePosition;
	public Renderer imagePlane;
	public GameObject filterDisplay;
	public bool hidden = false;
	
	[HideInInspector] public bool filterDisplayAttached = false;
	
	protected Menu3DRow row;
	protected Menu3DManager manager;
	
	public virtual void SetEnabled(bool _enabled)
	{
		this.enabled = _enabled;
		
		if (imagePlane)
			imagePlane.enabled = _enabled;
	}
	
	public virtual void AttachFilterDisplay()
	{
		filterDisplayAttached = true;
		
		if (filterDisplay)
			filterDisplay.SetActive(true);
	}
	
	public virtual void DeatchFilterDisplay()
	{
		filterDisplayAttached = false;
		
		if (filterDisplay)
			filterDisplay.SetActive(false);
	}
	
	public virtual void SetRow(Menu3DRow _row)
	{
		row = _row;
	}
	
	public virtual void SetManager(Menu3DManager _manager)
	{
		manager = _manager;
	}
	
	public virtual void SetImageBasePosition(Menu3DImageBasePosition _imageBasePosition)
	{
		imageBasePosition = _imageBasePosition;
	}
	
	public virtual float GetRailSegmentIndex()
	{
		return imageBasePosition ? imageBasePosition.GetRailSegmentIndex() : 0;
	}
	
	// SetCurveSegmentIndex: the image's place on the wall's curve, reached in transition seconds
	public virtual void SetCurveSegmentIndex(float curveSegmentIndex, float transition)
	{
		if (imageBasePosition)
			imageBasePosition.SetCurveSegmentIndex(curveSegmentIndex, transition);
	}
	
	public virtual void SetTexture(Texture texture)
	{
		if (imagePlane)
			imagePlane.material.mainTexture = texture;
	}
	
	public virtual Texture GetTexture()
	{
		return imagePlane ? imagePlane.material.mainTexture : null;
	}
}
