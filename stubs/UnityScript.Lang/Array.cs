// Stand-in for UnityScript.Lang (Unity's UnityScript runtime, not available here): Array, UnityScript's growable untyped array.
using System.Collections.Generic;

namespace UnityScript.Lang
{
	[System.Serializable]
	public class Array
	{
		readonly List<object> items = new List<object>();

		public Array() { }

		// A UnityScript Array holding a copy of a built-in array's elements.
		public static implicit operator Array(System.Array builtin)
		{
			if (builtin == null) return null;
			Array array = new Array();
			foreach (object item in builtin) array.items.Add(item);
			return array;
		}

		public int length { get { return items.Count; } }

		// As in JavaScript, reading past the end gives null.
		public object this[int index] { get { return index >= 0 && index < items.Count ? items[index] : null; } set { items[index] = value; } }

		public void Push(object value) { items.Add(value); }

		// Removes and returns the last element; null when empty.
		public object Pop()
		{
			if (items.Count == 0) return null;
			object last = items[items.Count - 1];
			items.RemoveAt(items.Count - 1);
			return last;
		}
	}
}
