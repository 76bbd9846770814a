using System;
using UnityEngine;

/**
* WindowQuiz: the quiz window. It shows the question, the answers (the logic flags the correct ones), the scores and one button:
* while the logic waits for the answer there is none, then Next (the logic's next question), or at the end the evaluation
* with its close button. An answer picked in the window is rated by the logic that showed the question.
*/
[Serializable]
public class WindowQuiz : kWindow
{
	public string nextText = "Next";
	public string closeText = "OK";

	[HideInInspector] public LogicQuiz logic;

	[HideInInspector] public string question = string.Empty;
	[HideInInspector] public string[] answers = new string[0];
	[HideInInspector] public bool[] correctAnswers = new bool[0];
	[HideInInspector] public int selectedAnswer = -1;

	// SetScores: the current question (or the score), the wrong and the right answers so far, and the number of questions (or the maximum score)
	[HideInInspector] public int current;
	[HideInInspector] public int wrong;
	[HideInInspector] public int right;
	[HideInInspector] public int max;

	[HideInInspector] public QuizButtonState buttonState = QuizButtonState.Waiting;


	// Show: a window that is fading out is shown again
	public override void Show()
	{
		fadingOut = false;
		base.Show();
	}

	public virtual GUIFadingState GetFadingState()
	{
		if (fadingOut)
			return GUIFadingState.FadingOut;
		if (enabled && alpha < 1)
			return GUIFadingState.FadingIn;
		return GUIFadingState.None;
	}


	// Question and answers
	public virtual void SetQuestion(string _question)
	{
		question = _question;
	}

	public virtual void ClearAnswers()
	{
		answers = new string[0];
		correctAnswers = new bool[0];
		selectedAnswer = -1;
	}

	public virtual void AddAnswer(string _answer)
	{
		Array.Resize(ref answers, answers.Length + 1);
		Array.Resize(ref correctAnswers, correctAnswers.Length + 1);
		answers[answers.Length - 1] = _answer;
	}

	public virtual void SetCorrectAnswer(int _index)
	{
		if (_index >= 0 && _index < correctAnswers.Length)
			correctAnswers[_index] = true;
	}

	// ShuffleAnswers: swaps two random answers (with their flags) the given times
	public virtual void ShuffleAnswers(int _times)
	{
		for (int i = 0; i < _times; i++)
		{
			int a = UnityEngine.Random.Range(0, answers.Length);
			int b = UnityEngine.Random.Range(0, answers.Length);

			string answer = answers[a];
			answers[a] = answers[b];
			answers[b] = answer;

			bool correct = correctAnswers[a];
			correctAnswers[a] = correctAnswers[b];
			correctAnswers[b] = correct;
		}
	}

	// SelectAnswer: the answer picked in the window, rated by the logic (once per question)
	public virtual void SelectAnswer(int _index)
	{
		if (selectedAnswer > -1 || buttonState != QuizButtonState.Waiting)
			return;

		selectedAnswer = _index;
		if (logic)
		{
			if (correctAnswers[_index])
				logic.DoRight();
			else
				logic.DoWrong();
		}
	}


	public virtual void SetScores(int _current, int _wrong, int _right, int _max)
	{
		current = _current;
		wrong = _wrong;
		right = _right;
		max = _max;
	}

	public virtual void SetButtonState(QuizButtonState _state)
	{
		buttonState = _state;
	}


	// Content: the question, then the answers as buttons
	protected override void Content(Rect rect, bool isRTL, Event @event)
	{
		GUIStyle labelStyle = GUI.skin.label;
		GUIStyle buttonStyle = GUI.skin.button;
		float x = rect.x + GUI.skin.window.padding.left;
		float width = rect.width - GUI.skin.window.padding.horizontal;
		float y = rect.y;

		float height = labelStyle.CalcHeight(new GUIContent(question), width);
		GUI.Label(new Rect(x, y, width, height), isRTL ? kConverter.TextToRTL(question) : question, labelStyle);
		y += height;

		for (int i = 0; i < answers.Length; i++)
		{
			height = buttonStyle.CalcHeight(new GUIContent(answers[i]), width);
			if (GUI.Button(new Rect(x, y, width, height), isRTL ? kConverter.TextToRTL(answers[i]) : answers[i], buttonStyle))
				SelectAnswer(i);
			y += height + buttonStyle.margin.vertical;
		}
	}

	// Footer: the scores, and the button of the state
	protected override void Footer(Rect rect, bool isRTL, Event @event)
	{
		GUIStyle buttonStyle = GUI.skin.button;
		float x = rect.x + GUI.skin.window.padding.left;
		GUI.Label(new Rect(x, rect.y, rect.width / 2, rect.height), current + " / " + max, GUI.skin.label);

		string text = buttonState == QuizButtonState.Next ? nextText : buttonState == QuizButtonState.Evaluate ? closeText : null;
		if (text == null)
			return;

		Vector2 size = buttonStyle.CalcSize(new GUIContent(text));
		if (GUI.Button(new Rect(rect.x + rect.width - GUI.skin.window.padding.right - size.x, rect.y + buttonStyle.margin.top, size.x, size.y), text, buttonStyle))
		{
			if (buttonState == QuizButtonState.Next && logic)
				logic.DoNextQuestion();
			else if (buttonState == QuizButtonState.Evaluate)
				Hide();
		}
	}
}
