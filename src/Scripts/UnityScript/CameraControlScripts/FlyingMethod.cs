/**
* How a camera flies to the next camera: not at all, or along the straight line between the two views.
*/
public enum FlyingMethod { None, Linear }
