/**
* The build options of a player setup.
*/
public enum RenderPlayerCustomSetupOptions { OnlyFlatSkinResources }
