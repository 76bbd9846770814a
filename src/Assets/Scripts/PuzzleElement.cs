using UnityEngine;

/// <summary>
/// One element of the shadow puzzle (a piece, or the field grid): its layout, its rotation and its snap surfaces.
/// </summary>
[System.Serializable]
public class PuzzleElement : MonoBehaviour {
	
	/// <summary>
	/// The layout the element belongs to.
	/// </summary>
	public PuzzleLayoutData puzzleLayoutData;
	
	/// <summary>
	/// How many times the element is rotated.
	/// </summary>
	public int rotated = 0;
	
	/// <summary>
	/// The snap points of the element.
	/// </summary>
	public ShadowPuzzleElementSurface surfaces = new ShadowPuzzleElementSurface();
	
	/// <summary>
	/// The logic.
	/// </summary>
	private ShadowPuzzleLogic logic;
	
	/// <summary>
	/// Sets the logic.
	/// </summary>
	public virtual void SetLogic(ShadowPuzzleLogic l) {
		logic = l;
	}
}
