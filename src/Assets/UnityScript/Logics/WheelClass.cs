using System;
using UnityEngine;

/**
* One wheel of the car: the wheel (old and new wheel under it) and its screw, where its change is, and what may be clicked.
*/
[Serializable]
public class WheelClass
{
	public GameObject wheel;
	public GameObject screw;
	public WheelState wheelState = WheelState.Zero;
	public bool animationFinished = true;
	public bool wheel1IsClickable = false;
	public bool wheel2IsClickable = false;
	public bool screwIsClickable = false;
	public float animationTime;
}
