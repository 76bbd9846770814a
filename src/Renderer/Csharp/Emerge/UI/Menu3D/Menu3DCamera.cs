using UnityEngine;

/**
* Menu3DCamera: the camera of the 3D menu. It stands on its rail curve at railSegmentIndex and looks along the rail's normal
* at the walls; the previews that lie within its rail segment index range of it are the ones in view.
*/
[System.Serializable]
public class Menu3DCamera : kCameraControl
{
	public Menu3DCurve railCurve;
	public float railSegmentIndex = 0;
	
	protected float railSegmentIndexRange = 0;
	
	public override void Update()
	{
		base.Update();
		
		if (railCurve)
		{
			UpdateRailSegmentIndexes();
			
			transform.position = railCurve.GetPoint(railSegmentIndex);
			if (railCurve.GetNormal(railSegmentIndex) != Vector3.zero)
				transform.rotation = Quaternion.LookRotation(railCurve.GetNormal(railSegmentIndex), Vector3.up);
		}
	}
	
	// UpdateRailSegmentIndexes: the index is kept on the closed rail; the range is the part of the rail that the horizontal field of view covers
	public virtual void UpdateRailSegmentIndexes()
	{
		int length = railCurve.data.curveSegmentPoints.Length;
		railSegmentIndex = railSegmentIndex - Mathf.Floor(railSegmentIndex / length) * length;
		
		float horizontalFieldOfView = 2 * Vector3.Angle(transform.forward, camera.ViewportToWorldPoint(new Vector3(1, 0.5f, 1)) - transform.position);
		railSegmentIndexRange = length * horizontalFieldOfView / 360;
	}
	
	public virtual float GetRailSegmentIndex()
	{
		return railSegmentIndex;
	}
	
	public virtual float GetRailSegmentIndexRange()
	{
		return railSegmentIndexRange;
	}
}
