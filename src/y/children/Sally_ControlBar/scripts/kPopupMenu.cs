using System;
using UnityEngine;

/**
* kPopupMenu: the menu of the scene's control buttons that a corner menu button opens (k.popupMenu).
* It opens upwards from the corner it is shown at; choosing a button makes it the current one and closes the menu,
* as does a click anywhere outside it. When it closes the menu buttons come back.
*/
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/PopupMenu")]
public class kPopupMenu : kGUIBase
{
	public bool popupMenuEnabled = true;

	protected Vector2 position;
	protected Rect menuRect = kConstants.NULLRECT;


	// Awake: the menu is closed until a menu button opens it
	public override void Awake()
	{
		SetEnabled(false);
	}

	public override void Initialize()
	{
		EndInitialization();
	}


	// Show: the menu opens from a bottom corner (GUI coordinates)
	public virtual void Show(Vector2 _position)
	{
		position = _position;
		Show();
	}

	public override void Hide()
	{
		base.Hide();
		k.menuButtonBar.Show();
	}


	public override Rect GetRect()
	{
		return enabled ? menuRect : kConstants.NULLRECT;
	}


	public override void OnGUI()
	{
		if (!k.skinManager.GetCurrentGUISkin())
			return;

		GUI.skin = k.skinManager.GetCurrentGUISkin();
		GUI.depth = kConstants.GUI_DEPTH_POPUPMENU;
		Color color = GUI.color;
		color.a = guiAlpha;
		GUI.color = color;

		bool isRTL = k.data.IsRightToLeft();
		GUIStyle menuStyle = GUI.skin.GetStyle("Submenu");
		GUIStyle itemStyle = GUI.skin.GetStyle("Popup Menu Item");
		ControlButtonStruct[] buttons = kControlButtons.buttons;

		float width = 0;
		float height = menuStyle.padding.vertical;
		foreach (ControlButtonStruct button in buttons)
			if (button.visible)
			{
				Vector2 size = itemStyle.CalcSize(new GUIContent(button.text));
				width = Mathf.Max(width, size.x);
				height += size.y;
			}
		width += menuStyle.padding.horizontal;
		menuRect = new Rect(position.x > Screen.width / 2 ? position.x - width : position.x, position.y - height, width, height);

		GUI.Box(menuRect, string.Empty, menuStyle);
		float y = menuRect.y + menuStyle.padding.top;
		foreach (ControlButtonStruct button in buttons)
			if (button.visible)
			{
				float itemHeight = itemStyle.CalcSize(new GUIContent(button.text)).y;
				string text = isRTL ? kConverter.TextToRTL(button.text) : button.text;
				if (GUI.Button(new Rect(menuRect.x + menuStyle.padding.left, y, width - menuStyle.padding.horizontal, itemHeight), text, itemStyle))
				{
					k.controlButtons.SetCurrentButton(button);
					Hide();
				}
				y += itemHeight;
			}

		color.a = 1;
		GUI.color = color;
	}


	// OnClickedAnywhere: a free click outside the open menu closes it
	public virtual void OnClickedAnywhere(object[] _params)
	{
		ClickPosition clickPosition = (ClickPosition)_params[0];
		if (enabled && !guiHiding && k.input.IsMouseFree() && k.input.IsTouchFree() && !menuRect.Contains(new Vector2(clickPosition.x, kUtils.ReverseY(clickPosition.y))))
			Hide();
	}
}
