/**
* The external file events (the other half of kEvents; this part is built with kExternal's file struct).
*/
public partial class kEvents
{
	public virtual void DoExternalLoaded(string _id, string _url, FileType _type, ExternalFileStruct _file, bool _cached) { Send("OnExternalLoaded", _id, _url, _type, _file, _cached); }
}
