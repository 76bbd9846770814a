/**
* The locator field of the draw tool (the other half of kService; this part is built with it).
*/
public partial class kService
{
	public static kDrawTool drawTool;
}
