// Stand-in for Unity's coroutines and yield instructions (Unity engine, not available here): nested IEnumerators, waits, Stop*.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		public virtual bool isDone { get; internal set; }
		/// <summary>
		/// Here progress is only 0 or 1, following isDone; Unity's AsyncOperation reports fractions
		/// while the operation runs.
		/// </summary>
		public virtual float progress { get { return isDone ? 1f : 0f; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator root;
		internal string methodName;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool finished;
		Func<bool> waitingFor;
		int notBeforeFrame;
		internal bool atEndOfFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			root = routine;
			this.methodName = methodName;
			stack.Push(routine);
		}

		internal bool IsReady(bool endOfFramePhase)
		{
			if (finished || atEndOfFrame != endOfFramePhase) return false;
			if (!endOfFramePhase && Time.frameCount < notBeforeFrame) return false;
			return waitingFor == null || waitingFor();
		}

		internal void Stop()
		{
			finished = true;
			owner.coroutines.Remove(this);
		}

		internal void Step()
		{
			waitingFor = null;
			atEndOfFrame = false;
			while (!finished)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					Stop();
					return;
				}
				if (finished) return;
				if (!more)
				{
					stack.Pop();
					if (stack.Count == 0) { Stop(); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested && !(y is CustomYieldInstruction))
				{
					stack.Push(nested);
					continue;
				}
				Wait(y);
				return;
			}
		}

		void Wait(object y)
		{
			notBeforeFrame = Time.frameCount + 1;
			switch (y)
			{
				case WaitForSeconds w:
					float until = Time.time + w.seconds;
					waitingFor = () => Time.time >= until;
					break;
				case WaitForEndOfFrame _:
					atEndOfFrame = true;
					break;
				case Coroutine c:
					waitingFor = () => c.finished;
					notBeforeFrame = 0;
					break;
				case CustomYieldInstruction ci:
					waitingFor = () => !ci.keepWaiting;
					break;
				case AsyncOperation op:
					waitingFor = () => op.isDone;
					break;
			}
		}
	}
}
