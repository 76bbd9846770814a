/**
* Vertical alignment on the screen (None: top).
*/
public enum VerticalAlign { None, Top, Center, Bottom }
