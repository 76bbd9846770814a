using UnityEngine;
using System;

[Serializable]
/// <summary>
/// The current skin: the prefix of its asset names and its font.
/// </summary>
public class SkinStruct {
	public string prefix = string.Empty;
	public Font fontRegular;
}
