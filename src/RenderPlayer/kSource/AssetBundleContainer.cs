/**
* AssetBundleContainer: an extra bundle that the player loads with a project (RenderPlayer.customBundleLoading).
* A CustomSetup bundle keeps the URL given to it; the URL of the other kinds is made from the project's URL.
*/
[System.Serializable]
public class AssetBundleContainer
{
	public string id = string.Empty;
	public AssetBundleType type = AssetBundleType.CustomSetup;
	public string bundleId = string.Empty;
	public string bundleUrl = string.Empty;
	public string urlPostFix = string.Empty;
	public bool setupDone = false;
}
