/*
 * Wraps Application.LoadLevel and related properties to reload the scene, load one by index or
 * name, and report the current scene.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/System/Scenes")]
public class kScenes : kAsset
{
	/// <summary>
	/// Reloads the scene that is loaded now, by its build index.
	/// </summary>
	public virtual void ResetScene ()
	{
		Application.LoadLevel (Application.loadedLevel);
	}
	
	public virtual void LoadScene (int index)
	{
		// A load that throws is logged with this component as context instead of propagating.
		try {
			Application.LoadLevel (index);
		} catch (System.Exception) {
			Debug.Log (kLogMessages.ERR_SCENE_CANNOT_LOAD, this);
		}
	}
	
	public virtual void LoadScene (string name)
	{
		try {
			Application.LoadLevel (name);
		} catch (System.Exception) {
			Debug.Log (kLogMessages.ERR_SCENE_CANNOT_LOAD, this);
		}
	}
	
	public virtual int GetCurrentSceneIndex ()
	{
		return Application.loadedLevel;
	}
	
	public virtual string GetCurrentSceneName ()
	{
		return Application.loadedLevelName;
	}

	public override void Main(){}
}
