/*
 * Holds a construction clone, its mesh filter, a path curve and a progress value.
 * UpdateLastProgress stores progress, and GetLastProgress returns that stored value.
 */
using UnityEngine;

[System.Serializable]
public class SomaConstructionData
{
	public GameObject testCubeClone;
	public MeshFilter testCubeCloneMeshFilter;
	
	public PathCurve pathCurve;
	
	[Range(0,1)]
	public float progress;
	
	private float lastProgress;
	
	/* constructors and operators */
	
	/* methods */
	
	public virtual void UpdateLastProgress()
	{
		lastProgress = progress;
	}
	
	public virtual float GetLastProgress()
	{
		return lastProgress;
	}
}
