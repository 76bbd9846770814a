/*
 * Defines three serializable records that hold the id, visibility and on/off state of control
 * buttons, tool buttons and control icons. Each can be built by copying the matching struct field
 * by field or from explicit values, and only control buttons also carry a toggle flag.
 */
using System;
using Boo.Lang;
using UnityEngine;


[Serializable]
public class ButtonStateControlButtonData
{
	
	public string id = string.Empty;
	
	public bool toggle;
	
	public bool state;
	
	public bool visible;
	
	public ButtonStateControlButtonData( ControlButtonStruct controlButtonStruct  )
	{
		id = controlButtonStruct.id;
		toggle = controlButtonStruct.toggle;
		visible = controlButtonStruct.visible;
		state = controlButtonStruct.state;
	}
	
	/// <summary>
	/// Visibility is not passed here, so it is set to true; use the four-argument constructor for a
	/// hidden button.
	/// </summary>
	public ButtonStateControlButtonData( string id, bool state, bool toggle  )
	{
		this.id = id;
		this.state = state;
		this.toggle = toggle;
		visible = true;
	}
	
	public ButtonStateControlButtonData( string id, bool state, bool toggle, bool visible  )
	{
		this.id = id;
		this.state = state;
		this.toggle = toggle;
		this.visible = visible;
	}
}

[Serializable]
public class ButtonStateToolButtonData
{
	
	public string id = string.Empty;
	
	public bool visible;
	
	public bool state;
	
	public ButtonStateToolButtonData( ToolButtonStruct toolButtonStruct  )
	{
		id = toolButtonStruct.id;
		visible = toolButtonStruct.visible;
		state = toolButtonStruct.state;
	}
	
	/// <summary>
	/// As with control buttons, the two-argument form makes the button visible.
	/// </summary>
	public ButtonStateToolButtonData( string id, bool state  )
	{
		this.id = id;
		this.state = state;
		visible = true;
	}
	
	public ButtonStateToolButtonData( string id, bool state, bool visible  )
	{
		this.id = id;
		this.state = state;
		this.visible = visible;
	}
}

[Serializable]
public class ButtonStateControlIconData
{
	
	public string id = string.Empty;
	
	public bool visible;
	
	public bool state;
	
	public ButtonStateControlIconData( ControlIconStruct controlIconStruct  )
	{
		id = controlIconStruct.id;
		visible = controlIconStruct.visible;
		state = controlIconStruct.state;
	}
	
	/// <summary>
	/// Omitting visible again sets it to true.
	/// </summary>
	public ButtonStateControlIconData( string id, bool state  )
	{
		this.id = id;
		this.state = state;
		visible = true;
	}
	
	public ButtonStateControlIconData( string id, bool state, bool visible  )
	{
		this.id = id;
		this.state = state;
		this.visible = visible;
	}
}
