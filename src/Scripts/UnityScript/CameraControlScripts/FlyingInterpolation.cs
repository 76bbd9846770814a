/**
* How a flight's progress follows its time: evenly, or easing in and out.
*/
public enum FlyingInterpolation { Linear, Smooth }
