using UnityEngine;
using System.Linq;

/// <summary>
/// Elements of one layout that share a GameObject name.
/// </summary>
[System.Serializable]
public class LayoutElementClass {
	public string name;
	public PuzzleElement[] puzzleElements = new PuzzleElement[0];
}

/// <summary>
/// Holds puzzle layout data and execute corresponding logic.
/// </summary>
[System.Serializable]
[ExecuteInEditMode]
public class PuzzleLayoutData : MonoBehaviour {
	/// <summary>
	/// SetLogic sets this flag. Update rebuilds the element lists once while logic is set, then
	/// clears it.
	/// </summary>
	public bool update = false;
	
	/// <summary>
	/// The puzzle elements.
	/// </summary>
	public PuzzleElement[] puzzleElements = new PuzzleElement[0];
	public LayoutElementClass[] puzzleElementClasses = new LayoutElementClass[0];
	
	public int index = -1;
	/// <summary>
	/// PuzzlePiecesData also uses this as the field size and as the index into its per-size arrays.
	/// </summary>
	public int size = 10;
	public int difficulty;
	
	/// <summary>
	/// The logic.
	/// </summary>
	private ShadowPuzzleLogic logic;
	
	/// <summary>
	/// Sets the logic.
	/// </summary>
	/// <param name='l'>
	/// ALogic.
	/// </param>
	public virtual void SetLogic(ShadowPuzzleLogic l) {
		logic = l;
		for (int i=0;i<puzzleElements.Length;i++) {
			if (puzzleElements[i]) {
				puzzleElements[i].SetLogic(logic);
			}
		}
		update = true;
	}
	
	public virtual void Update() {
		if (update && logic) {
			
			//item nodes
			Component[] objects = gameObject.GetComponentsInChildren(typeof(Renderer));
			// One extra slot at the end holds the field grid element. Any renderer child without a
			// PuzzleElement gets one added, in edit mode too.
			puzzleElements = new PuzzleElement[objects.Length+1];
			int p = 0;
			foreach (Renderer element in objects) {
				PuzzleElement e = element.gameObject.GetComponent(typeof(PuzzleElement)) as PuzzleElement;
				if (!e) e = element.gameObject.AddComponent(typeof(PuzzleElement)) as PuzzleElement;
				
				//bind this PuzzleLayoutData object to all elements
				e.puzzleLayoutData = this;
				
				//add to list of elements
				puzzleElements[p] = e;
				p++;
			}
			
			//add grid element to elements
			puzzleElements[p] = logic.field.gridPuzzleElement;
			
			//index classes
			puzzleElementClasses = new LayoutElementClass[0];
			// Elements are grouped by name in order of first appearance. Rotated copies carry an
			// "_r" suffix, so they form their own class.
			for (int c=0;c<puzzleElements.Length;c++) {
				bool found = false;
				for (int i=0;i<puzzleElementClasses.Length;i++) {
					if (puzzleElements[c].gameObject.name==puzzleElementClasses[i].name) {
						puzzleElementClasses[i].puzzleElements = puzzleElementClasses[i].puzzleElements.Concat(new PuzzleElement[1]{puzzleElements[c]}).ToArray();
						found = true;
						break;
					}
				}
				if (!found) {
					LayoutElementClass o = new LayoutElementClass();
					o.name = puzzleElements[c].gameObject.name;
					o.puzzleElements = new PuzzleElement[1];
					o.puzzleElements[0] = puzzleElements[c];
					puzzleElementClasses = puzzleElementClasses.Concat(new LayoutElementClass[1]{o}).ToArray();
				}
			}
			
			update = false;
		}
	}
}
