/**
* The world axes that the orbit camera's target may be panned along.
*/
[System.Serializable]
public class PanAxesStruct
{
	public bool x = true;
	public bool y = true;
	public bool z = true;
}
