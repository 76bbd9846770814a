/**
* The text modes of the text manager.
*/
public enum TextMode { Common, ExtraVisible, ExtraHidden, Game }
