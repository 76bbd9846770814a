// Stand-in for UnityEngine.GameObject (Unity engine, not available here): components, activation, Find, messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed partial class GameObject : Object
	{
		internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		bool active = true;
		internal bool isAsset;

		/// <summary>
		/// Any int is stored here, while Unity accepts only layers 0 to 31 and reports an error for
		/// any other value.
		/// </summary>
		public int layer;
		/// <summary>
		/// A tag that is not defined is stored as it is in this stub, unlike Unity, whose tag
		/// setter reports an error for it.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			components.Add(new Transform { gameObject = this });
			sceneObjects.Add(this);
		}

		// Stand-in only: a prefab or bundle asset, kept out of the scene (no messages, not found by Find).
		public static GameObject CreateAsset(string name)
		{
			var go = new GameObject(name);
			go.isAsset = true;
			return go;
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get
			{
				if (!active || destroyed) return false;
				Transform p = transform.parent;
				return p == null ? !isAsset : p.gameObject.activeInHierarchy;
			}
		}
		internal bool inScene { get { return !destroyed && !transform.root.gameObject.isAsset; } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			bool now = activeInHierarchy;
			if (!was && now) AwakeTree();
			else if (was && !now) DisableTree();
		}
		internal void SetActiveSilently(bool value) { active = value; }

		internal void AwakeTree()
		{
			if (!activeInHierarchy) return;
			foreach (Component c in components.ToArray()) c.Activate();
			foreach (Transform child in transform.children.ToArray()) child.gameObject.AwakeTree();
		}

		internal void DisableTree()
		{
			foreach (Component c in components.ToArray()) c.Deactivate();
			foreach (Transform child in transform.children.ToArray())
				if (child.gameObject.activeSelf) child.gameObject.DisableTree();
		}

		internal void DestroyHierarchy()
		{
			if (destroyed) return;
			foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyHierarchy();
			bool wasActive = activeInHierarchy;
			foreach (Component c in components.ToArray())
			{
				if (wasActive) c.Deactivate();
				c.Destroyed();
			}
			destroyed = true;
			transform.AttachTo(null);
			sceneObjects.Remove(this);
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type); }
		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
		public Component GetComponentInChildren(Type type, bool includeInactive) { return InChildren(type, includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return InChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return Typed(InChildren(type, includeInactive), type); }
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		/// <summary>
		/// This stub returns a matching component even when its object is inactive, unlike Unity,
		/// where this overload looks only at active GameObjects. The generic
		/// GetComponentInParent&lt;T&gt; above comes through here too.
		/// </summary>
		public Component GetComponentInParent(Type type)
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				Component c = t.gameObject.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}

		IEnumerable<Component> InChildren(Type type, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy && !isAsset) yield break;
			foreach (Component c in components.ToArray())
				if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			foreach (Transform child in transform.children.ToArray())
				if (includeInactive || child.gameObject.activeSelf)
					foreach (Component c in child.gameObject.InChildren(type, includeInactive)) yield return c;
		}

		static Component[] Typed(IEnumerable<Component> found, Type type)
		{
			Component[] list = found.ToArray();
			Array array = Array.CreateInstance(typeof(Component).IsAssignableFrom(type) ? type : typeof(Component), list.Length);
			Array.Copy(list, array, list.Length);
			return (Component[])array;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) { return AttachComponent(type, true); }
		public Component AddComponent(string className)
		{
			Type type = EngineLoop.FindType(className);
			if (type == null) { Debug.LogError("AddComponent: no type named " + className); return null; }
			return AddComponent(type);
		}

		internal Component AttachComponent(Type type, bool activate)
		{
			if (type == typeof(RectTransform)) return transform.ToRectTransform();
			if (RectTransform.IsRequiredBy(type)) transform.ToRectTransform();
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (activate && activeInHierarchy) c.Activate();
			return c;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = Deliver(methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool received = Broadcast(methodName, parameter);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		bool Broadcast(string methodName, object value)
		{
			if (!activeInHierarchy) return false;
			bool received = Deliver(methodName, value);
			foreach (Transform child in transform.children.ToArray()) received |= child.gameObject.Broadcast(methodName, value);
			return received;
		}

		internal bool Deliver(string methodName, object value)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && !c.destroyed) received |= EngineLoop.Invoke(mb, methodName, value, true);
			return received;
		}

		public static GameObject Find(string name)
		{
			if (name == null) return null;
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject go in sceneObjects)
			{
				if (go.destroyed || !go.activeInHierarchy || go.name != path[path.Length - 1]) continue;
				Transform t = go.transform;
				bool match = true;
				for (int i = path.Length - 2; i >= 0 && match; i--)
				{
					t = t.parent;
					match = t != null && t.name == path[i];
				}
				if (match && (!name.StartsWith("/") || t.parent == null)) return go;
			}
			return null;
		}
	}
}
