using UnityEngine;

/**
* kFPS: the frame rate meter behind k.fps; it averages the frame rate since its last reset.
*/
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/System/FPS")]
public class kFPS : kAsset
{
	private int frames = 0;
	private float time = 0f;


	public override void Update()
	{
		frames++;
		time += Time.unscaledDeltaTime;
	}


	public virtual void ResetAverageFPS()
	{
		frames = 0;
		time = 0f;
	}


	public virtual float GetAverageFPS()
	{
		return time > 0f ? frames / time : 0f;
	}
}
