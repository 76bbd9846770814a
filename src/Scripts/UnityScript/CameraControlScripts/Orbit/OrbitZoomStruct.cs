/**
* The orbit axes that follow the zoom: zooming in moves the orbit angle from its minimum towards its maximum.
*/
[System.Serializable]
public class OrbitZoomStruct
{
	/// <summary>
	/// One flag per orbit angle; an axis left false ignores the zoom.
	/// </summary>
	public bool x;
	public bool y;
}
