/**
* The locator field of the VR service (the other half of kService; this part is built with it).
*/
public partial class kService
{
	public static kVR vr;
}
