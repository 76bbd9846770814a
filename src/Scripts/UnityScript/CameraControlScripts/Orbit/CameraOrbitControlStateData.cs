/**
* A saved view of an orbit camera: its desired angles and zoom.
*/
[System.Serializable]
public class CameraOrbitControlStateData
{
	public float desiredX;
	public float desiredY;
	/// <summary>
	/// Three zoom values, one for each ZoomMethod: distance, field of view, orthographic size.
	/// </summary>
	public float desiredDistance;
	public float desiredFieldOfView;
	public float desiredOrthographicSize;
}
