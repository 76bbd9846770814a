/// <summary>
/// Serializable flags for submenus; the first two share names with the menu settings' state flags.
/// </summary>
[System.Serializable]
public class EventGUIMenuSubmenuSettingsData {
	public bool preservedStates;
	public bool deselectableStates;
	public bool closeOnAction;
}
