using System;
using System.Globalization;
using LitJson;

/**
* kJson: LitJson helpers. A key may be a slash path ("settings/baseUrl") into nested objects.
*/
public static class kJson
{
	// JsonContainsKey: true when every key of the path exists in the nested objects
	public static bool JsonContainsKey(JsonData _data, string _path)
	{
		// An empty path (null, "" or only slashes) has no keys and is never contained, while
		// JsonGetData returns the data itself for it.
		string[] keys = SplitPath(_path);

		if (keys.Length == 0)
			return false;

		foreach (string key in keys)
		{
			// A null value, a non-object or a missing key ends the walk with false before the next
			// level is indexed.
			if (_data == null || !_data.IsObject || !((System.Collections.IDictionary)_data).Contains(key))
				return false;

			_data = _data[key];
		}
		return true;
	}


	// JsonGetData: the value at the path (the data itself for an empty path), null when a key is missing
	public static JsonData JsonGetData(JsonData _data, string _path)
	{
		foreach (string key in SplitPath(_path))
		{
			if (_data == null || !_data.IsObject || !((System.Collections.IDictionary)_data).Contains(key))
				return null;

			_data = _data[key];
		}
		return _data;
	}


	// JsonToString: a string as it is, other values as their JSON text, null as empty
	public static string JsonToString(JsonData _data)
	{
		if (_data == null)
			return string.Empty;

		switch (_data.GetJsonType())
		{
			case JsonType.String:
				return (string)_data;
			case JsonType.None:
				return string.Empty;
			default:
				// Numbers, booleans, arrays and objects come back as JSON text, e.g. 3 → "3" and
				// true → "true".
				return JsonMapper.ToJson(_data);
		}
	}


	// JsonToInt: numbers (doubles truncated) and numeric strings; 0 otherwise
	public static int JsonToInt(JsonData _data)
	{
		if (_data == null)
			return 0;

		switch (_data.GetJsonType())
		{
			case JsonType.Int:
				return (int)_data;
			case JsonType.Long:
				return (int)(long)_data;
			case JsonType.Double:
				return (int)(double)_data;
			case JsonType.Boolean:
				return (bool)_data ? 1 : 0;
			case JsonType.String:
				double value;
				// The invariant culture makes "2.5" parse the same on every device; the cast
				// truncates toward zero, so "2.9" → 2 and "-2.9" → -2.
				return double.TryParse((string)_data, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? (int)value : 0;
			default:
				return 0;
		}
	}


	// JsonToFloat: numbers and numeric strings; 0 otherwise
	public static float JsonToFloat(JsonData _data)
	{
		if (_data == null)
			return 0;

		switch (_data.GetJsonType())
		{
			case JsonType.Int:
			case JsonType.Long:
			case JsonType.Double:
				return (float)(double)_data;
			case JsonType.String:
				float value;
				return float.TryParse((string)_data, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
			default:
				return 0;
		}
	}


	// JsonToBoolean: JSON true, a non-zero number, or the strings "true"/"1"
	public static bool JsonToBoolean(JsonData _data)
	{
		if (_data == null)
			return false;

		switch (_data.GetJsonType())
		{
			case JsonType.Boolean:
				return (bool)_data;
			case JsonType.Int:
				return (int)_data != 0;
			case JsonType.Long:
				return (long)_data != 0;
			case JsonType.Double:
				return (double)_data != 0;
			case JsonType.String:
				string text = ((string)_data).Trim();
				// Case and surrounding spaces are ignored (" TRUE " is true); any other text, such
				// as "yes", is false.
				return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase);
			default:
				return false;
		}
	}


	// CleanJsonDataString: the JSON part of a raw text (byte order mark, whitespace and a script wrapper such as "var service = ...;" cut off)
	public static string CleanJsonDataString(string _text)
	{
		if (_text == null)
			return string.Empty;

		_text = _text.Trim('\uFEFF', ' ', '\t', '\r', '\n');

		int start = _text.IndexOfAny(new char[] { '{', '[' });
		// "var service = {...};" → "{...}"; text with no bracket or brace keeps its whole trimmed
		// form.
		if (start > 0)
			_text = _text.Substring(start);

		int end = _text.LastIndexOfAny(new char[] { '}', ']' });
		if (end > -1 && end < _text.Length - 1)
			_text = _text.Substring(0, end + 1);

		return _text;
	}


	private static string[] SplitPath(string _path)
	{
		// Empty segments are dropped, so "a//b/" is the same path as "a/b".
		return (_path ?? string.Empty).Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
	}
}
