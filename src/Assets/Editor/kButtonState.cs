/**
* Dialog box button priorities (the index of the width share a button gets).
*/
public static class kButtonState
{
	public const int QUIT_IMMEDIATELY = 1;
}
