using UnityEngine;

/**
* A skin packed into the scene.
*/
[System.Serializable]
public class InternalFileSkinStruct
{
	public string id = string.Empty;
}
