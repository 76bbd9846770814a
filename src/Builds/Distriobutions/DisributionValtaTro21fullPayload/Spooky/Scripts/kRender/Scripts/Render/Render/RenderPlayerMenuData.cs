using UnityEngine;

/**
* RenderPlayerMenuData: an item of the RenderPlayer menu (a project or a synthetic category).
* The 3D menu's previews show one each (Menu3DImageBase.data).
*/
[System.Serializable]
public class RenderPlayerMenuData : MonoBehaviour
{
}
