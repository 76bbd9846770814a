using System;
using UnityEngine;

/**
* TemplateEvent: a scripted event of the scene template. Starting it starts its linked events too;
* the parts of the event (camera, global state, logic control) are components beside it.
*/
[Serializable]
public class TemplateEvent : MonoBehaviour
{
	public TemplateEvent[] linkedEvents = new TemplateEvent[0];


	public virtual void StartEvent()
	{
		StartEvent(null);
	}

	// StartEvent: the camera part switches the camera, the logic part starts its logic, then the linked events start
	public virtual void StartEvent(object[] _params)
	{
		TemplateEventCamera cameraPart = (TemplateEventCamera)GetComponent(typeof(TemplateEventCamera));
		if (cameraPart)
			cameraPart.DoEvent();

		TemplateEventLogicControl logicPart = (TemplateEventLogicControl)GetComponent(typeof(TemplateEventLogicControl));
		if (logicPart)
			logicPart.DoEvent();

		foreach (TemplateEvent linkedEvent in linkedEvents)
			linkedEvent.StartEvent(_params);
	}
}
