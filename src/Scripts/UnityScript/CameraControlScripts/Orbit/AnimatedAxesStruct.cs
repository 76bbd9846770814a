using UnityEngine;

/**
* The axes of an animated target's rotation that the orbit camera holds at fixed angles (value).
*/
[System.Serializable]
public class AnimatedAxesStruct
{
	/// <summary>
	/// Each flag chooses whether the matching component of value is held.
	/// </summary>
	public bool x;
	public bool y;
	public bool z;
	public Vector3 value;
}
