/*
 * Groups shape components under one construct and reads them in a chosen order. Update also runs
 * in edit mode and fills in references each frame: a child named pivot, every child shape when
 * none are set, and an order array grown to the shape count. OnDrawGizmos draws a wire cube of
 * constructSize resting on the pivot.
 */
using UnityEngine;

[ExecuteInEditMode]
[System.Serializable]
public class SomaConstructData : MonoBehaviour
{
	public float constructSize = 1.0f;
	public Color color = Color.white;
	
	public GameObject pivot;
	
	public SomaShapeData[] shapes = new SomaShapeData[0];
	public int[] order = new int[0];
	
	public SomaShapeData GetShape(int index, int[] usedOrder)
	{
		// The order acts as a permutation only when its length equals the shape count. Otherwise
		// the index is used directly.
		if(usedOrder.Length != shapes.Length)
			return shapes[index];
		
		return shapes[usedOrder[index]];
	}
	
	public SomaShapeData GetShape(int index)
	{
		return GetShape(index, order);
	}
	
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{	
		UpdateReferences();
	}
	
	public virtual void OnDrawGizmos()
	{
		Gizmos.color = color;
		if(pivot != null)
			Gizmos.DrawWireCube(pivot.transform.position + Vector3.up * (constructSize*0.5f), Vector3.one * constructSize);
	}
	
	public void UpdateReferences()
	{
		Component[] allComponents;
		
		if(pivot == null)
		{
			allComponents = gameObject.GetComponentsInChildren(typeof(Transform));
			
			foreach(Transform component in allComponents)
				if(component.name == "pivot")
				{
					pivot = component.gameObject;
					break;
				}
		}
		
		if(shapes.Length == 0)
		{
			allComponents = gameObject.GetComponentsInChildren(typeof(SomaShapeData));
			
			foreach(SomaShapeData component in allComponents)
			{
				System.Array.Resize(ref shapes, shapes.Length + 1);
				shapes[shapes.Length - 1] = component;
			}
		}
		
		while(order.Length < shapes.Length)
		{
			System.Array.Resize(ref order, order.Length + 1);
			// Appends identity entries and keeps the existing ones. An order of {2,0} with 3
			// shapes becomes {2,0,2}.
			order[order.Length - 1] = order.Length - 1;
		}
	}
}
