/*
 * Copies Screen.width and Screen.height into static fields on every Update, also in edit mode, so
 * other code can read the screen size without calling Screen.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
[AddComponentMenu("Teltatix Assets NG/Service/Utils/ExecuteInEditMode")]

public class kExecuteInEditMode : kAsset {

	[System.NonSerializedAttribute]
	public static int screenWidth;
	[System.NonSerializedAttribute]
	public static int screenHeight;

	public override void Update () {
		screenWidth = Screen.width;
		screenHeight = Screen.height;
	} // Update

	public override void Main () {}

} // kExecuteInEditMode
