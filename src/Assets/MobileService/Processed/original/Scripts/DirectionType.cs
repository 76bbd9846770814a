/**
* The side an app panel floats in from.
*/
public enum DirectionType { left, right, up, down }
