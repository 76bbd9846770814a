/*
 * Builds and tears down one modal dialog box on galvoDexFreeViewCanvas. ShowDialogBox loads the
 * dialog prefab from Resources and translates the title, description and every button label
 * through GalvoDexAppLang. It clones the DialogButton template once per DialogBoxButton and sizes
 * each clone by its priority. A clone's GalvoDexAppDialogBoxButton later calls ButtonCallback or
 * DismissCallback. Both fade and destroy the dialog and clear the shared isDialogBoxActive flag
 * and lastType, so only after that can a new dialog open.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One dialog button. id is the language key for its label, and name receives the translated label
/// when the dialog is shown. value is what ButtonCallback passes on, and priority picks the
/// button's width share: a higher priority gives a narrower button.
/// </summary>
[Serializable]
public class DialogBoxButton{
	public string id;
	public string name;
	public ButtonValue value;
	public string customValue;
	public int priority;
	public bool clickable;

	public DialogBoxButton(string _id){
		this.id = _id;
		this.name = string.Empty;
		this.value = ButtonValue.custom;
		// name is still empty at this point, so customValue also starts empty.
		this.customValue = this.name;
		this.priority = 1;
		this.clickable = true;
	}

	public DialogBoxButton(string _id, ButtonValue _v){
		this.id = _id;
		this.name = string.Empty;
		this.value = _v;
		this.customValue = string.Empty;
		this.priority = 1;
		this.clickable = true;
	}

	public DialogBoxButton(string _id, ButtonValue _v, int _p){
		this.id = _id;
		this.name = string.Empty;
		this.value = _v;
		this.customValue = string.Empty;
		this.priority = _p;
		this.clickable = true;
	}
}

public static class GalvoDexAppDialogBox{
	[NonSerialized]
	private static bool isDialogBoxActive = false;
	[NonSerialized]
	private static GameObject dialogBox;
	[NonSerialized]
	public static GalvoDexAppAnimation anim;
	[NonSerialized]
	private static string DIALOG_BOX_PREFAB_PATH = "Prefabs/DialogBox_Prefab";
	[NonSerialized]
	public static string lastType = string.Empty;

	public static void ShowDialogBox(DialogBoxButton[] buttons, string title_id, string question_id, string type){
		// While a dialog is open, a further call only logs a message and builds nothing.
		if(!isDialogBoxActive){
			GalvoDexAppDialogBox.lastType = type;
			GalvoDexAppDialogBox.isDialogBoxActive = true;
			GameObject gameObject = new GameObject();
			// anim sits on a fresh empty GameObject and is kept static so the callbacks can fade
			// out this same dialog later.
			GalvoDexAppDialogBox.anim = (gameObject.AddComponent(typeof(GalvoDexAppAnimation)) as GalvoDexAppAnimation);
			if(GalvoDexAppDialogBox.anim != null){
				GameObject gameObject2 = (GameObject)Resources.Load(GalvoDexAppDialogBox.DIALOG_BOX_PREFAB_PATH, typeof(GameObject));
				GalvoDexAppDialogBox.dialogBox = (GameObject)UnityEngine.Object.Instantiate(gameObject2);
				GalvoDexAppDialogBox.dialogBox.name = "DialogBox";
				GalvoDexAppDialogBox.dialogBox.transform.SetParent(GameObject.Find("galvoDexFreeViewCanvas").transform, false);

				// setup for multiple buttons
				GameObject dialogBoxButtonPrefab = m3DStatic.FindObject(GalvoDexAppDialogBox.dialogBox, "DialogButton");
				GameObject eachDialogBoxButton;

				// The template button's parent holds the HorizontalLayoutGroup that the clones are
				// added to.
				GameObject dialogBoxLayout = dialogBoxButtonPrefab.transform.parent.gameObject;
				GameObject[] dialogBoxButtons = new GameObject[0];

				// get column width
				float width = dialogBoxLayout.GetComponent<RectTransform>().rect.width;
				// remove unnecessary spacings in the column
				float spacingX = ((HorizontalOrVerticalLayoutGroup)dialogBoxLayout.GetComponent<HorizontalLayoutGroup>()).spacing;
				// One spacing is removed per button. For example, a 600-wide row with spacing 10
				// and three buttons leaves 570 to share.
				width -= spacingX * (float)buttons.Length;
				// setup title and description
				m3DStatic.FindObject(GalvoDexAppDialogBox.dialogBox, "Title").GetComponent<Text>().text = ((GalvoDexAppLang)UnityEngine.Object.FindObjectOfType(typeof(GalvoDexAppLang))).GetLanguageItem(title_id, m3DStatic.FindObject(GalvoDexAppDialogBox.dialogBox, "Title").GetComponent<Text>());
				m3DStatic.FindObject(GalvoDexAppDialogBox.dialogBox, "Description").GetComponent<Text>().text = ((GalvoDexAppLang)UnityEngine.Object.FindObjectOfType(typeof(GalvoDexAppLang))).GetLanguageItem(question_id, m3DStatic.FindObject(GalvoDexAppDialogBox.dialogBox, "Description").GetComponent<Text>());
				// create instances of buttons from the button array

				foreach(DialogBoxButton x in buttons){
					eachDialogBoxButton = (GameObject)UnityEngine.GameObject.Instantiate(dialogBoxButtonPrefab);
					eachDialogBoxButton.GetComponent<GalvoDexAppDialogBoxButton>().thisButton = x;
					eachDialogBoxButton.SetActive(true);
					eachDialogBoxButton.name = "Button";
					eachDialogBoxButton.transform.SetParent(dialogBoxLayout.transform, false);
					dialogBoxButtons = (GameObject[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GameObject), dialogBoxButtons, new GameObject[]{eachDialogBoxButton});
					// The translated label is stored back into the DialogBoxButton's name.
					// GalvoDexAppDialogBoxButton checks that name to tell an answering button from
					// a dismiss.
					x.name = ((GalvoDexAppLang)UnityEngine.Object.FindObjectOfType(typeof(GalvoDexAppLang))).GetLanguageItem(x.id, m3DStatic.FindObject(eachDialogBoxButton, "button_label").GetComponent<Text>());
					m3DStatic.FindObject(eachDialogBoxButton, "button_label").GetComponent<Text>().text = x.name;
				}

				// max ends as the highest priority among the buttons, and fractions needs one
				// entry for each level from 0 to max.
				int max = 0;
				for(int i = 0; i < dialogBoxButtons.Length; i++){
					if(dialogBoxButtons[i].GetComponent<GalvoDexAppDialogBoxButton>().thisButton.priority >= max){
						max = dialogBoxButtons[i].GetComponent<GalvoDexAppDialogBoxButton>().thisButton.priority;
					}
				}

				// Each level gets half the width of the level before it. With width 570 and max 2,
				// fractions is 285, 142.5, 71.25.
				float[] fractions = new float[0];
				for(int i = 0; i <= max; i++){
					if(i == 0){
						fractions = (float[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(float), fractions, new float[]{width/2});
					}else{
						fractions = (float[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(float), fractions, new float[]{fractions[i-1]/2});
					}
				}
				// currentWidth adds up the fraction of each button's priority. For example,
				// priorities 1 and 2 give 142.5 + 71.25 = 213.75.
				float currentWidth = 0;
				float[] used = new float[0];
				for(int j = 0; j < dialogBoxButtons.Length; j++){
					currentWidth += fractions[dialogBoxButtons[j].GetComponent<GalvoDexAppDialogBoxButton>().thisButton.priority];
				}


				// While the sum falls short of the row, the current last fraction is added to
				// every level, so the last level doubles. The new sum is then added on top of
				// currentWidth. In the example, one pass gives 356.25, 213.75, 142.5 and raises
				// currentWidth by 356.25 to 570, which ends the loop.
				while(currentWidth < width){
					for(int i = 0; i < fractions.Length; i++){
						fractions[i] = fractions[i] + fractions[fractions.Length-1];
					}
					for(int j = 0; j < dialogBoxButtons.Length; j++){
						currentWidth += fractions[dialogBoxButtons[j].GetComponent<GalvoDexAppDialogBoxButton>().thisButton.priority];
					}
				}

				foreach(GameObject x in dialogBoxButtons){
					Rect rect = x.GetComponent<RectTransform>().rect;
					rect.width = fractions[x.GetComponent<GalvoDexAppDialogBoxButton>().thisButton.priority];
					// The LayoutElement's min and preferred widths, set to the priority's
					// fraction, size the button inside the HorizontalLayoutGroup.
					LayoutElement layoutElement = (x.AddComponent(typeof(LayoutElement)) as LayoutElement);
					layoutElement.enabled = false;
					layoutElement.minWidth = fractions[x.GetComponent<GalvoDexAppDialogBoxButton>().thisButton.priority];
					layoutElement.preferredWidth = fractions[x.GetComponent<GalvoDexAppDialogBoxButton>().thisButton.priority];
					layoutElement.enabled = true;
				}

				dialogBoxLayout.GetComponent<HorizontalLayoutGroup>().enabled = true;
				GalvoDexAppDialogBox.anim.Fade(GalvoDexAppDialogBox.dialogBox, 0.5f, 1);
			}else{
				Debug.Log("No anim, no party");
			}
		}else{
			Debug.Log("Egy dialog már aktív, minek még egy?");
		}
	}

	/// <summary>
	/// Answers the open dialog. It sends "DialogCallback" plus lastType to the canvas with the
	/// button's ButtonValue, so the type given to ShowDialogBox picks the handler method.
	/// </summary>
	public static void ButtonCallback(DialogBoxButton _button){
		Debug.Log(_button.name);
		GalvoDexAppDialogBox.anim.FadeAndDestroy(GalvoDexAppDialogBox.dialogBox, 0.2f, 0);
		GameObject.Find("galvoDexFreeViewCanvas").SendMessage("DialogCallback" + GalvoDexAppDialogBox.lastType, _button.value);
		// lastType is cleared only after the message name has been built from it.
		GalvoDexAppDialogBox.lastType = string.Empty;
		GalvoDexAppDialogBox.isDialogBoxActive = false;
	}

	/// <summary>
	/// Closes the dialog without sending any DialogCallback message to the canvas.
	/// </summary>
	public static void DismissCallback(){
		Debug.Log("Dismiss callback");
		GalvoDexAppDialogBox.anim.FadeAndDestroy(GalvoDexAppDialogBox.dialogBox, 0.2f, 0);
		GalvoDexAppDialogBox.lastType = string.Empty;
		GalvoDexAppDialogBox.isDialogBoxActive = false;
	}
}
