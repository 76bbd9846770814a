using System;
using UnityEngine;

/**
* LogicAlakzatokKirakasa: the shape-laying game. A click on a floor tile lays the selected shape on it.
*/
[Serializable]
public class LogicAlakzatokKirakasa : Logic
{
	public GameObject selectedElement;

	[HideInInspector] public GameObject clickedFloor;


	// FloorClick: the floor tile clicked (see FloorHandlerAlakzatokKirakasa); the selected shape goes onto it
	public virtual void FloorClick(GameObject _floor)
	{
		if (!isActive)
			return;

		clickedFloor = _floor;
		if (selectedElement)
			selectedElement.transform.position = _floor.transform.position;
	}
}
