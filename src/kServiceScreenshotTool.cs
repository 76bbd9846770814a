/**
* The locator field of the screenshot tool (the other half of kService; this part is built with it).
*/
public partial class kService
{
	/// <summary>
	/// Static, so the whole program shares one screenshot tool.
	/// </summary>
	public static kScreenshotTool screenshotTool;
}
