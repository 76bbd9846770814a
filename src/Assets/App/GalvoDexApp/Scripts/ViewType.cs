/**
* Tile layout of the scene list: big tiles, list rows, or a preview tile.
*/
public enum ViewType { big, list, preview }
