// Stand-in for the Unity engine: GameObject (activation, components, lookup, messages).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		// A prefab template (a Resources placeholder, or a wired field the code instantiates): it and
		// its children are outside the scene and never active.
		internal bool template;
		// A placeholder object: it gets a component the moment code asks for one (see AutoAdd).
		internal bool autoComponents;
		// A lookup has grown one of the game's scripts on it: the prefab it stands for holds that one.
		internal bool grewScript;
		readonly Transform trans;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool addToScene)
		{
			this.name = name;
			trans = new Transform();
			trans.owner = this;
			components.Add(trans);
			if (addToScene) Engine.AddToScene(this);
		}

		public Transform transform { get { return trans; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return activeSelfValue; } }

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || !activeSelfValue || template) return false;
				Transform p = trans.parentTransform;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			bool was = activeInHierarchy;
			activeSelfValue = value;
			ActivationChanged(this, was);
		}

		internal static void ActivationChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (!was && now) Activate(go);
			else if (was && !now) Deactivate(go);
		}

		// Awake (once) and OnEnable for every behaviour that has just become active in the hierarchy.
		internal static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (!ReferenceEquals(mb, null)) mb.BecameActive();
			}
			foreach (Transform child in go.trans.children.ToArray())
				if (child.gameObject.activeSelfValue) Activate(child.gameObject);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (!ReferenceEquals(mb, null)) mb.StopAllCoroutines();
			}
			foreach (Transform child in go.trans.children.ToArray())
				if (child.gameObject.activeSelfValue) Deactivate(child.gameObject);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return trans;
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.owner = this;
			components.Add(c);
			Physics2D.Register(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (!ReferenceEquals(mb, null))
			{
				Engine.behaviours.Add(mb);
				Wiring.Wire(mb);
				if (activeInHierarchy) mb.BecameActive();
			}
			return c;
		}

		static readonly Dictionary<string, Type> typesByName = new Dictionary<string, Type>();

		public Component AddComponent(string className)
		{
			Type type;
			lock (typesByName)
			{
				if (!typesByName.TryGetValue(className, out type))
				{
					type = AppDomain.CurrentDomain.GetAssemblies()
						.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
						.FirstOrDefault(t => t.Name == className && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract);
					typesByName[className] = type;
				}
			}
			if (type == null)
			{
				Debug.LogError("AddComponent: no component type named " + className);
				return null;
			}
			return AddComponent(type);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T) return (T)(object)c;
			return AutoAdd<T>(grewScript);
		}

		// Grows the component the prefab would hold; but of the game's own scripts (not the engine's
		// or NGUI's parts) only the prefab's one: none where holdsScript says the object has it
		// already, as code asks for other scripts to see which kind of object it has.
		T AutoAdd<T>(bool holdsScript)
		{
			Type t = typeof(T) == typeof(Collider) ? typeof(BoxCollider) : typeof(T);
			bool script = typeof(MonoBehaviour).IsAssignableFrom(t) && t.Assembly.GetName().Name == "Game";
			if (!autoComponents || destroyed || !typeof(Component).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || script && holdsScript)
				return default(T);
			grewScript |= script;
			return (T)(object)AddComponent(t);
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (c.GetType().Name == type) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return InChildren<T>(false);
		}

		// A script's lookup over its own object and children (own) finds only the game's scripts they
		// really hold, as a form asks whether its result panel is there yet.
		internal T InChildren<T>(bool own)
		{
			T found = FindInChildren<T>(this);
			return found != null ? found : AutoAdd<T>(own);
		}

		static T FindInChildren<T>(GameObject go)
		{
			if (!go.activeInHierarchy) return default(T);
			foreach (Component c in go.components)
				if (c is T) return (T)(object)c;
			foreach (Transform child in go.trans.children)
			{
				T found = FindInChildren<T>(child.gameObject);
				if (found != null) return found;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			Collect(this, includeInactive, list);
			// A placeholder with none grows a child carrying one, as prefabs hold their parts in children.
			if (list.Count == 0 && autoComponents && !destroyed && trans.GetChild(trans.childCount).gameObject.GetComponent<T>() is T grown) list.Add(grown);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			list.AddRange(go.components.OfType<T>());
			foreach (Transform child in go.trans.children) Collect(child.gameObject, includeInactive, list);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.Objects)
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null);
		}

		// Calls methodName on every MonoBehaviour of the object, whatever its access, passing the
		// argument to a one-parameter method and leaving it out for a method that takes none.
		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (ReferenceEquals(mb, null) || mb.destroyed) continue;
				MethodInfo m = Messages.Find(mb.GetType(), methodName, value);
				if (m == null) continue;
				received = true;
				Messages.Invoke(m, mb, m.GetParameters().Length == 1 ? new[] { value } : null);
			}
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public Animation animation { get { return GetComponent<Animation>(); } }

		public Collider collider { get { return GetComponent<Collider>(); } }

		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	}
}
