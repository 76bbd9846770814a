/**
* AssetBundleTypeSubNames: the file name ending and the sub directory of each kind of bundle.
*/
public class AssetBundleTypeSubNames
{
	// GetFilePostFix: after the project id in the file name (the narration's language follows it)
	public static string GetFilePostFix(AssetBundleType _type)
	{
		if (_type == AssetBundleType.ProjectBundleNarr)
			return kConstants.BUNDLE_LANGNARRS;

		return string.Empty;
	}


	// GetSubDir: under the platform directory of the project's bundles
	public static string GetSubDir(AssetBundleType _type)
	{
		if (_type == AssetBundleType.ProjectBundleNarr)
			return kConstants.BUNDLE_LANGNARRS_DIR;

		return string.Empty;
	}
}
