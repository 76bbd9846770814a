using UnityEngine;

/**
* The flying part of a camera transition: the camera that is moved (interpolatedCamera) goes from the view of one camera
* to the view of the other, at the given speed and interpolation. smoothTime is the flight's time, 0 to 1.
*/
[System.Serializable]
public class FlyingStruct
{
	public kCameraControl fromCamera;
	public kCameraControl toCamera;
	public kCameraControl interpolatedCamera;
	public float speed = 1;
	public FlyingInterpolation interpolation = FlyingInterpolation.Smooth;
	public FlyingMethod method = FlyingMethod.Linear;
	public float smoothTime;

	public Vector3 fromPosition;
	public Quaternion fromRotation = Quaternion.identity;
	public float fromFieldOfView;
	public Vector3 toPosition;
	public Quaternion toRotation = Quaternion.identity;
	public float toFieldOfView;
}
