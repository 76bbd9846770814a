/**
* Horizontal alignment on the screen (None: by the reading direction).
*/
public enum HorizontalAlign { None, Left, Center, Right }
