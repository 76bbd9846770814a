/**
* Whether a text shows its words or only its placeholder (text modes, text game).
*/
public enum TextHiddenState { Visible, Hidden }
