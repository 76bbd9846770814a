using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/**
* kConverter: text conversions: right-to-left texts for the left-to-right text renderer, URLs, Base64, numbers.
*/
public static class kConverter
{
	// Converted texts by the id that their caller gave
	private static Dictionary<string, string> rtlTexts = new Dictionary<string, string>();


	// TextToRTL: each line in display order: right-to-left runs (Hebrew, Arabic) reversed, left-to-right runs (digits, Latin words) kept as written
	public static string TextToRTL(string _text)
	{
		if (string.IsNullOrEmpty(_text))
			return _text;

		string[] lines = _text.Replace("\r\n", "\n").Split('\n');
		for (int i = 0; i < lines.Length; i++)
			lines[i] = LineToRTL(lines[i]);

		return string.Join("\n", lines);
	}


	// TextToRTL: converted once per id
	public static string TextToRTL(string _text, string _id)
	{
		string result;
		if (_id == null)
			return TextToRTL(_text);

		if (!rtlTexts.TryGetValue(_id, out result))
		{
			result = TextToRTL(_text);
			rtlTexts[_id] = result;
		}
		return result;
	}


	// TextToRTL: wrapped to the width and font of the object's UI Text, when it has one
	public static string TextToRTL(string _text, GameObject _textObject)
	{
		Text textComponent = _textObject ? _textObject.GetComponent<Text>() : null;

		if (!textComponent || textComponent.rectTransform.rect.width <= 0)
			return TextToRTL(_text);

		GUIStyle style = new GUIStyle();
		style.font = textComponent.font;
		style.fontSize = textComponent.fontSize;
		style.fontStyle = textComponent.fontStyle;

		return TextToRTL(_text, textComponent.rectTransform.rect.width, style, false, false, true, _textObject);
	}


	// TextToRTL: wrapped to the width, measured with the style
	public static string TextToRTL(string _text, float _width, GUIStyle _style)
	{
		return TextToRTL(_text, _width, _style, false, false, true);
	}


	public static string TextToRTL(string _text, float _width, GUIStyle _style, bool _arabicDigits, bool _alignRight, bool _wordWrap)
	{
		return TextToRTL(_text, _width, _style, _arabicDigits, _alignRight, _wordWrap, null);
	}


	// TextToRTL
	// _arabicDigits: 0-9 written as Arabic-Indic digits
	// _alignRight: each line padded with spaces on the left up to the width
	// _wordWrap: lines broken between words where they would be wider than the width
	// _fitObject: an object with a UI Text whose font size is lowered until the text fits its rect's height
	public static string TextToRTL(string _text, float _width, GUIStyle _style, bool _arabicDigits, bool _alignRight, bool _wordWrap, GameObject _fitObject)
	{
		if (string.IsNullOrEmpty(_text))
			return _text;

		Text fitText = _fitObject ? _fitObject.GetComponent<Text>() : null;
		string result;

		while (true)
		{
			List<string> lines = new List<string>();
			foreach (string line in _text.Replace("\r\n", "\n").Split('\n'))
				if (_wordWrap)
					lines.AddRange(WrapLine(line, _width, _style));
				else
					lines.Add(line);

			for (int i = 0; i < lines.Count; i++)
			{
				lines[i] = LineToRTL(_arabicDigits ? ToArabicDigits(lines[i]) : lines[i]);
				if (_alignRight)
					while (TextWidth(" " + lines[i], _style) <= _width)
						lines[i] = " " + lines[i];
			}
			result = string.Join("\n", lines.ToArray());

			if (!fitText)
				break;

			fitText.text = result;
			if (fitText.preferredHeight <= fitText.rectTransform.rect.height || fitText.fontSize <= 1)
				break;

			fitText.fontSize = fitText.fontSize - 1;
			_style.fontSize = fitText.fontSize;
		}

		return result;
	}


	// LineToRTL: one line in display order. Neutral characters (spaces, punctuation) between two left-to-right characters belong to that run; the others follow the right-to-left base direction.
	private static string LineToRTL(string _line)
	{
		int length = _line.Length;
		bool[] ltr = new bool[length];
		int i;

		for (i = 0; i < length; i++)
		{
			if (!IsStrong(_line[i]))
				continue;

			ltr[i] = !IsRTL(_line[i]);
		}

		// neutrals: left-to-right only between two left-to-right characters
		int lastStrong = -1;
		for (i = 0; i < length; i++)
		{
			if (!IsStrong(_line[i]))
				continue;

			if (lastStrong > -1 && ltr[lastStrong] && ltr[i])
				for (int j = lastStrong + 1; j < i; j++)
					ltr[j] = true;

			lastStrong = i;
		}

		// runs from the end: right-to-left characters reversed (brackets mirrored), left-to-right runs kept
		StringBuilder result = new StringBuilder(length);
		i = length - 1;
		while (i >= 0)
		{
			if (ltr[i])
			{
				int end = i;
				while (i >= 0 && ltr[i])
					i--;
				result.Append(_line, i + 1, end - i);
			}
			else
			{
				result.Append(Mirror(_line[i]));
				i--;
			}
		}
		return result.ToString();
	}


	private static bool IsStrong(char _char)
	{
		return char.IsLetterOrDigit(_char);
	}


	// IsRTL: Hebrew, Arabic and the other right-to-left scripts' letters (digits excepted)
	private static bool IsRTL(char _char)
	{
		return !char.IsDigit(_char) && ((_char >= '\u0590' && _char <= '\u08FF') || (_char >= '\uFB1D' && _char <= '\uFDFF') || (_char >= '\uFE70' && _char <= '\uFEFF'));
	}


	private static char Mirror(char _char)
	{
		switch (_char)
		{
			case '(': return ')';
			case ')': return '(';
			case '[': return ']';
			case ']': return '[';
			case '{': return '}';
			case '}': return '{';
			case '<': return '>';
			case '>': return '<';
			default: return _char;
		}
	}


	private static string ToArabicDigits(string _text)
	{
		StringBuilder result = new StringBuilder(_text);
		for (int i = 0; i < result.Length; i++)
			if (result[i] >= '0' && result[i] <= '9')
				result[i] = (char)('\u0660' + (result[i] - '0'));

		return result.ToString();
	}


	// WrapLine: the line broken between words so that no part is wider than the width (a single longer word stays whole)
	private static List<string> WrapLine(string _line, float _width, GUIStyle _style)
	{
		List<string> lines = new List<string>();
		string current = string.Empty;

		foreach (string word in _line.Split(' '))
		{
			string candidate = current.Length == 0 ? word : current + " " + word;
			if (current.Length > 0 && TextWidth(candidate, _style) > _width)
			{
				lines.Add(current);
				current = word;
			}
			else
				current = candidate;
		}
		lines.Add(current);

		return lines;
	}


	private static float TextWidth(string _text, GUIStyle _style)
	{
		return _style.CalcSize(new GUIContent(_text)).x;
	}


	// SpecialCharactersToASCII: accented letters as their plain ASCII letters (á → a, ő → o)
	public static string SpecialCharactersToASCII(string _text)
	{
		if (string.IsNullOrEmpty(_text))
			return _text;

		StringBuilder result = new StringBuilder(_text.Length);
		foreach (char c in _text.Normalize(NormalizationForm.FormD))
			if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
				result.Append(c);

		return result.ToString().Normalize(NormalizationForm.FormC);
	}


	// RemoveDoubleSlashes: repeated slashes as one, except those of the protocol ("http://", "file:///")
	public static string RemoveDoubleSlashes(string _url)
	{
		return _url == null ? null : Regex.Replace(_url, "(?<![:/])/{2,}", "/");
	}


	// ApplyParentsInUrl: "dir/../" resolved ("a/b/../c" → "a/c")
	public static string ApplyParentsInUrl(string _url)
	{
		if (_url == null)
			return null;

		Regex parent = new Regex("(?<=^|/)(?!\\.\\./)[^/:]+/\\.\\./");
		string last;
		do
		{
			last = _url;
			_url = parent.Replace(_url, string.Empty, 1);
		}
		while (_url != last);

		return _url;
	}


	// Base64 of the UTF-8 text
	public static string EncodeBase64(string _text)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(_text ?? string.Empty));
	}

	public static string DecodeBase64(string _base64)
	{
		return Encoding.UTF8.GetString(Convert.FromBase64String(_base64 ?? string.Empty));
	}


	// StringToInt: the number in the text, 0 when there is none
	public static int StringToInt(string _text)
	{
		int value;
		return int.TryParse((_text ?? string.Empty).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
	}
}
