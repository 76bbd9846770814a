using System;
using UnityEngine;

/**
* One jack lever of the pit stop, its phase, and whether it may be clicked.
*/
[Serializable]
public class LeverClass
{
	public GameObject lever;
	public LeverState leverState = LeverState.Off;
	public bool animationFinished = true;
	public bool leverIsClickable = true;
	public float animationTime;
}
