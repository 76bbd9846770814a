/**
* The locator fields of the info and export pages (the other half of kService; this part is built with them).
*/
public partial class kService
{
	public static kInfoPage infoPage;
	public static kExportPage exportPage;
}
