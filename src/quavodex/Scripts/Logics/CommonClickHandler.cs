using System;
using UnityEngine;

/**
* CommonClickHandler: tells a click from a drag, frame by frame. A press of the left mouse button (a touch counts as the mouse)
* becomes a drag once the pointer moves farther from where it went down than the threshold: dragDistance pixels, or
* dragScreenRatio of the screen's shorter side where that is more. Released without dragging it is a click for that frame.
* Update reads the frame's input (calling it again in the same frame gives the same result); Reset clears the frame's click.
*/
[Serializable]
public class CommonClickHandler
{
	public float dragDistance = 10;
	public float dragScreenRatio = 0.025f;
	public CommonClickHandlerButton leftButton = new CommonClickHandlerButton();


	public CommonClickHandler()
	{
	}

	public CommonClickHandler(float _dragDistance, float _dragScreenRatio)
	{
		dragDistance = _dragDistance;
		dragScreenRatio = _dragScreenRatio;
	}


	public virtual void Update()
	{
		Vector2 position = Input.mousePosition;

		if (Input.GetMouseButtonDown(0))
		{
			leftButton.downPosition = position;
			leftButton.drag = false;
		}

		if ((Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)) && Vector2.Distance(position, leftButton.downPosition) > GetDragThreshold())
			leftButton.drag = true;

		leftButton.click = Input.GetMouseButtonUp(0) && !leftButton.drag;
	}

	public virtual void Reset()
	{
		leftButton.click = false;
	}

	// GetDragThreshold: the pixels the pointer may move and still click
	public virtual float GetDragThreshold()
	{
		return Mathf.Max(dragDistance, dragScreenRatio * Mathf.Min(Screen.width, Screen.height));
	}
}

