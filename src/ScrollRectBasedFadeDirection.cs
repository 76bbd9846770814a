/**
* The scroll axis a text fades along.
*/
public enum ScrollRectBasedFadeDirection { Vertical, Horizontal }
