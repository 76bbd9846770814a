/**
* The language id forms (the other half of LanguageData: these are built also while the loader waits for the downloads).
*/
public partial class LanguageData
{
	// GetUppercaseLanguageId: the upper-case form of a language id, as the hosts and the web services name it ("hu" → "HU")
	public static string GetUppercaseLanguageId(string _languageId)
	{
		return kUtils.StringEmpty(_languageId) ? string.Empty : _languageId.Trim().ToUpper();
	}


	// GetAlternateLanguageId: the form in which the language's own folders are named ("HU" → "hu")
	public static string GetAlternateLanguageId(string _languageId)
	{
		return kUtils.StringEmpty(_languageId) ? string.Empty : _languageId.Trim().ToLower();
	}
}
