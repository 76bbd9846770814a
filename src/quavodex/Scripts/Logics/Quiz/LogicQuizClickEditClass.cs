using System;

/**
* Editor commands of a click quiz.
*/
[Serializable]
public class LogicQuizClickEditClass
{
	public bool createReferences = false;
}
