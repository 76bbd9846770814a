using System;
using UnityEngine;

/**
* A letter of the letter finder: its name, its cube and its sound object.
*/
[Serializable]
public class LetterStruct
{
	public string name = string.Empty;
	public GameObject cube;
	public GameObject sound;
}
