/**
* The text modes that a text does not take part in.
*/
public enum TextModeExclusion { None, GameOnly, AllModes }
