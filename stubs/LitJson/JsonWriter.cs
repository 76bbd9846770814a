// Stand-in for LitJson (not served on NuGet): JsonWriter, which writes JSON text into a StringBuilder, compact or pretty-printed.
using System.Globalization;
using System.Text;

namespace LitJson
{
	public class JsonWriter
	{
		readonly StringBuilder sb;

		public bool PrettyPrint { get; set; }

		public JsonWriter(StringBuilder sb) { this.sb = sb; }

		// Compact like LitJson: no spaces. Pretty: one member or item a line, indented by 4, "key" : value.
		internal void Write(JsonData data, int level)
		{
			if (data == null) { sb.Append("null"); return; }
			switch (data.GetJsonType())
			{
				case JsonType.Object:
					sb.Append('{');
					for (int i = 0; i < data.members.Count; i++)
					{
						if (i > 0) sb.Append(',');
						NewLine(level + 1);
						WriteString(data.members[i].Key);
						sb.Append(PrettyPrint ? " : " : ":");
						Write(data.members[i].Value, level + 1);
					}
					if (data.members.Count > 0) NewLine(level);
					sb.Append('}');
					break;
				case JsonType.Array:
					sb.Append('[');
					for (int i = 0; i < data.items.Count; i++)
					{
						if (i > 0) sb.Append(',');
						NewLine(level + 1);
						Write(data.items[i], level + 1);
					}
					if (data.items.Count > 0) NewLine(level);
					sb.Append(']');
					break;
				case JsonType.String:
					if (data.value == null) sb.Append("null");
					else WriteString((string)data.value);
					break;
				case JsonType.Int:
				case JsonType.Long:
					sb.Append(((System.IConvertible)data.value).ToString(CultureInfo.InvariantCulture));
					break;
				case JsonType.Double:
					// As LitJson: a whole double keeps a ".0" so that it reads back as a double.
					string number = ((double)data.value).ToString("R", CultureInfo.InvariantCulture);
					sb.Append(number);
					if (number.IndexOfAny(new[] { '.', 'E', 'N', 'I' }) < 0) sb.Append(".0");
					break;
				case JsonType.Boolean:
					sb.Append((bool)data.value ? "true" : "false");
					break;
				default:
					sb.Append("null");
					break;
			}
		}

		void NewLine(int level)
		{
			if (PrettyPrint) sb.Append('\n').Append(' ', level * 4);
		}

		// As LitJson: printable ASCII stays, the rest is escaped (\uXXXX outside ASCII).
		void WriteString(string s)
		{
			sb.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					default:
						if (c >= ' ' && c <= '~') sb.Append(c);
						else sb.Append("\\u").Append(((int)c).ToString("X4"));
						break;
				}
			}
			sb.Append('"');
		}
	}
}
