// Stand-in for the Unity engine: scene wiring in place of the inspector. A new behaviour's serialised
// fields of GameObject or component type (or Object, as a prefab) that are still null get a new child object named after the field
// (placed, with its box collider, where FieldLengths.cs gives the inspector's geometry).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Wiring
	{
		static readonly Dictionary<Type, FieldInfo[]> instanceFields = new Dictionary<Type, FieldInfo[]>();

		// Every instance field of a behaviour class and its bases down to MonoBehaviour.
		internal static FieldInfo[] InstanceFields(Type type)
		{
			FieldInfo[] fields;
			if (instanceFields.TryGetValue(type, out fields)) return fields;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
			fields = list.ToArray();
			instanceFields[type] = fields;
			return fields;
		}

		// Fields Unity serialises: public or [SerializeField], not readonly, not [NonSerialized].
		static bool Serialised(FieldInfo f)
		{
			return (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false);
		}

		static bool Wireable(Type t)
		{
			return t == typeof(GameObject) || t == typeof(Object) || typeof(Component).IsAssignableFrom(t);
		}

		internal static void Wire(MonoBehaviour mb)
		{
			foreach (FieldInfo f in InstanceFields(mb.GetType()))
			{
				if (!Serialised(f) || FieldLengths.SetByCode(f)) continue;
				Type t = f.FieldType;
				object value = f.GetValue(mb);
				if (Wireable(t))
				{
					if (value == null) f.SetValue(mb, Make(mb, t, f.Name, FieldLengths.IsPrefab(f) || t == typeof(Object)));
					if (value == null) FieldLengths.Place(f, f.GetValue(mb));
				}
				else if (t.IsArray && t.GetArrayRank() == 1 && Wireable(t.GetElementType()))
				{
					// An array the field initialiser made keeps its length; its empty slots are filled.
					Array array = (Array)value ?? Array.CreateInstance(t.GetElementType(), FieldLengths.Of(f));
					for (int i = 0; i < array.Length; i++)
						if (array.GetValue(i) == null) array.SetValue(Make(mb, t.GetElementType(), f.Name + i, FieldLengths.IsPrefab(f)), i);
					f.SetValue(mb, array);
				}
				else if ((value == null || FieldLengths.Of(f) > 0 && ((IList)value).Count == 0) && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Wireable(t.GetGenericArguments()[0]))
				{
					// A list the field initialiser left empty is filled as the prefab fills it.
					int n = FieldLengths.Of(f);
					IList list = (IList)Activator.CreateInstance(t);
					for (int i = 0; i < n; i++) list.Add(FieldLengths.Face(f, Make(mb, t.GetGenericArguments()[0], f.Name + i, FieldLengths.IsPrefab(f)), i));
					f.SetValue(mb, list);
				}
				else if (value == null)
				{
					// Unity's serialiser never leaves a serialised string, array, list or [Serializable]
					// object null: it reads them back empty.
					if (t == typeof(string)) f.SetValue(mb, string.Empty);
					else if (t.IsArray && t.GetArrayRank() == 1)
					{
						// Art the table gives a length (a clip the code picks at random) comes back as blank placeholders.
						Array array = Array.CreateInstance(t.GetElementType(), FieldLengths.Of(f));
						for (int i = 0; i < array.Length; i++) array.SetValue(Activator.CreateInstance(t.GetElementType()), i);
						f.SetValue(mb, array);
					}
					else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(mb, Activator.CreateInstance(t));
					else if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null) f.SetValue(mb, Activator.CreateInstance(t));
				}
			}
		}

		// A child of mb's object carrying the component; for a field the code instantiates, a template
		// (kept out of the scene and the hierarchy, as a prefab is) whose clones are live. A behaviour-typed field whose type is already on
		// mb's object or above it (so also any type being wired higher up the chain) points at that
		// behaviour instead, or stays null if that is mb itself.
		static object Make(MonoBehaviour mb, Type t, string name, bool prefab)
		{
			if (!prefab && typeof(MonoBehaviour).IsAssignableFrom(t))
				for (Transform p = mb.transform; p != null; p = p.parentTransform)
					foreach (Component c in p.gameObject.components)
						if (t.IsInstanceOfType(c)) return ReferenceEquals(c, mb) ? null : c;
			if (t == typeof(Collider)) t = typeof(BoxCollider);
			if (t.IsAbstract || t.IsInterface) return null;
			var go = new GameObject(name);
			go.autoComponents = true;
			go.template = prefab;
			// A template stays outside the hierarchy, as a prefab asset does, so code that clears a
			// list's children doesn't destroy it.
			if (!prefab) go.transform.parent = mb.transform;
			if (t != typeof(GameObject) && t != typeof(Object)) return go.AddComponent(t);
			Type held = HeldBehaviour(mb.GetType(), name);
			if (!prefab && held != null && t == typeof(GameObject)) go.AddComponent(held);
			return go;
		}

		static readonly Dictionary<string, Type> heldBehaviours = new Dictionary<string, Type>();

		// The behaviour a GameObject field's object holds in the scene: the one class of the game named
		// as the field (or ending so: congHienGroup, LienMinhCongHienGroup) with a serialised field that
		// points back at the owner's class, as a panel script points at its form.
		static Type HeldBehaviour(Type owner, string field)
		{
			string key = owner.FullName + "." + field;
			Type held;
			if (heldBehaviours.TryGetValue(key, out held)) return held;
			var found = new List<Type>();
			foreach (Type c in owner.Assembly.GetTypes())
			{
				if (!typeof(MonoBehaviour).IsAssignableFrom(c) || c.IsAbstract || !c.Name.EndsWith(field, StringComparison.OrdinalIgnoreCase)) continue;
				foreach (FieldInfo f in InstanceFields(c))
					if (Serialised(f) && f.FieldType == owner) { found.Add(c); break; }
			}
			held = found.Count == 1 ? found[0] : null;
			heldBehaviours[key] = held;
			return held;
		}
	}
}
