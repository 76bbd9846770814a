/**
* The locator fields of the GUI manager and the submenu (the other half of kService; this part is built with them).
*/
public partial class kService
{
	public static kSubmenu submenu;
	public static kGUIManager guiManager;
}
