// Stand-in for Boo.Lang.Runtime (Unity's UnityScript runtime, not available here): RuntimeServices, the dynamic operators that decompiled UnityScript calls.
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		// lhs followed by rhs, in a new array of elementType. A null side counts as empty (Unity never leaves a serialized array null).
		public static Array AddArrays(Type elementType, Array lhs, Array rhs)
		{
			int left = lhs == null ? 0 : lhs.Length, right = rhs == null ? 0 : rhs.Length;
			Array result = Array.CreateInstance(elementType, left + right);
			if (left > 0) Array.Copy(lhs, 0, result, 0, left);
			if (right > 0) Array.Copy(rhs, 0, result, left, right);
			return result;
		}

		// UnityScript's "+" with a string on either side: concatenation, null as empty, numbers in the invariant culture.
		public static string op_Addition(string lhs, string rhs) { return string.Concat(lhs, rhs); }
		public static string op_Addition(string lhs, object rhs) { return string.Concat(lhs, Text(rhs)); }

		static string Text(object value) { return Convert.ToString(value, CultureInfo.InvariantCulture); }

		// Boo's ==: the same reference or both null; numbers of different boxed types by value; otherwise Equals
		// (so a destroyed UnityEngine.Object equals null through its own Equals).
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (ReferenceEquals(lhs, rhs)) return true;
			if (lhs == null) return rhs.Equals(null);
			if (rhs == null) return lhs.Equals(null);
			TypeCode l = NumericCode(lhs), r = NumericCode(rhs);
			if (l != TypeCode.Empty && r != TypeCode.Empty)
			{
				if (IsFloating(l) || IsFloating(r)) return Convert.ToDouble(lhs, CultureInfo.InvariantCulture) == Convert.ToDouble(rhs, CultureInfo.InvariantCulture);
				return Convert.ToDecimal(lhs, CultureInfo.InvariantCulture) == Convert.ToDecimal(rhs, CultureInfo.InvariantCulture);
			}
			return lhs.Equals(rhs) || rhs.Equals(lhs);
		}

		// Array ==: both null, or the same length with equal elements.
		public static bool op_Equality(Array lhs, Array rhs)
		{
			if (ReferenceEquals(lhs, rhs)) return true;
			if (lhs == null || rhs == null || lhs.Length != rhs.Length) return false;
			for (int i = 0; i < lhs.Length; i++)
				if (!EqualityOperator(lhs.GetValue(i), rhs.GetValue(i))) return false;
			return true;
		}

		// "x in list": true when an element equals x by EqualityOperator.
		public static bool op_Member(object lhs, IList rhs)
		{
			if (rhs == null) return false;
			foreach (object item in rhs)
				if (EqualityOperator(lhs, item)) return true;
			return false;
		}

		// The value as toType: null stays null, an instance of toType is returned as it is, user conversion operators are applied,
		// numbers and enums convert into each other (a fraction is truncated, as a cast does). Anything else is returned unchanged,
		// so the caller's cast fails as it would in UnityScript.
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			MethodInfo op = FindConversion(value.GetType(), toType);
			if (op != null) return op.Invoke(null, new object[] { value });
			TypeCode from = NumericCode(value), to = Type.GetTypeCode(toType);
			bool fromEnum = value is Enum, toEnum = toType.IsEnum;
			if ((from == TypeCode.Empty && !fromEnum) || !(toEnum || IsNumeric(to))) return value;
			object number = value;
			if (IsFloating(from) && !IsFloating(to)) number = value is decimal d ? Math.Truncate(d) : (object)Math.Truncate(Convert.ToDouble(value, CultureInfo.InvariantCulture));
			if (toEnum) return Enum.ToObject(toType, Convert.ChangeType(number, Enum.GetUnderlyingType(toType), CultureInfo.InvariantCulture));
			return Convert.ChangeType(number, toType, CultureInfo.InvariantCulture);
		}

		// UnityScript truth: null false, bool itself, a number when not zero, a string when not empty,
		// an object with an implicit bool conversion (UnityEngine.Object: alive) by that conversion, any other object true.
		public static bool ToBool(object value)
		{
			if (value == null) return false;
			if (value is bool b) return b;
			if (value is string s) return s.Length > 0;
			if (NumericCode(value) != TypeCode.Empty) return Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
			MethodInfo op = FindConversion(value.GetType(), typeof(bool));
			return op == null || (bool)op.Invoke(null, new object[] { value });
		}

		public static bool UnboxBoolean(object value) { return value is bool b ? b : ToBool(value); }

		public static float UnboxSingle(object value) { return value is float f ? f : Convert.ToSingle(value, CultureInfo.InvariantCulture); }

		// The type code of a boxed number (not bool, char, string or enum), or Empty.
		static TypeCode NumericCode(object value)
		{
			if (value == null || value is Enum) return TypeCode.Empty;
			TypeCode code = Type.GetTypeCode(value.GetType());
			return IsNumeric(code) ? code : TypeCode.Empty;
		}

		static bool IsNumeric(TypeCode code) { return code >= TypeCode.SByte && code <= TypeCode.Decimal; }

		static bool IsFloating(TypeCode code) { return code == TypeCode.Single || code == TypeCode.Double || code == TypeCode.Decimal; }

		static MethodInfo FindConversion(Type from, Type to)
		{
			foreach (Type owner in new[] { from, to })
				foreach (MethodInfo m in owner.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy))
					if ((m.Name == "op_Implicit" || m.Name == "op_Explicit") && m.ReturnType == to)
					{
						ParameterInfo[] p = m.GetParameters();
						if (p.Length == 1 && p[0].ParameterType.IsAssignableFrom(from)) return m;
					}
			return null;
		}
	}
}
