// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (Unity engine, not available here): messages, coroutines, Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public partial class Component : Object
	{
		[NonSerialized] internal GameObject gameObjectField;
		[NonSerialized] internal bool awakened;

		public GameObject gameObject { get { return gameObjectField; } internal set { gameObjectField = value; } }
		public Transform transform { get { return gameObjectField?.transform; } }
		public override string name { get { return gameObjectField?.name; } set { if (gameObjectField != null) gameObjectField.name = value; } }

		public T GetComponent<T>() { return gameObjectField.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObjectField.GetComponent(type); }
		public Component GetComponent(string type) { return gameObjectField.GetComponent(type); }
		public T[] GetComponents<T>() { return gameObjectField.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObjectField.GetComponentInChildren<T>(); }
		public Component GetComponentInChildren(Type type) { return gameObjectField.GetComponentInChildren(type); }
		public Component GetComponentInChildren(Type type, bool includeInactive) { return gameObjectField.GetComponentInChildren(type, includeInactive); }
		public Component[] GetComponentsInChildren(Type type) { return gameObjectField.GetComponentsInChildren(type); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return gameObjectField.GetComponentsInChildren(type, includeInactive); }
		public T GetComponentInParent<T>() { return gameObjectField.GetComponentInParent<T>(); }

		public void SendMessage(string methodName) { gameObjectField.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObjectField.SendMessage(methodName, value); }

		internal virtual bool isEnabled { get { return true; } }

		internal void Activate()
		{
			if (!awakened)
			{
				awakened = true;
				if (this is MonoBehaviour mb) EngineLoop.Invoke(mb, "Awake", null, false);
			}
			if (isEnabled && !destroyed && gameObjectField.activeInHierarchy) OnEnabled();
		}
		internal void Deactivate() { if (isEnabled && awakened) OnDisabled(); }
		internal virtual void OnEnabled() { }
		internal virtual void OnDisabled() { }

		internal void Destroyed()
		{
			if (destroyed) return;
			if (awakened && this is MonoBehaviour mb) EngineLoop.Invoke(mb, "OnDestroy", null, false);
			destroyed = true;
			if (!(this is Transform)) gameObjectField.components.Remove(this);
		}

		internal void DestroyComponent()
		{
			if (gameObjectField.activeInHierarchy) Deactivate();
			Destroyed();
		}
	}

	public class Behaviour : Component
	{
		[SerializeField] bool enabledField = true;

		public bool enabled
		{
			get { return enabledField; }
			set
			{
				if (enabledField == value) return;
				enabledField = value;
				if (!awakened || destroyed || gameObject == null || !gameObject.activeInHierarchy) return;
				if (value) OnEnabled(); else OnDisabled();
			}
		}
		public bool isActiveAndEnabled { get { return enabledField && gameObject != null && gameObject.activeInHierarchy; } }
		internal override bool isEnabled { get { return enabledField; } }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool started;
		[NonSerialized] internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		[NonSerialized] internal readonly List<EngineLoop.InvokeTimer> invokes = new List<EngineLoop.InvokeTimer>();

		internal override void OnEnabled() { EngineLoop.Invoke(this, "OnEnable", null, false); }
		internal override void OnDisabled()
		{
			EngineLoop.Invoke(this, "OnDisable", null, false);
			if (!gameObject.activeInHierarchy || destroyed) StopAllCoroutines();
		}

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			var co = new Coroutine(this, routine, null);
			coroutines.Add(co);
			co.Step();
			return co;
		}
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			object result = EngineLoop.Call(this, methodName, value, out bool found);
			if (!found) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			Coroutine co = StartCoroutine(result as IEnumerator);
			if (co != null) co.methodName = methodName;
			return co;
		}
		public void StopCoroutine(Coroutine routine) { routine?.Stop(); }
		public void StopAllCoroutines() { foreach (Coroutine c in coroutines.ToArray()) c.Stop(); }

		public void Invoke(string methodName, float time) { invokes.Add(new EngineLoop.InvokeTimer(methodName, Time.time + time, -1f)); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { invokes.Add(new EngineLoop.InvokeTimer(methodName, Time.time + time, repeatRate)); }
		public void CancelInvoke() { invokes.Clear(); }
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// Unity also calls the new object's Awake and OnEnable; this stub only runs its
		/// constructor.
		/// </summary>
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}
}
