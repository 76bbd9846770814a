using System;

/**
* kPlayer: a window that plays the scene's media; it stays open when VR mode hides the other windows.
*/
[Serializable]
public class kPlayer : kCustomWindow
{
}
