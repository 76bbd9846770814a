/**
* What a template event's logic part starts: the logic manager's current logic (the queue), the logic at an index,
* the first logic of its own queue (gameQueue, comma-separated indexes), or a logic given by reference.
*/
public enum TemplateEventLogicActionType { StartQueue, StartLogicByIndex, StartSpecificQueue, StartLogicByReference }
