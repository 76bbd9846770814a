/*
 * Row in the language list. ChangeToId switches the app language to this row's id through
 * GalvoDexAppLang and tints the row's Image translucent blue. DeactivateUI resets that tint to
 * fully transparent.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class GalvoDexAppLanguagePickerItem : MonoBehaviour {
	public Image flagImage;
	public Text text;
	public string id;
	private Image thisPanel;

	public GalvoDexAppLanguagePickerItem(){
		this.id = string.Empty;
	}

	public virtual void Start(){
		this.thisPanel = gameObject.GetComponent<Image>();
	}

	public virtual void Update(){
	}

	public virtual void ChangeToId(){
		((GalvoDexAppLang)FindObjectOfType(typeof(GalvoDexAppLang))).ChangeLanguage(this.id);
		this.ActivateUI();
	}

	public virtual void ActivateUI(){
		this.thisPanel = gameObject.GetComponent<Image>();
		this.thisPanel.color = new Color32(0, 91, 158, 26);
	}

	public virtual void DeactivateUI(){
		this.thisPanel.color = new Color32(0, 0, 0, 0);
	}
}
