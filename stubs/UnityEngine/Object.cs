// Stand-in for UnityEngine.Object (Unity engine, not available here): identity, destroyed-equals-null, Destroy, Instantiate, Find*.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextInstanceId = 1;
		readonly int instanceId = nextInstanceId++;
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public int GetInstanceID() { return instanceId; }
		public override int GetHashCode() { return instanceId; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && !this; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		// A component made with new (not added to an object) is null, as in Unity.
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed || o is Component c && c.gameObjectField == null; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (ReferenceEquals(a, b)) return true;
			if (ReferenceEquals(a, null)) return IsNull(b);
			if (ReferenceEquals(b, null)) return IsNull(a);
			return false;
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			EngineLoop.ScheduleDestroy(obj, Time.time + t);
		}
		public static void DestroyImmediate(Object obj) { DestroyNow(obj); }

		internal static void DestroyNow(Object obj)
		{
			if (IsNull(obj)) return;
			// Unity refuses to destroy a Transform, but this stub takes a Transform's whole
			// GameObject and its hierarchy down with it.
			if (obj is GameObject go) go.DestroyHierarchy();
			else if (obj is Transform tr) tr.gameObject.DestroyHierarchy();
			else if (obj is Component c) c.DestroyComponent();
			else obj.destroyed = true;
		}

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null); }

		public static Object FindObjectOfType(Type type) { return FindAll(type).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = FindAll(type).ToList();
			Array array = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) array.SetValue(found[i], i);
			return (Object[])array;
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }

		/// <summary>
		/// Only scene GameObjects and their components are searched, so a Material or any other
		/// object that does not sit on a GameObject is never found, unlike in Unity.
		/// </summary>
		static IEnumerable<Object> FindAll(Type type)
		{
			foreach (GameObject go in GameObject.sceneObjects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.components.ToArray())
					if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}
	}

	// Instantiate: a deep copy of a GameObject, its children and its components' serialized fields.
	// References that point inside the copied hierarchy are pointed at the copies, as Unity does.
	static class Cloner
	{
		public static Object Clone(Object original, Transform parent, Vector3? position = null, Quaternion? rotation = null)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject sourceRoot = original as GameObject ?? (original as Component)?.gameObject;
			if (sourceRoot == null)
			{
				Object plain = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, plain, new Dictionary<object, object>());
				plain.name = original.name + "(Clone)";
				return plain;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject rootCopy = CopyTree(sourceRoot, map);
			rootCopy.name = sourceRoot.name + "(Clone)";
			foreach (var pair in map.ToArray())
				if (pair.Key is Component src && !(src is Transform)) CopyFields(src, pair.Value, map);
				else if (pair.Key is Transform srcT) ((Transform)pair.Value).CopyLocalFrom(srcT);
			if (parent != null) rootCopy.transform.SetParent(parent, false);
			if (position.HasValue) rootCopy.transform.position = position.Value;
			if (rotation.HasValue) rootCopy.transform.rotation = rotation.Value;
			rootCopy.AwakeTree();
			return original is Component oc ? (Object)map[oc] : rootCopy;
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
		{
			var copy = new GameObject(src.name);
			copy.layer = src.layer;
			copy.tag = src.tag;
			copy.SetActiveSilently(src.activeSelf);
			map[src] = copy;
			if (src.transform is RectTransform) copy.transform.ToRectTransform();
			map[src.transform] = copy.transform;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component cc = copy.AttachComponent(c.GetType(), false);
				map[c] = cc;
			}
			foreach (Transform child in src.transform.children.ToArray())
			{
				GameObject childCopy = CopyTree(child.gameObject, map);
				childCopy.transform.AttachTo(copy.transform);
			}
			return copy;
		}

		internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool engine = f.DeclaringType.Assembly == typeof(Object).Assembly;
					if (f.IsNotSerialized || f.IsInitOnly && !engine) continue;
					if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string || t.IsValueType && !HasReferences(t)) return value;
			if (map.TryGetValue(value, out object done)) return done;
			if (value is Array a)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				map[value] = copy;
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && t.IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(t);
				map[value] = copy;
				foreach (object item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			if (t.IsValueType || t.IsSerializable)
			{
				// Unity deserializes a [Serializable] class also when it has no parameterless constructor (InitializationProcess).
				bool hasDefault = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
				object copy = t.IsValueType ? Activator.CreateInstance(t) : hasDefault ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				if (!t.IsValueType) map[value] = copy;
				CopyFields(value, copy, map);
				return copy;
			}
			// The copy shares a reference to a class that is neither [Serializable] nor a list or
			// array. Unity does not serialize such a field, so its clone keeps whatever value the
			// clone's own initializer gives.
			return value;
		}

		static bool HasReferences(Type t)
		{
			return t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Any(f => !f.FieldType.IsPrimitive && !f.FieldType.IsEnum && (!f.FieldType.IsValueType || HasReferences(f.FieldType)));
		}
	}
}
