/**
* What a "free pointer" query leaves out of its tests.
*/
public enum FreeExclude { Screen, GUI, GUIElement, Text2D, Text3D, Joystick, ContrastBar, ZoomBar, MenuButton }
