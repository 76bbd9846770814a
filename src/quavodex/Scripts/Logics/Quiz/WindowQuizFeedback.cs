using System;
using UnityEngine;

/**
* WindowQuizFeedback: tells whether the answer was right or wrong. It is prepared (hidden) when a question is shown and
* shown when the question is answered; its button closes it and lets the logic go on (LogicQuiz.DoWhatNext).
*/
[Serializable]
public class WindowQuizFeedback : kWindow
{
	public string rightText = "Right!";
	public string wrongText = "Wrong!";
	public string nextText = "OK";

	[HideInInspector] public LogicQuiz logic;
	[HideInInspector] public string text = string.Empty;


	public virtual void PrepareFeedback()
	{
		text = string.Empty;
		HideImmediate();
	}

	public virtual void ShowFeedback(QuizRating _rating)
	{
		text = _rating == QuizRating.Right ? rightText : wrongText;
		Show();
	}


	protected override void Content(Rect rect, bool isRTL, Event @event)
	{
		GUI.Label(new Rect(rect.x + GUI.skin.window.padding.left, rect.y, rect.width - GUI.skin.window.padding.horizontal, rect.height), isRTL ? kConverter.TextToRTL(text) : text, GUI.skin.label);
	}

	protected override void Footer(Rect rect, bool isRTL, Event @event)
	{
		GUIStyle buttonStyle = GUI.skin.button;
		Vector2 size = buttonStyle.CalcSize(new GUIContent(nextText));
		if (GUI.Button(new Rect(rect.x + (rect.width - size.x) / 2, rect.y + buttonStyle.margin.top, size.x, size.y), nextText, buttonStyle))
		{
			Hide();
			if (logic)
				logic.DoWhatNext();
		}
	}
}
