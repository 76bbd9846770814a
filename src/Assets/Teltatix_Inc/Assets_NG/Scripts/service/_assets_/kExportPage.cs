using UnityEngine;

/**
* kExportPage: the page that exports the scene's content (k.exportPage); while it is shown a copy does not take the selected text.
*/
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/ExportPage")]
public class kExportPage : kPage
{
}
