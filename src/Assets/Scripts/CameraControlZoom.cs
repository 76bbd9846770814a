/**
* The zoom of the old orbit camera (CameraControl): the distance to the target stays between minDistance and maxDistance
* (when maxDistance is above minDistance); speed is the distance change for a pinch of one screen height, per unit of range.
*/
[System.Serializable]
public class CameraControlZoom
{
	public float minDistance = 1;
	public float maxDistance = 100;
	public float speed = 1;
}
