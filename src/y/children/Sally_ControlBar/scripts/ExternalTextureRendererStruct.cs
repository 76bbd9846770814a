/*
 * Pairs a renderer with the texture name to match; ApplyTexture sets the material's main texture
 * only when texture, renderer and material exist.
 */
using System;
using UnityEngine;

[Serializable]
public class ExternalTextureRendererStruct
{
	public string textureName;
	public Texture texture;
	public Renderer renderer;

	public ExternalTextureRendererStruct()
	{
	}

	public virtual void ApplyTexture()
	{
		if (this.texture)
		{
			if (this.renderer)
			{
				if (this.renderer.material)
				{
					this.renderer.material.mainTexture = this.texture;
				}
			}
		}
	}
}
