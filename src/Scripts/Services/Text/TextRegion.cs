/**
* The part of a text that was clicked.
*/
public enum TextRegion { None, Text, Flag, Hint, Link }
