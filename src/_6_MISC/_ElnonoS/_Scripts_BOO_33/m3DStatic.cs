public static partial class m3DStatic {

	public static object GetChildGameObjects(UnityEngine.GameObject parent)
	{
		return GetChildGameObjects(parent, false);
	}

	// Collapses runs of spaces into one and trims the ends (space separated id lists)
	public static string TrimExtraSpaces(string _s)
	{
		string r = _s.Trim();
		while(r.Contains("  "))
		{
			r = r.Replace("  ", " ");
		}
		return r;
	}

	// Drops words from the end of the text and puts "..." after the rest until it fits the text field's rect
	public static string FitTextToRectWithDots(string _s, UnityEngine.UI.Text _textField)
	{
		string[] words = _s.Split(new char[]{ ' ' });
		int count = words.Length;
		UnityEngine.RectTransform rect = _textField.GetComponent<UnityEngine.RectTransform>();
		_textField.text = _s;
		while(count > 1 && (rect.rect.width < _textField.preferredWidth || rect.rect.height < _textField.preferredHeight))
		{
			count--;
			_textField.text = string.Join(" ", words, 0, count) + "...";
		}
		return _textField.text;
	}
}
