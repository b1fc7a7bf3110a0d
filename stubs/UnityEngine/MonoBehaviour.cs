// Stand-in for the Unity engine: MonoBehaviour (lifecycle messages, coroutines) and calling messages by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal List<Routine> routines = new List<Routine>();

		internal void ResetRuntimeState()
		{
			awoken = false;
			started = false;
			routines = new List<Routine>();
		}

		internal bool isActiveAndEnabled
		{
			get { return !destroyed && enabled && owner.activeInHierarchy; }
		}

		internal void BecameActive()
		{
			if (destroyed) return;
			if (!awoken)
			{
				awoken = true;
				Messages.Send(this, "Awake");
			}
			if (enabled && !destroyed && owner.activeInHierarchy) Messages.Send(this, "OnEnable");
		}

		/// <summary>
		/// Turning a behaviour off sends no OnDisable in this stub, unlike Unity, which calls
		/// OnDisable when a behaviour is disabled.
		/// </summary>
		internal override void EnabledChanged()
		{
			if (enabled && awoken && owner.activeInHierarchy) Messages.Send(this, "OnEnable");
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var handle = new Coroutine();
			if (!owner.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				handle.done = true;
				return handle;
			}
			var r = new Routine(this, routine, handle);
			routines.Add(r);
			Engine.routines.Add(r);
			r.Step();
			return handle;
		}

		public void StopAllCoroutines()
		{
			foreach (Routine r in routines) r.stopped = true;
			routines.Clear();
		}
	}

	// Unity messages (Awake, Start, Update, ...) and SendMessage: found by name on the class or its
	// bases, whatever their access.
	static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo[] Candidates(Type type, string name)
		{
			MethodInfo[] found;
			var key = (type, name);
			if (cache.TryGetValue(key, out found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition
						&& !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition())) list.Add(m);
			found = list.ToArray();
			cache[key] = found;
			return found;
		}

		internal static bool HasAny(Type type, string name)
		{
			return Candidates(type, name).Length > 0;
		}

		// The method a message goes to: one taking the argument's type if there is one, else one taking none.
		internal static MethodInfo Find(Type type, string name, object arg)
		{
			MethodInfo none = null, one = null;
			foreach (MethodInfo m in Candidates(type, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { if (none == null) none = m; }
				else if (one == null && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) one = m;
			}
			if (arg != null && one != null) return one;
			return none ?? one;
		}

		internal static void Send(MonoBehaviour mb, string name)
		{
			MethodInfo m = Find(mb.GetType(), name, null);
			if (m != null && m.GetParameters().Length == 0) Invoke(m, mb, null);
		}

		internal static void Invoke(MethodInfo m, object target, object[] args)
		{
			try
			{
				m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
		}
	}
}
