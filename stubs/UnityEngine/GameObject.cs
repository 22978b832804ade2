// Stand-in for Unity: GameObject, Component, Behaviour, Transform and RectTransform (the scene hierarchy).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>An object in the scene: a Transform plus components, active or not.</summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool selfActive = true;
		/// <summary>False for prefab templates and objects the loader has not woken yet.</summary>
		internal bool live;
		public int layer;

		public GameObject(string name) : this(name, false, true) { }

		internal GameObject(string name, bool rect, bool live)
		{
			this.name = name;
			Attach(rect ? new RectTransform() : new Transform());
			if (live) Host.Register(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy { get { return selfActive && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (selfActive == value) return;
			bool was = activeInHierarchy;
			selfActive = value;
			Host.ActiveChanged(this, was);
		}

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			}
			if (type == typeof(RectTransform) || type == typeof(Transform))
			{
				if (type == typeof(RectTransform) && !(transform is RectTransform)) transform.ReplaceWith(new RectTransform());
				return transform;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (live) Host.WakeComponent(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (var c in components) if (c is T t) return t;
			return default(T);
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}

		/// <summary>This object and all below it, depth first.</summary>
		internal IEnumerable<GameObject> Tree()
		{
			yield return this;
			foreach (var c in transform.children.ToArray())
			{
				foreach (var g in c.gameObject.Tree()) yield return g;
			}
		}

		/// <summary>The active object with this name, or whose path ends with it ("Panel/Button").</summary>
		public static GameObject Find(string name) { return Host.FindObject(name); }
	}

	/// <summary>A part of a GameObject.</summary>
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
	}

	/// <summary>A component that can be enabled and disabled.</summary>
	public class Behaviour : Component
	{
		internal bool enabledSelf = true, awoken, isOn, started;

		public bool enabled
		{
			get { return enabledSelf; }
			set
			{
				if (enabledSelf == value) return;
				enabledSelf = value;
				Host.EnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled { get { return enabledSelf && go.activeInHierarchy; } }
	}

	/// <summary>Place in the hierarchy. Positions and angles simply add up along the parents.</summary>
	public class Transform : Component
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		private Vector3 localEuler;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentT; } set { SetParent(value); } }

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			var position = this.position;
			var euler = eulerAngles;
			bool was = go.activeInHierarchy;
			SetParentRaw(p);
			if (worldPositionStays)
			{
				this.position = position;
				eulerAngles = euler;
			}
			Host.ActiveChanged(go, was);
		}

		internal void SetParentRaw(Transform p)
		{
			if (parentT != null) parentT.children.Remove(this);
			parentT = p;
			if (p != null) p.children.Add(this);
		}

		public Vector3 position
		{
			// Adds the parent's world position to the local position and ignores the parent's
			// rotation and scale, unlike Unity, which maps the local position through the parent's
			// full transform. For example, a child at local (1, 0, 0) under a parent at (5, 0, 0)
			// that is turned 90° about y is at (6, 0, 0) here.
			get { return parentT == null ? localPosition : parentT.position + localPosition; }
			set { localPosition = parentT == null ? value : value - parentT.position; }
		}

		public Vector3 localEulerAngles { get { return localEuler; } set { localEuler = Wrap(value); } }

		public Vector3 eulerAngles
		{
			// Adds the parent's and the local Euler angles axis by axis and wraps the sum to
			// 0–360, unlike Unity, which combines the rotations as quaternions; the two give the
			// same result when parent and child turn about one shared axis.
			get { return parentT == null ? localEuler : Wrap(parentT.eulerAngles + localEuler); }
			set { localEulerAngles = parentT == null ? value : value - parentT.eulerAngles; }
		}

		/// <summary>
		/// Adds the angles to the local Euler angles, unlike Unity's Rotate, which multiplies the
		/// local rotation by the new one.
		/// </summary>
		public void Rotate(float x, float y, float z) { localEulerAngles = localEuler + new Vector3(x, y, z); }

		private static Vector3 Wrap(Vector3 v) { return new Vector3(Mathf.Repeat(v.x, 360f), Mathf.Repeat(v.y, 360f), Mathf.Repeat(v.z, 360f)); }

		internal virtual void CopyLocal(Transform src)
		{
			localPosition = src.localPosition;
			localEuler = src.localEuler;
			localScale = src.localScale;
		}

		/// <summary>Puts t in this one's place (AddComponent&lt;RectTransform&gt; on a plain object).</summary>
		internal void ReplaceWith(Transform t)
		{
			t.CopyLocal(this);
			go.components[0] = t;
			t.go = go;
			if (parentT != null) parentT.children[parentT.children.IndexOf(this)] = t;
			t.parentT = parentT;
			t.children.AddRange(children);
			foreach (var c in children) c.parentT = t;
			destroyed = true;
		}
	}

	/// <summary>A Transform with the UI layout values.</summary>
	public class RectTransform : Transform
	{
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta = new Vector2(100f, 100f);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);

		public Vector2 offsetMin
		{
			get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
			set
			{
				var d = value - offsetMin;
				sizeDelta -= d;
				anchoredPosition += Vector2.Scale(d, Vector2.one - pivot);
			}
		}

		public Vector2 offsetMax
		{
			get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
			set
			{
				var d = value - offsetMax;
				sizeDelta += d;
				anchoredPosition += Vector2.Scale(d, pivot);
			}
		}

		internal override void CopyLocal(Transform src)
		{
			base.CopyLocal(src);
			if (src is RectTransform r)
			{
				anchorMin = r.anchorMin;
				anchorMax = r.anchorMax;
				anchoredPosition = r.anchoredPosition;
				sizeDelta = r.sizeDelta;
				pivot = r.pivot;
			}
		}
	}
}
