/*
 * Serializable pack of one language's files: its JSON texts, data.xml, flag images and media
 * lists.
 */
using UnityEngine;

/**
* The files of one language packed into the scene.
*/
[System.Serializable]
public class InternalFileLanguageStruct
{
	public string id = string.Empty;

	/// <summary>
	/// LanguageData requires service and dbinit for a language, while dataXML is optional and falls
	/// back to the project's.
	/// </summary>
	public TextAsset service;
	public TextAsset dbinit;
	public TextAsset dataXML;

	public Texture2D iconFlag;
	public Texture2D largeFlag;
	public Texture2D smallFlag;

	public AudioClip[] audio = new AudioClip[0];
	public AudioClip[] music = new AudioClip[0];
	public Texture2D[] images = new Texture2D[0];
	public TextAsset[] texts = new TextAsset[0];
}
