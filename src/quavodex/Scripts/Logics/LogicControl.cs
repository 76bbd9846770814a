using System;
using UnityEngine;

/**
* LogicControl: the logic manager of a scene. It holds the scene's logics and the index of the current one;
* starting a logic exits the current one and enters the new one (the template events start them, see TemplateEventLogicControl).
*/
[Serializable]
public class LogicControl : MonoBehaviour
{
	public Logic[] logics = new Logic[0];
	public int logicIndex = 0;


	// StartLogic: by its index among the logics
	public virtual void StartLogic(int _index)
	{
		if (_index < 0 || _index >= logics.Length)
			return;

		StartLogic(logics[_index]);
	}

	// StartLogic: the current logic exits and this one enters (reset)
	public virtual void StartLogic(Logic _logic)
	{
		Logic current = GetCurrentLogic();
		if (current && current.isActive)
			current.DoExitLogic(true);

		int index = Array.IndexOf(logics, _logic);
		if (index > -1)
			logicIndex = index;

		_logic.DoEnterLogic(true);
	}

	public virtual Logic GetCurrentLogic()
	{
		return logicIndex >= 0 && logicIndex < logics.Length ? logics[logicIndex] : null;
	}
}
