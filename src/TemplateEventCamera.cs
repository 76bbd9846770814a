using System;
using UnityEngine;

/**
* TemplateEventCamera: the camera part of a template event: starting the event switches to cameraTo.
*/
[Serializable]
public class TemplateEventCamera : MonoBehaviour
{
	public Camera cameraTo;


	public virtual void DoEvent()
	{
		if (cameraTo)
			k.cameraManager.Switch(cameraTo.name);
	}
}
