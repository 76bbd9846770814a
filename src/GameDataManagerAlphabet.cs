using System;
using UnityEngine;

/**
* GameDataManagerAlphabet: the letter finder's alphabets; gameDataIndex selects the current one.
*/
[Serializable]
public class GameDataManagerAlphabet : MonoBehaviour
{
	public GameDataAlphabet[] gameData = new GameDataAlphabet[0];
	public int gameDataIndex = 0;


	public virtual GameDataAlphabet GetCurrentGameData()
	{
		return gameData[gameDataIndex];
	}
}
