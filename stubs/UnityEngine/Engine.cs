// Stand-in for the Unity engine: the scene and the frame loop (Start, FixedUpdate, 2D physics, Update,
// coroutines, end-of-frame destroys) that the Player and the tests drive.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 30f;

		static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Routine> routines = new List<Routine>();
		static readonly List<KeyValuePair<Object, double>> toDestroy = new List<KeyValuePair<Object, double>>();
		static readonly Stopwatch clock = Stopwatch.StartNew();
		static double lastFrameWall;
		internal static volatile int generation;

		// Every live GameObject of the scene, roots and children, in creation order.
		public static IEnumerable<GameObject> Objects
		{
			get { return scene.Where(go => !go.destroyed && !InTemplate(go)).ToArray(); }
		}

		static bool InTemplate(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parentTransform)
				if (t.gameObject.template) return true;
			return false;
		}

		internal static void AddToScene(GameObject root)
		{
			scene.Add(root);
			foreach (Transform child in root.transform.children) AddToScene(child.gameObject);
			foreach (Component c in root.components)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (!ReferenceEquals(mb, null)) behaviours.Add(mb);
				Physics2D.Register(c);
			}
		}

		// Runs one frame of FrameTime seconds scaled by Time.timeScale. While a WWW is pending the
		// frame waits for real time to catch up, so a request's time-out counts wall time.
		public static void Frame()
		{
			if (WWW.pending > 0)
			{
				double wait = lastFrameWall + FrameTime - clock.Elapsed.TotalSeconds;
				if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
			}
			lastFrameWall = clock.Elapsed.TotalSeconds;

			Time.frameCount++;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.timeValue += Time.deltaTime;

			MonoBehaviour[] all = behaviours.ToArray();
			foreach (MonoBehaviour mb in all)
				if (!mb.started && mb.isActiveAndEnabled)
				{
					mb.started = true;
					Messages.Send(mb, "Start");
				}
			foreach (MonoBehaviour mb in all)
				if (mb.started && mb.isActiveAndEnabled) Messages.Send(mb, "FixedUpdate");
			Physics2D.Step();
			foreach (MonoBehaviour mb in all)
				if (mb.started && mb.isActiveAndEnabled) Messages.Send(mb, "Update");

			foreach (Routine r in routines.ToArray())
				if (r.Ready) r.Step();
			foreach (Routine r in routines.ToArray())
				if (!r.Finished && r.WaitsForEndOfFrame) r.Step();

			foreach (var d in toDestroy.ToArray())
				if (d.Value <= Time.timeValue + 1e-6)
				{
					toDestroy.Remove(d);
					if (d.Key) DestroyNow(d.Key);
				}
			routines.RemoveAll(r => r.Finished);
			behaviours.RemoveAll(mb => mb.destroyed);
			scene.RemoveAll(go => go.destroyed);
		}

		// Runs frames until done() holds or maxSeconds of game time have passed; returns done().
		public static bool RunUntil(Func<bool> done, float maxSeconds)
		{
			double elapsed = 0;
			while (!done() && elapsed < maxSeconds)
			{
				Frame();
				elapsed += Time.timeScale > 0f ? Time.deltaTime : FrameTime;
			}
			return done();
		}

		public static void Run(float seconds)
		{
			RunUntil(() => false, seconds);
		}

		// Destroys the whole scene and clears PlayerPrefs, Time and coroutine state.
		public static void Reset()
		{
			foreach (GameObject go in scene.ToArray())
				if (!go.destroyed && go.transform.parentTransform == null) DestroyNow(go);
			scene.Clear();
			behaviours.Clear();
			routines.Clear();
			toDestroy.Clear();
			Physics2D.Clear();
			Resources.Clear();
			PlayerPrefs.Clear();
			generation++;
			WWW.pending = 0;
			Time.timeValue = 0;
			Time.frameCount = 0;
			Time.deltaTime = 0f;
			Time.timeScale = 1f;
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			toDestroy.Add(new KeyValuePair<Object, double>(obj, Time.timeValue + t));
		}

		internal static void DestroyNow(Object obj)
		{
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null)
			{
				Transform p = go.transform.parentTransform;
				if (p != null) p.children.Remove(go.transform);
				go.transform.parentTransform = null;
				MarkDestroyed(go);
			}
			else if (comp is Transform)
				DestroyNow(comp.gameObject);
			else if (comp != null)
			{
				comp.gameObject.components.Remove(comp);
				Kill(comp);
			}
			else
				obj.destroyed = true;
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) Kill(c);
			foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
		}

		static void Kill(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (!ReferenceEquals(mb, null)) mb.StopAllCoroutines();
			c.destroyed = true;
		}
	}

	// The Flappy mini-game's physics, kept small: bodies move by their velocity and gravity, and the
	// trigger/collision messages go out when two boxes (position and size from the transforms and the
	// box collider) start to overlap.
	static class Physics2D
	{
		const float Gravity = -9.81f;
		// Velocities are in world units; NGUI's root lays the UI out on a 960-pixel height
		// (UIAutoScale), so a world unit is 480 of the UI's units.
		const float UnitPixels = 480f;
		internal static readonly HashSet<GameObject> objects = new HashSet<GameObject>();
		static HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>();

		// Takes part: an object with a Rigidbody2D, a Collider2D or a behaviour that handles the 2D messages.
		internal static void Register(Component c)
		{
			if (c is Rigidbody2D || c is Collider2D
				|| (c is MonoBehaviour && (Messages.HasAny(c.GetType(), "OnTriggerEnter2D") || Messages.HasAny(c.GetType(), "OnCollisionEnter2D"))))
				objects.Add(c.gameObject);
		}

		internal static void Step()
		{
			if (objects.Count == 0) return;
			objects.RemoveWhere(go => go.destroyed);
			float dt = Time.deltaTime;
			var live = new List<GameObject>();
			foreach (GameObject go in objects)
			{
				if (!go.activeInHierarchy) continue;
				Collider2D col = Collider(go);
				if (!ReferenceEquals(col, null) && !col.enabled) continue;
				live.Add(go);
				Rigidbody2D body = Body(go);
				if (ReferenceEquals(body, null) || body.sleeping) continue;
				body.velocity.y += Gravity * body.gravityScale * dt;
				go.transform.position += new Vector3(body.velocity.x * dt, body.velocity.y * dt, 0f) * UnitPixels;
			}
			var now = new HashSet<(GameObject, GameObject)>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
				{
					GameObject a = live[i], b = live[j];
					if (ReferenceEquals(Body(a), null) && ReferenceEquals(Body(b), null)) continue;
					if (!Overlap(a, b)) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					Enter(a, b);
					Enter(b, a);
				}
			touching = now;
		}

		static Collider2D Collider(GameObject go)
		{
			return go.components.OfType<Collider2D>().FirstOrDefault();
		}

		static Rigidbody2D Body(GameObject go)
		{
			return go.components.OfType<Rigidbody2D>().FirstOrDefault();
		}

		static bool Overlap(GameObject a, GameObject b)
		{
			Vector3 pa = Centre(a), pb = Centre(b);
			Vector3 sa = Size(a), sb = Size(b);
			return Math.Abs(pa.x - pb.x) * 2f < Math.Abs(sa.x) + Math.Abs(sb.x)
				&& Math.Abs(pa.y - pb.y) * 2f < Math.Abs(sa.y) + Math.Abs(sb.y);
		}

		static Vector3 Size(GameObject go)
		{
			Collider2D col = Collider(go);
			Vector3 s = go.transform.lossyScale;
			return ReferenceEquals(col, null) ? s : new Vector3(s.x * col.size.x, s.y * col.size.y, s.z);
		}

		static Vector3 Centre(GameObject go)
		{
			Collider2D col = Collider(go);
			Vector3 p = go.transform.position, s = go.transform.lossyScale;
			return ReferenceEquals(col, null) ? p : new Vector3(p.x + s.x * col.offset.x, p.y + s.y * col.offset.y, p.z);
		}

		static void Enter(GameObject self, GameObject other)
		{
			Collider2D otherCollider = Collider(other);
			foreach (MonoBehaviour mb in self.components.OfType<MonoBehaviour>().ToArray())
			{
				if (mb.destroyed) continue;
				MethodInfo trigger = Messages.Find(mb.GetType(), "OnTriggerEnter2D", otherCollider);
				if (trigger != null) Messages.Invoke(trigger, mb, trigger.GetParameters().Length == 1 ? new object[] { otherCollider } : null);
				MethodInfo collision = Messages.Find(mb.GetType(), "OnCollisionEnter2D", null);
				if (collision != null) Messages.Invoke(collision, mb, collision.GetParameters().Length == 1 ? new object[] { new Collision2D { collider = otherCollider } } : null);
			}
		}

		internal static void Clear()
		{
			objects.Clear();
			touching.Clear();
		}
	}
}
