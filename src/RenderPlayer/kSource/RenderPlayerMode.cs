/**
* The builds of the player (the part after "_" is the platform; the self-updater splits the name there).
*/
public enum RenderPlayerMode
{
	Unset,
	Development_Android,
	Development_Ios,
	Development_Windows,
	Development_Mac,
	TelriLia_Android,
	TelriLia_Ios,
	TelriLia_Windows,
	GalvoDex_Android,
	GalvoDex_Android_Chinese,
	GalvoDex_Ios,
	GalvoDex_Windows,
	GalvoDex_Mac,
	GalvoDex_Linux,
	ValdatroBook_Windows,
	ValdatroBook_Android
}
