/*
 * Serializable plain-data settings for a menu, covering state handling, reset and action triggers,
 * a handler object and function name, width and alignment, and spacing. The constructor supplies
 * the defaults and builds the nested submenu settings.
 */
using UnityEngine;

[System.Serializable]
public class EventGUIMenuSettingsData {
	public bool preservedStates;
	public bool deselectableStates;
	
	public bool resetAtStart;
	public bool resetAtMenuChange;
	
	public bool actionAtStart;
	public bool actionAtMenuChange;
	public string menuHandlerFunction;
	public GameObject menuHandlerObject;

	public int minimumWidth;
	public bool minimizeWidth;
	public HorizontalAlign horizontalAlign;
	public bool horizontalAlignRTLMirror;

	//Appearance
	public bool useSeparator;
	public int buttonGap;

	public EventGUIMenuSubmenuSettingsData subMenuSettings;

	public EventGUIMenuSettingsData() {
		minimumWidth = 150;
		minimizeWidth = true;
		horizontalAlign = HorizontalAlign.None;
		
		useSeparator = true;
		buttonGap = 6;
		
		// Created here so a newly constructed instance always has non-null submenu settings.
		subMenuSettings = new EventGUIMenuSubmenuSettingsData();
	}
}
