using System;

/**
* The cases of the template manager's global state.
*/
[Serializable]
public class TemplateEventManagerGlobalState
{
	public TemplateEventGlobalStateCase[] caseEvent = new TemplateEventGlobalStateCase[0];
}
