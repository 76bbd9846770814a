/**
* The locator fields of the data services (the other half of kService; this part is built with them).
*/
public partial class kService
{
	public static kDataSource dataSource;
	public static kDownloadManager downloadManager;
	public static DbInitData dbinitData;
}
