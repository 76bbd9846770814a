/**
* VirtualScreenRect: the part of the screen that the page and the bars leave free (pixels, top-left origin).
*/
[System.Serializable]
public class VirtualScreenRect
{
	public int left;
	public int right;
	public int top;
	public int bottom;
	public int width;
	public int height;


	// Constructor
	public VirtualScreenRect()
	{
	}

	public VirtualScreenRect(int _left, int _right, int _top, int _bottom)
	{
		left = _left;
		right = _right;
		top = _top;
		bottom = _bottom;
		width = UnityEngine.Mathf.Abs(right - left);
		height = UnityEngine.Mathf.Abs(bottom - top);
	}


	// Positions inside the rect, as the physical screen positions are computed
	public virtual float Left(int _offset)
	{
		return left + _offset;
	}

	public virtual float Right(int _offset)
	{
		return right - _offset;
	}

	public virtual float Top(int _offset)
	{
		return top + _offset;
	}

	public virtual float Bottom(int _offset)
	{
		return bottom - _offset;
	}

	public virtual float HorzCenter(int _width)
	{
		return left + width * 0.5f - _width * 0.5f;
	}

	public virtual float VertCenter(int _halfHeight)
	{
		return top + height * 0.5f - _halfHeight;
	}
}
