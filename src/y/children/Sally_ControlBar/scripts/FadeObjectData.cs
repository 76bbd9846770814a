/*
 * Holds a named group of objects with a target colour, a setRGB flag and hidden stored original
 * colours.
 */
using System;
using UnityEngine;

[Serializable]
public class FadeObjectData
{
	public string name;
	public GameObject[] items;
	public Color color;
	[HideInInspector]
	public Color[] originalColors;
	public bool setRGB;

	public FadeObjectData()
	{
		this.items = new GameObject[0];
		this.originalColors = new Color[0];
	}
}
