using UnityEngine;

/**
* kSystemInfo: named system informations of the running scene (k.systemInfo), such as the player's version.
*/
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/System/SystemInfo")]
public class kSystemInfo : kAsset
{
	public string[] names = new string[0];
	public string[] values = new string[0];


	// AddSystemInfo: a new name is added, a known one gets the new value
	public virtual void AddSystemInfo(string _name, string _value)
	{
		for (int i = 0; i < names.Length; i++)
			if (names[i] == _name)
			{
				values[i] = _value;
				return;
			}

		System.Array.Resize(ref names, names.Length + 1);
		System.Array.Resize(ref values, values.Length + 1);
		names[names.Length - 1] = _name;
		values[values.Length - 1] = _value;
	}
}
