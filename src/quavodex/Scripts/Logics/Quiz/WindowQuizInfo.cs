using System;
using UnityEngine;

/**
* WindowQuizInfo: shows the info of a clicked part: its title in the header and its text.
*/
[Serializable]
public class WindowQuizInfo : kWindow
{
	[HideInInspector] public string text = string.Empty;


	public virtual void SetInfo(string _title, string _text)
	{
		title = _title;
		text = _text;
	}

	protected override void Content(Rect rect, bool isRTL, Event @event)
	{
		GUI.Label(new Rect(rect.x + GUI.skin.window.padding.left, rect.y, rect.width - GUI.skin.window.padding.horizontal, rect.height), isRTL ? kConverter.TextToRTL(text) : text, GUI.skin.label);
	}
}
