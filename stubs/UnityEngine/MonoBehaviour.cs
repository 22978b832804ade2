// Stand-in for Unity: MonoBehaviour, coroutines and what they can wait on, and the attributes the code uses.
using System;
using System.Collections;
using System.Linq;

namespace UnityEngine
{
	/// <summary>A scripted component: the host calls its messages by name (Awake, OnEnable, Start, Update, ...).</summary>
	public class MonoBehaviour : Behaviour
	{
		/// <summary>Runs the routine up to its first yield now; it ends when its object is deactivated or destroyed.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null) Host.EndCoroutine(routine);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (var c in Host.coroutines.Where(c => c.owner == this && c.routine == routine).ToList()) Host.EndCoroutine(c);
		}

		public void StopAllCoroutines() { Host.StopCoroutines(this); }

		public static void print(object message) { Debug.Log(message); }
	}

	/// <summary>Something a coroutine can yield.</summary>
	public class YieldInstruction { }

	/// <summary>A running coroutine; yielding it waits until it has ended.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal bool done;
		internal int frame;
		internal long stamp;
		internal double until;
	}

	/// <summary>Resumes the coroutine after this many seconds of game time.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Resumes the coroutine at the end of the frame.</summary>
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>Waits while keepWaiting is true.</summary>
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	/// <summary>An operation that finishes later; waited on until isDone.</summary>
	public class AsyncOperation : YieldInstruction
	{
		public virtual bool isDone { get { return true; } }
		public virtual float progress { get { return isDone ? 1f : 0f; } }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	/// <summary>AddComponent adds the named components first when they are missing.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
