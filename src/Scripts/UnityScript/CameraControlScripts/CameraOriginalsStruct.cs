using UnityEngine;

/**
* CameraOriginalsStruct: a camera's view as it was stored: its transform and its target's, its lens, layers, shadows and stereo settings.
*/
[System.Serializable]
public class CameraOriginalsStruct
{
	public TransformOriginalsStruct cameraTransform = new TransformOriginalsStruct();
	public TransformOriginalsStruct targetTransform = new TransformOriginalsStruct();
	public float fieldOfView;
	public float orthographicSize;
	public int cullingMask;
	public float shadowDistance;
	public float eyeDistance;
	public float focalPointDistance;


	public virtual void SetCameraTransform(Transform _transform)
	{
		cameraTransform = new TransformOriginalsStruct(_transform);
	}

	public virtual void SetTargetTransform(Transform _transform)
	{
		targetTransform = new TransformOriginalsStruct(_transform);
	}
}
