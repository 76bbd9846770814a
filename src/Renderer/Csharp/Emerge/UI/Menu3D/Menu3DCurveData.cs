using UnityEngine;

// The points of a closed curve, one per segment, and the curve's normals at them
[System.Serializable]
public class Menu3DCurveData
{
	public Vector3[] curveSegmentPoints = new Vector3[0];
	public Vector3[] curveSegmentNormals = new Vector3[0];
}
