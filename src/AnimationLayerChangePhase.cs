using System;
using UnityEngine;

/**
* One phase of an AnimationLayerChange: the layers the camera renders.
*/
[Serializable]
public class AnimationLayerChangePhase
{
	public LayerMask layerMask;
}
