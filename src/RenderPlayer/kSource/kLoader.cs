using UnityEngine;

/**
* kLoader: the scene's own loader (k.loader); a project that leaves names the camera the player fades out to.
*/
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Loader")]
public class kLoader : kAsset
{
	public kCameraControl loaderCamera = null;


	public virtual kCameraControl GetCamera()
	{
		return loaderCamera;
	}
}
