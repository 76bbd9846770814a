using System;

/**
* A button of the tool bar.
*/
[Serializable]
public class ToolButtonStruct
{
	public string id = string.Empty;
	public bool visible = true;
	public bool state = false;
}
