using UnityEngine;

/**
* Builds an animation clip from curve data (AnimateAnimationFactory fills the curves and asks for the clip).
*/
[System.Serializable()]
public class AnimationAssembler : MonoBehaviour
{
	public Animation anim;
	public Animation targetAnim;
	public AnimationClip clip;
	public AnimationClip targetClip;
	public AnimationCurveStruct[] curves = new AnimationCurveStruct[0];
	
	// A new, empty clip under the name
	public virtual void CreateTargetClip(string clipName)
	{
		targetClip = new AnimationClip();
		targetClip.name = clipName;
	}
	
	// Tangents from the tangent types: Constant holds the value, Linear heads straight for the neighbouring key
	public virtual void SetTangents()
	{
		for (var i=0;i<curves.Length;i++)
		{
			var keys = curves[i].keys;
			
			for (var j=0;j<keys.Length;j++)
			{
				keys[j].inTangent = float.PositiveInfinity;
				keys[j].outTangent = float.PositiveInfinity;
				
				if (keys[j].inTangentType == KeyframeStructTangentTpye.Linear && j > 0)
					keys[j].inTangent = (keys[j].value - keys[j-1].value) / (keys[j].time - keys[j-1].time);
				
				if (keys[j].outTangentType == KeyframeStructTangentTpye.Linear && j < keys.Length-1)
					keys[j].outTangent = (keys[j+1].value - keys[j].value) / (keys[j+1].time - keys[j].time);
			}
		}
	}
	
	// Sets every curve on the target clip
	public virtual void CreateAnimation()
	{
		for (var i=0;i<curves.Length;i++)
		{
			var curve = new AnimationCurve();
			
			for (var j=0;j<curves[i].keys.Length;j++)
			{
				var key = new Keyframe(curves[i].keys[j].time, curves[i].keys[j].value);
				key.inTangent = curves[i].keys[j].inTangent;
				key.outTangent = curves[i].keys[j].outTangent;
				curve.AddKey(key);
			}
			
			targetClip.SetCurve(curves[i].path, System.Type.GetType(curves[i].type), curves[i].property, curve);
		}
	}
}
