using UnityEngine;


/// <summary>
/// One end of a line: the object it points at and how the end is drawn.
/// </summary>
[System.Serializable]
public class LineEndStruct {
	public GameObject @object = null;
	/// <summary>
	/// Opaque black unless set in the Inspector; alpha 1 keeps the end visible.
	/// </summary>
	public Color color = new Color(0, 0, 0, 1);
	public float lineWidth = 0.02F;
	public float offset = 0;
	public LineEndSymbol symbol = LineEndSymbol.None;
	public Vector3 symbolScale = new Vector3(1, 1, 1);
}
