using UnityEngine;

/**
* kAsset: the base of every Teltatix Assets NG service and component.
*/
[System.Serializable]
public class kAsset : MonoBehaviour
{
	public bool initialized = false;


	// Unity messages
	public virtual void Awake() { }
	public virtual void Start() { }
	public virtual void Update() { }
	public virtual void LateUpdate() { }
	public virtual void OnGUI() { }
	public virtual void OnDisable() { }
	public virtual void OnDrawGizmos() { }
	public virtual void OnDrawGizmosSelected() { }

	// UnityScript body
	public virtual void Main() { }


	// Initialize: starts the asset's initialization; EndInitialization marks it done
	public virtual void Initialize() { }

	public virtual void EndInitialization()
	{
		initialized = true;
	}

	public virtual bool IsInitialized()
	{
		return initialized;
	}


	public virtual void SetEnabled(bool _enabled)
	{
		enabled = _enabled;
	}


	// Shared by the visible objects (texts and lines)
	public virtual void SetActive(bool _active) { }
	public virtual void SetVisible(bool _visible) { }
	public virtual void StoreVisible() { }
	public virtual bool GetStoredVisible() { return false; }

	public virtual void OnSkinChanged() { }
}
