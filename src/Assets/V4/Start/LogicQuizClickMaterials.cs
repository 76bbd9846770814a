using System;
using UnityEngine;

/**
* The materials of a click object that are tinted when it flashes.
*/
[Serializable]
public class LogicQuizClickMaterials
{
	public Material[] materials = new Material[0];
}
