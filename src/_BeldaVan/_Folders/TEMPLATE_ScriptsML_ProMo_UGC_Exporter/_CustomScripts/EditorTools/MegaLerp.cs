/*
 * Blends between consecutive textures of diffuseMaps, and optionally normalMaps, on the shared
 * material, in edit mode too; every object using that material changes. lerpPhase is clamped to 1
 * through the map count. Its whole part picks the pair, and its fraction becomes _Blend.
 */
using System;

[Serializable]
[UnityEngine.ExecuteInEditMode]
public class MegaLerp : UnityEngine.MonoBehaviour {

	public MegaLerp()
	{
		lerpPhase = 1f;
	}
	
	public virtual void Update()
	{
		if (this.diffuseMaps.Length == 0) return;
		lerpPhase = UnityEngine.Mathf.Clamp(lerpPhase, 1, this.diffuseMaps.Length); 
		
		// Example: a lerpPhase of 2.25 uses maps 1 and 2 with _Blend 0.25; at a whole number both
		// slots get the same map.
		this.renderer.sharedMaterial.SetTexture("_Texture1", this.diffuseMaps[UnityEngine.Mathf.FloorToInt(this.lerpPhase-1)]);
		this.renderer.sharedMaterial.SetTexture("_Texture2", this.diffuseMaps[UnityEngine.Mathf.CeilToInt(this.lerpPhase-1)]);
		this.renderer.sharedMaterial.SetFloat("_Blend", this.lerpPhase - UnityEngine.Mathf.Floor(this.lerpPhase));
		
		// normalMaps must be at least as long as diffuseMaps, because both arrays use the same
		// indices.
		if (this.useNormalMaps) 
		{
			this.renderer.sharedMaterial.SetTexture("_BumpMap1", this.normalMaps[UnityEngine.Mathf.FloorToInt(this.lerpPhase-1)]);
			this.renderer.sharedMaterial.SetTexture("_BumpMap2", this.normalMaps[UnityEngine.Mathf.CeilToInt(this.lerpPhase-1)]);
		}
	}
	
	public float lerpPhase;
	public bool useNormalMaps;
	public UnityEngine.Texture2D[] diffuseMaps;
	public UnityEngine.Texture2D[] normalMaps;
	public virtual void Main()
	{

	}
}
