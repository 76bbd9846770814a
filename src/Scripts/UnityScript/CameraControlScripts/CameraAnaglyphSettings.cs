/**
* A camera's stereo (anaglyph and VR) settings: the distance between the eyes and the distance they converge at.
*/
[System.Serializable]
public class CameraAnaglyphSettings
{
	public float eyeDistance = 0.06f;
	public float focalPointDistance = 10;
}
