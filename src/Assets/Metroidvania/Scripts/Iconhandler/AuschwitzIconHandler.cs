/*
 * Spins an object about its up axis and shows or hides it, either at once or by fading its
 * material alpha. A fade swaps in transparentMaterial, and Update lerps its alpha toward the
 * target over 1/fadeSpeed seconds. When the fade ends, the renderer and collider take the final
 * visibility and the material captured in Awake is put back.
 */
#pragma warning disable 0219, 0414, 0162

using System;
using UnityEngine;

[Serializable]
public class AuschwitzIconHandler : MonoBehaviour
{
	public bool rotating = true;
	public float fadeSpeed = 1f;
	public Material transparentMaterial = null;
	public Material baseMaterial = null;
	public IconHandlerFadingState fadingState = IconHandlerFadingState.None;
	
	public float baseAlpha;
	public float desiredAlpha = 1f;
	public float fadeTime = 1f;
	
	public float ALPHA_MAX = 1f;
	
	public virtual void Awake()
	{
		if (renderer && renderer.material)
			baseMaterial = renderer.material;
	}
	
	public virtual void Update()
	{
		// Turns 100 degrees per second.
		if (rotating)
			transform.Rotate(Vector3.up * Time.deltaTime * 100);
		if (fadingState != IconHandlerFadingState.None)
			UpdateFade();
	}
	
	/// <summary>
	/// Message form: the first element of _params must be the bool.
	/// </summary>
	public virtual void SetVisible(object[] _params)
	{
		bool visible = (bool)_params[0];
		SetVisible(visible);
	}
	
	public virtual void SetVisible(bool visible)
	{
		// Without transparentMaterial the renderer is toggled at once and the collider is left
		// untouched.
		if (renderer)
			if (transparentMaterial)
				if (visible)
					FadeIn();
				else
					FadeOut();
			else
				renderer.enabled = visible;
	}
	
	public virtual void FadeIn()
	{
		if (renderer && renderer.material)
		{
			renderer.enabled = true;
			// When the renderer's material equals transparentMaterial, the fade resumes from its
			// current alpha; otherwise it starts fully transparent.
			if (renderer.material == transparentMaterial)
				baseAlpha = renderer.material.color.a;
			else
			{
				renderer.material = transparentMaterial;
				baseAlpha = 0f;
			}
		}
		if (collider)
			collider.enabled = true;
		fadeTime = 0f;
		desiredAlpha = ALPHA_MAX;
		fadingState = IconHandlerFadingState.FadingIn;
	}
	
	public virtual void FadeOut()
	{
		if (renderer && renderer.material)
		{
			renderer.enabled = true;
			if (renderer.material == transparentMaterial)
				baseAlpha = renderer.material.color.a;
			else
			{
				renderer.material = transparentMaterial;
				baseAlpha = 1f;
			}
		}
		// The collider turns off as the fade-out starts, while the renderer stays on until the
		// fade ends.
		if (collider)
			collider.enabled = false;
		fadeTime = 0f;
		desiredAlpha = 0f;
		fadingState = IconHandlerFadingState.FadingOut;
	}
	
	public virtual void UpdateFade()
	{
		if (renderer && renderer.material)
		{
			fadeTime += Time.deltaTime * fadeSpeed;
			
			float a = Mathf.Lerp(baseAlpha, desiredAlpha, fadeTime);
			
			Color col = renderer.material.color;
			col.a = a;
			renderer.material.color = col;

			if(fadeTime >= 1f)
			{
				if(fadingState == IconHandlerFadingState.FadingIn)
				{
					renderer.enabled = true;
					if (collider)
						collider.enabled = true;
				}
				else
				{
					renderer.enabled = false;
					if (collider)
						collider.enabled = false;
				}
				// The material captured in Awake is restored whichever way the fade went.
				renderer.material = baseMaterial;
				fadingState = IconHandlerFadingState.None;
			}
		}
	}
}
