/**
* Vertical alignment of the FadeObjectsDebug buttons.
*/
public enum VertAlign { Top, Bottom }
