using System;
using System.Collections;
using UnityEngine;

/**
* kUtils: string, URL, path, array and screen helpers (static), and the mail service behind k.utils.
*/
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Utils")]
public class kUtils : kAsset
{
	// SendMail: opens the mail client with the address and subject
	public virtual void SendMail(string _address, string _subject)
	{
		Application.OpenURL("mailto:" + _address + "?subject=" + Uri.EscapeDataString(_subject ?? string.Empty));
	}


	// Strings

	public static bool StringEmpty(string _string)
	{
		return string.IsNullOrEmpty(_string);
	}

	public static bool StringsEqual(string _a, string _b)
	{
		return StringsEqual(_a, _b, false);
	}

	public static bool StringsEqual(string _a, string _b, bool _ignoreCase)
	{
		return string.Equals(_a, _b, _ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
	}

	// RemoveNewlines: line breaks become spaces (a multi-line label on one line)
	public static string RemoveNewlines(string _string)
	{
		return _string == null ? string.Empty : _string.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ');
	}

	public static void CopyTextToClipboard(string _text)
	{
		GUIUtility.systemCopyBuffer = _text;
	}


	// URLs

	public static bool HasProtocol(string _url)
	{
		return !StringEmpty(_url) && _url.IndexOf("://") > -1;
	}

	// AddHttpProtocol: "http://" before a URL that has no protocol
	public static string AddHttpProtocol(string _url)
	{
		return HasProtocol(_url) ? _url : kConstants.PROTOCOL_HTTP + _url;
	}

	// ForceSecureProtocol: http:// becomes https://
	public static string ForceSecureProtocol(string _url)
	{
		if (_url != null && _url.StartsWith(kConstants.PROTOCOL_HTTP, StringComparison.OrdinalIgnoreCase))
			return kConstants.PROTOCOL_HTTPS + _url.Substring(kConstants.PROTOCOL_HTTP.Length);

		return _url;
	}

	// RemoveProtocol: the URL without its "protocol://" part
	public static string RemoveProtocol(string _url)
	{
		return HasProtocol(_url) ? _url.Substring(_url.IndexOf("://") + 3) : _url;
	}

	// ClearUrlParameterListFromEnd: the URL without its "?query" and "#fragment"
	public static string ClearUrlParameterListFromEnd(string _url)
	{
		int index = _url.IndexOfAny(new char[] { '?', '#' });
		return index > -1 ? _url.Substring(0, index) : _url;
	}


	// Paths: "dir/name.ext"

	public static string ExtractDirectory(string _path)
	{
		int index = _path.LastIndexOfAny(new char[] { '/', '\\' });
		return index > -1 ? _path.Substring(0, index) : string.Empty;
	}

	public static string ExtractFileName(string _path)
	{
		int index = _path.LastIndexOfAny(new char[] { '/', '\\' });
		return index > -1 ? _path.Substring(index + 1) : _path;
	}

	// ExtractName: the file name without its extension
	public static string ExtractName(string _path)
	{
		string fileName = ExtractFileName(_path);
		int index = fileName.LastIndexOf('.');
		return index > -1 ? fileName.Substring(0, index) : fileName;
	}

	// ExtractExtension: the extension without its dot, empty when the file name has none
	public static string ExtractExtension(string _path)
	{
		string fileName = ExtractFileName(_path);
		int index = fileName.LastIndexOf('.');
		return index > -1 ? fileName.Substring(index + 1) : string.Empty;
	}


	// Arrays

	public static bool IsStringInArray(string _string, string[] _array, bool _ignoreCase)
	{
		if (_array != null)
			foreach (string item in _array)
				if (StringsEqual(_string, item, _ignoreCase))
					return true;

		return false;
	}

	public static bool IsIntInArray(int _value, int[] _array)
	{
		return _array != null && Array.IndexOf(_array, _value) > -1;
	}

	public static bool IsIntInArray(int _value, UnityScript.Lang.Array _array)
	{
		if (_array != null)
			for (int i = 0; i < _array.length; i++)
				if (_array[i] is int && (int)_array[i] == _value)
					return true;

		return false;
	}

	// SubArray: _length items from _start
	public static T[] SubArray<T>(T[] _array, int _start, int _length)
	{
		T[] result = new T[_length];
		Array.Copy(_array, _start, result, 0, _length);
		return result;
	}

	public static float GetMinimumValue(float[] _values)
	{
		float minimum = _values.Length > 0 ? _values[0] : 0;
		foreach (float value in _values)
			minimum = Math.Min(minimum, value);

		return minimum;
	}


	// Math and screen

	// NormalizeMinMax: where the value lies between minimum (0) and maximum (1), clamped
	public static float NormalizeMinMax(float _value, float _minimum, float _maximum)
	{
		return _maximum != _minimum ? Mathf.Clamp01((_value - _minimum) / (_maximum - _minimum)) : 0;
	}

	public static bool IsLayerInLayerMask(int _layer, int _layerMask)
	{
		return (_layerMask & (1 << _layer)) != 0;
	}

	// ReverseY: between the screen's bottom-up (Input) and top-down (GUI) y axes
	public static float ReverseY(float _y)
	{
		return Screen.height - _y;
	}

	public static Vector2 ReverseY(Vector2 _position)
	{
		return new Vector2(_position.x, ReverseY(_position.y));
	}

	public static Vector3 ReverseY(Vector3 _position)
	{
		return new Vector3(_position.x, ReverseY(_position.y), _position.z);
	}

	public static Rect ReverseY(Rect _rect)
	{
		return new Rect(_rect.x, Screen.height - _rect.y - _rect.height, _rect.width, _rect.height);
	}

	// AveragePosition: the mean world position of the objects (a text's lines: their peaks)
	public static Vector3 AveragePosition(Component[] _objects)
	{
		Vector3 sum = Vector3.zero;
		int count = 0;

		foreach (Component item in _objects)
			if (item)
			{
				sum += item.transform.position;
				count++;
			}

		return count > 0 ? sum / count : Vector3.zero;
	}


	// WaitFrames: a coroutine that lasts the given number of frames
	public static IEnumerator WaitFrames(int _frames)
	{
		for (int i = 0; i < _frames; i++)
			yield return null;
	}
}
