using System;
using System.Collections;
using UnityEngine;

/**
* WindowQuizBetuKereso: the window of the letter finder. It holds the letters' sounds (the sound objects of the game's letters)
* and their random order for the game; a sound object plays its AudioSource. It shows the task, and at the end the evaluation.
*/
[Serializable]
public class WindowQuizBetuKereso : WindowQuiz
{
	public string questionText = string.Empty;
	public string evaluationText = string.Empty;

	[HideInInspector] public LogicBetuKeresoAlphabet betuKereso;
	[HideInInspector] public GameObject[] characterSounds = new GameObject[0];
	[HideInInspector] public GameObject[] randomCharacterSounds = new GameObject[0];


	// AwakeEditor: the letter finder and the sounds of all its letters; the texts
	public virtual void AwakeEditor()
	{
		if (!betuKereso)
			betuKereso = (LogicBetuKeresoAlphabet)FindObjectOfType(typeof(LogicBetuKeresoAlphabet));

		if (betuKereso && betuKereso.letterStruct != null)
		{
			characterSounds = new GameObject[betuKereso.letterStruct.Length];
			for (int i = 0; i < characterSounds.Length; i++)
				characterSounds[i] = betuKereso.letterStruct[i].sound;
		}
		UpdateTexts();
	}

	// LoadCurrentAudios: the sounds of the letters up to the selected one, in random order; the first one plays
	public virtual IEnumerator LoadCurrentAudios(int selectedIndex)
	{
		characterSounds = new GameObject[selectedIndex + 1];
		for (int i = 0; i <= selectedIndex; i++)
			characterSounds[i] = betuKereso.letterStruct[i].sound;

		randomCharacterSounds = (GameObject[])characterSounds.Clone();
		for (int i = randomCharacterSounds.Length - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			GameObject sound = randomCharacterSounds[i];
			randomCharacterSounds[i] = randomCharacterSounds[j];
			randomCharacterSounds[j] = sound;
		}

		if (randomCharacterSounds.Length > 0)
			yield return StartCoroutine(PlayAudio(randomCharacterSounds[0]));
	}

	public virtual IEnumerator PlayAudio(GameObject sound)
	{
		AudioSource source = sound ? (AudioSource)sound.GetComponent(typeof(AudioSource)) : null;
		if (source)
			source.Play();
		yield break;
	}

	// SetButtonState: the texts follow the state
	public override void SetButtonState(QuizButtonState _state)
	{
		base.SetButtonState(_state);
		UpdateTexts();
	}

	// UpdateTexts: the task, or the evaluation at the end
	public virtual void UpdateTexts()
	{
		SetQuestion(buttonState == QuizButtonState.Evaluate ? evaluationText : questionText);
	}
}
