/**
* The state of an answer button of the text game.
*/
public enum TextGameButtonState { Normal, Selected, Wrong }
