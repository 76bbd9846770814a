/*
 * Opens a scene through RenderPlayer.renderPlayer.OpenSceneFrom3DMenu from three stored strings.
 * The overloads set those strings first, and setting open3D to true makes the next Update make the
 * call once.
 */
using UnityEngine;

[System.Serializable]
public class RenderPlayerMenuControl : MonoBehaviour {
	
	public string mainCategory = string.Empty;
	public string subCategory = string.Empty;
	public string bundleID = string.Empty;
	public bool open3D = false;

	public virtual void Update() {
		if(open3D) {
			open3D = false;
			Open3D();
		}
	}
	
	/// <summary>
	/// The array must hold three strings at indices 0 to 2. A shorter array or a non-string entry
	/// throws.
	/// </summary>
	public virtual void Open3D(object[] @params) {
		mainCategory = (string)@params[0];
		subCategory = (string)@params[1];
		bundleID = (string)@params[2];
		Open3D();
	}
	public virtual void Open3D(string mainCategory, string subCategory, string bundleID) {
		this.mainCategory = mainCategory;
		this.subCategory = subCategory;
		this.bundleID = bundleID;
		Open3D();
	}

	public virtual void Open3D() {
		RenderPlayer.renderPlayer.OpenSceneFrom3DMenu(mainCategory, subCategory, bundleID);
	}
}
