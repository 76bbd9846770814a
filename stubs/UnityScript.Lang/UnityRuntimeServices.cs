// Stand-in for UnityScript.Lang (Unity's UnityScript runtime, not available here): UnityRuntimeServices, the for-in loop and typeof helpers.
using System;
using System.Collections;

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		// An enumerator that yields nothing (a coroutine that ends at once).
		public static IEnumerator EmptyEnumerator { get { return new object[0].GetEnumerator(); } }

		// "for (x in value)": a built-in array is walked by index so that Update can write the loop variable back;
		// anything else (Transform, JsonData, lists) by its own enumerator.
		public static IEnumerator GetEnumerator(object value)
		{
			if (value is System.Array array) return new ArrayEnumerator(array);
			return value as IEnumerator ?? ((IEnumerable)value).GetEnumerator();
		}

		// Writes the loop variable back into the array being walked; other enumerators are left as they are.
		public static void Update(IEnumerator enumerator, object newValue)
		{
			if (enumerator is ArrayEnumerator walker) walker.Set(newValue);
		}

		// UnityScript's typeof(value): the runtime type, null for null.
		public static Type GetTypeOf(object value) { return value == null ? null : value.GetType(); }

		class ArrayEnumerator : IEnumerator
		{
			readonly System.Array array;
			int index = -1;
			public ArrayEnumerator(System.Array array) { this.array = array; }
			public object Current { get { return array.GetValue(index); } }
			public bool MoveNext() { return ++index < array.Length; }
			public void Reset() { index = -1; }
			public void Set(object value)
			{
				if (index >= 0 && index < array.Length) array.SetValue(value, index);
			}
		}
	}
}
