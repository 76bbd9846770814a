using UnityEngine;

// A text of a project in one language (a title or the keywords)
[System.Serializable]
public class RenderPlayerMenuProjectTextData
{
	public string id = string.Empty;
	public kText2D label;
}
