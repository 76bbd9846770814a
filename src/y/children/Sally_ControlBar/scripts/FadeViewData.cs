/*
 * Holds one view's object groups, change animation and camera layer mask, plus hidden lists of
 * items to show, items to hide and alpha values.
 */
using System;
using UnityEngine;

[Serializable]
public class FadeViewData
{
	public string name;
	public FadeObjectData[] objects;
	public FadeAnimationData changeAnim;
	public LayerMask cameraLayerMask;
	[HideInInspector]
	public GameObject[] itemsToShow;
	[HideInInspector]
	public GameObject[] itemsToHide;
	[HideInInspector]
	public float[] itemsAlpha;

	public FadeViewData()
	{
		this.objects = new FadeObjectData[0];
		this.changeAnim = new FadeAnimationData();
		this.itemsToShow = new GameObject[0];
		this.itemsToHide = new GameObject[0];
		this.itemsAlpha = new float[0];
	}
}
