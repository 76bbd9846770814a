/*
 * Holds button layout settings and, in Awake, fetches the FadeObjects component on the same
 * GameObject.
 */
using System;
using UnityEngine;

[Serializable]
public class FadeObjectsDebug : MonoBehaviour
{
	private FadeObjects fadeObjects;
	public int buttonHeight = 35;
	public int buttonGap = 8;
	
	public Vector2 buttonOffset = new Vector2(0, 0);
	public VertAlign vertAlign = VertAlign.Top;
	
	public virtual void  Awake()
	{
		fadeObjects = (FadeObjects) gameObject.GetComponent(typeof(FadeObjects));
	}
	
	public virtual void  Main()
	{
	}
	
}
