using UnityEngine;

/**
* LoaderObject: the root script of a loader prefab: the object shown while a project loads and the loader's camera.
*/
[System.Serializable]
public class LoaderObject : MonoBehaviour
{
	/// <summary>
	/// Set on the prefab; this script never assigns it.
	/// </summary>
	public GameObject @object;
	public kCameraControl cameraControl;
}
