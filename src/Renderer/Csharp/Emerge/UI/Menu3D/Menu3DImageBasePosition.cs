using UnityEngine;

/**
* Menu3DImageBasePosition: the place of an image on the curve of its row's wall. It stands at its curve segment index,
* facing out of the wall, moved along its facing by its view depth and grown by its view size (both scaled by the view depth strength).
* Its rail segment index is the place on the menu camera's rail from which the camera looks at it.
*/
[System.Serializable]
[ExecuteInEditMode]
public class Menu3DImageBasePosition : MonoBehaviour
{
	public float curveSegmentIndex = 0;
	public float railSegmentIndex = 0;
	public Vector3 cameraPosition;
	
	protected Menu3DRow row;
	protected Menu3DManager manager;
	
	protected float targetCurveSegmentIndex = 0;
	protected float transitionSpeed = 0;
	
	protected float viewDepth = 0;
	protected float viewSize = 0;
	protected float viewDepthStrength = 1;
	
	// Update: the move to the curve segment index that was set
	public virtual void Update()
	{
		if (row && curveSegmentIndex != targetCurveSegmentIndex)
		{
			float step = transitionSpeed * Time.deltaTime;
			if (Mathf.Abs(targetCurveSegmentIndex - curveSegmentIndex) <= step)
				curveSegmentIndex = targetCurveSegmentIndex;
			else if (targetCurveSegmentIndex > curveSegmentIndex)
				curveSegmentIndex += step;
			else
				curveSegmentIndex -= step;
			UpdateViewDepth(true);
		}
	}
	
	public virtual void SetRow(Menu3DRow _row)
	{
		row = _row;
	}
	
	public virtual void SetManager(Menu3DManager _manager)
	{
		manager = _manager;
	}
	
	public virtual void SetCurveSegmentIndex(float _curveSegmentIndex, float transition)
	{
		targetCurveSegmentIndex = _curveSegmentIndex;
		
		if (transition > 0)
			transitionSpeed = Mathf.Abs(targetCurveSegmentIndex - curveSegmentIndex) / transition;
		else
		{
			curveSegmentIndex = targetCurveSegmentIndex;
			UpdateViewDepth(true);
		}
	}
	
	public virtual void SetViewDepth(float _viewDepth)
	{
		viewDepth = _viewDepth;
	}
	
	public virtual float GetViewDepth()
	{
		return viewDepth;
	}
	
	public virtual void SetViewSize(float _viewSize)
	{
		viewSize = _viewSize;
	}
	
	public virtual void SetViewDepthStrength(float _viewDepthStrength)
	{
		viewDepthStrength = _viewDepthStrength;
	}
	
	public virtual void UpdateViewDepth()
	{
		UpdateViewDepth(false);
	}
	
	// UpdateViewDepth: the position and rotation on the curve, with the view depth and size; forced, the camera position is found again too
	public virtual void UpdateViewDepth(bool forceCalculation)
	{
		if (!row || !row.wall || !row.wall.curve)
			return;
		
		transform.rotation = row.GetImageObjectRotation(this, curveSegmentIndex);
		transform.position = row.GetImageObjectPosition(this, curveSegmentIndex) + transform.forward * viewDepth * viewDepthStrength;
		transform.localScale = Vector3.one * (1 + viewSize * viewDepthStrength);
		
		if (forceCalculation)
			CalculateCameraPosition();
	}
	
	// CalculateCameraPosition: the point of the menu camera's rail nearest to the image
	public virtual void CalculateCameraPosition()
	{
		if (manager && manager.menuCamera && manager.menuCamera.railCurve)
		{
			railSegmentIndex = manager.menuCamera.railCurve.GetNearestIndex(transform.position);
			cameraPosition = manager.menuCamera.railCurve.GetPoint(railSegmentIndex);
		}
	}
	
	public virtual float GetRailSegmentIndex()
	{
		return railSegmentIndex;
	}
}
