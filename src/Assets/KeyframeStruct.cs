using UnityEngine;

/**
* One key of an AnimationCurveStruct; AnimationAssembler.SetTangents turns the tangent types into tangents.
*/
[System.Serializable()]
public class KeyframeStruct
{
	public float time;
	public float value;
	public KeyframeStructTangentTpye inTangentType;
	public KeyframeStructTangentTpye outTangentType;
	public float inTangent;
	public float outTangent;
	
	public KeyframeStruct(float _time, float _value, KeyframeStructTangentTpye _inTangentType, KeyframeStructTangentTpye _outTangentType)
	{
		time = _time;
		value = _value;
		inTangentType = _inTangentType;
		outTangentType = _outTangentType;
	}
}
