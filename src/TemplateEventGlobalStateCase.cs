using System;

/**
* The events of one case of a global state.
*/
[Serializable]
public class TemplateEventGlobalStateCase
{
	public TemplateEvent[] events = new TemplateEvent[0];
}
