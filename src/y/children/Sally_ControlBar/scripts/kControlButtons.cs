using UnityEngine;

/**
* kControlButtons: the buttons of the control bar (k.controlButtons) and the one that is selected.
*/
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/ControlButtons")]
public class kControlButtons : kAsset
{
	[System.NonSerialized]
	public static ControlButtonStruct[] buttons = new ControlButtonStruct[0];

	private ControlButtonStruct currentButton;


	public virtual ControlButtonStruct GetCurrentButton()
	{
		return currentButton;
	}


	public virtual void SetCurrentButton(ControlButtonStruct _button)
	{
		currentButton = _button;
	}
}
