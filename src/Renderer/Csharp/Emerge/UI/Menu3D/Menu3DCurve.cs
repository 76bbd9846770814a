using UnityEngine;

/**
* Menu3DCurve: a closed curve of the 3D menu: a wall's curve, on which the previews stand, or the rail of the menu camera.
* The wall's curve and the camera's rail are cut into the same number of segments, so that their indexes match.
*/
[System.Serializable]
public class Menu3DCurve : MonoBehaviour
{
	public Menu3DCurveData data = new Menu3DCurveData();
	
	// GetPoint / GetNormal: the curve at a fractional segment index
	public virtual Vector3 GetPoint(float index)
	{
		return GetVectorByFloatIndex(data.curveSegmentPoints, index);
	}
	
	public virtual Vector3 GetNormal(float index)
	{
		return GetVectorByFloatIndex(data.curveSegmentNormals, index);
	}
	
	public virtual Vector3 GetVectorByFloatIndex(Vector3[] vectors, float index)
	{
		index = index - Mathf.Floor(index / vectors.Length) * vectors.Length;
		int index1 = (int)Mathf.Floor(index);
		int index2 = (index1 + 1) % vectors.Length;
		
		return Vector3.Lerp(vectors[index1 % vectors.Length], vectors[index2], index - index1);
	}
	
	// GetNearestIndex: the fractional segment index of the curve's point nearest to a position
	public virtual float GetNearestIndex(Vector3 position)
	{
		Vector3[] points = data.curveSegmentPoints;
		float nearestIndex = 0;
		float nearestDistance = float.PositiveInfinity;
		
		for (int i = 0; i < points.Length; i++)
		{
			Vector3 segment = points[(i + 1) % points.Length] - points[i];
			float segmentLength = Vector3.Dot(segment, segment);
			float t = segmentLength > 0 ? Mathf.Clamp01(Vector3.Dot(position - points[i], segment) / segmentLength) : 0;
			float distance = (points[i] + segment * t - position).magnitude;
			
			if (distance < nearestDistance)
			{
				nearestDistance = distance;
				nearestIndex = i + t;
			}
		}
		
		return nearestIndex;
	}
}
