/*
 * Holds static state for the one picker that can be open at a time. ShowPicker instantiates the
 * picker prefab under Panels and adds an item prefab per option under PickerHolder. It colours the
 * option equal to highlight green, then fades the picker in through a GalvoDexAppAnimation.
 * ShowCountryPicker instead reuses the existing PickerCountry object and makes it visible.
 * HandlePick closes the panel and sends "PickerCallback" plus pickerType to
 * galvoDexFreeViewCanvas, carrying the chosen text or "Dismiss".
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public static class GalvoDexAppPicker{
	[NonSerialized]
	public static string[] activePicker = new string[0];
	[NonSerialized]
	public static string pickerType = string.Empty;
	[NonSerialized]
	public static bool isPickerActive = false;
	[NonSerialized]
	public static GameObject picker;
	[NonSerialized]
	public static string lastPicked;
	[NonSerialized]
	private static string PICKER_PREFAB_PATH = "Prefabs/Picker";
	[NonSerialized]
	private static string PICKER_ITEM_PREFAB_PATH = "Prefabs/PickerPrefab";
	
	/// <summary>
	/// Only forgets the current picker object and empties activePicker; nothing is destroyed here.
	/// </summary>
	public static void ResetPicker(){
		GalvoDexAppPicker.picker = null;
		GalvoDexAppPicker.activePicker = new string[0];
	}
	
	public static void CallShowPicker(string[] options, string titleId, string type)
    {
        ShowPicker(options, titleId, type, string.Empty);
    }
        
    public static void CallShowPicker(string[] options, string titleId, string type, string highlight)
    {
        ShowPicker(options, titleId, type, highlight);
    }
	
	public static void ShowPicker(string[] options, string titleId, string type, string highlight){
		if(!GalvoDexAppPicker.isPickerActive){
			// manualFinish records that the fade-in has already been started, so it is not started
			// a second time after the loop.
			bool manualFinish = false;
            GalvoDexAppPicker.pickerType = type;
			GalvoDexAppPicker.ResetPicker();
			GalvoDexAppPicker.isPickerActive = true;
			GameObject gameObject = new GameObject();
			GalvoDexAppAnimation anim = (gameObject.AddComponent(typeof(GalvoDexAppAnimation)) as GalvoDexAppAnimation);
			if(anim != null){
				GameObject gameObject2 = (GameObject)Resources.Load(GalvoDexAppPicker.PICKER_PREFAB_PATH, typeof(GameObject));
				GameObject gameObject3 = (GameObject)Resources.Load(GalvoDexAppPicker.PICKER_ITEM_PREFAB_PATH, typeof(GameObject));
				GalvoDexAppPicker.picker = (GameObject)UnityEngine.Object.Instantiate(gameObject2);
				// The animation holder is named after the picker's instance ID so
				// GalvoDexAppPickerPanel.TurnOffPanel can find it again when closing.
				gameObject.name = GalvoDexAppPicker.picker.GetInstanceID().ToString();
				GalvoDexAppPicker.picker.transform.SetParent(GameObject.Find("Panels").transform, false);
				
				// With more than 10 options the fade starts before the items are built; with fewer
				// it starts after them.
				if(options.Length > 10 && !manualFinish){
					manualFinish = true;
					anim.Fade(GalvoDexAppPicker.picker, 0.01f, 1);
				}

				for(int i=0; i<options.Length; i++){
					GameObject gameObject4 = (GameObject)UnityEngine.Object.Instantiate(gameObject3);
					Text text = m3DStatic.FindObject(gameObject4, "picker_text").GetComponent<Text>();
					text.text = options[i];
					// An empty highlight marks nothing. Otherwise any option whose text exactly
					// equals it is coloured green.
					if(highlight != string.Empty && highlight == text.text){
						text.color = new Color32(0, 175, 99, 255);
					}
					// The title is written inside the loop, so with zero options it keeps the
					// prefab's text.
					Text text2 = m3DStatic.FindObject(GalvoDexAppPicker.picker, "picker_what_to").GetComponent<Text>();
					text2.text = ((GalvoDexAppLang)UnityEngine.Object.FindObjectOfType(typeof(GalvoDexAppLang))).GetLanguageItem(titleId, text2);
					gameObject4.transform.SetParent(GameObject.Find("PickerHolder").transform, false);
				}
				if(!manualFinish){
					anim.Fade(GalvoDexAppPicker.picker, 0.01f, 1);
				}
			}
		}else{
			Debug.Log("Picker Active");
		}
	}
	
	public static void ShowCountryPicker(string[] options, string titleId, string type, string highlight){
		if(!GalvoDexAppPicker.isPickerActive){
			bool manualFinish = false;
			GalvoDexAppPicker.pickerType = type;
			GalvoDexAppPicker.ResetPicker();
			GalvoDexAppPicker.isPickerActive = true;
			
			// PickerCountry is found rather than loaded, so no animation holder is created. Its
			// own CanvasGroup alpha is set to 1 to show it.
			GalvoDexAppPicker.picker = m3DStatic.FindObject("PickerCountry");
			GalvoDexAppPicker.picker.SetActive(true);
			GalvoDexAppPicker.picker.transform.SetParent(GameObject.Find("Panels").transform, false);
			
			if(!manualFinish){
				GalvoDexAppPicker.picker.GetComponent<CanvasGroup>().alpha = 1;
			}
		}else{
			Debug.Log("Picker Active");
		}
	}
	
	/// <summary>
	/// Only a call made while a picker is active records lastPicked. A single space stands for the
	/// first entry of activePicker, or "ERROR" when that array is empty. The canvas message is sent
	/// even when no picker is active, using whatever lastPicked holds from before.
	/// </summary>
	public static void HandlePick(string picked){
		if(GalvoDexAppPicker.isPickerActive){
			Debug.Log("Callback " + picked);
			Debug.Log("active false");
			GalvoDexAppPicker.isPickerActive = false;
			((GalvoDexAppPickerPanel)UnityEngine.Object.FindObjectOfType(typeof(GalvoDexAppPickerPanel))).SetupTurnOffPanel(GalvoDexAppPicker.picker);
			if(picked != " "){
				GalvoDexAppPicker.lastPicked = picked;
			}else{
				if(GalvoDexAppPicker.activePicker.Length > 0){
					GalvoDexAppPicker.lastPicked = GalvoDexAppPicker.activePicker[0];
				}else{
					GalvoDexAppPicker.lastPicked = "ERROR";
				}
			}
		}
		// "Dismiss" is passed on unchanged. Any other pick sends lastPicked, falling back to
		// picked only when lastPicked is empty.
		if(picked != "Dismiss"){
			if(GalvoDexAppPicker.lastPicked != string.Empty){
				GameObject.Find("galvoDexFreeViewCanvas").SendMessage("PickerCallback" + GalvoDexAppPicker.pickerType, GalvoDexAppPicker.lastPicked);
			}else{
				GameObject.Find("galvoDexFreeViewCanvas").SendMessage("PickerCallback" + GalvoDexAppPicker.pickerType, picked);
			}
		}else{
			GameObject.Find("galvoDexFreeViewCanvas").SendMessage("PickerCallback" + GalvoDexAppPicker.pickerType, "Dismiss");
		}
	}
}
