/**
* The locator fields of the text services (the other half of kService; this part is built with them).
*/
public partial class kService
{
	public static kTextManager textManager;
	public static kTextGame textGame;
	public static kTextGameWindow textGameWindow;
	public static kTextHint textHint;
	public static kLinks links;
}
