using System;

/**
* One menu (page) of the event popup menu: its items.
*/
[Serializable]
public class EventPopupMenuItem
{
	public EventPopupMenuItemData[] menuItems = new EventPopupMenuItemData[0];
}
