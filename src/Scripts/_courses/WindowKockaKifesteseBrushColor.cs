using System;
using UnityEngine;

/**
* One colour of the painting quiz's palette.
*/
[Serializable]
public class WindowKockaKifesteseBrushColor
{
	public string name = string.Empty;
	public Color color = Color.white;
}
