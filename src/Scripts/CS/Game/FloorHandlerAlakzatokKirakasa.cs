/*
 * Turns a short, nearly stationary press on this object into a floor click sent to the scene's
 * LogicAlakzatokKirakasa: OnMouseDown arms it, OnMouseExit disarms it, and OnMouseUp fires DoClick
 * only if the pointer moved less than distance pixels within delay seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class FloorHandlerAlakzatokKirakasa : MonoBehaviour
{
	public float delay = 0.3f;
	public float distance = 10;
	public bool occlusion = true;

	private bool clicked = false;
	private float clickTime;
	private Vector2 lastMousePosition = Vector2.zero;
	
	private LogicAlakzatokKirakasa logic;
	
	public virtual void  Awake()
	{
		logic = (LogicAlakzatokKirakasa) UnityEngine.Object.FindObjectOfType(typeof(LogicAlakzatokKirakasa));
	}
	
	public virtual void  DoClick()
	{
		if(logic)
		{
			logic.FloorClick(gameObject);
		}
	}
	
	public virtual void  OnMouseDown()
	{
		// Arms only when occlusion is set and both calls through k return true; otherwise any
		// earlier armed press is cleared.
		if(occlusion && k.input.IsMouseFree() && k.input.IsTouchFree())
		{
			lastMousePosition = Input.mousePosition;
			clicked = true;
			clickTime = Time.time;
		}
		else
		{
			clicked = false;
		}
	}
	
	public virtual void  OnMouseExit()
	{
		clicked = false;
	}
	
	public virtual void  OnMouseUp()
	{
		if(clicked)
		{
			float dist = Vector2.Distance(Input.mousePosition, lastMousePosition);
			// Example with distance 10 and delay 0.3: a release 12 pixels away cancels, while one
			// 4 pixels away and 0.2 s after the press fires the click.
			if(dist >= distance)
			{
				clicked = false;
			}
			else
			{
				if(dist < distance && Time.time - clickTime <= delay)
				{
					clicked = false;
					Input.ResetInputAxes();
					DoClick();
				}
			}
			
		}
	}
	
	public virtual void  Main()
	{
	}
}
