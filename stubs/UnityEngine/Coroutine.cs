// Stand-in for the Unity engine: coroutines, yield instructions and AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		internal float progressValue;
		internal virtual bool IsDoneNow() => done;
		internal virtual float ProgressNow() => done ? 1f : progressValue;
		public bool isDone => IsDoneNow();
		public float progress => ProgressNow();
		public bool allowSceneActivation { get; set; } = true;
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal string methodName;
		internal bool finished;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waitingFor;
		float resumeTime;
		int stepFrame = -1;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
			stack.Push(routine);
		}

		internal void Stop()
		{
			finished = true;
			EngineHost.coroutines.Remove(this);
		}

		internal bool Ready(bool endOfFrame)
		{
			if (finished) return false;
			if (waitingFor is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || stepFrame == Time.frameCount) return false;
			switch (waitingFor)
			{
				case null: return true;
				case WaitForSeconds _: return Time.time >= resumeTime - 1e-4f;
				case Coroutine c: return c.finished;
			}
			// Any yielded object with a public bool isDone is polled until it is true; Unity polls
			// only its own AsyncOperation types and resumes on the next frame after any other
			// object.
			PropertyInfo done = waitingFor.GetType().GetProperty("isDone", BindingFlags.Public | BindingFlags.Instance);
			return done == null || done.PropertyType != typeof(bool) || (bool)done.GetValue(waitingFor);
		}

		internal void Step()
		{
			stepFrame = Time.frameCount;
			while (!finished)
			{
				IEnumerator top = stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e)
				{
					EngineHost.LogException(e);
					Stop();
					return;
				}
				if (finished) return;
				if (!moved)
				{
					stack.Pop();
					if (stack.Count == 0) { Stop(); return; }
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested) { stack.Push(nested); continue; }
				waitingFor = current;
				if (current is WaitForSeconds w) resumeTime = Time.time + w.seconds;
				return;
			}
		}
	}
}
