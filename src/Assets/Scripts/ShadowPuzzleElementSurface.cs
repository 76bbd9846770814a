using UnityEngine;

/// <summary>
/// The snap points of a puzzle element's upper surface, and which of them are taken.
/// </summary>
[System.Serializable]
public class ShadowPuzzleElementSurface {
	public Vector3[] upper = new Vector3[0];
	public bool[] upperIsUsed = new bool[0];
}
