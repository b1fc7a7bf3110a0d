// Stand-in for the Unity engine: Object, the base of every engine object (lifetime, Instantiate, Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNull(exists);
		}

		public override bool Equals(object other)
		{
			return this == other as Object;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		internal Object MemberwiseCopy()
		{
			return (Object)MemberwiseClone();
		}

		public static Object Instantiate(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp == null)
			{
				// This is a shallow copy in this stub, where Unity clones the object's serialised
				// state.
				Object copy = original.MemberwiseCopy();
				copy.destroyed = false;
				return copy;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject source = go != null ? go : comp.gameObject;
			GameObject clone = CloneTree(source, null, map);
			clone.name = source.name + "(Clone)";
			foreach (Object o in map.Values)
			{
				MonoBehaviour mb = o as MonoBehaviour;
				if (!ReferenceEquals(mb, null)) RemapFields(mb, map);
			}
			Engine.AddToScene(clone);
			if (clone.activeInHierarchy) GameObject.Activate(clone);
			return go != null ? clone : (Object)map[comp];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var dst = new GameObject(src.name, false);
			dst.autoComponents = src.autoComponents;
			dst.grewScript = src.grewScript;
			dst.template = parent != null && src.template;
			dst.activeSelfValue = src.activeSelfValue;
			map[src] = dst;
			map[src.transform] = dst.transform;
			Transform st = src.transform, dt = dst.transform;
			dt.localPosition = st.localPosition;
			dt.localScale = st.localScale;
			dt.localRotation = st.localRotation;
			if (parent != null) { dt.parentTransform = parent; parent.children.Add(dt); }
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				// This copies every field, including ones Unity would not serialise and would
				// leave at their initial values on the clone. Reference-type fields other than
				// Objects, arrays and Lists stay shared with the source, unlike Unity's deep copy
				// of serialisable classes.
				Component copy = (Component)c.MemberwiseCopy();
				copy.owner = dst;
				copy.destroyed = false;
				MonoBehaviour mb = copy as MonoBehaviour;
				if (!ReferenceEquals(mb, null)) mb.ResetRuntimeState();
				dst.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in st.children) CloneTree(child.gameObject, dt, map);
			return dst;
		}

		// Unity's rule: references to objects inside the cloned tree point at their clones;
		// delegates are not serialised, so a clone starts without subscribers.
		static void RemapFields(MonoBehaviour mb, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Wiring.InstanceFields(mb.GetType()))
			{
				object value = f.GetValue(mb);
				if (value == null) continue;
				if (value is Delegate) { f.SetValue(mb, null); continue; }
				Object o = value as Object;
				if (!ReferenceEquals(o, null))
				{
					Object mapped;
					if (map.TryGetValue(o, out mapped)) f.SetValue(mb, mapped);
					continue;
				}
				Array array = value as Array;
				if (array != null)
				{
					Array copy = (Array)array.Clone();
					for (int i = 0; i < copy.Length; i++) copy.SetValue(Map(copy.GetValue(i), map), i);
					f.SetValue(mb, copy);
					continue;
				}
				Type t = value.GetType();
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				{
					IList list = (IList)Activator.CreateInstance(t);
					foreach (object item in (IList)value) list.Add(Map(item, map));
					f.SetValue(mb, list);
				}
			}
		}

		static object Map(object item, Dictionary<Object, Object> map)
		{
			Object o = item as Object;
			Object mapped;
			if (!ReferenceEquals(o, null) && map.TryGetValue(o, out mapped)) return mapped;
			return item;
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Engine.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj)) return;
			Engine.DestroyNow(obj);
		}

		public static void DestroyObject(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void DestroyObject(Object obj, float t)
		{
			Destroy(obj, t);
		}

		/// <summary>
		/// Empty in this stub, whereas Unity keeps the object alive across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
		}
	}
}
