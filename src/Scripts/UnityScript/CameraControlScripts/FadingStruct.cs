/**
* The fading part of a camera transition: from which camera to which, how, and how fast.
*/
[System.Serializable]
public class FadingStruct
{
	public kCameraControl fromCamera;
	public kCameraControl toCamera;
	public FadingMethod method = FadingMethod.None;
	public float speed = 1;
	public UnityEngine.Texture2D texture;
}
