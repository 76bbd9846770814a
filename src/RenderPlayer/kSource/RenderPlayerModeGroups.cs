/**
* The groups of player modes (RenderPlayerModeGroup lists the modes of each).
*/
public enum RenderPlayerModeGroups { Unset, All, Android, Ios, Windows, Linux, Mac, Development, TelriLia, GalvoDex, ValdatroBook }
