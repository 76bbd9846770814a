// Stand-in only (no Unity counterpart): the frame loop that Unity's player runs. A host or a test steps it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal sealed class InvokeTimer
		{
			public readonly string methodName;
			public float time;
			public readonly float repeat;
			public InvokeTimer(string methodName, float time, float repeat) { this.methodName = methodName; this.time = time; this.repeat = repeat; }
		}

		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
		static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

		// Called by every Reset, so that other parts of the stand-in clear their static state.
		public static event Action onReset;

		// Called each frame after Update and the coroutines, before LateUpdate: legacy Animation and AudioSource advance their time here.
		internal static event Action onFrame;

		// Runs frames until the condition holds, Application.Quit() is called or maxFrames have run; returns the frames run.
		public static int Run(int maxFrames, Func<bool> until = null)
		{
			int n = 0;
			while (n < maxFrames && !Application.quitRequested && (until == null || !until()))
			{
				Step();
				n++;
			}
			return n;
		}

		public static void Step()
		{
			Time.BeginFrame();
			foreach (MonoBehaviour mb in Behaviours())
				if (!mb.started && mb.awakened && mb.enabled)
				{
					mb.started = true;
					Invoke(mb, "Start", null, false);
				}
			MouseMessages();
			// FixedUpdate runs exactly once per frame here; Unity runs it on a fixed timestep, so
			// zero or several times in a frame.
			Message("FixedUpdate");
			Message("Update");
			foreach (MonoBehaviour mb in Behaviours(false)) RunInvokes(mb);
			foreach (MonoBehaviour mb in Behaviours(false)) RunCoroutines(mb, false);
			onFrame?.Invoke();
			Message("LateUpdate");
			foreach (Camera camera in Object.FindObjectsOfType<Camera>().Where(c => c.enabled).OrderBy(c => c.depth))
				foreach (Component c in camera.gameObject.components.ToArray())
					if (c is MonoBehaviour mb && mb.enabled && mb.started) Invoke(mb, "OnPreCull", null, false);
			while (GUI.BeginPass())
			{
				foreach (MonoBehaviour mb in Behaviours())
					if (mb.started && mb.gameObject.activeInHierarchy && mb.enabled)
					{
						GUILayout.ResetLayout(); // each script lays out its own controls
						Invoke(mb, "OnGUI", null, false);
					}
				GUI.EndPass();
			}
			foreach (MonoBehaviour mb in Behaviours(false)) RunCoroutines(mb, true);
			FlushDestroyQueue(false);
			Input.EndFrame();
		}

		// Stand-in only: the host sends Unity's application messages (OnApplicationQuit, OnApplicationFocus(bool), OnApplicationPause(bool)) to every active behaviour.
		public static void SendApplicationMessage(string name, object value = null)
		{
			foreach (MonoBehaviour mb in Behaviours())
				Invoke(mb, name, value, false);
		}

		static GameObject mouseOver, mouseDownOn;

		// OnMouseEnter/Exit/Down/Up/UpAsButton go to the GUI element or collider under the mouse, as the cameras see it.
		static void MouseMessages()
		{
			GameObject hit = ObjectUnderMouse();
			if (mouseOver && mouseOver != hit) mouseOver.Deliver("OnMouseExit", null);
			if (hit && hit != mouseOver) hit.Deliver("OnMouseEnter", null);
			mouseOver = hit;
			if (Input.GetMouseButtonDown(0) && hit)
			{
				mouseDownOn = hit;
				hit.Deliver("OnMouseDown", null);
			}
			if (Input.GetMouseButtonUp(0) && mouseDownOn)
			{
				GameObject down = mouseDownOn;
				mouseDownOn = null;
				down.Deliver("OnMouseUp", null);
				if (down == hit) down.Deliver("OnMouseUpAsButton", null);
			}
		}

		static GameObject ObjectUnderMouse()
		{
			foreach (Camera camera in Object.FindObjectsOfType<Camera>().Where(c => c.enabled).OrderByDescending(c => c.depth))
			{
				GUILayer layer = camera.GetComponent<GUILayer>();
				GUIElement element = layer && layer.enabled ? layer.HitTest(Input.mousePosition) : null;
				if (element) return element.gameObject;
				if (Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, float.PositiveInfinity, camera.cullingMask)) return hit.collider.gameObject;
			}
			return null;
		}

		// Clears the scene and the stand-in's static state, for a fresh start.
		public static void Reset()
		{
			foreach (GameObject go in GameObject.sceneObjects.ToArray())
				if (go.transform.parent == null) Object.DestroyNow(go);
			GameObject.sceneObjects.Clear();
			destroyQueue.Clear();
			mouseOver = mouseDownOn = null;
			Time.ResetClock();
			Input.ResetState();
			Application.quitRequested = false;
			onReset?.Invoke();
		}

		static IEnumerable<MonoBehaviour> Behaviours(bool enabledOnly = true)
		{
			foreach (GameObject go in GameObject.sceneObjects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed && (!enabledOnly || mb.enabled)) yield return mb;
			}
		}

		static void Message(string name)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.started && mb.gameObject.activeInHierarchy && mb.enabled) Invoke(mb, name, null, false);
		}

		static void RunInvokes(MonoBehaviour mb)
		{
			foreach (InvokeTimer t in mb.invokes.ToArray())
			{
				if (Time.time < t.time || !mb.invokes.Contains(t)) continue;
				if (t.repeat > 0f) t.time += t.repeat; else mb.invokes.Remove(t);
				Invoke(mb, t.methodName, null, false);
			}
		}

		static void RunCoroutines(MonoBehaviour mb, bool endOfFrame)
		{
			foreach (Coroutine c in mb.coroutines.ToArray())
				if (c.IsReady(endOfFrame)) c.Step();
		}

		internal static void ScheduleDestroy(Object obj, float time)
		{
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, time));
		}

		// Destroys what Destroy() queued; Unity does this at the end of the frame.
		public static void FlushDestroyQueue(bool all)
		{
			foreach (var pair in destroyQueue.ToArray())
				if (all || Time.time >= pair.Value)
				{
					destroyQueue.Remove(pair);
					Object.DestroyNow(pair.Key);
				}
		}

		internal static bool Invoke(MonoBehaviour mb, string name, object value, bool isMessage)
		{
			object result = Call(mb, name, value, out bool found);
			if (result is IEnumerator routine && mb.gameObject.activeInHierarchy) mb.StartCoroutine(routine);
			return found;
		}

		internal static object Call(MonoBehaviour mb, string name, object value, out bool found)
		{
			found = false;
			MethodInfo[] methods = Methods(mb.GetType(), name);
			MethodInfo m = methods.FirstOrDefault(x => x.GetParameters().Length == 1 && (value == null ? !x.GetParameters()[0].ParameterType.IsValueType : x.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
				?? methods.FirstOrDefault(x => x.GetParameters().Length == 0)
				?? methods.FirstOrDefault(x => x.GetParameters().Length == 1);
			if (m == null) return null;
			found = true;
			object[] args = m.GetParameters().Length == 0 ? null : new[] { value ?? Default(m.GetParameters()[0].ParameterType) };
			try { return m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		static object Default(Type t) { return t.IsValueType ? Activator.CreateInstance(t) : null; }

		static MethodInfo[] Methods(Type type, string name)
		{
			if (methodCache.TryGetValue((type, name), out MethodInfo[] found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract && !list.Any(x => x.GetBaseDefinition() == m.GetBaseDefinition())) list.Add(m);
			return methodCache[(type, name)] = list.ToArray();
		}

		public static Type FindType(string name)
		{
			if (typeCache.TryGetValue(name, out Type type)) return type;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
				type = types.FirstOrDefault(t => t.Name == name || t.FullName == name);
				if (type != null) break;
			}
			return typeCache[name] = type;
		}
	}
}
