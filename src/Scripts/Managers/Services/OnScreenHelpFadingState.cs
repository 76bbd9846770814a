/**
* Where an on-screen help overlay is: never shown, fading in, visible, fading out or hidden.
*/
public enum OnScreenHelpFadingState { None, FadingIn, Visible, FadingOut, Hidden }
