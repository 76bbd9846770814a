/**
* What a camera control can do or how it moves; callers ask it with HasFlag.
*/
public enum CameraFlag { Animated, ContinuousUpdate, JoystickNavigated, PositionZoomable, FieldOfViewZoomable, OrthographicZoomable }
