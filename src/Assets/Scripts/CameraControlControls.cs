/**
* The user controls of the old orbit camera (CameraControl): orbit speeds (degrees per screen swipe) and limits
* (absolute angles; equal limits leave the axis free), and how far and fast the target may be panned.
*/
[System.Serializable]
public class CameraControlControls
{
	public float xSpeed = 250;
	public float ySpeed = 120;
	public float xMinLimit = 0;
	public float xMaxLimit = 0;
	public float yMinLimit = -20;
	public float yMaxLimit = 80;
	public float panRadius = 25;
	public float panSpeed = 1;
}
