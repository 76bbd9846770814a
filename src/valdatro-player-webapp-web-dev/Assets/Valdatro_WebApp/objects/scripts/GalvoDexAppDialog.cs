/*
 * Fills and opens a one- or two-choice dialog built from named children of this object. Each
 * ShowDialog first has SetUpDialog activate the matching button group and stores the caller's
 * dialog id. It passes each text key, with its Text target, to
 * appController.language.GetLanguageItem and assigns the returned string. Last, it asks the panel
 * controller to switch to the panel named Dialog.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class GalvoDexAppDialog : MonoBehaviour 
{
	public GalvoDexAppController appController;
	
	/// <summary>
	/// Id of the most recent dialog; starts empty, each ShowDialog replaces it, and nothing here
	/// clears it.
	/// </summary>
	public string currentDialog = "";
	
	private Transform[] trs;
	public	string sceneId = "";

	// Use this for initialization
	
	public virtual void Start(){
	
	
	}
	
	// Update is called once per frame
	
	public virtual void Update(){
	
	
	}

	/// <summary>
	/// One-choice layout: the single label goes to one_button, the description to dialog_text and
	/// the title to dialog_warning.
	/// </summary>
	public virtual void ShowDialog(string _currentDialog, string _optionA, string _desc, string _title){
		SetUpDialog("one");
		
		currentDialog = _currentDialog;
		m3DStatic.FindObject(gameObject, "one_button").GetComponent<Text>().text = appController.language.GetLanguageItem(_optionA, m3DStatic.FindObject(gameObject, "one_button").GetComponent<Text>());
		m3DStatic.FindObject(gameObject, "dialog_text").GetComponent<Text>().text = appController.language.GetLanguageItem(_desc, m3DStatic.FindObject(gameObject, "dialog_text").GetComponent<Text>());
		m3DStatic.FindObject(gameObject, "dialog_warning").GetComponent<Text>().text = appController.language.GetLanguageItem(_title, m3DStatic.FindObject(gameObject, "dialog_warning").GetComponent<Text>());
		appController.panelController.PanelTransitionByName("Dialog");
	}
	
	/// <summary>
	/// Two-choice layout: the labels go to dialog_a and dialog_b; description and title go to the
	/// same targets as the one-choice form.
	/// </summary>
	public virtual void ShowDialog(string _currentDialog, string _optionA, string _optionB, string _desc, string _title){
		SetUpDialog("two");
		
		currentDialog = _currentDialog;
		m3DStatic.FindObject(gameObject, "dialog_a").GetComponent<Text>().text = appController.language.GetLanguageItem(_optionA, m3DStatic.FindObject(gameObject, "dialog_a").GetComponent<Text>());
		m3DStatic.FindObject(gameObject, "dialog_b").GetComponent<Text>().text = appController.language.GetLanguageItem(_optionB, m3DStatic.FindObject(gameObject, "dialog_b").GetComponent<Text>());
		m3DStatic.FindObject(gameObject, "dialog_text").GetComponent<Text>().text = appController.language.GetLanguageItem(_desc, m3DStatic.FindObject(gameObject, "dialog_text").GetComponent<Text>());
		m3DStatic.FindObject(gameObject, "dialog_warning").GetComponent<Text>().text = appController.language.GetLanguageItem(_title, m3DStatic.FindObject(gameObject, "dialog_warning").GetComponent<Text>());
		appController.panelController.PanelTransitionByName("Dialog");
	}
	
	/// <summary>
	/// Any type other than "one" or "two" leaves all four objects unchanged; the separator shows
	/// only in the two-button layout.
	/// </summary>
	public virtual void SetUpDialog(string type){
		
		GameObject choiceA = m3DStatic.FindObject(gameObject, "ButtonA");
		GameObject choiceB = m3DStatic.FindObject(gameObject, "ButtonB");
		GameObject choiceOneButton = m3DStatic.FindObject(gameObject, "OneButton");
		GameObject choiceOneButtonSeparator = m3DStatic.FindObject(gameObject, "OneButtonSeperator");
		
		if(type == "one"){
			choiceA.SetActive(false);
			choiceB.SetActive(false);
			choiceOneButton.SetActive(true);
			choiceOneButtonSeparator.SetActive(false);
		}else if(type == "two"){
			choiceA.SetActive(true);
			choiceB.SetActive(true);
			choiceOneButton.SetActive(false);
			choiceOneButtonSeparator.SetActive(true);
		}
	}
	
}
