// Stand-in for LitJson (not served on NuGet): the JSON text parser behind JsonMapper.ToObject, and JsonException.
using System;
using System.Globalization;
using System.Text;

namespace LitJson
{
	public class JsonException : Exception
	{
		public JsonException(string message) : base(message) { }
	}

	// Full JSON, plus what LitJson also reads: // and /* */ comments and 'single-quoted' strings.
	// Integer literals become Int if they fit, else Long; other numbers Double. null becomes a null reference.
	internal class JsonParser
	{
		readonly string text;
		int pos;

		JsonParser(string text) { this.text = text; }

		// Empty input gives an uninitialized JsonData, as LitJson does. Text after the first value is not read.
		public static JsonData Parse(string text)
		{
			if (text == null) throw new ArgumentNullException(nameof(text));
			JsonParser parser = new JsonParser(text);
			parser.SkipSpace();
			if (parser.pos >= text.Length) return new JsonData();
			return parser.ReadValue();
		}

		JsonException Error(string what) { return new JsonException(what + " at position " + pos); }

		void SkipSpace()
		{
			while (pos < text.Length)
			{
				char c = text[pos];
				if (char.IsWhiteSpace(c) || c == '\uFEFF') pos++;
				else if (c == '/' && pos + 1 < text.Length && text[pos + 1] == '/')
				{
					while (pos < text.Length && text[pos] != '\n') pos++;
				}
				else if (c == '/' && pos + 1 < text.Length && text[pos + 1] == '*')
				{
					int end = text.IndexOf("*/", pos + 2, StringComparison.Ordinal);
					if (end < 0) throw Error("Unterminated comment");
					pos = end + 2;
				}
				else break;
			}
		}

		char Next()
		{
			SkipSpace();
			if (pos >= text.Length) throw Error("Unexpected end of input");
			return text[pos];
		}

		JsonData ReadValue()
		{
			char c = Next();
			if (c == '{') return ReadObject();
			if (c == '[') return ReadArray();
			if (c == '"' || c == '\'') return new JsonData(JsonType.String, ReadString());
			if (c == '-' || c >= '0' && c <= '9') return ReadNumber();
			if (ReadWord("true")) return new JsonData(JsonType.Boolean, true);
			if (ReadWord("false")) return new JsonData(JsonType.Boolean, false);
			if (ReadWord("null")) return null;
			throw Error("Invalid character '" + c + "'");
		}

		bool ReadWord(string word)
		{
			if (string.CompareOrdinal(text, pos, word, 0, word.Length) != 0) return false;
			pos += word.Length;
			return true;
		}

		JsonData ReadObject()
		{
			JsonData obj = new JsonData(JsonType.Object, null);
			pos++;
			if (Next() == '}') { pos++; return obj; }
			while (true)
			{
				char c = Next();
				if (c != '"' && c != '\'') throw Error("Expected a property name");
				string key = ReadString();
				if (Next() != ':') throw Error("Expected ':'");
				pos++;
				obj[key] = ReadValue();
				c = Next();
				pos++;
				if (c == '}') return obj;
				if (c != ',') { pos--; throw Error("Expected ',' or '}'"); }
			}
		}

		JsonData ReadArray()
		{
			JsonData array = new JsonData(JsonType.Array, null);
			pos++;
			if (Next() == ']') { pos++; return array; }
			while (true)
			{
				array.items.Add(ReadValue());
				char c = Next();
				pos++;
				if (c == ']') return array;
				if (c != ',') { pos--; throw Error("Expected ',' or ']'"); }
			}
		}

		string ReadString()
		{
			char quote = text[pos++];
			StringBuilder sb = new StringBuilder();
			while (true)
			{
				if (pos >= text.Length) throw Error("Unterminated string");
				char c = text[pos++];
				if (c == quote) return sb.ToString();
				if (c != '\\') { sb.Append(c); continue; }
				if (pos >= text.Length) throw Error("Unterminated string");
				c = text[pos++];
				switch (c)
				{
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'u':
						if (pos + 4 > text.Length || !int.TryParse(text.AsSpan(pos, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out int code))
							throw Error("Invalid \\u escape");
						sb.Append((char)code);
						pos += 4;
						break;
					case '"': case '\'': case '\\': case '/': sb.Append(c); break;
					default: throw Error("Invalid escape '\\" + c + "'");
				}
			}
		}

		JsonData ReadNumber()
		{
			int start = pos;
			if (text[pos] == '-') pos++;
			int digits = pos;
			while (pos < text.Length && char.IsAsciiDigit(text[pos])) pos++;
			if (pos == digits) throw Error("Invalid number");
			bool isDouble = false;
			if (pos < text.Length && text[pos] == '.')
			{
				isDouble = true;
				pos++;
				digits = pos;
				while (pos < text.Length && char.IsAsciiDigit(text[pos])) pos++;
				if (pos == digits) throw Error("Invalid number");
			}
			if (pos < text.Length && (text[pos] == 'e' || text[pos] == 'E'))
			{
				isDouble = true;
				pos++;
				if (pos < text.Length && (text[pos] == '+' || text[pos] == '-')) pos++;
				digits = pos;
				while (pos < text.Length && char.IsAsciiDigit(text[pos])) pos++;
				if (pos == digits) throw Error("Invalid number");
			}
			string number = text.Substring(start, pos - start);
			if (!isDouble && int.TryParse(number, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out int i)) return new JsonData(JsonType.Int, i);
			if (!isDouble && long.TryParse(number, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out long l)) return new JsonData(JsonType.Long, l);
			return new JsonData(JsonType.Double, double.Parse(number, NumberStyles.Float, CultureInfo.InvariantCulture));
		}
	}
}
