/**
* How the camera fader covers a camera change: not at all, with a solid colour, with a texture, or with the old camera's view.
*/
public enum FadingMethod { None, SolidColor, Texture, CameraView }
