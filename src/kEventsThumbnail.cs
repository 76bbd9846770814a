/**
* The thumbnail's events (the other half of kEvents; this part is built with kThumbnail).
*/
public partial class kEvents
{
	public virtual void DoThumbnailShow(ThumbnailStruct _thumbnail) { Send("OnThumbnailShow", _thumbnail); }
	public virtual void DoThumbnailHide(ThumbnailStruct _thumbnail) { Send("OnThumbnailHide", _thumbnail); }
}
