/**
* RectSideOffset: an offset in pixels for each side of a rect (paddings, borders, margins).
*/
[System.Serializable]
public class RectSideOffset {
	public int left;
	public int right;
	public int top;
	public int bottom;
	
	public RectSideOffset (int _left, int _right, int _top, int _bottom) {
		left = _left;
		right = _right;
		top = _top;
		bottom = _bottom;
	}
}
