/**
* The locator fields of the menu buttons, the popup menu and the contrast and zoom bars (the other half of kService; this part is built with them).
*/
public partial class kService
{
	public static kMenuButtonBar menuButtonBar;
	public static kPopupMenu popupMenu;
	public static kContrastBar contrastBar;
	public static kZoomBar zoomBar;
}
