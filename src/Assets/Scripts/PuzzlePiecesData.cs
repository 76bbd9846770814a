using UnityEngine;

/// <summary>
/// Layout element projections.
/// </summary>
[System.Serializable]
public class LayoutProjection {
	public string name = string.Empty;
	public Texture2D projectionX;
	public Texture2D projectionY;
	public Texture2D projectionZ;
}

/// <summary>
/// Holds available puzzle layouts, pieces, rotation settings and update logic.
/// </summary>
[System.Serializable]
[ExecuteInEditMode]
public class PuzzlePiecesData : MonoBehaviour {
	/// <summary>
	/// The index of the current layout (used in game).
	/// </summary>
	public int currentLayoutIndex = -1;
	
	/// <summary>
	/// List of elements in all layouts.
	/// </summary>
	public PuzzleElement[] puzzleElements = new PuzzleElement[0];
	
	/// <summary>
	/// The list of layout parents.
	/// </summary>
	public PuzzleLayoutData[] layoutParents = new PuzzleLayoutData[0];
	
	/// <summary>
	/// Texture of the projection of the full solution from the X axis.
	/// </summary>
	public GameObject projectionPlaneX;
	
	/// <summary>
	/// Texture of the projection of the full solution from the Y axis.
	/// </summary>
	public GameObject projectionPlaneY;
	
	/// <summary>
	/// Texture of the projection of the full solution from the Z axis.
	/// </summary>
	public GameObject projectionPlaneZ;
	
	/// <summary>
	/// The plane for revealing the oposite side of the projection.
	/// </summary> 
	public GameObject gridPlaneX;
	
	/// <summary>
	/// The plane for revealing the oposite side of the projection.
	/// </summary>
	public GameObject gridPlaneY;
	
	/// <summary>
	/// The grid plane for revealin the oposite side of the projection.
	/// </summary>
	public GameObject gridPlaneZ;
	
	/// <summary>
	/// The texture projections.
	/// </summary>
	public LayoutProjection[] layoutProjections = new LayoutProjection[0];
	
	/// <summary>
	/// The grid materials by size.
	/// </summary>
	public Material[] gridMaterialsBySize = new Material[0];
	
	/// <summary>
	/// For adjusting the camera dinamically to fit inside the window as the field expands/shrinks.
	/// </summary>
	public float[] gameCameraFOVBySize = new float[0];
	
	/// <summary>
	/// Last layout index (for change detection).
	/// </summary>
	private int lastLayoutIndex = -1;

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
		//pass logic to dependents
		for (int pd=0;pd<layoutParents.Length;pd++) {
			// Each layout gets the logic first and marks itself for a rebuild. Its next Update
			// binds its elements back to it, replacing the null set below.
			layoutParents[pd].SetLogic(logic);
		}
		
		Component[] objects = gameObject.GetComponentsInChildren(typeof(Renderer));
		puzzleElements = new PuzzleElement[objects.Length];
		int p = 0;
		foreach (Renderer element in objects) {
			PuzzleElement e = element.gameObject.GetComponent(typeof(PuzzleElement)) as PuzzleElement;
			if (!e) e = element.gameObject.AddComponent(typeof(PuzzleElement)) as PuzzleElement;
			e.SetLogic(logic);
			e.puzzleLayoutData = null;
			
			// The rotation is appended once, e.g. "cube" with rotated 2 becomes "cube_r2". Any
			// name already containing "_r", even inside a word, is left as is.
			if (e.rotated>0 && e.gameObject.name.IndexOf("_r")==-1) e.gameObject.name=e.gameObject.name+"_r"+e.rotated;
			
			//add to list of puzzleElements
			puzzleElements[p] = e;
			
			//disable all
			if (Application.isPlaying) e.enabled = false;
			else e.enabled = true;
	
			p++;
		}
	}
	
	/// <summary>
	/// Update the instance.
	/// </summary>
	public virtual void Update() {
		//if index is less than 0
		if (currentLayoutIndex<0) currentLayoutIndex = 0;
		
		//if index is past the last layout
		if (currentLayoutIndex>=layoutParents.Length) currentLayoutIndex = layoutParents.Length-1;
		
		//if index has changed
		if (currentLayoutIndex!=lastLayoutIndex) {
			//change desired field of view for the game camera
			if (gameCameraFOVBySize.Length>layoutParents[currentLayoutIndex].size)
				logic.desiredGameCameraFOV = gameCameraFOVBySize[layoutParents[currentLayoutIndex].size];
			
			//disable all other layouts
			for (int e=0;e<layoutParents.Length;e++) {
				// All other layouts are hidden before the current one is shown. The grid element
				// ends every layout's list, so this order leaves it visible.
				if (e!=currentLayoutIndex) {
					for (int i=0;i<layoutParents[e].puzzleElements.Length;i++) {
						if (layoutParents[e].puzzleElements[i].renderer) layoutParents[e].puzzleElements[i].renderer.enabled = false;
					}
				}
			}
			//enable the current layout after all others are disabled
			for (int i=0;i<layoutParents[currentLayoutIndex].puzzleElements.Length;i++) {
				if (layoutParents[currentLayoutIndex].puzzleElements[i].renderer) layoutParents[currentLayoutIndex].puzzleElements[i].renderer.enabled = true;
			}
			
			//spice up the names
			layoutParents[currentLayoutIndex].index=currentLayoutIndex;
			// This name feeds the projection file names below, e.g. size 10 at index 3 gives
			// "10_layout3_render_cam_x.png".
			layoutParents[currentLayoutIndex].gameObject.name = "layout"+currentLayoutIndex;
			
			
			//sync the field size
			logic.field.size = layoutParents[currentLayoutIndex].size;
			
			//sync the field grid element
			logic.field.gridPuzzleElement.puzzleLayoutData = layoutParents[currentLayoutIndex];
			
			// The change is marked handled before projections are applied, so a layout without a
			// projection entry is not retried every frame.
			lastLayoutIndex = currentLayoutIndex;
			
			//change projections
			if (layoutProjections.Length>currentLayoutIndex) {
				string debugstring = layoutParents[currentLayoutIndex].size+"_"+layoutParents[currentLayoutIndex].name+"_render_cam_x.png";
				string debugstringy = layoutParents[currentLayoutIndex].size+"_"+layoutParents[currentLayoutIndex].name+"_render_cam_y.png";
				string debugstringz = layoutParents[currentLayoutIndex].size+"_"+layoutParents[currentLayoutIndex].name+"_render_cam_z.png";
				
				// A missing entry is replaced with an empty one, which leaves the planes with no
				// texture.
				if (layoutProjections[currentLayoutIndex]==null) layoutProjections[currentLayoutIndex] = new LayoutProjection();
								
				//x projection image
				//x plane renderer
				if (projectionPlaneX && gridPlaneX && gridMaterialsBySize.Length>layoutParents[currentLayoutIndex].size) {
					// Play mode edits per-renderer material instances; the editor branch changes
					// the shared material assets.
					if (Application.isPlaying) {
						projectionPlaneX.renderer.material.mainTexture = layoutProjections[currentLayoutIndex].projectionX;
						gridPlaneX.renderer.material = gridMaterialsBySize[layoutParents[currentLayoutIndex].size];
					} else {
						projectionPlaneX.renderer.sharedMaterial.mainTexture = layoutProjections[currentLayoutIndex].projectionX;
						gridPlaneX.renderer.sharedMaterial = gridMaterialsBySize[layoutParents[currentLayoutIndex].size];
					}
				}
				
				//y projection image
				//y plane renderer
				if (projectionPlaneY && gridPlaneY && gridMaterialsBySize.Length>layoutParents[currentLayoutIndex].size) {
					if (Application.isPlaying) {
						projectionPlaneY.renderer.material.mainTexture = layoutProjections[currentLayoutIndex].projectionY;
						gridPlaneY.renderer.material = gridMaterialsBySize[layoutParents[currentLayoutIndex].size];
					} else {
						projectionPlaneY.renderer.sharedMaterial.mainTexture = layoutProjections[currentLayoutIndex].projectionY;
						gridPlaneY.renderer.sharedMaterial = gridMaterialsBySize[layoutParents[currentLayoutIndex].size];
					}
				}
				
				//z projection image
				//z plane renderer
				if (projectionPlaneZ && gridPlaneZ && gridMaterialsBySize.Length>layoutParents[currentLayoutIndex].size) {
					if (Application.isPlaying) {
						projectionPlaneZ.renderer.material.mainTexture = layoutProjections[currentLayoutIndex].projectionZ;
						gridPlaneZ.renderer.material = gridMaterialsBySize[layoutParents[currentLayoutIndex].size];
					} else {
						projectionPlaneZ.renderer.sharedMaterial.mainTexture = layoutProjections[currentLayoutIndex].projectionZ;
						gridPlaneZ.renderer.sharedMaterial = gridMaterialsBySize[layoutParents[currentLayoutIndex].size];
					}
				}
				
				// The name is rewritten on every layout change with the three file names joined by
				// spaces.
				layoutProjections[currentLayoutIndex].name = debugstring+" "+debugstringy+" "+debugstringz;
			}
		}
	}
}
