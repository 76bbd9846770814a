/**
* The fading of a GUI element when it is shown or hidden.
*/
public enum GUIFadingState { None, FadingIn, FadingOut }
