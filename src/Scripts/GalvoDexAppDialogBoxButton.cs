/*
 * Relays a dialog-button click: a non-empty translated name answers through ButtonCallback, while
 * an empty name only dismisses the dialog.
 */
using UnityEngine;
using System;

[Serializable]
public class GalvoDexAppDialogBoxButton : MonoBehaviour {
	public DialogBoxButton thisButton;

	public GalvoDexAppDialogBoxButton(){
	}

	public virtual void SendCallback(){
		print("Debug brake point");
		if(thisButton.name != string.Empty){
			print("Debug brake point 2 ");
			GalvoDexAppDialogBox.ButtonCallback(thisButton);
		}else{
			print("Debug brake point 3 ");
			GalvoDexAppDialogBox.DismissCallback();
		}
	}
}
