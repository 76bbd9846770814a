// Stand-in for UnityScript.Lang (Unity's UnityScript runtime, not available here): UnityBuiltins.parseInt/parseFloat and Extensions.get_length.
using System.Globalization;

namespace UnityScript.Lang
{
	public static class UnityBuiltins
	{
		// parseInt("12") and parseInt(" 3"): the invariant-culture integer; anything else throws a FormatException.
		public static int parseInt(string value) { return int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture); }

		// parseFloat(Screen.height): an int as a float.
		public static float parseFloat(int value) { return value; }
	}

	public static class Extensions
	{
		// UnityScript's array.length and string.length (also called as extensions: url.get_length()).
		public static int get_length(this System.Array array) { return array.Length; }
		public static int get_length(this string value) { return value.Length; }
	}
}
