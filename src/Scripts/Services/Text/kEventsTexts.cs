/**
* The texts' events (the other half of kEvents; this part is built with the texts).
*/
public partial class kEvents
{
	public virtual void DoText2DClick(kText2D _text, TextRegion _region) { Send("OnText2DClick", _text, _region); }
	public virtual void DoText3DClick(kText3D _text, TextRegion _region) { Send("OnText3DClick", _text, _region); }
	public virtual void DoText2DDoubleClick(kText2D _text, TextRegion _region) { Send("OnText2DDoubleClick", _text, _region); }
	public virtual void DoText3DDoubleClick(kText3D _text, TextRegion _region) { Send("OnText3DDoubleClick", _text, _region); }
	public virtual void DoTextModeChanged(TextMode _textMode) { Send("OnTextModeChanged", _textMode); }
	public virtual void DoRelativeFontSizeChanged(float _relativeFontSize) { Send("OnRelativeFontSizeChanged", _relativeFontSize); }
}
