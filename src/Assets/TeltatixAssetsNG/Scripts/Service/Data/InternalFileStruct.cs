using UnityEngine;

/**
* The project files packed into the scene.
*/
[System.Serializable]
public class InternalFileStruct
{
	public TextAsset service;
	public TextAsset dbinit;
	public TextAsset dataXML;

	public InternalFileSkinStruct[] skins = new InternalFileSkinStruct[0];
	public AudioClip[] audio = new AudioClip[0];
	public AudioClip[] music = new AudioClip[0];
	public Texture2D[] images = new Texture2D[0];
	public TextAsset[] texts = new TextAsset[0];
	public TextAsset[] config = new TextAsset[0];
	public InternalFileLanguageStruct[] languages = new InternalFileLanguageStruct[0];


	// GetConfig: the packed config file of that file name (a text asset is named without the extension; null if there is none)
	public virtual TextAsset GetConfig(string _fileName)
	{
		foreach (TextAsset configFile in config)
			if (configFile && kUtils.StringsEqual(kUtils.ExtractName(_fileName), configFile.name, true))
				return configFile;

		return null;
	}
}
