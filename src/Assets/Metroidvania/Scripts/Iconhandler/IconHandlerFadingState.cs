/**
* The fading state of AuschwitzIconHandler.
*/
public enum IconHandlerFadingState { None, FadingIn, FadingOut }
