// Stand-in for LitJson (not served on NuGet): JsonMapper, JSON text <-> JsonData and plain objects (public fields and properties, arrays, lists, dictionaries, enums).
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace LitJson
{
	public class JsonMapper
	{
		public static JsonData ToObject(string json) { return JsonParser.Parse(json); }

		public static T ToObject<T>(string json) { return (T)FromJsonData(JsonParser.Parse(json), typeof(T)); }

		public static string ToJson(object obj)
		{
			StringBuilder sb = new StringBuilder();
			ToJson(obj, new JsonWriter(sb));
			return sb.ToString();
		}

		public static void ToJson(object obj, JsonWriter writer) { writer.Write(ToJsonData(obj, 0), 0); }

		// Plain objects: properties then fields, as LitJson. Enums as numbers, DateTime as an ISO 8601 string.
		internal static JsonData ToJsonData(object obj, int depth)
		{
			if (obj == null || obj is JsonData) return (JsonData)obj;
			if (depth > 100) throw new JsonException("Max allowed object depth reached while trying to export from type " + obj.GetType());
			switch (obj)
			{
				case string s: return s;
				case char c: return c.ToString();
				case bool b: return b;
				case float f: return f;
				// This stub exports a decimal as a double, so digits beyond double precision are
				// lost; LitJson writes a decimal as a decimal.
				case double or decimal: return Convert.ToDouble(obj, CultureInfo.InvariantCulture);
				case ulong u when u > long.MaxValue: return (double)u;
				case Enum or sbyte or byte or short or ushort or int or uint or long or ulong:
					long l = Convert.ToInt64(obj, CultureInfo.InvariantCulture);
					return l >= int.MinValue && l <= int.MaxValue ? new JsonData(JsonType.Int, (int)l) : new JsonData(JsonType.Long, l);
				case DateTime d: return d.ToString("o", CultureInfo.InvariantCulture);
			}
			JsonData data;
			if (obj is IDictionary dict)
			{
				data = new JsonData(JsonType.Object, null);
				foreach (DictionaryEntry entry in dict) data[entry.Key.ToString()] = ToJsonData(entry.Value, depth + 1);
				return data;
			}
			if (obj is IEnumerable list)
			{
				data = new JsonData(JsonType.Array, null);
				foreach (object item in list) data.items.Add(ToJsonData(item, depth + 1));
				return data;
			}
			data = new JsonData(JsonType.Object, null);
			foreach (PropertyInfo p in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
				if (p.CanRead && p.GetIndexParameters().Length == 0) data[p.Name] = ToJsonData(p.GetValue(obj), depth + 1);
			foreach (FieldInfo f in obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				data[f.Name] = ToJsonData(f.GetValue(obj), depth + 1);
			return data;
		}

		// Keys that match no public field or writable property are skipped.
		static object FromJsonData(JsonData data, Type type)
		{
			if (type == typeof(JsonData)) return data;
			// A JSON null read into a non-nullable value type gives that type's default value in
			// this stub; LitJson instead throws a JsonException saying null can't be assigned to
			// the type.
			if (data == null || data.GetJsonType() == JsonType.None) return type.IsValueType ? Activator.CreateInstance(type) : null;
			Type t = Nullable.GetUnderlyingType(type) ?? type;
			if (data.IsArray)
			{
				if (t.IsArray)
				{
					Array array = Array.CreateInstance(t.GetElementType(), data.Count);
					for (int i = 0; i < data.Count; i++) array.SetValue(FromJsonData(data[i], t.GetElementType()), i);
					return array;
				}
				if (t == typeof(object)) return data;
				if (!typeof(IList).IsAssignableFrom(t)) throw new JsonException("Type " + t + " can't act as an array");
				IList list = (IList)Activator.CreateInstance(t);
				Type itemType = t.IsGenericType ? t.GetGenericArguments()[0] : typeof(object);
				for (int i = 0; i < data.Count; i++) list.Add(FromJsonData(data[i], itemType));
				return list;
			}
			if (data.IsObject)
			{
				if (t == typeof(object)) return data;
				object obj = Activator.CreateInstance(t);
				if (obj is IDictionary dict)
				{
					Type valueType = t.IsGenericType ? t.GetGenericArguments()[1] : typeof(object);
					foreach (var member in data.members) dict[member.Key] = FromJsonData(member.Value, valueType);
					return dict;
				}
				foreach (var member in data.members)
				{
					FieldInfo f = t.GetField(member.Key, BindingFlags.Public | BindingFlags.Instance);
					PropertyInfo p = f == null ? t.GetProperty(member.Key, BindingFlags.Public | BindingFlags.Instance) : null;
					if (f != null) f.SetValue(obj, FromJsonData(member.Value, f.FieldType));
					else if (p != null && p.CanWrite) p.SetValue(obj, FromJsonData(member.Value, p.PropertyType));
				}
				return obj;
			}
			if (t == typeof(object)) return data.value;
			if (t.IsEnum) return data.IsString ? Enum.Parse(t, (string)data.value, true) : Enum.ToObject(t, data.value);
			if (t == typeof(DateTime) && data.IsString) return DateTime.Parse((string)data.value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
			return Convert.ChangeType(data.value, t, CultureInfo.InvariantCulture);
		}
	}
}
