using System.Collections.Generic;
using UnityEngine;

namespace Braravex.Unity.Engine.Audio
{
	/// <summary>
	/// Plays SoundClips on a pool of AudioSources on an object of its own, checked every frame for
	/// instances that have ended.
	/// </summary>
	public class SoundSystem
	{
		private readonly GameObject poolObject;
		private readonly List<AudioSource> freeSources = new List<AudioSource>();
		private readonly List<SoundClipInstance> instances = new List<SoundClipInstance>();
		private readonly bool logPlayback;

		/// <param name="poolSize">How many sounds can play at once.</param>
		/// <param name="dontDestroyOnLoad">Whether the pool object outlives a scene change.</param>
		/// <param name="logPlayback">Whether starts, stops and ends are logged.</param>
		public SoundSystem(int poolSize, bool dontDestroyOnLoad, bool logPlayback)
		{
			this.logPlayback = logPlayback;
			poolObject = new GameObject("SoundSystem");
			if (dontDestroyOnLoad)
			{
				Object.DontDestroyOnLoad(poolObject);
			}
			for (int i = 0; i < poolSize; i++)
			{
				freeSources.Add(poolObject.AddComponent<AudioSource>());
			}
			poolObject.AddComponent<ObservableMonoBehaviour>().OnMBUpdate += Update;
		}

		public SoundClipInstance Play(SoundClip soundClip)
		{
			return PlayFrom(soundClip, 0f);
		}

		/// <summary>
		/// Null when every source of the pool is busy.
		/// </summary>
		public SoundClipInstance PlayFrom(SoundClip soundClip, float seconds)
		{
			if (freeSources.Count == 0)
			{
				Debug.LogWarning("SoundSystem: no free AudioSource");
				return null;
			}
			AudioSource source = freeSources[0];
			freeSources.RemoveAt(0);
			source.clip = soundClip.AudioClip;
			source.loop = soundClip.Loop;
			source.pitch = soundClip.Pitch;
			source.Play();
			source.time = seconds;

			var instance = new SoundClipInstance(soundClip, source);
			instances.Add(instance);
			Log("play", instance);
			return instance;
		}

		/// <summary>
		/// Stops every instance of the clip and runs its OnCancel.
		/// </summary>
		public void Stop(SoundClip soundClip)
		{
			foreach (var instance in instances.FindAll(i => i.SoundClip == soundClip))
			{
				instance.Source.Stop();
				Release(instance);
				Log("stop", instance);
				if (soundClip.OnCancel != null)
				{
					soundClip.OnCancel(instance);
				}
			}
		}

		public void Pause(SoundClip soundClip)
		{
			foreach (var instance in instances.FindAll(i => i.SoundClip == soundClip))
			{
				instance.Source.Pause();
				instance.IsPaused = true;
			}
		}

		public void Resume(SoundClip soundClip)
		{
			foreach (var instance in instances.FindAll(i => i.SoundClip == soundClip))
			{
				instance.Source.UnPause();
				instance.IsPaused = false;
			}
		}

		/// <summary>
		/// True from Play until the clip ends or is stopped, paused ones included.
		/// </summary>
		public bool IsPlaying(SoundClip soundClip)
		{
			return instances.Exists(i => i.SoundClip == soundClip);
		}

		/// <summary>
		/// Destroys the pool object.
		/// </summary>
		public void Destroy()
		{
			Object.Destroy(poolObject);
		}

		private void Update()
		{
			foreach (var instance in instances.FindAll(i => !i.IsPaused && !i.Source.isPlaying))
			{
				Release(instance);
				Log("complete", instance);
				if (instance.SoundClip.OnComplete != null)
				{
					instance.SoundClip.OnComplete(instance);
				}
			}
		}

		private void Release(SoundClipInstance instance)
		{
			instances.Remove(instance);
			freeSources.Add(instance.Source);
		}

		private void Log(string what, SoundClipInstance instance)
		{
			if (logPlayback)
			{
				Debug.Log("SoundSystem " + what + ": " + (instance.SoundClip.AudioClip != null ? instance.SoundClip.AudioClip.name : "null"));
			}
		}
	}
}
