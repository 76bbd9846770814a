using UnityEngine;

/**
* One entry of kAnimationPlayer's animation list: the animations played together, their speed and the id they are known by.
*/
[System.Serializable()]
public class kAnimationPlayerItem
{
	public string id = string.Empty;
	public Animation[] animations = new Animation[0];
	public float speed = 1f;
}
