/**
* The screenshot tool's half of kControl (built with kScreenshotTool): the control's screenshot setting switches the tool's mode.
*/
public partial class kControl
{
	partial void SetScreenshotMode(bool _state)
	{
		kService.screenshotTool.SetScreenshotMode(_state);
	}
}
