/*
 * Holds one Bezier curve point for the inspector: an anchor transform or position, two control
 * points, weights, a rotation and a hidden name.
 */
#pragma warning disable 0219, 0414, 0162

using System;
using UnityEngine;

[Serializable]
public class BezierCurvePointStruct
{	
	[HideInInspector]
	public string name;
	
	public Transform anchor;
	public Vector3 anchorPosition;
	
	public Vector3 controlPoint1 = new Vector3(0.0f, 0.0f, 0.0f);
	public Vector3 controlPoint2 = new Vector3(0.0f, 0.0f, 0.0f);
	public Vector2 weights = Vector2.zero;
	public Vector3 rotation = new Vector3(0.0f, 0.0f, 0.0f);
}
