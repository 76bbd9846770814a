using System;
using UnityEngine;

/**
* CameraLinkManager: the scene logics' link to the camera manager: switches to a camera by its name.
*/
[Serializable]
public class CameraLinkManager : kAsset
{
	public virtual void SwitchCamera(string _cameraName)
	{
		kService.cameraManager.Switch(_cameraName);
	}
}
