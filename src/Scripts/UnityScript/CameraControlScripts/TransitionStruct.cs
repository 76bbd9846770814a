using UnityEngine;

/**
* TransitionStruct: a camera transition that the camera manager runs. smoothTime is its progress, 0 to 1
* (the fader's or the flight's); flyingStructs are flights that follow the first one; curve, if set, shapes the flights' progress.
*/
[System.Serializable]
public class TransitionStruct
{
	public kCameraControl fromCamera;
	public kCameraControl toCamera;
	public TransitionType transitionType = TransitionType.Switch;
	public CameraChangeMethod changeMethod;
	public FadingStruct fadingStruct;
	public FlyingStruct flyingStruct;
	public FlyingStruct[] flyingStructs = new FlyingStruct[0];
	public TransitionFadeSettings fadeSettings;
	public AnimationCurve curve;
	public CameraFader fader;
	public float smoothTime;
	public bool switched;
	public bool fadingDone;
	public bool flyingDone;
}
