using System;
using UnityEngine;

/**
* The object that the last click hit (until the game has handled it).
*/
[Serializable]
public class CarGameClickHandlerClass
{
	public GameObject clickedObject;
}
