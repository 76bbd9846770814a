/*
 * A component whose Update is empty, so it adds no per-frame behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class GalvoDexUISceneThumbnail : MonoBehaviour
{
	
	void Update () {
	
	}
}
