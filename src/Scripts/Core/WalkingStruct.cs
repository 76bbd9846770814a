using UnityEngine;

/**
* One tap-to-walk of the first-person camera: where it started, where it goes, and how the view was turned at the start.
*/
[System.Serializable]
public class WalkingStruct
{
	public Vector3 fromPosition;
	public Vector3 toPosition;
	public Quaternion fromRotation = Quaternion.identity;


	public virtual void Reset()
	{
		fromPosition = Vector3.zero;
		toPosition = Vector3.zero;
		fromRotation = Quaternion.identity;
	}
}
