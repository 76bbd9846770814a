using UnityEngine;

/// <summary>
/// Holds global game settings.
/// </summary>
[System.Serializable]
public class ShadowPuzzleGameSettings {
	
	/// <summary>
	/// The difficulty.
	/// </summary>
	public int difficulty = 0;
	
	/// <summary>
	/// The index of the environment.
	/// </summary>
	public int environmentIndex = 0;
	
	/// <summary>
	/// last environment detector for detecting user override in editor
	/// </summary>
	[HideInInspector] public int lastEnvironmentIndex = 0;
	
	/// <summary>
	/// The environments.
	/// </summary>
	public GameObject[] environments = new GameObject[0];
}

/// <summary>
/// Puzzle logic control.
/// </summary>
[System.Serializable]
public class PuzzleLogicControl {
	
	/// <summary>
	/// The play.
	/// </summary>
	public bool play = false;
	
	/// <summary>
	/// The stop.
	/// </summary>
	public bool stop = false;
	
	/// <summary>
	/// The reset.
	/// </summary>
	public bool reset = false;
	
	/// <summary>
	/// The show solution.
	/// </summary>
	public bool showSolution = false;
	
	/// <summary>
	/// The do next.
	/// </summary>
	public bool doNext = false;
	
	/// <summary>
	/// The is playing.
	/// </summary>
	public bool isPlaying = false;
}

/// <summary>
/// Holds editor (Scene view) settings.
/// </summary>
[System.Serializable]
public class ShadowPuzzleEditor {
	
	/// <summary>
	/// The puzzle element stick distance.
	/// </summary>
	public float puzzleElementStickDistance = 0.25f;
	
	/// <summary>
	/// The puzzle element stick time interval.
	/// </summary>
	public float puzzleElementStickTimeInterval;
	
	/// <summary>
	/// The puzzle element surface offset unit.
	/// </summary>
	public float puzzleElementSurfaceOffsetUnit = 0.5f;
	
	/// <summary>
	/// The color of the upper surface.
	/// </summary>
	public Color upperSurfaceColor = Color.blue;
	
	/// <summary>
	/// The color of the lower surface.
	/// </summary>
	public Color lowerSurfaceColor = Color.red;
	
	/// <summary>
	/// Inputbox is editable.
	/// </summary>
	public bool editableRotationValues = false;
	
	/// <summary>
	/// GL Gizmo.
	/// </summary>
	public bool gizmoGL = false;
	
	/// <summary>
	/// Draw surface gizmos.
	/// </summary>
	public bool drawSurfaceGizmos = false;
}

/// <summary>
/// Holds per size grid and game materials.
/// </summary>
[System.Serializable]
public class ShadowPuzzleGameMaterial {
	
	/// <summary>
	/// The name.
	/// </summary>
	public string name = string.Empty;
	
	/// <summary>
	/// The types.
	/// </summary>
	public GameObject[] types = new GameObject[0];
	
	/// <summary>
	/// The material.
	/// </summary>
	public Material material;
}


/// <summary>
/// Lerp color data.
/// </summary>
[System.Serializable]
public class LerpColorData {
	public GameObject @object;
	public Color targetColor;
	public bool select;
	public float startTime;
	public Color originalColor;
	/// <summary>
	/// startTime is the creation time. The fade starts on a later frame, since LerpColor requires
	/// Time.time to be past it.
	/// </summary>
	public LerpColorData (GameObject _object, Color _targetColor, bool _select) {
		this.@object = _object;
		this.targetColor = _targetColor;
		this.select = _select;
		startTime = Time.time;
		
		// Reading renderer.material gives the renderer its own material instance. Without a
		// renderer, originalColor keeps its default value.
		if (_object && _object.renderer && _object.renderer.material)
			originalColor = _object.renderer.material.color;
	}
}


/// <summary>
/// Holds selection settings and color lerping logic.
/// </summary>
[System.Serializable]
public class SelectionSettingsData {
	public bool changeColor = true;
	public Color selectedColor;
	public Color stableColor;
	public Color originalColor;
	
	public bool changeColorLightness = false;
	public AnimationCurve[] curves = new AnimationCurve[3];
	public AnimationCurve selectCurve;
	public AnimationCurve deselectCurve;
	public float lightnessOffsetVolume = 0.5f;
	
	public AudioSource selectSound;
	public AudioSource stableSound;
	
	/// <summary>
	/// These are pending fades. Finished or orphaned entries become null, and the array is emptied
	/// only by a pass that starts with no non-null entries.
	/// </summary>
	[HideInInspector] public LerpColorData[] lerpColors = new LerpColorData[0];
	
	/// <summary>
	/// This is meant to be called every frame. count includes entries that finish during this pass,
	/// so the array is cleared on the next call.
	/// </summary>
	public virtual void LerpColor() {
		int count = 0;
		for (int i=0;i<lerpColors.Length;i++) {
			if (lerpColors[i]!=null) {
				count++;
				if (//color between
					lerpColors[i]!=null && lerpColors[i].@object && lerpColors[i].@object.renderer && lerpColors[i].@object.renderer.material
				) {
					//dispose old entries
					for (int p=i;p>=0;p--) {
						// Only the newest fade per object survives. Earlier entries for the same
						// object are dropped so two fades do not fight.
						if (
							p<i && lerpColors[p]!=null && lerpColors[i].@object==lerpColors[p].@object
						) {
							lerpColors[p] = null;
						}
					}
					
					Keyframe keyframeLast;
					float endTime;
					if (!lerpColors[i].select) {
						// The duration is the time of the curve's last key, so both curves need at
						// least one key.
						keyframeLast = deselectCurve.keys[deselectCurve.length-1];
						endTime = keyframeLast.time;
					} else {
						keyframeLast = selectCurve.keys[selectCurve.length-1];
						endTime = keyframeLast.time;
					}
					// Between start and end, the curve output is the lerp factor, clamped by
					// Color.Lerp to 0..1. Past the end, the target color is applied and the entry
					// dropped. At exactly the end time neither branch runs that frame.
					if (lerpColors[i].startTime+endTime>Time.time && lerpColors[i].startTime<Time.time) {
						float timeNow = Time.time-lerpColors[i].startTime;
						lerpColors[i].@object.renderer.material.color = Color.Lerp(lerpColors[i].originalColor,lerpColors[i].targetColor,(!lerpColors[i].select?deselectCurve:selectCurve).Evaluate(timeNow));
					} else if (lerpColors[i].startTime+endTime<Time.time) {
							lerpColors[i].@object.renderer.material.color = lerpColors[i].targetColor;
							lerpColors[i] = null;
					}
				} else {
					// Entries whose object, renderer or material is gone are dropped.
					lerpColors[i] = null;
				}
			}
		}
		if (count==0) lerpColors = new LerpColorData[0];
	}
}


/// <summary>
/// Holds input click handler logic.
/// </summary>
[System.Serializable]
public class ShadowPuzzleClickHandler {
	public bool buttonDown = false;
	public bool dragSelected = false;
	public bool pointerOnSelected = false;
	public GameObject selectedElement;
	[HideInInspector] public GameObject lastSelectedElement;
	public RaycastHit[] hits = new RaycastHit[0];
	public RaycastHit objectHit = new RaycastHit();
	public RaycastHit hitplaneHit = new RaycastHit();
	public int selectedElementClassIndex = 0;
	public CommonClickHandler commonClickHandler;
	
	public ShadowPuzzleClickHandler() {
		commonClickHandler = new CommonClickHandler();
	}
}
