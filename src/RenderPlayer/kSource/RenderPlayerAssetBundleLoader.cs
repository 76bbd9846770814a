using UnityEngine;

/**
* RenderPlayerAssetBundleLoader: the player's bundle loader component (RenderPlayer.assetBundleLoader).
*/
[System.Serializable]
public class RenderPlayerAssetBundleLoader : MonoBehaviour
{
}
