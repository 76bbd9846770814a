using System;
using UnityEngine;

/**
* The colours of a renderer's materials, taken when it is created.
*/
[Serializable]
public class LogicQuizClickObjectColorData
{
	public Color[] materialColor = new Color[0];

	public LogicQuizClickObjectColorData(Renderer _renderer)
	{
		Material[] materials = _renderer.materials;
		materialColor = new Color[materials.Length];
		for (int i = 0; i < materials.Length; i++)
			materialColor[i] = materials[i].color;
	}
}
