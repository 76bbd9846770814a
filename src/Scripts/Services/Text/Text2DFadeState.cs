/**
* The fading of a 2D text when it is activated or deactivated.
*/
public enum Text2DFadeState { None, FadingIn, FadingOut }
