/*
 * Reads image entries from the language data XML, fetches each image from an ImageLoader on the
 * same GameObject, and puts loaded textures on renderers whose textureName appears in an image's
 * file path. GetXMLData picks the child node at xmlChildIndex, and AddImageGroupData turns nodes
 * into groups of ExternalTextureStruct entries. UpdateImages then polls the loader and
 * ApplyTexture assigns matches; both run on ready, on enable and every frame. On a language change
 * the XML is read again and multi-language entries are reset to None so they are fetched again.
 */
using Boo.Lang.Runtime;
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ExternalTextureManager : MonoBehaviour
{
	public ExternalTextureRendererStruct[] rendererData;
	/// <summary>
	/// Entries are only ever added or updated in place; re-reading the XML adds groups only for
	/// file paths not already stored.
	/// </summary>
	protected ExternalTextureGroupStruct[] imageGroupData;
	/// <summary>
	/// Index into kData.language.dataXML.children; an out-of-range value only logs a warning.
	/// </summary>
	public int xmlChildIndex;
	protected ImageLoader imageLoader;
	protected string ATTR_FILE_PATH;
	protected string ATTR_TITLE;
	protected string ATTR_MULTILANG;

	public ExternalTextureManager()
	{
		this.rendererData = new ExternalTextureRendererStruct[0];
		this.imageGroupData = new ExternalTextureGroupStruct[0];
		this.ATTR_FILE_PATH = "nolang_file";
		this.ATTR_TITLE = "cim";
		this.ATTR_MULTILANG = "nolang_multilang";
	}

	public virtual void Awake()
	{
		// The ImageLoader must be on this GameObject; UpdateImages calls it without a null check.
		this.imageLoader = (ImageLoader)base.GetComponent(typeof(ImageLoader));
	}

	public virtual void Start()
	{
	}

	public virtual void OnReady()
	{
		// The order matters: entries must exist before images are fetched, and images before they
		// are applied.
		this.GetXMLData();
		this.UpdateImages();
		this.ApplyTexture();
	}

	public virtual void OnLanguageChanged(object[] _params)
	{
		this.GetXMLData();
		this.ReloadImages();
	}

	public virtual void OnEnable()
	{
		this.UpdateImages();
		this.ApplyTexture();
	}

	public virtual void Update()
	{
		this.UpdateImages();
		this.ApplyTexture();
	}

	/// <summary>
	/// For each renderer, the first loaded image, in group order and then entry order, whose path
	/// contains textureName plus "." is assigned. Example: "logo" matches "languages/en/logo.png"
	/// but also "biglogo.png". Renderers without a match keep their previous texture, and every
	/// renderer then reapplies its texture.
	/// </summary>
	public virtual void ApplyTexture()
	{
		int rendererIndex = 0;
		while (rendererIndex < this.rendererData.Length)
		{
			bool found = false;
			int groupIndex = 0;
			while (groupIndex < this.imageGroupData.Length)
			{
				int imageIndex = 0;
				while (imageIndex < this.imageGroupData[groupIndex].imageData.Length)
				{
					if (this.imageGroupData[groupIndex].imageData[imageIndex].image)
					{
						if (this.imageGroupData[groupIndex].imageData[imageIndex].filePath.IndexOf(RuntimeServices.op_Addition(this.rendererData[rendererIndex].textureName, ".")) > -1)
						{
							this.rendererData[rendererIndex].texture = this.imageGroupData[groupIndex].imageData[imageIndex].image;
							found = true;
						}
					}
					if (found)
					{
						break;
					}
					imageIndex++;
				}
				if (found)
				{
					break;
				}
				groupIndex++;
			}
			rendererIndex++;
		}
		int i = 0;
		while (i < this.rendererData.Length)
		{
			this.rendererData[i].ApplyTexture();
			i++;
		}
	}

	/// <summary>
	/// Only entries in the None state ask the loader, and the returned value replaces image each
	/// time.
	/// </summary>
	public virtual void UpdateImages()
	{
		int groupIndex = 0;
		while (groupIndex < this.imageGroupData.Length)
		{
			int imageIndex = 0;
			while (imageIndex < this.imageGroupData[groupIndex].imageData.Length)
			{
				if (this.imageGroupData[groupIndex].imageData[imageIndex].loadingState == ExternalTextureLoadingState.None)
				{
					this.imageGroupData[groupIndex].imageData[imageIndex].image = this.imageLoader.GetImage(this.imageGroupData[groupIndex].imageData[imageIndex].filePath, this.imageGroupData[groupIndex].imageData[imageIndex].multiLanguage);
				}
				imageIndex++;
			}
			groupIndex++;
		}
	}

	public virtual void ReloadImages()
	{
		int groupIndex = 0;
		while (groupIndex < this.imageGroupData.Length)
		{
			int imageIndex = 0;
			while (imageIndex < this.imageGroupData[groupIndex].imageData.Length)
			{
				if (this.imageGroupData[groupIndex].imageData[imageIndex].multiLanguage)
				{
					this.imageGroupData[groupIndex].imageData[imageIndex].loadingState = ExternalTextureLoadingState.None;
				}
				imageIndex++;
			}
			groupIndex++;
		}
	}

	/// <summary>
	/// If the selected node's first child has children of its own, each child becomes a group;
	/// otherwise the node itself is one group. Only the first child is checked.
	/// </summary>
	public virtual void GetXMLData()
	{
		if (kData.language.dataXML.children.Length > this.xmlChildIndex)
		{
			XMLNode xmlNode = kData.language.dataXML.children[this.xmlChildIndex];
			if (xmlNode != null)
			{
				if (xmlNode.children.Length > 0)
				{
					if (xmlNode.children[0].children.Length > 0)
					{
						int i = 0;
						while (i < xmlNode.children.Length)
						{
							this.AddImageGroupData(xmlNode.children[i]);
							i++;
						}
					}
					else
					{
						this.AddImageGroupData(xmlNode);
					}
				}
			}
		}
		else
		{
			Debug.LogWarning(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.GetType().Name, " - "), "k.data.language.dataXML.children.Length <= xmlChildIndex"));
		}
	}

	/// <summary>
	/// Only children with the file attribute count, and multiLanguage needs the value "1" exactly.
	/// A child's title comes from its own non-empty title, else the parent's, else stays empty. A
	/// path already stored updates that entry; paths repeated within the same node are each added,
	/// because the lookup does not search the group being built. The group is appended only if it
	/// got new entries.
	/// </summary>
	public virtual void AddImageGroupData(XMLNode node)
	{
		ExternalTextureGroupStruct externalTextureGroupStruct = new ExternalTextureGroupStruct();
		int i = 0;
		while (i < node.children.Length)
		{
			if (node.children[i].HasAttribute(this.ATTR_FILE_PATH))
			{
				Vector2 imageIndexByFilePath = this.GetImageIndexByFilePath(node.children[i].attributes[this.ATTR_FILE_PATH]);
				string filePath = node.children[i].attributes[this.ATTR_FILE_PATH];
				string title = string.Empty;
				bool multiLanguage = false;
				if (node.children[i].HasAttribute(this.ATTR_MULTILANG))
				{
					if (node.children[i].attributes[this.ATTR_MULTILANG] == "1")
					{
						multiLanguage = true;
					}
				}
				if (node.children[i].HasAttribute(this.ATTR_TITLE) && node.children[i].attributes[this.ATTR_TITLE] != string.Empty)
				{
					title = node.children[i].attributes[this.ATTR_TITLE];
				}
				else if (node.HasAttribute(this.ATTR_TITLE))
				{
					title = node.attributes[this.ATTR_TITLE];
				}
				if (k.data.IsRightToLeft())
				{
					title = kConverter.TextToRTL(title);
				}
				if (imageIndexByFilePath != new Vector2(-1f, -1f))
				{
					this.imageGroupData[(int)imageIndexByFilePath.x].imageData[(int)imageIndexByFilePath.y].title = title;
					this.imageGroupData[(int)imageIndexByFilePath.x].imageData[(int)imageIndexByFilePath.y].multiLanguage = multiLanguage;
				}
				else
				{
					ExternalTextureStruct externalTextureStruct = new ExternalTextureStruct(title, filePath);
					externalTextureStruct.multiLanguage = multiLanguage;
					externalTextureGroupStruct.AddImage(externalTextureStruct);
				}
			}
			i++;
		}
		if (externalTextureGroupStruct.imageData.Length > 0)
		{
			this.imageGroupData = (ExternalTextureGroupStruct[])RuntimeServices.AddArrays(typeof(ExternalTextureGroupStruct), this.imageGroupData, new ExternalTextureGroupStruct[]
			{
				externalTextureGroupStruct
			});
		}
	}

	/// <summary>
	/// Returns (group, entry) as a Vector2, or (-1, -1) when not found. A stored "img/a.png"
	/// matches either itself or, with language id "en", "languages/en/img/a.png".
	/// </summary>
	public virtual Vector2 GetImageIndexByFilePath(string _filePath)
	{
		Vector2 result = new Vector2(-1f, -1f);
		int groupIndex = 0;
		while (groupIndex < this.imageGroupData.Length)
		{
			int imageIndex = 0;
			while (imageIndex < this.imageGroupData[groupIndex].imageData.Length)
			{
				string languageFilePath = RuntimeServices.op_Addition(this.GetLanguagePath(), this.imageGroupData[groupIndex].imageData[imageIndex].filePath);
				if (this.imageGroupData[groupIndex].imageData[imageIndex].filePath == _filePath || languageFilePath == _filePath)
				{
					return new Vector2((float)groupIndex, (float)imageIndex);
				}
				imageIndex++;
			}
			groupIndex++;
		}
		return result;
	}

	public virtual string GetLanguagePath()
	{
		return RuntimeServices.op_Addition(RuntimeServices.op_Addition("languages/", kGlobals.languageId), "/");
	}
}
