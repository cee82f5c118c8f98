// Stand-in for the Unity engine (the host), which is not rebuilt here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) { Debug.Log(message); }

		// Runs the routine at once up to its first yield.
		public Coroutine StartCoroutine(IEnumerator routine) { return start(routine, null); }

		// Finds the IEnumerator method by name, non-public ones too.
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Host.findMethod(GetType(), methodName, value == null ? 0 : 1) ?? Host.findMethod(GetType(), methodName, 1);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
			return start((IEnumerator)m.Invoke(this, args), methodName);
		}

		Coroutine start(IEnumerator routine, string methodName)
		{
			if (!go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.owner = this;
			co.methodName = methodName;
			co.stack.Push(routine);
			Host.routines.Add(co);
			co.step();
			return co;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in Host.routines) if (co.owner == this && co.methodName == methodName) co.done = true;
		}

		public void StopAllCoroutines() { Host.stopRoutines(this); }

		// Calls the named method (non-public ones too) after time seconds of game time.
		public void Invoke(string methodName, float time)
		{
			Host.invokes.Add(new Host.Invocation { owner = this, methodName = methodName, due = Time.time + time, frame = Time.frameCount });
		}
	}

	public class YieldInstruction
	{
	}

	// Waits in game time, so it stops while Time.timeScale is 0.
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal object waitFor;
		internal float waitUntil;
		internal int resumeFrame;

		internal bool ready
		{
			get
			{
				if (Time.frameCount < resumeFrame) return false;
				if (waitFor is WaitForSeconds) return Time.time >= waitUntil;
				if (waitFor is Coroutine) return ((Coroutine)waitFor).done;
				if (waitFor is AsyncOperation) return ((AsyncOperation)waitFor).isDone;
				return true;
			}
		}

		// Runs until the next yield; a yielded IEnumerator runs to its end first.
		internal void step()
		{
			while (!done)
			{
				IEnumerator e = stack.Peek();
				bool more;
				try
				{
					more = e.MoveNext();
				}
				catch (Exception ex)
				{
					Host.report(ex);
					done = true;
					return;
				}
				if (done) return;
				if (!more)
				{
					stack.Pop();
					if (stack.Count == 0) done = true;
					continue;
				}
				object y = e.Current;
				if (y is IEnumerator)
				{
					stack.Push((IEnumerator)y);
					continue;
				}
				waitFor = y;
				resumeFrame = Time.frameCount + 1;
				if (y is WaitForSeconds) waitUntil = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}
}
