using UnityEngine;

/**
* A transform's place as it was when it was stored (a snapshot; the transform may move on).
*/
[System.Serializable]
public class TransformOriginalsStruct
{
	public Vector3 position;
	public Quaternion rotation = Quaternion.identity;
	public Vector3 eulerAngles;
	public Vector3 localEulerAngles;


	// Constructor
	public TransformOriginalsStruct()
	{
	}

	public TransformOriginalsStruct(Transform _transform)
	{
		position = _transform.position;
		rotation = _transform.rotation;
		eulerAngles = _transform.eulerAngles;
		localEulerAngles = _transform.localEulerAngles;
	}
}
