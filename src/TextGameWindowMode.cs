/**
* How the text game window offers its answers: all at once, or one after the other (the next after each correct answer).
*/
public enum TextGameWindowMode { List, OneByOne }
