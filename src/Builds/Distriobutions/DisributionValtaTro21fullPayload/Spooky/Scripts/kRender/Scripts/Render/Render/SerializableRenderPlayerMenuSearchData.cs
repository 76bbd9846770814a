using UnityEngine;

/**
* SerializableRenderPlayerMenuSearchData: a stored copy of one language's search index (RenderPlayerMenuDataManager.DoSerializeObject),
* so that RenderPlayerMenuSearchData need not build it again.
*/
[System.Serializable]
public class SerializableRenderPlayerMenuSearchData : ScriptableObject
{
	public string languageId = string.Empty;
	public RenderPlayerMenuSearchDataStruct[] searchData = new RenderPlayerMenuSearchDataStruct[0];
}
