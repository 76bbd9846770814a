using UnityEngine;
using UnityEngine.UI;
using LitJson;

/**
* RenderPlayerBundleLoadFailed: the panel that tells why a project could not be loaded (RenderPlayer.bundleLoadFailedDisplay).
* The text of each error id is in the player's internal language service ("renderPlayer/errors/<errorId>"); the download's
* error message is its details.
*/
[System.Serializable]
public class RenderPlayerBundleLoadFailed : MonoBehaviour
{
	public Text errorText;
	public Text detailsText;
	public string errorId = string.Empty;
	public string errorMessage = string.Empty;
	public bool detailsVisible = false;


	// SetErrorMessage: the error of the download
	public virtual void SetErrorMessage(string _message)
	{
		errorMessage = _message;

		if (detailsText)
			detailsText.text = _message;
	}


	// ShowError: the panel shows the text of the error in the language (English when the language has none)
	public virtual void ShowError(string _errorId, string _langId)
	{
		errorId = _errorId;
		gameObject.SetActive(true);

		if (errorText)
			errorText.text = GetErrorText(_errorId, _langId);

		detailsVisible = true;
		ToggleDetails();

		if (k.windowDialogManager)
			k.windowDialogManager.ShowLoadFailedDialog();
	}


	// ToggleDetails: the download's error message is shown or hidden
	public virtual void ToggleDetails()
	{
		detailsVisible = !detailsVisible;

		if (detailsText)
			detailsText.gameObject.SetActive(detailsVisible);
	}


	// GetErrorText: the text of the error id in the language, else in English, else the id itself
	public virtual string GetErrorText(string _errorId, string _langId)
	{
		string text = GetLanguageErrorText(_errorId, _langId);

		if (kUtils.StringEmpty(text))
			text = GetLanguageErrorText(_errorId, "en");

		return kUtils.StringEmpty(text) ? _errorId : text;
	}


	private string GetLanguageErrorText(string _errorId, string _langId)
	{
		foreach (InternalFileLanguageStruct language in RenderPlayer.renderPlayer.internalDataService.internalFiles.languages)
			if (language.service && kUtils.StringsEqual(language.id, _langId, true))
			{
				JsonData service = JsonMapper.ToObject(kJson.CleanJsonDataString(language.service.text));

				if (kJson.JsonContainsKey(service, "renderPlayer/errors/" + _errorId))
					return kJson.JsonToString(kJson.JsonGetData(service, "renderPlayer/errors/" + _errorId));
			}

		return string.Empty;
	}
}
