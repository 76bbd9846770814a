using UnityEngine;

/**
* Text3DBackroundStruct: where the background of a 3D text sits from the text (in the text's local units).
*/
[System.Serializable]
public class Text3DBackroundStruct {
	public Vector2 offsetXY = Vector2.zero;
}
