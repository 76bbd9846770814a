/**
* A related project: its id and its category ("main/sub").
*/
[System.Serializable]
public class RelatedStruct
{
	public string id = string.Empty;
	public string category = string.Empty;
}
