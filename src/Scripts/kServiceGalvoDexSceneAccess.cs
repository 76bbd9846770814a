/**
* The locator field of the GalvoDex scene access manager (the other half of kService; this part is built with it).
*/
public partial class kService
{
	public static GalvoDexSceneAccessManager galvoDexSceneAccessManager;
}
