using UnityEngine;

/**
* The screen position of a click or tap.
*/
[System.Serializable]
public class ClickPosition
{
	public float x;
	public float y;


	// Constructor
	public ClickPosition(Vector2 _position)
	{
		x = _position.x;
		y = _position.y;
	}
}
