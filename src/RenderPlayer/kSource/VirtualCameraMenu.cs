using UnityEngine;

/**
* VirtualCameraMenu: marks the VR camera menu; RenderPlayer shows and hides the object above it.
*/
[System.Serializable]
public class VirtualCameraMenu : MonoBehaviour
{
}
