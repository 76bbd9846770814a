/**
* How an app panel comes in and goes out: floating or fading.
*/
public enum AnimationType { @float, fade }
