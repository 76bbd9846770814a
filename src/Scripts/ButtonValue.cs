/**
* The answer a dialog box button sends back: positive, negative or custom.
*/
public enum ButtonValue { custom, positive, negative }
