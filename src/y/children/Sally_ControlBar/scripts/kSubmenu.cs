using System;
using UnityEngine;

/**
* kSubmenu: the submenu of a control button (k.submenu); a tap on a hint closes it.
*/
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/Submenu")]
public class kSubmenu : kGUIBase
{
}
