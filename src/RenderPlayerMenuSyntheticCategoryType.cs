/**
* The kinds of generated (synthetic) categories of the player's menu; a Custom one is a project's own.
*/
public enum RenderPlayerMenuSyntheticCategoryType { None, Custom }
