/**
* A control button thumbnail waiting to be scaled to the given size.
*/
[System.Serializable]
public class AsyncThumbnailScaleData
{
	public ControlButtonStruct controlButton;
	public int targetWidth;
	public int targetHeight;


	// Constructor
	public AsyncThumbnailScaleData(ControlButtonStruct _controlButton, int _targetWidth, int _targetHeight)
	{
		controlButton = _controlButton;
		targetWidth = _targetWidth;
		targetHeight = _targetHeight;
	}
}
