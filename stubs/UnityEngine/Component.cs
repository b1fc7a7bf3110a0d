// Stand-in for the Unity engine: Component, Behaviour and Transform (hierarchy and local values).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }

		public Transform transform { get { return owner.transform; } }

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public T GetComponent<T>() { return owner.GetComponent<T>(); }

		public T GetComponentInChildren<T>() { return owner.InChildren<T>(true); }

		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { owner.SendMessage(methodName, null); }

		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }

		public ParticleSystem particleSystem { get { return owner.particleSystem; } }

		public Animation animation { get { return owner.animation; } }

		public Collider collider { get { return owner.collider; } }

		public AudioSource audio { get { return owner.audio; } }
	}

	public class Behaviour : Component
	{
		bool enabledValue = true;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value) return;
				enabledValue = value;
				EnabledChanged();
			}
		}

		internal virtual void EnabledChanged()
		{
		}
	}

	public sealed class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition = Vector3.zero;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (ReferenceEquals(parentTransform, value)) return;
				bool was = gameObject.activeInHierarchy;
				if (parentTransform != null) parentTransform.children.Remove(this);
				// Only the parent link changes and localPosition is kept, so the object's world
				// position moves with its new parent; Unity's parent setter keeps the world
				// position and changes the local values instead.
				parentTransform = value;
				if (value != null) value.children.Add(this);
				GameObject.ActivationChanged(gameObject, was);
			}
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		// Turns by the given Euler angles (the code turns about z alone, where they simply add up).
		public void Rotate(Vector3 eulerAngles)
		{
			localRotation = Quaternion.Euler(localRotation.eulerAngles + eulerAngles);
		}

		internal Vector3 lossyScale
		{
			get
			{
				Vector3 s = localScale;
				for (Transform p = parentTransform; p != null; p = p.parentTransform)
					s = new Vector3(s.x * p.localScale.x, s.y * p.localScale.y, s.z * p.localScale.z);
				return s;
			}
		}

		// World position from the chain of local positions and scales (rotation is not applied).
		public Vector3 position
		{
			get
			{
				if (parentTransform == null) return localPosition;
				Vector3 ps = parentTransform.lossyScale;
				Vector3 pp = parentTransform.position;
				return new Vector3(pp.x + localPosition.x * ps.x, pp.y + localPosition.y * ps.y, pp.z + localPosition.z * ps.z);
			}
			set
			{
				if (parentTransform == null) { localPosition = value; return; }
				Vector3 ps = parentTransform.lossyScale;
				Vector3 pp = parentTransform.position;
				localPosition = new Vector3(Div(value.x - pp.x, ps.x), Div(value.y - pp.y, ps.y), Div(value.z - pp.z, ps.z));
			}
		}

		static float Div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		public int childCount { get { return children.Count; } }

		// A placeholder grows the children the code reaches for, as it grows components.
		public Transform GetChild(int index)
		{
			while (gameObject.autoComponents && children.Count <= index) Grow("Child" + children.Count);
			return children[index];
		}

		Transform Grow(string name)
		{
			var go = new GameObject(name);
			go.autoComponents = true;
			go.transform.parent = this;
			return go.transform;
		}

		public Transform FindChild(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.name == part) { next = c; break; }
				if (next == null)
				{
					// A path part that matches no child gives null, as in Unity, except under a
					// placeholder, which makes that child instead, so a lookup there never fails.
					if (!t.gameObject.autoComponents) return null;
					next = t.Grow(part);
				}
				t = next;
			}
			return t;
		}

		// Enumerates the children by index over the live list, as Unity does.
		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < children.Count; i++) yield return children[i];
		}
	}
}
