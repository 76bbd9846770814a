using System;

/**
* One level of a queued answer: the indexes of the click objects to click on this level.
*/
[Serializable]
public class LogicQuizClickObjectQueueIndexData
{
	public int[] list = new int[0];
}
