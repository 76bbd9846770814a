// Stand-in for LitJson (not served on NuGet): JsonData, one JSON value (object with ordered keys, array, string, number, bool), and JsonType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;

namespace LitJson
{
	public enum JsonType
	{
		None,
		Object,
		Array,
		String,
		Int,
		Long,
		Double,
		Boolean
	}

	// An object enumerates as boxed KeyValuePair<string, JsonData> in insertion order, an array as its JsonData items.
	public class JsonData : IDictionary
	{
		JsonType type;
		internal object value;
		internal List<KeyValuePair<string, JsonData>> members;
		Dictionary<string, JsonData> lookup;
		internal List<JsonData> items;

		public JsonData() { }

		internal JsonData(JsonType type, object value)
		{
			this.type = type;
			this.value = value;
			if (type == JsonType.Object) { members = new List<KeyValuePair<string, JsonData>>(); lookup = new Dictionary<string, JsonData>(); }
			if (type == JsonType.Array) items = new List<JsonData>();
		}

		public static implicit operator JsonData(string data) { return new JsonData(JsonType.String, data); }
		public static implicit operator JsonData(int data) { return new JsonData(JsonType.Int, data); }
		public static implicit operator JsonData(bool data) { return new JsonData(JsonType.Boolean, data); }
		public static implicit operator JsonData(double data) { return new JsonData(JsonType.Double, data); }
		// A float keeps its shortest decimal form: 0.3f is written 0.3, not 0.30000001192092896.
		public static implicit operator JsonData(float data) { return double.Parse(data.ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture); }

		public static explicit operator string(JsonData data) { return data.type == JsonType.String ? (string)data.value : throw new InvalidCastException("Instance of JsonData doesn't hold a string"); }
		public static explicit operator int(JsonData data) { return data.type == JsonType.Int ? (int)data.value : throw new InvalidCastException("Instance of JsonData doesn't hold an int"); }
		public static explicit operator long(JsonData data) { return data.type == JsonType.Int || data.type == JsonType.Long ? Convert.ToInt64(data.value) : throw new InvalidCastException("Instance of JsonData doesn't hold a long"); }
		/// <summary>
		/// Here a value held as Int or Long also converts to double, while LitJson's own operator
		/// accepts only a value held as Double and throws InvalidCastException for the others.
		/// </summary>
		public static explicit operator double(JsonData data) { return data.type == JsonType.Int || data.type == JsonType.Long || data.type == JsonType.Double ? Convert.ToDouble(data.value) : throw new InvalidCastException("Instance of JsonData doesn't hold a double"); }
		public static explicit operator bool(JsonData data) { return data.type == JsonType.Boolean ? (bool)data.value : throw new InvalidCastException("Instance of JsonData doesn't hold a boolean"); }

		public bool IsObject { get { return type == JsonType.Object; } }
		public bool IsArray { get { return type == JsonType.Array; } }
		public bool IsString { get { return type == JsonType.String; } }
		public JsonType GetJsonType() { return type; }

		public int Count
		{
			get
			{
				if (type == JsonType.Object) return members.Count;
				if (type == JsonType.Array) return items.Count;
				throw new InvalidOperationException("Instance of JsonData is not a collection");
			}
		}

		// A missing key throws KeyNotFoundException. Setting a key adds it at the end, or replaces it in place.
		public JsonData this[string key]
		{
			get { EnsureObject(); return lookup[key]; }
			set
			{
				EnsureObject();
				if (lookup.ContainsKey(key)) members[IndexOfKey(key)] = new KeyValuePair<string, JsonData>(key, value);
				else members.Add(new KeyValuePair<string, JsonData>(key, value));
				lookup[key] = value;
			}
		}

		// On an object: the value at that position in insertion order.
		public JsonData this[int index]
		{
			get
			{
				if (type == JsonType.Object) return members[index].Value;
				if (type == JsonType.Array) return items[index];
				throw new InvalidOperationException("Instance of JsonData is not a collection");
			}
		}

		public override string ToString()
		{
			switch (type)
			{
				case JsonType.Object: return "JsonData object";
				case JsonType.Array: return "JsonData array";
				case JsonType.None: return "Uninitialized JsonData";
				// This stub formats numbers with the invariant culture, while LitJson calls the
				// value's own ToString, which follows the current culture, so LitJson may write
				// 0.5 as "0,5" where this stub always gives "0.5".
				default: return Convert.ToString(value, CultureInfo.InvariantCulture);
			}
		}

		void EnsureObject()
		{
			if (type == JsonType.None) { type = JsonType.Object; members = new List<KeyValuePair<string, JsonData>>(); lookup = new Dictionary<string, JsonData>(); }
			if (type != JsonType.Object) throw new InvalidOperationException("Instance of JsonData is not a dictionary");
		}

		int IndexOfKey(string key) { return members.FindIndex(kv => kv.Key == key); }

		ICollection List()
		{
			if (type == JsonType.Object) return members;
			if (type == JsonType.Array) return items;
			throw new InvalidOperationException("Instance of JsonData is not a collection");
		}

		object IDictionary.this[object key]
		{
			get { return this[(string)key]; }
			set { this[(string)key] = JsonMapper.ToJsonData(value, 0); }
		}
		ICollection IDictionary.Keys { get { EnsureObject(); return members.ConvertAll(kv => kv.Key); } }
		ICollection IDictionary.Values { get { EnsureObject(); return members.ConvertAll(kv => kv.Value); } }
		bool IDictionary.IsFixedSize { get { return false; } }
		bool IDictionary.IsReadOnly { get { return false; } }
		void IDictionary.Add(object key, object value)
		{
			EnsureObject();
			if (lookup.ContainsKey((string)key)) throw new ArgumentException("An element with the same key already exists");
			this[(string)key] = JsonMapper.ToJsonData(value, 0);
		}
		void IDictionary.Clear() { members?.Clear(); lookup?.Clear(); items?.Clear(); }
		bool IDictionary.Contains(object key) { EnsureObject(); return key is string s && lookup.ContainsKey(s); }
		void IDictionary.Remove(object key)
		{
			EnsureObject();
			if (key is string s && lookup.Remove(s)) members.RemoveAt(IndexOfKey(s));
		}
		IDictionaryEnumerator IDictionary.GetEnumerator()
		{
			EnsureObject();
			OrderedDictionary entries = new OrderedDictionary();
			foreach (KeyValuePair<string, JsonData> kv in members) entries.Add(kv.Key, kv.Value);
			return entries.GetEnumerator();
		}
		bool ICollection.IsSynchronized { get { return false; } }
		object ICollection.SyncRoot { get { return this; } }
		void ICollection.CopyTo(Array array, int index) { List().CopyTo(array, index); }
		IEnumerator IEnumerable.GetEnumerator() { return List().GetEnumerator(); }
	}
}
