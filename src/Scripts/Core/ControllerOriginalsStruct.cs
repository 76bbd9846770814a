using UnityEngine;

/**
* Where the first-person camera's character controller stood at the start.
*/
[System.Serializable]
public class ControllerOriginalsStruct
{
	public Vector3 position;
	public Quaternion rotation = Quaternion.identity;
}
