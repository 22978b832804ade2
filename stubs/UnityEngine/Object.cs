// Stand-in for Unity: UnityEngine.Object with Unity's null semantics, Instantiate, Destroy and the find calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Base of everything the engine owns; a destroyed object compares equal to null.</summary>
	public class Object
	{
		internal bool destroyed;
		private string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public int GetInstanceID() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }

		public override int GetHashCode() { return GetInstanceID(); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		/// <summary>Destroyed at the end of the frame (or after t seconds of game time).</summary>
		public static void Destroy(Object obj, float t = 0f)
		{
			if (!(obj is null)) Host.ScheduleDestroy(obj, t);
		}

		/// <summary>Scenes are never unloaded here, so nothing to do.</summary>
		public static void DontDestroyOnLoad(Object target) { }

		public static T Instantiate<T>(T original) where T : Object
		{
			if (original is GameObject go) return (T)(Object)Cloner.Clone(go);
			if (original is Component c)
			{
				int index = c.gameObject.components.IndexOf(c);
				return (T)(Object)Cloner.Clone(c.gameObject).components[index];
			}
			var copy = (T)original.MemberwiseClone();
			copy.name = original.name + "(Clone)";
			return copy;
		}

		/// <summary>Components of type T on live, active objects.</summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			// Only components are searched here, so FindObjectsOfType<GameObject>() gives an empty
			// array, whereas Unity returns the active GameObjects.
			return Host.objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}
	}

	/// <summary>Deep copy of a hierarchy, as Instantiate does: references inside the copied tree point to the copies.</summary>
	internal static class Cloner
	{
		internal static GameObject Clone(GameObject original)
		{
			var map = new Dictionary<Object, Object>();
			var copy = CopyTree(original, null, map);
			copy.name = original.name + "(Clone)";
			foreach (var pair in map)
			{
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			}
			Host.Wake(copy);
			return copy;
		}

		private static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, src.transform is RectTransform, false);
			go.selfActive = src.selfActive;
			go.layer = src.layer;
			map[src] = go;
			var t = go.transform;
			t.CopyLocal(src.transform);
			map[src.transform] = t;
			if (parent != null) t.SetParentRaw(parent);
			foreach (var c in src.components)
			{
				if (c is Transform) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(n);
				map[c] = n;
			}
			foreach (var child in src.transform.children) CopyTree(child.gameObject, t, map);
			return go;
		}

		/// <summary>Copies what Unity would serialise: the stand-in's own fields, and public or [SerializeField] fields of game types.</summary>
		private static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (var type = src.GetType(); type != typeof(Component) && type != null; type = type.BaseType)
			{
				if (type == typeof(MonoBehaviour) || type == typeof(Behaviour)) continue;
				bool own = type.Assembly == typeof(Object).Assembly;
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// UnityEvent fields are not copied, so a clone keeps whatever its constructor
					// made, whereas Unity's Instantiate copies the serialised persistent
					// listeners.
					if (f.IsInitOnly || typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!own && (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute), false))) continue;
					f.SetValue(dst, Remap(f.GetValue(src), map));
				}
			}
			if (src is Behaviour b) ((Behaviour)dst).enabledSelf = b.enabledSelf;
		}

		private static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (value is IList list && value.GetType().IsGenericType && list.Cast<object>().Any(x => x is Object))
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (var x in list) copy.Add(Remap(x, map));
				return copy;
			}
			if (value is Array array && array.Cast<object>().Any(x => x is Object))
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			// Any other reference value, such as an instance of a [Serializable] class, is shared
			// with the original here, whereas Unity gives the copy its own instance.
			return value;
		}
	}
}
