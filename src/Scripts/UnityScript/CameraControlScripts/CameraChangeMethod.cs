/**
* How a camera change is done; sent with OnBeforeCameraChange / OnCameraChanged.
*/
[System.Serializable]
public class CameraChangeMethod
{
	public TransitionType transitionType = TransitionType.Switch;
}
