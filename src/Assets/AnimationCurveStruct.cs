using UnityEngine;

/**
* One curve of the clip that AnimationAssembler builds: the animated component type, its property and the object path.
*/
[System.Serializable()]
public class AnimationCurveStruct
{
	public string type;
	public string property;
	public string path;
	public KeyframeStruct[] keys = new KeyframeStruct[0];
	
	public AnimationCurveStruct(string _type, string _property, string _path)
	{
		type = _type;
		property = _property;
		path = _path;
	}
}
