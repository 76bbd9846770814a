/// <summary>
/// Serializable set of four flags, start, reset, prev and next, for the cube game.
/// </summary>
[System.Serializable]
public class CubeGameControl {
	public bool start;
	public bool reset;
	public bool prev;
	public bool next;
}
