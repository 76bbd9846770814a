/**
* What made a click.
*/
public enum ClickedButton { Touch }
