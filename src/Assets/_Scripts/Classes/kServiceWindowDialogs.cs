/**
* The locator field of the window dialog manager (the other half of kService; this part is built with it).
*/
public partial class kService
{
	/// <summary>
	/// Static and shared by every kService; null until it is assigned.
	/// </summary>
	public static kWindowDialogManager windowDialogManager;
}
