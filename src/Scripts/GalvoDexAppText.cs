using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// originalSize is the field's font size at registration. It is restored for texts outside a group.
/// </summary>
[Serializable]
public class GalvoDexAppTextElement{
	public TextGroup textGroup;
	public Text textField;
	public string textValue;
	public int originalSize;

	public GalvoDexAppTextElement(TextGroup _g, Text _f, string _v){
		this.textGroup = TextGroup.None;
		this.textGroup = _g;
		this.textField = _f;
		this.textValue = _v;
		this.originalSize = _f.fontSize;
	}
}

[Serializable]
public class GalvoDexAppTextGroup{
	public TextGroup name;
	public int size;
	public int originalSize;

	public GalvoDexAppTextGroup(TextGroup _n, int _s){
		this.name = _n;
		this.size = _s;
		this.originalSize = _s;
	}
}

[Serializable]
public class GalvoDexAppText : MonoBehaviour{
	public GalvoDexAppTextElement[] texts;
	public GalvoDexAppTextGroup[] groups;

	public GalvoDexAppText(){
		texts = new GalvoDexAppTextElement[0];
		groups = new GalvoDexAppTextGroup[0];
	}

	/// <summary>
	/// One entry per Text. A repeat call only updates the value and keeps the first group and
	/// original size.
	/// </summary>
	public virtual void AddToText(TextGroup _g, Text _f, string _v){
		bool add = true;
		foreach(GalvoDexAppTextElement txt in texts){
			if(txt.textField == _f){
				add = false;
				txt.textValue = _v;
				break;
			}
		}
		if(add){
			GalvoDexAppTextElement _txt = new GalvoDexAppTextElement(_g, _f, _v);
			texts = (GalvoDexAppTextElement[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GalvoDexAppTextElement), texts, new GalvoDexAppTextElement[]{_txt}));
		}
	}

	public virtual void ProcessTexts(){
		foreach(GalvoDexAppTextGroup gr in groups){
			// if the original group size is larger than 55, keep it, otherwise start from 60
			// reset sizes every time
			if(gr.originalSize > 55){
				gr.size = gr.originalSize;
			}else{
				gr.size = 60;
			}
		}
		// An unknown group is registered with this field's current font size.
		foreach(GalvoDexAppTextElement txt in texts){
			// check if the group list already has this group, add it if not
			this.ArrayContains(txt.textGroup, txt.textField.fontSize);

			// reset text size after AutoSize(), since sizes are group-based
			txt.textField.text = txt.textValue;
			if(this.GetGroup(txt).name != TextGroup.None){
				txt.textField.fontSize = this.GetGroup(txt).originalSize;
			}else{
				txt.textField.fontSize = txt.originalSize;
			}
			// compare fontsize with rect size, see if we have to AutoSize()
			float width = txt.textField.gameObject.GetComponent<RectTransform>().rect.width;
			if(width < txt.textField.preferredWidth){
				txt.textField.text = m3DStatic.FitTextToRectWithSize(txt.textValue, txt.textField);
				// A group's size only shrinks here, so it ends at the smallest fitted size. For
				// example, fits of 48 and 42 in a group starting at 60 leave 42.
				if(txt.textField.fontSize < this.GetGroup(txt).size){
					// save smallest font size in the group
					this.GetGroup(txt).size = txt.textField.fontSize;
				}
			} 
		}
		// set all texts to the same size based on group
		foreach(GalvoDexAppTextGroup gr in groups){
			foreach(GalvoDexAppTextElement txt in texts){
				// Texts in TextGroup.None keep their own fitted size.
				if(txt.textGroup == gr.name && gr.name != TextGroup.None){
					txt.textField.fontSize = gr.size;
				}
			}
		}
	}

	/// <summary>
	/// Adds a group only the first time it is seen. Later sizes for an existing group are ignored.
	/// </summary>
	public virtual void ArrayContains(TextGroup _g, int _s){
		bool found = false;
		foreach(GalvoDexAppTextGroup tG in groups){
			if(tG.name == _g){
				found = true;
				break;
			}
		}
		if(!found){
			groups = (GalvoDexAppTextGroup[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GalvoDexAppTextGroup), groups, new GalvoDexAppTextGroup[]{new GalvoDexAppTextGroup(_g, _s)}));
		}
	}

	/// <summary>
	/// Returns null when the group is not registered. ProcessTexts registers it first.
	/// </summary>
	public virtual GalvoDexAppTextGroup GetGroup(GalvoDexAppTextElement t){
		GalvoDexAppTextGroup _returner = null;
		foreach(GalvoDexAppTextGroup tG in groups){
			if(t.textGroup == tG.name){
				_returner = tG;
				break;
			}
		}
		return _returner;
	}
}
