using System;
using System.Collections;
using UnityEngine;

/**
* LogicQuiz: a logic that asks questions. Its questions are the children of the language data's node xmlChildIndex
* (kData.language.dataXML); the current one is shown in the quiz window. An answer is rated right or wrong and counted;
* then, unless a feedback window is there to say it first, the logic decides what comes next: the next question or the evaluation.
*/
[Serializable]
public class LogicQuiz : Logic
{
	public int xmlChildIndex = 0;
	public int shuffle = 0;
	public WindowQuiz windowQuiz;
	public WindowQuizFeedback feedback;
	public CameraLinkManager cameraLinkManager;

	[HideInInspector] public XMLNode allNodes;
	[HideInInspector] public XMLNode currentNode;
	[HideInInspector] public bool gotNodes = false;
	[HideInInspector] public int questionIndex = 0;
	[HideInInspector] public int rightAnswers = 0;
	[HideInInspector] public int wrongAnswers = 0;
	[HideInInspector] public QuizRating answerRating = QuizRating.Pending;


	// Update: an answered question goes on by itself when there is no feedback window
	public override void Update()
	{
		base.Update();
		if (isActive && !feedback && answerRating != QuizRating.Pending)
			DoWhatNext();
	}


	public override void DoExitLogic(bool needReset)
	{
		base.DoExitLogic(needReset);
		if (windowQuiz)
			windowQuiz.Hide();
	}


	// Questions
	public override void DoGetQuestions()
	{
		if (kData.language.dataXML != null)
		{
			allNodes = kData.language.dataXML.children[xmlChildIndex];
			gotNodes = true;
		}
	}

	public override void DoGetCurrentQuestion()
	{
		answerRating = QuizRating.Pending;
		currentNode = allNodes != null && questionIndex < allNodes.children.Length ? allNodes.children[questionIndex] : null;
	}

	public override void DoStartCurrentQuestion()
	{
		if (windowQuiz)
			windowQuiz.logic = this;
		if (feedback)
			feedback.logic = this;
		StartCoroutine(DoShowQuestion(shuffle));
	}

	// DoShowQuestion: the question (its kerdes attribute) in the quiz window, with the scores
	public virtual IEnumerator DoShowQuestion(int shuffle)
	{
		while (currentNode == null)
			yield return new WaitForSeconds(0.5f);

		if (windowQuiz && gotNodes)
		{
			windowQuiz.SetQuestion(currentNode.HasAttribute("kerdes") ? currentNode.attributes["kerdes"] : string.Empty);
			windowQuiz.ClearAnswers();
			DoShowScore();
			if (!windowQuiz.enabled || windowQuiz.GetFadingState() == GUIFadingState.FadingOut)
				windowQuiz.Show();
		}
		if (feedback)
			feedback.PrepareFeedback();
	}

	// GetQuestionCount: the questions of the logic (a logic whose node is itself the question has one)
	public virtual int GetQuestionCount()
	{
		if (allNodes == null)
			return 0;
		return currentNode == allNodes ? 1 : allNodes.children.Length;
	}

	// GetQuizItemTranslationIds: the translation ids of the questions' node and of the questions
	public override string[] GetQuizItemTranslationIds()
	{
		string[] ids = new string[0];
		if (kData.language.dataXML == null || xmlChildIndex >= kData.language.dataXML.children.Length)
			return ids;

		XMLNode node = kData.language.dataXML.children[xmlChildIndex];
		if (node.HasAttribute("translation_id"))
			ids = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), ids, new string[] { node.attributes["translation_id"] });
		for (int i = 0; i < node.children.Length; i++)
			if (node.children[i].HasAttribute("translation_id"))
				ids = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), ids, new string[] { node.children[i].attributes["translation_id"] });
		return ids;
	}


	// Answers
	public virtual void DoRight()
	{
		answerRating = QuizRating.Right;
		rightAnswers++;
		DoShowScore();
		if (feedback)
			feedback.ShowFeedback(answerRating);
	}

	public virtual void DoWrong()
	{
		answerRating = QuizRating.Wrong;
		wrongAnswers++;
		DoShowScore();
		if (feedback)
			feedback.ShowFeedback(answerRating);
	}

	public virtual void DoShowScore()
	{
		if (windowQuiz)
			windowQuiz.SetScores(questionIndex + 1, wrongAnswers, rightAnswers, GetQuestionCount());
	}

	// DoWhatNext: after the answer the window offers the next question, or after the last one the evaluation
	public virtual void DoWhatNext()
	{
		if (windowQuiz)
			windowQuiz.SetButtonState(questionIndex < GetQuestionCount() - 1 ? QuizButtonState.Next : QuizButtonState.Evaluate);
	}

	public virtual void DoNextQuestion()
	{
		questionIndex++;
		if (windowQuiz)
			windowQuiz.SetButtonState(QuizButtonState.Waiting);
		DoGetCurrentQuestion();
		DoStartCurrentQuestion();
	}


	// Reset
	public override void ResetData()
	{
		base.ResetData();
		questionIndex = 0;
		rightAnswers = 0;
		wrongAnswers = 0;
		answerRating = QuizRating.Pending;
	}

	public override void ResetWindows()
	{
		base.ResetWindows();
		ResetWindowQuiz();
	}

	public virtual void ResetWindowQuiz()
	{
		if (windowQuiz)
		{
			windowQuiz.SetQuestion(string.Empty);
			windowQuiz.ClearAnswers();
			windowQuiz.SetButtonState(QuizButtonState.Waiting);
		}
	}

	// ResetObjects: the scene objects of the quiz as they were (the quizzes that change objects fill it)
	public virtual void ResetObjects() { }


	public virtual bool IsStringInArray(string s, string[] array)
	{
		return kUtils.IsStringInArray(s, array, false);
	}
}
