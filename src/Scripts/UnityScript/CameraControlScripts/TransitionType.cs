/**
* How the camera manager goes from one camera to another: a plain switch (with fading and/or flying),
* a change of the rendered layers, or a fading that runs together with (matches) a flight.
*/
public enum TransitionType { Switch, LayerMaskChange, FadingMatch }
