using System;
using UnityEngine;

/**
* TemplateEventLogicControl: the logic part of a template event: starting the event starts a logic through the scene's logic manager.
*/
[Serializable]
public class TemplateEventLogicControl : MonoBehaviour
{
	public TemplateEventLogicActionType actionType = TemplateEventLogicActionType.StartQueue;
	public int logicIndex = 0;
	public string gameQueue = string.Empty;
	public Logic logicReference;
	public LogicControl logicControl;


	// GetLogicControl: the one set, else the scene's
	public virtual LogicControl GetLogicControl()
	{
		if (!logicControl)
			logicControl = (LogicControl)FindObjectOfType(typeof(LogicControl));
		return logicControl;
	}

	public virtual void DoEvent()
	{
		LogicControl control = GetLogicControl();
		if (actionType == TemplateEventLogicActionType.StartLogicByReference)
		{
			if (logicReference && control)
				control.StartLogic(logicReference);
			return;
		}
		if (!control)
			return;

		if (actionType == TemplateEventLogicActionType.StartQueue)
			control.StartLogic(control.logicIndex);
		else if (actionType == TemplateEventLogicActionType.StartLogicByIndex)
			control.StartLogic(logicIndex);
		else if (actionType == TemplateEventLogicActionType.StartSpecificQueue)
			foreach (string index in gameQueue.Split(','))
				if (!kUtils.StringEmpty(index))
				{
					control.StartLogic(int.Parse(index));
					break;
				}
	}
}
