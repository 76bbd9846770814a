using System;
using UnityEngine;

/**
* One item of the event popup menu: the control button it selects and the events started when it is selected (onEnable)
* or when another item is (onDisable).
*/
[Serializable]
public class EventPopupMenuItemData
{
	public string id = string.Empty;
	public TemplateEvent[] onEnable = new TemplateEvent[0];
	public TemplateEvent[] onDisable = new TemplateEvent[0];

	[HideInInspector] public string name = string.Empty;
	[HideInInspector] public string rawName = string.Empty;
	[HideInInspector] public ControlButtonStruct controlButton;
	[HideInInspector] public bool state;
	[HideInInspector] public Rect rect;
}
