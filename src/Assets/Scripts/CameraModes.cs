/**
* Who moves the old orbit camera (CameraControl): its animation, or the user.
*/
public enum CameraModes { Animated, Controllable }
