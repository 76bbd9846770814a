/**
* Where the camera fader is: idle, uncovering the screen (in) or covering it (out).
*/
public enum FadingState { None, FadingIn, FadingOut }
