using System;

/**
* One alphabet of the letter finder: its letters in order (by name; the cubes and sounds of the scene are matched to them).
*/
[Serializable]
public class GameDataAlphabet
{
	public LetterStruct[] order = new LetterStruct[0];
}
