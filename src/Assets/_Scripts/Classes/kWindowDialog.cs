using System;
using UnityEngine;

/**
* kWindowDialog: a modal dialog with a title, a message and up to three buttons (yes, no, cancel).
* A button without text is not shown. A pressed button (and the close button, as cancel) is handed to the
* window dialog manager (k.windowDialogManager.ProcessButtonPress), which decides what it does.
*/
[Serializable]
public class kWindowDialog : kWindow
{
	protected string dialogMsg = string.Empty;
	protected string yesText = string.Empty;
	protected string noText = string.Empty;
	protected string cancelText = string.Empty;


	public virtual void ShowDialog()
	{
		UpdateDialogSize();
		Show();
	}


	// UpdateText: the dialog's texts (from the language data)
	public virtual void UpdateText(string _title, string _dialogMsg, string _yesText, string _noText, string _cancelText)
	{
		title = _title;
		dialogMsg = _dialogMsg;
		yesText = _yesText;
		noText = _noText;
		cancelText = _cancelText;
		UpdateDialogSize();
	}

	public virtual string GetDialogMsg()
	{
		return dialogMsg;
	}

	public virtual void SetDialogMsg(string _dialogMsg)
	{
		dialogMsg = _dialogMsg;
		UpdateDialogSize();
	}


	// UpdateDialogSize: the dialog is as wide as its minimum width (or its buttons) and as high as its wrapped message
	public virtual void UpdateDialogSize()
	{
		UpdateWindowRect();
	}

	public override void UpdateWindowRect()
	{
		base.UpdateWindowRect();

		GUISkin skin = k.skinManager.GetCurrentGUISkin();
		if (!skin)
			return;

		float buttonsWidth = 0;
		foreach (string text in GetButtonTexts())
			buttonsWidth += skin.button.CalcSize(new GUIContent(text)).x + skin.button.margin.horizontal;

		float width = Mathf.Max(windowRect.width, buttonsWidth + skin.window.padding.horizontal);
		float height = headerHeight + GetMessageStyle(skin).CalcHeight(new GUIContent(dialogMsg), width - skin.window.padding.horizontal) + footerHeight;
		windowRect = new Rect((Screen.width - width) / 2, (Screen.height - height) / 2, width, height);
	}


	// Content: the message
	protected override void Content(Rect rect, bool isRTL, Event @event)
	{
		GUIStyle messageStyle = GetMessageStyle(GUI.skin);
		Rect messageRect = new Rect(rect.x + GUI.skin.window.padding.left, rect.y, rect.width - GUI.skin.window.padding.horizontal, rect.height);
		GUI.Label(messageRect, isRTL ? kConverter.TextToRTL(dialogMsg, messageRect.width, messageStyle) : dialogMsg, messageStyle);
	}

	// Footer: the buttons, in reading order
	protected override void Footer(Rect rect, bool isRTL, Event @event)
	{
		string[] texts = GetButtonTexts();
		string[] buttons = GetButtonIds();
		GUIStyle buttonStyle = GUI.skin.button;
		float x = isRTL ? rect.x + GUI.skin.window.padding.left : rect.x + rect.width - GUI.skin.window.padding.right;

		for (int i = 0; i < texts.Length; i++)
		{
			Vector2 size = buttonStyle.CalcSize(new GUIContent(texts[i]));
			if (!isRTL)
				x -= size.x + buttonStyle.margin.right;
			else
				x += buttonStyle.margin.left;

			if (GUI.Button(new Rect(x, rect.y + buttonStyle.margin.top, size.x, size.y), texts[i], buttonStyle))
				k.windowDialogManager.ProcessButtonPress(this, buttons[i]);

			if (!isRTL)
				x -= buttonStyle.margin.left;
			else
				x += size.x + buttonStyle.margin.right;
		}
	}

	// Close: the close button counts as cancel
	public override void Close()
	{
		k.windowDialogManager.ProcessButtonPress(this, kConstants.WDIALOG_CANCELBUTTON);
	}


	// The buttons that have text: cancel, no, yes (from the far side inwards)
	protected virtual string[] GetButtonIds()
	{
		System.Collections.Generic.List<string> ids = new System.Collections.Generic.List<string>();
		if (!kUtils.StringEmpty(cancelText)) ids.Add(kConstants.WDIALOG_CANCELBUTTON);
		if (!kUtils.StringEmpty(noText)) ids.Add(kConstants.WDIALOG_NOBUTTON);
		if (!kUtils.StringEmpty(yesText)) ids.Add(kConstants.WDIALOG_YESBUTTON);
		return ids.ToArray();
	}

	protected virtual string[] GetButtonTexts()
	{
		System.Collections.Generic.List<string> texts = new System.Collections.Generic.List<string>();
		if (!kUtils.StringEmpty(cancelText)) texts.Add(cancelText);
		if (!kUtils.StringEmpty(noText)) texts.Add(noText);
		if (!kUtils.StringEmpty(yesText)) texts.Add(yesText);
		return texts.ToArray();
	}

	protected virtual GUIStyle GetMessageStyle(GUISkin _skin)
	{
		GUIStyle messageStyle = new GUIStyle(_skin.label);
		messageStyle.wordWrap = true;
		return messageStyle;
	}
}
