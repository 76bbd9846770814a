/*
 * Draws a popup menu with Unity's immediate-mode GUI, lists a set of control buttons, and lets the
 * user make one of them current. Update waits until k.controlButtons is initialized and has a
 * current button. It then fills the labels through LoadDatas, binds each item to its button by id,
 * and records the active one. Every frame it also advances the fade and scale animation and places
 * menuRect above the active button, clamped by KeepOnScreen. OnGUI draws the rows through
 * GUIDrawItems, which also handles clicks. The On... handlers that Start registers this object for
 * refresh labels and icons and hide the menu on outside clicks.
 */
using Boo.Lang.Runtime;
using LitJson;
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class EventPopupMenu : kGUIBase
{

	/// <summary>
	/// Lower bound for menuWidth once scaled by kGlobals.skinSize in OnGUI; with 150 and a skin
	/// size of 1.5 the menu is at least 225 wide.
	/// </summary>
	public int minimumWidth;
	/// <summary>
	/// Only menu[menuIndex] is read by every method, so menuIndex must be a valid index into this
	/// array before the first Update.
	/// </summary>
	public EventPopupMenuItem[] menu;
	public int menuIndex;
	protected XMLNode rootNode;
	[HideInInspector]
	public int menuHeight;
	[HideInInspector]
	public int menuWidth;
	[HideInInspector]
	public int longestLabelWidth;
	[HideInInspector]
	public Rect menuRect;
	[HideInInspector]
	public ControlButtonStruct activeButton;
	[HideInInspector]
	public Texture2D iconEnabled;
	[HideInInspector]
	public Texture2D iconDisabled;
	protected GUIStyle itemStyle;
	/// <summary>
	/// Cached "Control Bar Scroll Space Left" style; its fixedWidth shifts the menu left when the
	/// control bar scrolls.
	/// </summary>
	protected GUIStyle shadowStyle;
	protected bool dataLoaded;
	protected bool languageChanged;
	protected bool visible;
	/// <summary>
	/// None when idle; Show and Hide set FadingIn or FadingOut, and Update returns it to None once
	/// the targets are reached.
	/// </summary>
	protected GUIFadingState fadingState;
	protected float currentAlpha;
	protected float currentScale;
	/// <summary>
	/// Scale the menu grows from when shown and shrinks back to when hidden.
	/// </summary>
	protected float popupScale;
	/// <summary>
	/// Lerp factor per second: at 60 fps, 20 × 1/60 ≈ 0.33, so each frame closes about a third of
	/// the remaining gap.
	/// </summary>
	protected float popupSpeed;

	public EventPopupMenu()
	{
		this.menu = new EventPopupMenuItem[0];
		this.menuHeight = 150;
		this.menuWidth = 150;
		this.minimumWidth = 150;
		this.fadingState = GUIFadingState.None;
		this.currentScale = 0.8f;
		this.popupScale = 0.8f;
		this.popupSpeed = 20f;
	}

	/// <summary>
	/// Registers this object with k.events in broadcast mode so the On... handlers below are
	/// called; this happens only in play mode.
	/// </summary>
	public override void Start()
	{
		if (Application.isPlaying)
		{
			if (typeof(k) != null)
			{
				if (k.events)
				{
					k.events.AddToReceivers(base.gameObject, MessageSendingMethod.Broadcast, false);
				}
			}
		}
	}

	public override void Update()
	{
		if (Application.isPlaying)
		{
			// Initialization retries every frame until the buttons are initialized and a current
			// button exists.
			if (!this.initialized)
			{
				if (k.controlButtons.initialized)
				{
					ControlButtonStruct currentButton = k.controlButtons.GetCurrentButton();
					if (currentButton != null)
					{
						this.LoadDatas();
						// Binds each item to the button with the same id. The item whose id equals
						// the current button's id becomes activeButton; if none matches,
						// activeButton keeps its value.
						int i = 0;
						while (i < this.menu[this.menuIndex].menuItems.Length)
						{
							this.menu[this.menuIndex].menuItems[i].controlButton = k.controlButtons.GetButton(this.menu[this.menuIndex].menuItems[i].id);
							if (kUtils.StringsEqual(this.menu[this.menuIndex].menuItems[i].id, k.controlButtons.GetCurrentButton().id))
							{
								this.activeButton = this.menu[this.menuIndex].menuItems[i].controlButton;
							}
							i++;
						}
						this.initialized = true;
					}
				}
			}
		}
		if (this.fadingState != GUIFadingState.None)
		{
			if (this.fadingState == GUIFadingState.FadingIn)
			{
				this.currentAlpha = Mathf.Lerp(this.currentAlpha, 1f, Time.deltaTime * this.popupSpeed);
				this.currentScale = Mathf.Lerp(this.currentScale, 1f, Time.deltaTime * this.popupSpeed);
				// Fading in stops only when alpha is above 0.98 and scale is within 0.02 of 1, and
				// both are then snapped to exactly 1.
				if (this.currentAlpha > 0.98f)
				{
					if (Mathf.Abs(1f - this.currentScale) < 0.02f)
					{
						this.fadingState = GUIFadingState.None;
						this.currentAlpha = 1f;
						this.currentScale = 1f;
					}
				}
			}
			else if (this.fadingState == GUIFadingState.FadingOut)
			{
				this.currentAlpha = Mathf.Lerp(this.currentAlpha, 0f, Time.deltaTime * this.popupSpeed);
				this.currentScale = Mathf.Lerp(this.currentScale, this.popupScale, Time.deltaTime * this.popupSpeed);
				// visible is cleared only here, after the fade-out settles, so OnGUI keeps drawing
				// while the menu fades; currentScale is left where the lerp stopped.
				if (this.currentAlpha < 0.02f)
				{
					if (Mathf.Abs(this.popupScale - this.currentScale) < 0.02f)
					{
						this.fadingState = GUIFadingState.None;
						this.currentAlpha = 0f;
						this.visible = false;
					}
				}
			}
		}
		if (this.activeButton != null)
		{
			// When the button's rect equals kConstants.NULLRECT the previous menuRect is kept.
			if (this.activeButton.rect != kConstants.NULLRECT)
			{
				int offset = 0;
				if (k.controlBar.IsScrollable())
				{
					if (this.shadowStyle == null)
					{
						this.shadowStyle = k.skinManager.GetCurrentGUISkin().GetStyle("Control Bar Scroll Space Left");
					}
					offset = (int)this.shadowStyle.fixedWidth;
				}
				if (k.data.IsRightToLeft())
				{
					// In right-to-left mode the icons rect width is added to the button's x. In
					// both branches the menu's bottom sits on the screen bottom: with a bottom of
					// 768 and a height of 150, y is 618.
					this.menuRect = new Rect(k.controlBar.GetIconsRect().width + this.activeButton.rect.x - (float)offset, (float)(kScreen.rect.bottom - this.menuHeight), (float)this.menuWidth, (float)this.menuHeight);
				}
				else
				{
					// Example: button x 40, scroll offset 12 gives menu x 28.
					this.menuRect = new Rect(this.activeButton.rect.x - (float)offset, (float)(kScreen.rect.bottom - this.menuHeight), (float)this.menuWidth, (float)this.menuHeight);
				}
			}
		}
		else
		{
			// The top-left corner goes to the screen centre, not the menu's centre.
			this.menuRect = new Rect((float)Screen.width * 0.5f, (float)Screen.height * 0.5f, (float)this.menuWidth, (float)this.menuHeight);
		}
		this.KeepOnScreen();
	}

	/// <summary>
	/// For every known button, looks up its localized data for kData.language.dbinit and updates
	/// each item with the same id. The "text" value becomes rawName, converted to right-to-left for
	/// name when needed. Missing data gives kConstants.STRING_TRIPLE_DOTS. Items whose id matches
	/// no button keep their old names.
	/// </summary>
	public virtual void LoadDatas()
	{
		ControlButtonStruct[] buttons = kControlButtons.buttons;
		int i = 0;
		int count = buttons.Length;
		while (i < count)
		{
			JsonData buttonData = k.controlButtons.GetButtonData(kData.language.dbinit, buttons[i].id);
			int j = 0;
			while (j < this.menu[this.menuIndex].menuItems.Length)
			{
				if (this.menu[this.menuIndex].menuItems[j].id == buttons[i].id)
				{
					if (buttonData != null && kJson.JsonContainsKey(buttonData, "text"))
					{
						this.menu[this.menuIndex].menuItems[j].rawName = kJson.JsonToString(buttonData["text"]);
						if (k.data.IsRightToLeft())
						{
							this.menu[this.menuIndex].menuItems[j].name = kConverter.TextToRTL(this.menu[this.menuIndex].menuItems[j].rawName);
						}
						else
						{
							this.menu[this.menuIndex].menuItems[j].name = this.menu[this.menuIndex].menuItems[j].rawName;
						}
					}
					else
					{
						this.menu[this.menuIndex].menuItems[j].rawName = kConstants.STRING_TRIPLE_DOTS;
						this.menu[this.menuIndex].menuItems[j].name = this.menu[this.menuIndex].menuItems[j].rawName;
					}
				}
				j++;
			}
			i++;
		}
	}

	/// <summary>
	/// Builds a base asset name and appends " " plus the disabled or enabled suffix. The
	/// development skin loads from Resources under the submenu icons folder; other skins load
	/// through k.skinManager.LoadAsset. Any exception is caught and ignored, leaving the icons as
	/// they were when the load failed.
	/// </summary>
	public virtual void UpdateIcons()
	{
		string text = string.Empty;
		try
		{
			if (k.skinManager.developmentSkin)
			{
				text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(kConstants.SKIN_GUI_SUBMENU_ICONS, "/"), k.skinManager.developmentSkinPrefix), kConstants.SMI_IMAGE_PREFIX), " "), kConstants.SMI_DEFAULT_ICON_ID);
				this.iconDisabled = (Texture2D)Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, " "), kConstants.DISABLED), typeof(Texture2D));
				this.iconEnabled = (Texture2D)Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, " "), kConstants.ENABLED), typeof(Texture2D));
			}
			else
			{
				text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(kSkinManager.skin.prefix, kConstants.SMI_IMAGE_PREFIX), " "), kConstants.SMI_DEFAULT_ICON_ID);
				this.iconDisabled = (k.skinManager.LoadAsset(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, " "), kConstants.DISABLED), typeof(Texture2D)) as Texture2D);
				this.iconEnabled = (k.skinManager.LoadAsset(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, " "), kConstants.ENABLED), typeof(Texture2D)) as Texture2D);
			}
		}
		catch (Exception)
		{
		}
	}

	public virtual string GetXMLText(XMLNode node, string attributeName)
	{
		string result;
		if (!k.data.IsRightToLeft())
		{
			result = node.attributes[attributeName];
		}
		else
		{
			// The second argument combines this type's name with the attribute text and is passed
			// to the converter together with the text.
			result = kConverter.TextToRTL(node.attributes[attributeName], RuntimeServices.op_Addition(this.GetType().Name, node.attributes[attributeName]));
		}
		return result;
	}

	public virtual string GetRawXMLText(XMLNode node, string attributeName)
	{
		return node.attributes[attributeName];
	}

	/// <summary>
	/// visible is set at once so drawing starts with the fade-in. The loop needs every item's
	/// controlButton bound, which Update does during initialization.
	/// </summary>
	public override void Show()
	{
		this.fadingState = GUIFadingState.FadingIn;
		this.visible = true;
		int i = 0;
		while (i < this.menu[this.menuIndex].menuItems.Length)
		{
			EventPopupMenuItemData item = this.menu[this.menuIndex].menuItems[i];
			item.controlButton.expanded = true;
			i++;
		}
	}

	/// <summary>
	/// Only starts the fade; the menu stays visible until Update finishes the fade-out.
	/// </summary>
	public override void Hide()
	{
		this.fadingState = GUIFadingState.FadingOut;
		int i = 0;
		while (i < this.menu[this.menuIndex].menuItems.Length)
		{
			EventPopupMenuItemData item = this.menu[this.menuIndex].menuItems[i];
			item.controlButton.expanded = false;
			i++;
		}
	}

	public virtual void ToggleVisible()
	{
		if (this.visible)
		{
			this.Hide();
		}
		else
		{
			this.Show();
		}
	}

	/// <summary>
	/// Left beats right: if the menu is wider than the screen it is pinned to the left edge.
	/// Example: right edge 1024, x 950, width 150 gives x 874.
	/// </summary>
	protected virtual void KeepOnScreen()
	{
		if (this.menuRect.x < (float)kScreen.rect.left)
		{
			this.menuRect.x = (float)kScreen.rect.left;
		}
		else if (this.menuRect.x + this.menuRect.width > kScreen.rect.right)
		{
			this.menuRect.x = kScreen.rect.right - this.menuRect.width;
		}
		if (this.menuRect.y < (float)kScreen.rect.top)
		{
			this.menuRect.y = (float)kScreen.rect.top;
		}
		else if (this.menuRect.y + this.menuRect.height > kScreen.rect.bottom)
		{
			this.menuRect.y = kScreen.rect.bottom - this.menuRect.height;
		}
	}

	/// <summary>
	/// Runs every onEnable event of each item equal to _item, passing null; an item listed twice
	/// fires its events twice.
	/// </summary>
	public virtual void StartOnEnableEvents(EventPopupMenuItemData _item)
	{
		int i = 0;
		while (i < this.menu[this.menuIndex].menuItems.Length)
		{
			if (RuntimeServices.EqualityOperator(this.menu[this.menuIndex].menuItems[i], _item))
			{
				int j = 0;
				while (j < this.menu[this.menuIndex].menuItems[i].onEnable.Length)
				{
					this.menu[this.menuIndex].menuItems[i].onEnable[j].StartEvent(null);
					j++;
				}
			}
			i++;
		}
	}

	public virtual void StartOnDisableEvents(EventPopupMenuItemData _item)
	{
		int i = 0;
		while (i < this.menu[this.menuIndex].menuItems.Length)
		{
			if (RuntimeServices.EqualityOperator(this.menu[this.menuIndex].menuItems[i], _item))
			{
				int j = 0;
				while (j < this.menu[this.menuIndex].menuItems[i].onDisable.Length)
				{
					this.menu[this.menuIndex].menuItems[i].onDisable[j].StartEvent(null);
					j++;
				}
			}
			i++;
		}
	}

	/// <summary>
	/// Draws only when visible, initialized and a skin is available. Alpha goes through GUI.color,
	/// and the menu is scaled around the centre computed from menuWidth and menuHeight.
	/// </summary>
	public override void OnGUI()
	{
		if (this.visible)
		{
			if (this.initialized)
			{
				if (k.skinManager != null)
				{
					if (k.skinManager.GetCurrentGUISkin() != null)
					{
						GUI.skin = k.skinManager.GetCurrentGUISkin();
						GUI.depth = kConstants.GUI_DEPTH_POPUPMENU;
						Color color = GUI.color;
						color.a = this.currentAlpha;
						GUI.color = color;
						GUIUtility.ScaleAroundPivot(Vector2.one * this.currentScale, new Vector2(this.menuRect.x + (float)this.menuWidth * 0.5f, this.menuRect.y + (float)this.menuHeight * 0.5f));
						bool isRTL = k.data.IsRightToLeft();
						GUIStyle submenuStyle = new GUIStyle(GUI.skin.GetStyle("Submenu"));
						GUILayout.BeginArea(this.menuRect);
						GUILayout.BeginVertical(submenuStyle, new GUILayoutOption[]
						{
							GUILayout.MinWidth((float)this.menuWidth)
						});
						this.GUIDrawItems(isRTL, Event.current);
						GUILayout.EndVertical();
						// Sizes are measured on Repaint and take effect in the next Update's
						// menuRect, so a change in label width shows one frame later.
						if (Event.current.type == EventType.Repaint)
						{
							this.menuWidth = (int)Mathf.Max(this.minimumWidth * kGlobals.skinSize, (float)(this.longestLabelWidth + this.iconEnabled.width + submenuStyle.padding.horizontal));
							this.menuHeight = (int)GUILayoutUtility.GetLastRect().height;
						}
						GUILayout.EndArea();
						// Input events inside the menu are consumed after the items have handled
						// them, so GUI drawn underneath does not react to clicks on the menu.
						if (Event.current.type != EventType.Layout)
						{
							if (Event.current.type != EventType.Repaint)
							{
								if (this.menuRect.Contains(Event.current.mousePosition))
								{
									Event.current.Use();
								}
							}
						}
						// Alpha is reset to 1 so GUI drawn later is not faded.
						Color resetColor = GUI.color;
						resetColor.a = 1f;
						GUI.color = resetColor;
					}
				}
			}
		}
	}

	/// <summary>
	/// Each item row's rect is stored on Repaint and used as an invisible button on later events;
	/// before the first repaint that rect is still its default.
	/// </summary>
	protected virtual void GUIDrawItems(bool isRTL, Event _event)
	{
		int j = 0;
		GUIStyle separatorStyle = new GUIStyle(GUI.skin.GetStyle("Popup Menu Separator"));
		separatorStyle.stretchWidth = true;
		this.longestLabelWidth = 0;
		int i = 0;
		while (i < this.menu[this.menuIndex].menuItems.Length)
		{
			GUILayout.BeginHorizontal(GUIStyle.none, new GUILayoutOption[0]);
			this.GUIDrawItem(this.menu[this.menuIndex].menuItems[i], isRTL, _event);
			GUILayout.EndHorizontal();
			if (Event.current.type == EventType.Repaint)
			{
				this.menu[this.menuIndex].menuItems[i].rect = GUILayoutUtility.GetLastRect();
			}
			// A click selects this item. It becomes activeButton, its button is made visible and
			// current, and its onEnable events run. Every other item is then deselected, its
			// button hidden and its onDisable events run.
			if (GUI.Button(this.menu[this.menuIndex].menuItems[i].rect, string.Empty, GUIStyle.none))
			{
				this.menu[this.menuIndex].menuItems[i].state = true;
				this.activeButton = this.menu[this.menuIndex].menuItems[i].controlButton;
				k.controlButtons.GetButton(this.menu[this.menuIndex].menuItems[i].id).SetVisible(true);
				k.controlButtons.SetCurrentButton(this.menu[this.menuIndex].menuItems[i].controlButton);
				this.StartOnEnableEvents(this.menu[this.menuIndex].menuItems[i]);
				j = 0;
				while (j < this.menu[this.menuIndex].menuItems.Length)
				{
					if (!RuntimeServices.EqualityOperator(this.menu[this.menuIndex].menuItems[j], this.menu[this.menuIndex].menuItems[i]))
					{
						this.menu[this.menuIndex].menuItems[j].state = false;
						k.controlButtons.GetButton(this.menu[this.menuIndex].menuItems[j].id).SetVisible(false);
						this.StartOnDisableEvents(this.menu[this.menuIndex].menuItems[j]);
					}
					j++;
				}
			}
			// Separators go only between rows: three items get two separators.
			if (i < this.menu[this.menuIndex].menuItems.Length - 1)
			{
				GUILayout.Box(string.Empty, separatorStyle, new GUILayoutOption[]
				{
					GUILayout.Height((float)separatorStyle.fixedHeight)
				});
			}
			i++;
		}
	}

	protected virtual void GUIDrawItem(EventPopupMenuItemData item, bool isRTL, Event _event)
	{
		// These styles are the skin's own objects, so the active-colour swap below is undone at
		// the end to keep it from leaking into other rows.
		GUIStyle menuItemStyle = GUI.skin.GetStyle("Popup Menu Item");
		GUIStyle labelStyle = GUI.skin.GetStyle("Popup Menu Item Label");
		Color textColor = labelStyle.normal.textColor;
		if (item.state)
		{
			labelStyle.normal.textColor = labelStyle.active.textColor;
		}
		this.longestLabelWidth = (int)Mathf.Max((float)this.longestLabelWidth, labelStyle.CalcSize(new GUIContent(item.name)).x);
		// Right-to-left rows put flexible space first, then the label, then the icon;
		// left-to-right rows use the reverse order.
		if (k.data.IsRightToLeft())
		{
			GUILayout.FlexibleSpace();
			GUILayout.Label(item.name, labelStyle, new GUILayoutOption[]
			{
				GUILayout.Height((float)menuItemStyle.fixedHeight)
			});
			GUILayout.Box((!item.state) ? this.iconDisabled : this.iconEnabled, labelStyle, new GUILayoutOption[]
			{
				GUILayout.Height((float)menuItemStyle.fixedHeight)
			});
		}
		else
		{
			GUILayout.Box((!item.state) ? this.iconDisabled : this.iconEnabled, labelStyle, new GUILayoutOption[]
			{
				GUILayout.Height((float)menuItemStyle.fixedHeight)
			});
			GUILayout.Label(item.name, labelStyle, new GUILayoutOption[]
			{
				GUILayout.Height((float)menuItemStyle.fixedHeight)
			});
			GUILayout.FlexibleSpace();
		}
		labelStyle.normal.textColor = textColor;
	}

	/// <summary>
	/// Re-reads the labels in the new language.
	/// </summary>
	public virtual void OnLanguageChanged(object[] _params)
	{
		this.LoadDatas();
	}

	/// <summary>
	/// Reloads the icons for the new skin.
	/// </summary>
	public virtual void OnSkinChanged(object[] _params)
	{
		this.UpdateIcons();
	}

	/// <summary>
	/// _params[0] must be a ClickPosition. Its y is flipped with kUtils.ReverseY before it is
	/// compared with menuRect.
	/// </summary>
	public virtual void OnClickedAnywhere(object[] _params)
	{
		ClickPosition clickPosition = (ClickPosition)_params[0];
		clickPosition.y = kUtils.ReverseY(clickPosition.y);
		if (this.visible)
		{
			if (k.input.IsMouseFree())
			{
				if (k.input.IsTouchFree())
				{
					if (!RuntimeServices.EqualityOperator(this.menuRect, null))
					{
						// The edges count as outside, so a click exactly on the border also hides
						// the menu.
						if (clickPosition.x <= this.menuRect.x || clickPosition.x >= this.menuRect.x + this.menuRect.width || clickPosition.y <= this.menuRect.y || clickPosition.y >= this.menuRect.y + this.menuRect.height)
						{
							this.Hide();
						}
					}
				}
			}
		}
		// Runs on every click, visible or not, so the style follows skin changes.
		this.shadowStyle = k.skinManager.GetCurrentGUISkin().GetStyle("Control Bar Scroll Space Left");
	}
}
