using System;
using UnityEngine;

// The app's native (Android/iOS) pop-ups. The platform shows the dialog and calls NativeDialogCallback with
// the pressed button: "accept", "neutral" or anything else for the negative button.
[Serializable]
public class GalvoDexAppNative : MonoBehaviour {
	public string openDialog;
	public string[] dialogTexts;

	private GalvoDexAppController appController;

	public GalvoDexAppNative(){
		openDialog = string.Empty;
		dialogTexts = new string[0];
	}

	public virtual void Awake(){
		appController = GetComponent<GalvoDexAppController>();
	}

	// Rate-us dialog: title, description and the positive, neutral (later) and negative button captions
	public virtual void RateDialog(string title, string desc, string positive, string neutral, string negative, bool later){
		openDialog = "rate";
		dialogTexts = new string[]{title, desc, positive, neutral, negative};
	}

	// Alert dialog of the given type ("start": the download warning at start)
	public virtual void AlertDialogCaller(string type){
		openDialog = type;
		dialogTexts = new string[0];
	}

	public virtual void NativeDialogCallback(string answer){
		if(openDialog == "rate"){
			if(answer == "accept"){
				appController.utilities.RateUsPlatformDependent();
			}
			appController.SetLaterSelected(answer == "neutral");
			appController.autoLogin.SaveRateDetails(answer == "neutral");
		}else{
			appController.nativeStatus = answer;
		}
		openDialog = string.Empty;
	}
}
