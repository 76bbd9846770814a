/**
* The way the orbit camera's auto-rotation tilts: not at all, up or down.
*/
public enum RotationDirectionVertical { None, Up, Down }
