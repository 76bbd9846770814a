/*
 * One option row in a picker: PickerCallback hands its picker_text label to
 * GalvoDexAppPicker.HandlePick. DestroyPicker hides a picker and removes every item under its
 * PickerHolder.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class GalvoDexAppPickerItem : MonoBehaviour {

	public GalvoDexAppPickerItem(){
	}

	public virtual void Start(){
	}

	public virtual void Update(){
	}

	public virtual void DestroyPicker(GameObject picker){
		picker.SetActive(false);
		m3DStatic.DestroyAllChildren(m3DStatic.FindObject(picker, "PickerHolder"));
	}

	public virtual void PickerCallback(){
		GalvoDexAppPicker.HandlePick(m3DStatic.FindObject(gameObject, "picker_text").GetComponent<Text>().text);
	}

	public virtual void Main(){
	}
}
