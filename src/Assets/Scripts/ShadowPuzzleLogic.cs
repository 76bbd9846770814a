using UnityEngine;

/**
* ShadowPuzzleLogic: the shadow puzzle. It hands itself to the field and the pieces (which run the field size, the layouts
* and the projections, also in the editor), and brings the game camera's field of view to the one the layout wants.
*/
[System.Serializable]
[ExecuteInEditMode]
public class ShadowPuzzleLogic : Logic {
	
	/// <summary>
	/// The game camera (a CameraControl).
	/// </summary>
	public Camera gameCamera;
	
	/// <summary>
	/// The game camera's limits around its start angles.
	/// </summary>
	public float gameCamXMinLimit = -60.0f;
	public float gameCamXMaxLimit = 60.0f;
	public float gameCamYMinLimit = -30.0f;
	public float gameCamYMaxLimit = 30.0f;
	
	/// <summary>
	/// The field of view the game camera goes to (set by the layout's size).
	/// </summary>
	public float desiredGameCameraFOV = 0.0f;
	
	public ShadowPuzzleEditor editor = new ShadowPuzzleEditor();
	public PuzzleFieldData field;
	public PuzzlePiecesData pieces;
	
	/// <summary>
	/// Awake: the field and the pieces get the logic.
	/// </summary>
	public override void Awake() {
		base.Awake();
		if (field) field.SetLogic(this);
		if (pieces) pieces.SetLogic(this);
	}
	
	/// <summary>
	/// Update: the game camera's field of view.
	/// </summary>
	public override void Update() {
		base.Update();
		if (Application.isPlaying && gameCamera && desiredGameCameraFOV>0) {
			gameCamera.fieldOfView = Mathf.Lerp(gameCamera.fieldOfView,desiredGameCameraFOV,Time.deltaTime*5.0f);
		}
	}
}
