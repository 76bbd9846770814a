/**
* The locator field of the input service (the other half of kService; this part is built with it).
*/
public partial class kService
{
	public static kInput input;
}
