/**
* The ValdatroBook messages of kService (the other half of kService; this part is built with ValdatroBookJsonInspector).
*/
public partial class kService
{
	public static ValdatroBookJsonInspector valdatroBookJsonInspector;


	// SendMsgToValdatroBook: the functions added to the inspector go to ValdatroBook
	public virtual void SendMsgToValdatroBook()
	{
		// valdatroBookJsonInspector must be set before this call, or it throws.
		events.DoSendJsonMsgToValdatroBook(valdatroBookJsonInspector.TakeMessage());
	}
}
