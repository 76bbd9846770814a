/**
* The way the orbit camera's auto-rotation turns around its target.
*/
public enum RotationDirection { Clockwise, AntiClockwise }
