// Stand-in for the Unity engine: coroutines and the yield instructions they wait on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal bool done;
		internal readonly List<Routine> waiters = new List<Routine>();
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame
	{
	}

	// One running coroutine: a stack of enumerators (an IEnumerator yielded directly runs nested)
	// and what it waits on.
	internal sealed class Routine
	{
		readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		readonly Coroutine handle;
		internal bool stopped;
		object wait;
		int waitFrame;
		double waitUntil;

		internal Routine(MonoBehaviour owner, IEnumerator routine, Coroutine handle)
		{
			this.owner = owner;
			this.handle = handle;
			stack.Push(routine);
		}

		internal bool Finished { get { return stopped || handle.done; } }

		internal bool WaitsForEndOfFrame { get { return wait is WaitForEndOfFrame; } }

		// Whether it may go on in this frame's coroutine phase.
		internal bool Ready
		{
			get
			{
				if (Finished || wait is WaitForEndOfFrame || wait is Coroutine) return false;
				if (Time.frameCount <= waitFrame) return false;
				WaitForSeconds w = wait as WaitForSeconds;
				if (w != null) return Time.timeValue + 1e-6 >= waitUntil;
				WWW www = wait as WWW;
				if (www != null) return www.isDone;
				return true;
			}
		}

		internal void Step()
		{
			wait = null;
			while (!Finished)
			{
				if (stack.Count == 0) { Finish(); return; }
				IEnumerator e = stack.Peek();
				bool moved;
				try
				{
					moved = e.MoveNext();
				}
				catch (Exception ex)
				{
					Debug.LogException(ex);
					Finish();
					return;
				}
				if (stopped) return;
				if (!moved) { stack.Pop(); continue; }
				object y = e.Current;
				IEnumerator nested = y as IEnumerator;
				if (nested != null) { stack.Push(nested); continue; }
				Coroutine c = y as Coroutine;
				if (c != null)
				{
					if (c.done) continue;
					c.waiters.Add(this);
					wait = c;
					return;
				}
				wait = y;
				waitFrame = Time.frameCount;
				WaitForSeconds w = y as WaitForSeconds;
				if (w != null) waitUntil = Time.timeValue + w.seconds;
				return;
			}
		}

		void Finish()
		{
			handle.done = true;
			owner.routines.Remove(this);
			foreach (Routine r in handle.waiters.ToArray())
				if (!r.Finished) r.Step();
			handle.waiters.Clear();
		}
	}
}
