using System;
using UnityEngine;

/**
* TemplateEventCaseGlobalState: the case part of a template event: the events for each case of the global state
* (enabled or disabled, per project id, per language, per template manager state).
*/
[Serializable]
public class TemplateEventCaseGlobalState : MonoBehaviour
{
	public TemplateEvent[] isEnabled = new TemplateEvent[0];
	public TemplateEvent[] isDisabled = new TemplateEvent[0];
	public TemplateEventGlobalStateCase[] projectIdGlobalState = new TemplateEventGlobalStateCase[0];
	public TemplateEventGlobalStateCase[] languageGlobalState = new TemplateEventGlobalStateCase[0];
	public TemplateEventManagerGlobalState templateManagerGlobalState = new TemplateEventManagerGlobalState();
}
