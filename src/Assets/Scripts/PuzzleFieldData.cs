using UnityEngine;
using System.Linq;

/// <summary>
/// Holds puzzle field data and execute corresponding logic.
/// </summary>
[System.Serializable]
[ExecuteInEditMode]
public class PuzzleFieldData : MonoBehaviour {
	
	/// <summary>
	/// The size of the field in puzzle pieces.
	/// </summary>
	public int size = 10;
	
	/// <summary>
	/// The cameras.
	/// </summary>
	public Camera[] cameras;
	
	/// <summary>
	/// The grid objects.
	/// </summary>
	public GameObject[] gridObjects;
	
	/// <summary>
	/// The puzzle element used for the field grid.
	/// </summary>
	public PuzzleElement gridPuzzleElement;
	
	/// <summary>
	/// If true, pseudo-random unused positions will not be used as available positions for scattering pieces.
	/// </summary>
	public bool reduceGridSurface = true;
	
	/// <summary>
	/// The scatter point.
	/// </summary>
	public GameObject scatterPoint;
	
	/// <summary>
	/// If true, the puzzle field will scale up according to the puzzle size.
	/// </summary>
	public bool scaleField = true;
	
	/// <summary>
	/// An empty GameObject which will be the origin of a point from which the solution is bing rotated.
	/// The solution will rotate around the local Y axis from this point.
	/// </summary>
	public GameObject rotateSolutionOrigo;
	
	/// <summary>
	/// The rotate solution axis vector, this will be multiplied with to the X value of the mouse delta vector.
	/// </summary>
	public Vector3 rotateSolutionAxisVector = new Vector3(0.0f, 1.0f, 0.0f);
	
	/// <summary>
	/// The tray layout parent.
	/// </summary>
	public GameObject trayLayoutParent;
	
	/// <summary>
	/// The tray layout.
	/// </summary>
	public GameObject[] trayLayout = new GameObject[0];
	
	/// <summary>
	/// The last size of the field in puzzle pieces, for checking for changes.
	/// </summary>
	private int lastSize = 10;
	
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
	}
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	public virtual void Awake() {
		// GetComponentsInChildren also returns the parent's own Transform, which is skipped below.
		// Inactive children are not returned, so they never join trayLayout. The array is rebuilt
		// from scratch on every Awake, in hierarchy order.
		if (trayLayoutParent) {
			Component[] objects = trayLayoutParent.GetComponentsInChildren(typeof(Transform));
			trayLayout = new GameObject[0];
			foreach (Transform element in objects) {
				if (element != trayLayoutParent.transform) {
					trayLayout = trayLayout.Concat(new GameObject[1] {element.gameObject}).ToArray();
				}
			}
		}
	}
	
	/// <summary>
	/// Update the instance.
	/// </summary>
	public virtual void Update() {
		//if not less than 1
		if (size<1) size = 1;
		
		//if size if changed
		if (lastSize!=size) {
			// This runs in edit mode too. It only reacts when size differs from lastSize, which
			// starts at 10, so a field left at 10 does no resize work on its first Update.
			if (Application.isPlaying) {
				//change camera size
				for (int i=0;i<cameras.Length;i++) {
					// Orthographic size is half the view height, so size 10 gives 5 and the view
					// spans the whole field. gridObjects is indexed alongside cameras and needs at
					// least as many entries.
					if (cameras[i]) cameras[i].orthographicSize = (float)size/2;
					if (gridObjects[i]) gridObjects[i].renderer.material.SetTextureScale("_MainTex",new Vector2(size,size));
				}
				
				//if access to logic and gameCamera
				if (logic && logic.gameCamera) {
					//reset game camera
					CameraControl c = logic.gameCamera.GetComponent(typeof(CameraControl)) as CameraControl;
					// The camera stays frozen and animated while zoom and orbit limits are
					// cleared. They are set again only after c.Awake() returns, from the pose it
					// leaves.
					c.freeze = true;
					c.cameraMode = CameraModes.Animated;
					// The target sits at the field centre, e.g. (5,5,5) for size 10 at the origin.
					// The camera sits at (4,2,4)*size, i.e. (40,20,40).
					c.target.transform.position = transform.position+Vector3.one*(float)size/2;
					c.transform.position = transform.position+new Vector3(1.0f,0.5f,1.0f)*(float)size*4;
					c.transform.rotation = Quaternion.LookRotation(c.target.transform.position-c.transform.position);
					// Pan scales with size: size 10 gives radius 3 and speed 0.5.
					c.controls.panRadius=size*0.3f;
					c.controls.panSpeed=size*0.05f;
					c.zoom.minDistance = 0;
					c.zoom.maxDistance = 0;
					c.controls.xMinLimit = 0;
					c.controls.xMaxLimit = 0;
					c.controls.yMinLimit = 0;
					c.controls.yMaxLimit = 0;
					c.Awake();
					// Zoom spans 0.25x to 2x the starting distance. At size 10 that distance is
					// about 51.7, giving about 12.9 to 103.4.
					c.zoom.minDistance = Vector3.Distance(c.target.transform.position,c.transform.position)*0.25f;
					c.zoom.maxDistance = Vector3.Distance(c.target.transform.position,c.transform.position)*2.0f;
					// Orbit limits are offsets from the camera's current yaw and pitch, not
					// absolute angles.
					c.controls.xMinLimit = c.transform.eulerAngles.y+logic.gameCamXMinLimit;
					c.controls.xMaxLimit = c.transform.eulerAngles.y+logic.gameCamXMaxLimit;
					c.controls.yMinLimit = c.transform.eulerAngles.x+logic.gameCamYMinLimit;
					c.controls.yMaxLimit = c.transform.eulerAngles.x+logic.gameCamYMaxLimit;
					c.cameraMode = CameraModes.Controllable;
					c.freeze = false;
					c.target.transform.position = transform.position+Vector3.one*(float)size/2;
					k.cameraManager.Switch(logic.gameCamera.name);
				}
				
				lastSize = size;
			} else {
				//change editor/preview camera size
				for (int i=0;i<cameras.Length;i++) {
					if (cameras[i]) cameras[i].orthographicSize = (float)size/2;
					// Edit mode writes sharedMaterial, changing the material asset itself instead
					// of an instance per renderer as in the play branch.
					if (gridObjects[i]) gridObjects[i].renderer.sharedMaterial.SetTextureScale("_MainTex",new Vector2(size,size));
				}
				
				//change grid puzzle element
				if (logic) {
					// One upper point per cell, size*size in total, laid out row by row. b steps
					// along X and a along Z, 4*puzzleElementStickDistance apart. With the default
					// 0.25 and size 10 that is 100 points from (0,0,0) to (9,0,9). upperIsUsed
					// stays all false.
					ShadowPuzzleElementSurface s = new ShadowPuzzleElementSurface();
					
					s.upper = new Vector3[size*size];
					
					s.upperIsUsed = new bool[size*size];
					
					int i = 0;
					float x = 0;
					float z = 0;
					for (int a=0;a<size;a++) {
						x = 0;
						for (int b=0;b<size;b++) {
							s.upper[i] = new Vector3(x,0,z);
							x+=logic.editor.puzzleElementStickDistance*4;
	
							i++;
						}
						z+=logic.editor.puzzleElementStickDistance*4;
					}
		
					gridPuzzleElement.surfaces = s;
				}
				
				// This is set even when logic is missing, so the grid surface is then not rebuilt
				// until size changes again.
				lastSize = size;
			}
			
			//if scale puzzle field
			if (scaleField) transform.localScale = Vector3.one*(float)size;
		}
		
	}
}
