using System;
using LitJson;
using UnityEngine;

/**
* kControl: the control service behind k.control. Each setting is kept (in kGlobals where it has a global) and
* the event that the setting implies is sent to the receivers.
*/
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Control")]
public partial class kControl : kAsset
{
	public bool rotating = false;
	public bool panning = false;
	public bool anaglyph = false;
	public bool exerciseVisible = false;
	public TextMode textMode = TextMode.Common;
	public PerformanceLevel performanceLevel = PerformanceLevel.High;


	// SetLanguage: the primary language (the secondary one follows it until it is set)
	public virtual void SetLanguage(string _languageId)
	{
		string previousLanguageId = kGlobals.languageId;

		kGlobals.languageId = _languageId;
		kService.data.languageId = _languageId;
		if (kService.data.GetLanguage(_languageId) != null)
			kData.language = kService.data.GetLanguage(_languageId);

		if (kUtils.StringEmpty(kGlobals.secondaryLanguageId))
		{
			kGlobals.secondaryLanguageId = _languageId;
			kService.data.secondaryLanguageId = _languageId;
			kData.secondaryLanguage = kData.language;
		}

		if (previousLanguageId != _languageId)
			kService.events.DoLanguageChanged(previousLanguageId, _languageId);
	}


	// SetSecondaryLanguage: the language of the texts' translations (their flag)
	public virtual void SetSecondaryLanguage(string _languageId)
	{
		string previousLanguageId = kGlobals.secondaryLanguageId;

		kGlobals.secondaryLanguageId = _languageId;
		kService.data.secondaryLanguageId = _languageId;
		kData.secondaryLanguage = kService.data.GetLanguage(_languageId);

		if (previousLanguageId != _languageId)
			kService.events.DoSecondaryLanguageChanged(previousLanguageId, _languageId);
	}


	// OnDataLoaded: the data's volume and second language, the host's (in the dbinit) before the service's
	public virtual void OnDataLoaded(object[] _params)
	{
		JsonData volume = kData.GetSetting("volume");
		LanguageStruct secondaryLanguage = kService.data.GetLanguage(kJson.JsonToString(kData.GetSetting("secondaryLanguage")));

		if (volume != null)
			kGlobals.volume = kJson.JsonToFloat(volume);
		if (secondaryLanguage != null)
			SetSecondaryLanguage(secondaryLanguage.id);
	}


	public virtual void SetFullScreen(bool _state)
	{
		kGlobals.fullScreen = _state;
		kService.events.DoFullScreen(_state);
	}


	public virtual void SetTexts(bool _state)
	{
		kGlobals.texts = _state;
	}


	// SetScreenshot: the screenshot tool switches its mode (the tool's half of kControl is built with it)
	public virtual void SetScreenshot(bool _state)
	{
		kGlobals.screenshot = _state;
		SetScreenshotMode(_state);
	}

	partial void SetScreenshotMode(bool _state);


	// SetVR: VR mode starts or ends through kVR, which turns kGlobals.vr on once its warning is accepted
	public virtual void SetVR(bool _state)
	{
		if (!_state)
			kGlobals.vr = false;
		if (_state && kService.vr)
			kService.vr.ActivateVRMode();
		else if (kService.vr)
			kService.vr.DeactivateVRMode();
	}


	public virtual void SetContrast(float _value, float _minimum, float _maximum, SenderType _sender)
	{
		kGlobals.contrast = _value;
	}


	public virtual void SetFontSize(float _size, SenderType _sender)
	{
		kGlobals.fontSize = _size;
	}


	public virtual void SetRotating(bool _state)
	{
		SetRotating(_state, SenderType.Setting);
	}

	public virtual void SetRotating(bool _state, SenderType _sender)
	{
		rotating = _state;
	}


	public virtual void SetPanning(bool _state, SenderType _sender)
	{
		panning = _state;
	}


	// SetAnaglyph: a settings control asks the cameras to switch anaglyph
	public virtual void SetAnaglyph(bool _state, SenderType _sender)
	{
		anaglyph = _state;
		if (_sender == SenderType.Setting)
			kService.events.DoSetAnaglyph(_state);
	}


	public virtual void SetTextMode(TextMode _textMode, SenderType _sender)
	{
		textMode = _textMode;
	}


	public virtual void SetExerciseVisible(bool _state, ExerciseLockType _lockType)
	{
		exerciseVisible = _state;
	}


	// SetPerformanceLevel: a settings control asks the performance service for the level
	public virtual void SetPerformanceLevel(PerformanceLevel _level, SenderType _sender)
	{
		performanceLevel = _level;
		if (_sender == SenderType.Setting)
			k.performance.SetLevel(_level);
	}
}
