/**
* The 3D menu's events (a part of kEvents; this part is built with the 3D menu).
*/
public partial class kEvents
{
	public virtual void DoSendJsonMsgToTelriLia(string _json) { Send("OnSendJsonMsgToTelriLia", _json); }
}
