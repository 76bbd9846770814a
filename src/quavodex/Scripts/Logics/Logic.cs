using System;
using System.Collections;
using UnityEngine;

/**
* Logic: the base of the scene logics (quizzes and games). The logic manager (LogicControl) enters a logic, which is
* active until it is exited; entering gets the questions and starts the current one. Reset clears the data and the windows.
*/
[Serializable]
public class Logic : MonoBehaviour
{
	public bool isActive = false;


	// Unity messages
	public virtual void Awake() { }
	public virtual void Start() { }
	public virtual void Update() { }

	// UnityScript body
	public virtual void Main() { }


	// DoEnterLogic: the logic becomes active (reset first when asked), gets its questions and starts the current one
	public virtual void DoEnterLogic(bool needReset)
	{
		isActive = true;
		if (needReset)
			ResetLogic();
		DoGetQuestions();
		DoGetCurrentQuestion();
		DoStartCurrentQuestion();
	}

	// DoExitLogic: the logic stops (and is reset when asked)
	public virtual void DoExitLogic(bool needReset)
	{
		isActive = false;
		if (needReset)
			ResetLogic();
	}

	// DoContinueLogic: an exited logic goes on where it was
	public virtual void DoContinueLogic()
	{
		isActive = true;
	}


	// Questions (the quizzes fill these)
	public virtual void DoGetQuestions() { }
	public virtual void DoGetCurrentQuestion() { }
	public virtual void DoStartCurrentQuestion() { }

	// GetQuizItemTranslationIds: the translation ids of the logic's quiz items (a logic without questions has none)
	public virtual string[] GetQuizItemTranslationIds()
	{
		return new string[0];
	}


	// Reset
	public virtual void ResetLogic()
	{
		ResetData();
		ResetWindows();
	}

	public virtual void ResetData() { }
	public virtual void ResetWindows() { }


	// DoSwitchCamera: switches to the named camera after the delay
	public virtual IEnumerator DoSwitchCamera(string cameraName, float delay)
	{
		if (delay > 0)
			yield return new WaitForSeconds(delay);
		k.cameraManager.Switch(cameraName);
	}
}
