/**
* The locator fields of the contrast and zoom strips and the corner menu buttons (the other half of kService; this part is built with them).
*/
public partial class kService
{
	public static kContrast contrast;
	public static kZoom zoom;
	public static kMenuButton menuButton;
}
