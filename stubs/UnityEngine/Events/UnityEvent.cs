// Stand-in for UnityEngine.Events.UnityEvent, UnityEvent<T0> and UnityAction (Unity engine, not available here): a list of listeners called in order.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	// Listeners that the host adds stand for the persistent ones of a scene; Instantiate copies the list (the delegates themselves are shared).
	[Serializable]
	public class UnityEvent
	{
		// A persistent listener as the inspector joins it: a method of a target object, with an optional argument, or (dynamic)
		// with the event's own argument.
		[Serializable]
		public class PersistentCall
		{
			public Object target;
			public string methodName;
			public object argument;
			public bool dynamic;
		}

		readonly List<UnityAction> listeners = new List<UnityAction>();
		// Instantiate points a target inside the copied hierarchy at its copy, as Unity does.
		protected readonly List<PersistentCall> persistentCalls = new List<PersistentCall>();

		public void AddListener(UnityAction call) { listeners.Add(call); }

		// Stand-in only (Unity's editor does this in the inspector): joins a method of the target, called with the argument if one is given.
		public void AddPersistentListener(Object target, string methodName, object argument = null)
		{
			persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
		}

		public void Invoke() { Call(null); }

		protected void Call(object eventArgument)
		{
			foreach (PersistentCall call in persistentCalls.ToArray())
			{
				if (call.target == null) continue;
				object argument = call.dynamic ? eventArgument : call.argument;
				int count = call.argument == null && !call.dynamic ? 0 : 1;
				MethodInfo method = call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
					.FirstOrDefault(m => m.Name == call.methodName && m.GetParameters().Length == count && (count == 0 || m.GetParameters()[0].ParameterType.IsInstanceOfType(argument)));
				if (method == null) throw new MissingMethodException(call.target.GetType().Name, call.methodName);
				try { method.Invoke(call.target, count == 0 ? null : new[] { argument }); }
				catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			}
			foreach (UnityAction call in listeners.ToArray()) call();
		}
	}

	// An event with one argument (ScrollRect.onValueChanged, an EventTrigger's entry).
	[Serializable]
	public class UnityEvent<T0> : UnityEvent
	{
		// Stand-in only: joins a method that takes the event's argument (a dynamic call in the inspector).
		public void AddDynamicPersistentListener(Object target, string methodName)
		{
			persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, dynamic = true });
		}

		public void Invoke(T0 arg0) { Call(arg0); }
	}
}
