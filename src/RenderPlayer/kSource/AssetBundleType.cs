/**
* The kinds of extra bundles that the player loads beside a project's main bundle.
*/
public enum AssetBundleType { CustomSetup, ProjectBundleNarr }
