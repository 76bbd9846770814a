/**
* The symbol drawn at an end of a pointer line.
*/
public enum LineEndSymbol { None, Cone, Disc, Sphere }
