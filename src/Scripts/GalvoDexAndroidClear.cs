/*
 * Resets the menu's login form and search field. ClearLogin empties the username, password and
 * error text and hides the error panel. If the password was being shown as plain text, it masks it
 * again and sets the eye icon back to its grey tint. Start caches the GalvoDexFreeViewManager and
 * GalvoDexAppController components from the same GameObject. GetDate returns dateRet.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

[Serializable]
public class GalvoDexAndroidClear : MonoBehaviour{
	private GalvoDexFreeViewManager manager;
	
	//MENU AREA ---------------------
	public InputField loginUsername;
	public InputField loginPassword;
	public GameObject errorPanel;
	public Text errorPanelText;
	public Image loginEye;
	
	public InputField registerUsername;
	public InputField registerEmail;
	public InputField registerPassword;
	public InputField registerPasswordConfirm;
	public InputField registerCountry;
	public GameObject registerErrorPanel;
	public Text registerErrorText;
	public Image registerPasswordEye;
	public Image registerPasswordConfirmEye;
	
	public InputField searchField;
	//Profile elements
	public Text profileData;
	public Text profileName;
	public Text profileUsername;
	public Text profileEmail;
	public Text profileCountry;
	public Text profilePremiumStatus;
	public Text profilePremiumDate;
	public GameObject profilePremiumButton;
	//Sandwich elements
	public Text sandwichLogin;
	public GameObject sandwichRegister;
	public GameObject sandwichPremium;

	private GalvoDexAppController appController;
	/// <summary>
	/// Private and only assigned in the constructor, so GetDate hands back this same empty array.
	/// </summary>
	private string[] dateRet;

	public GalvoDexAndroidClear(){
		this.dateRet = new string[0];
	}

	public virtual void Start(){
		this.manager = GetComponent<GalvoDexFreeViewManager>();
		this.appController = GetComponent<GalvoDexAppController>();
	}

	public virtual void Update(){
	}
	
	public virtual void ClearLogin(){
		// Standard input type means the password was revealed through the eye icon. Both the mask
		// and the icon colour are restored together so they stay in step.
		if(this.loginPassword.inputType == InputField.InputType.Standard){
			this.loginEye.color = new Color(0.71765f, 0.71765f, 0.71765f, 1f);
            this.loginPassword.inputType = InputField.InputType.Password;
        }
		this.loginUsername.text = string.Empty;
		this.loginPassword.text = string.Empty;
		this.errorPanelText.text = string.Empty;
		this.errorPanel.SetActive(false);
	}

	public virtual void ClearRegister(){
	}

	public virtual void ClearSearch(){
		this.searchField.text = string.Empty;
	}

	public virtual string[] GetDate(){
		return this.dateRet;
	}

	public virtual void Main(){
	}
}
