/*
 * Serializable holder for a database init TextAsset field.
 */
using System;
using Object = UnityEngine.Object;
using TextAsset = UnityEngine.TextAsset;

[Serializable]
public class DbInitDataEditorStruct
{
	public TextAsset passedDbinit;
}
