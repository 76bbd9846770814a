/**
* The selection of a text: none, selected, marked wrong (text game), not selectable.
*/
public enum TextSelectedState { None, Normal, Wrong, Disabled }
