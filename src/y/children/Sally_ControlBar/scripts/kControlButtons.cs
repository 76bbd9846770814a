using LitJson;
using UnityEngine;

/**
* kControlButtons: the buttons of the control bar (k.controlButtons) and the one that is selected.
* The buttons come from the project's dbinit ("controlButtons": id → {...}), their texts from the language's
* ("controlButtons": id → {"text": ...}); the first one is selected at start.
*/
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/ControlButtons")]
public partial class kControlButtons : kAsset
{
	[System.NonSerialized]
	public static ControlButtonStruct[] buttons = new ControlButtonStruct[0];

	private ControlButtonStruct currentButton;


	// Initialize: the buttons of the dbinit
	public override void Initialize()
	{
		buttons = new ControlButtonStruct[0];
		if (kJson.JsonContainsKey(kData.dbinit, "controlButtons"))
			foreach (string id in ((System.Collections.IDictionary)kData.dbinit["controlButtons"]).Keys)
			{
				ControlButtonStruct button = new ControlButtonStruct();
				button.id = id;
				System.Array.Resize(ref buttons, buttons.Length + 1);
				buttons[buttons.Length - 1] = button;
			}
		UpdateTexts();

		currentButton = buttons.Length > 0 ? buttons[0] : null;
		if (currentButton != null)
			currentButton.state = true;

		EndInitialization();
	}


	public virtual ControlButtonStruct GetCurrentButton()
	{
		return currentButton;
	}

	// SetCurrentButton: the button is selected, and the receivers get OnControlButtonClick
	public virtual void SetCurrentButton(ControlButtonStruct _button)
	{
		if (currentButton != null)
			currentButton.state = false;
		currentButton = _button;
		currentButton.state = true;
		kService.events.DoControlButtonClick(_button);
	}


	public virtual ControlButtonStruct GetButton(string _id)
	{
		foreach (ControlButtonStruct button in buttons)
			if (kUtils.StringsEqual(button.id, _id))
				return button;

		return null;
	}

	// GetButtonData: the button's data in the dbinit (null if it has none)
	public virtual JsonData GetButtonData(JsonData _dbinit, string _id)
	{
		return kJson.JsonContainsKey(_dbinit, "controlButtons/" + _id) ? _dbinit["controlButtons"][_id] : null;
	}


	public virtual void OnLanguageChanged(object[] _params)
	{
		if (initialized)
			UpdateTexts();
	}

	protected virtual void UpdateTexts()
	{
		foreach (ControlButtonStruct button in buttons)
		{
			JsonData data = GetButtonData(kData.language.dbinit, button.id);
			button.text = data != null && kJson.JsonContainsKey(data, "text") ? kJson.JsonToString(data["text"]) : kConstants.STRING_TRIPLE_DOTS;
		}
	}
}
