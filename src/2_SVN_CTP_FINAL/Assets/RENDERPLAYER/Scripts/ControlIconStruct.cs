using System;

/**
* An icon of the control bar.
*/
[Serializable]
public class ControlIconStruct
{
	public string id = string.Empty;
	public bool visible = true;
	public bool state = false;
}
