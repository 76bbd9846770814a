using System;
using UnityEngine;

/**
* kWindow: a GUI window drawn in three parts: header (title and close button), content and footer.
* Subclasses fill the parts; the window is centred on the screen and is at least minWidth wide.
*/
[Serializable]
public class kWindow : kCustomWindow
{
	public string title = string.Empty;
	public int minWidth = 300;
	public int minHeight = 150;
	public bool closable = false;
	public int depth = -30;

	protected float headerHeight;
	protected float footerHeight;


	public virtual void SetMinWidth(int _minWidth)
	{
		minWidth = _minWidth;
	}

	public virtual void SetClosable(bool _closable)
	{
		closable = _closable;
	}


	// UpdateWindowRect: the window's size (scaled by the skin size) centred on the screen; the header holds the title, the footer a row of buttons
	public virtual void UpdateWindowRect()
	{
		float width = minWidth * kGlobals.skinSize;
		float height = minHeight * kGlobals.skinSize;
		windowRect = new Rect((Screen.width - width) / 2, (Screen.height - height) / 2, width, height);

		GUISkin skin = k.skinManager.GetCurrentGUISkin();
		if (skin)
		{
			headerHeight = skin.label.CalcSize(new GUIContent(title)).y + skin.window.padding.top;
			footerHeight = skin.button.CalcSize(new GUIContent(title)).y + skin.button.margin.vertical + skin.window.padding.bottom;
		}
	}


	public override void OnGUI()
	{
		GUISkin skin = k.skinManager.GetCurrentGUISkin();
		if (!skin)
			return;

		UpdateWindowRect();
		GUI.skin = skin;
		GUI.depth = depth;
		Color color = GUI.color;
		color.a = alpha;
		GUI.color = color;

		bool isRTL = k.data.IsRightToLeft();
		Event current = Event.current;
		GUIStyle windowStyle = GUI.skin.window;

		GUI.Box(windowRect, string.Empty, windowStyle);
		Header(new Rect(windowRect.x, windowRect.y, windowRect.width, headerHeight), isRTL, current);
		Content(new Rect(windowRect.x, windowRect.y + headerHeight, windowRect.width, windowRect.height - headerHeight - footerHeight), isRTL, current);
		Footer(new Rect(windowRect.x, windowRect.y + windowRect.height - footerHeight, windowRect.width, footerHeight), isRTL, current);

		if (current != null && current.type != EventType.Repaint && windowRect.Contains(current.mousePosition))
			current.Use();

		color.a = 1;
		GUI.color = color;
	}


	// Header: the title, and the close button of a closable window
	protected virtual void Header(Rect rect, bool isRTL, Event @event)
	{
		GUI.Label(rect, isRTL ? kConverter.TextToRTL(title) : title, GUI.skin.label);
		if (closable)
		{
			Rect closeRect = new Rect(isRTL ? rect.x : rect.x + rect.width - rect.height, rect.y, rect.height, rect.height);
			if (GUI.Button(closeRect, string.Empty, GUI.skin.GetStyle("Window Close Button")))
				Close();
		}
	}

	protected virtual void Content(Rect rect, bool isRTL, Event @event)
	{
	}

	protected virtual void Footer(Rect rect, bool isRTL, Event @event)
	{
	}


	// Close: the close button
	public virtual void Close()
	{
		Hide();
	}


	public virtual void OnLanguageChanged(object[] @params)
	{
	}

	public virtual void OnSkinChanged(object[] @params)
	{
	}
}
