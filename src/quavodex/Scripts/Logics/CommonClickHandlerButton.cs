using System;
using UnityEngine;

/**
* The state of one button: where it went down, whether it is dragging, and whether it clicked in this frame.
*/
[Serializable]
public class CommonClickHandlerButton
{
	public bool click = false;
	public bool drag = false;
	public Vector2 downPosition = Vector2.zero;
}
