/*
 * One index entry: a word and the distinct scenes listed under it.
 */
using UnityEngine;
using System.Linq;

[System.Serializable]
public class Menu3DSearchDataStruct
{
	public string word = string.Empty;
	public Menu3DScene[] scenes = new Menu3DScene[0];
	
	public Menu3DSearchDataStruct(string _word, Menu3DScene _scene)
	{
		word = _word;
		
		AddScene(_scene);
	}
	
	/// <summary>
	/// The scene is appended only if no existing entry compares equal with ==.
	/// </summary>
	public virtual void AddScene(Menu3DScene _scene)
	{
		bool sceneIncluded = false;
		
		for (int i = 0; i < scenes.Length; i++)
		{
			if (scenes[i] == _scene)
			{
				sceneIncluded = true;
				break;
			}
		}
		
		if (!sceneIncluded)
			scenes = scenes.Concat(new Menu3DScene[] { _scene }).ToArray();
	}
}
