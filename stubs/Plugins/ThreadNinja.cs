// Replaces Thread Ninja (CielaSpike): StartCoroutineAsync, running a coroutine on a worker thread.
using System.Collections;
using System.Threading.Tasks;
using UnityEngine;

namespace CielaSpike
{
	public static class ThreadNinjaMonoBehaviourExtensions
	{
		/// <summary>
		/// Steps the routine on a worker thread, each yield going straight on to the next step.
		/// The returned coroutine ends once the routine has, and rethrows what it threw.
		/// </summary>
		public static Coroutine StartCoroutineAsync(this MonoBehaviour behaviour, IEnumerator routine)
		{
			return behaviour.StartCoroutine(RunAsync(routine));
		}

		private static IEnumerator RunAsync(IEnumerator routine)
		{
			var task = Task.Run(() => { while (routine.MoveNext()) { } });
			while (!task.IsCompleted)
			{
				yield return null;
			}
			task.GetAwaiter().GetResult();
		}
	}
}
