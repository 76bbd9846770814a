/*
 * Holds a wall's data asset, elements to exclude and a create flag.
 */
using UnityEngine;
using UnityScript.Lang;
using System;

[Serializable]
public class Menu3DWallDataStruct
{
	public TextAsset wallData;
	public Menu3DElement[] excludedElements;
	public bool createWall;
	
	public Menu3DWallDataStruct()
	{
		// The exclusion list starts as an empty array rather than null.
		excludedElements = new Menu3DElement[0];
	}
}
