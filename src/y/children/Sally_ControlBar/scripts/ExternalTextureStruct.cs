/*
 * Holds one external image entry: title, file path, multi-language flag, loaded texture and
 * loading state. The state starts at None so the manager polls the loader for it; label is reached
 * only through SetLabel and GetLabel.
 */
using System;
using UnityEngine;

[Serializable]
public class ExternalTextureStruct
{
	public string title;
	public string filePath;
	public Texture image;
	public int internalImageIndex;
	public bool multiLanguage;
	private string label;
	public ExternalTextureLoadingState loadingState;

	public ExternalTextureStruct(string _title, string _filePath)
	{
		this.internalImageIndex = -1;
		this.loadingState = ExternalTextureLoadingState.None;
		this.title = _title;
		this.filePath = _filePath;
		this.internalImageIndex = -1;
	}

	public virtual void SetLabel(string _label)
	{
		this.label = _label;
	}

	public virtual string GetLabel()
	{
		return this.label;
	}
}
