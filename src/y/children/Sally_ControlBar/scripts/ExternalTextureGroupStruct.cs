/*
 * Holds one group of external texture entries; AddImage replaces imageData with a new array that
 * has the image appended.
 */
using Boo.Lang.Runtime;
using System;

[Serializable]
public class ExternalTextureGroupStruct
{
	public ExternalTextureStruct[] imageData;

	public ExternalTextureGroupStruct()
	{
		this.imageData = new ExternalTextureStruct[0];
	}

	public virtual void AddImage(ExternalTextureStruct image)
	{
		this.imageData = (ExternalTextureStruct[])RuntimeServices.AddArrays(typeof(ExternalTextureStruct), this.imageData, new ExternalTextureStruct[]
		{
			image
		});
	}
}
