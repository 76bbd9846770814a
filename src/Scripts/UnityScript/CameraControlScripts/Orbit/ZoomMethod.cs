/**
* What the orbit camera's zoom changes: the distance to the target, the field of view, or the orthographic size.
*/
public enum ZoomMethod { Position, FieldOfView, Orthographic }
