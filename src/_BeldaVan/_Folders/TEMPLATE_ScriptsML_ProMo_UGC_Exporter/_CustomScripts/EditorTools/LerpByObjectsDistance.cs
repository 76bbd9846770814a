/*
 * Tints the materials on this object, and optionally its children, by blending colorA toward
 * colorB according to the distance between two transforms, mapped linearly from minDistance to
 * maxDistance. Color.Lerp clamps its factor, so distances below the minimum give colorA and
 * distances beyond the maximum give colorB.
 */
using System;

[Serializable]
public class LerpColorByObjectsDistance : UnityEngine.MonoBehaviour {

	public LerpColorByObjectsDistance ()
	{
		minDistance = 1f;
		maxDistance = 100f;
		colorA = UnityEngine.Color.black ;
		colorB = UnityEngine.Color.white ;
		colorPropertyName = "_Color";
	}
	
	/// <summary>
	/// Refreshes currentDistance for display only while the object is selected; Update never writes
	/// it.
	/// </summary>
	public virtual void OnDrawGizmosSelected()
	{
		if((transformA!=null) && (transformB!=null))
		{
		    currentDistance = dis = UnityEngine.Vector3.Distance(transformA.position, transformB.position);
        }
	}

	public virtual void Update()
	{
		if((transformA!=null)  && (transformB!=null))
		{
		dis = UnityEngine.Vector3.Distance(transformA.position, transformB.position);
		
		// With the default range of 1 to 100, a distance of 50.5 gives (50.5 - 1) / 99 = 0.5, a
		// mid-gray between black and white.
		lerp = ( dis - minDistance ) / ( maxDistance - minDistance );

		if(includeChildren)
		{
			renderers = gameObject.GetComponentsInChildren< UnityEngine.Renderer >();
		}
		else
		{
			renderers = new UnityEngine.Renderer[]{ gameObject.GetComponent< UnityEngine.Renderer >() };
		}


		int i;

		foreach(UnityEngine.Renderer curRenderer in renderers)
		{

			i = 0;

			foreach(UnityEngine.Material m in curRenderer.materials)
			{
				 curRenderer.materials[i].SetColor (colorPropertyName, UnityEngine.Color.Lerp (colorA, colorB, lerp ) );
				 i++;
			}
			
		}

		}

	}
	
	public float minDistance;
	public float maxDistance;
	public float currentDistance;
	public UnityEngine.Transform transformA;
	public UnityEngine.Transform transformB;
	public UnityEngine.Color32 colorA;
	public UnityEngine.Color32 colorB;
	public string colorPropertyName;
	public bool includeChildren;
	private UnityEngine.Renderer[] renderers;
	private float dis;
	private float lerp;
	public virtual void Main()
	{

	}
}
