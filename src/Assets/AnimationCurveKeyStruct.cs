using UnityEngine;

/**
* The keys of a control clip's curve, as AnimateAnimation reads them: key times and their values.
*/
[System.Serializable()]
public class AnimationCurveKeyStruct
{
	public float[] times = new float[0];
	public float[] values = new float[0];
	
	// The rate at which the curve's value changes between the keys around the time (0 where it holds)
	public virtual float GetSpeedAtTime(float time)
	{
		for (var i=0;i<times.Length-1;i++)
			if (time >= times[i] && time < times[i+1])
				return (values[i+1] - values[i]) / (times[i+1] - times[i]);
		
		return 0;
	}
}
