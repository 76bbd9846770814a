/**
* The screen that a fixed 2D text is aligned to.
*/
public enum FixedAlignTo { VirtualScreen, PhysicalScreen }
