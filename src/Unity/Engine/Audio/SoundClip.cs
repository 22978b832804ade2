using System;
using UnityEngine;

namespace Braravex.Unity.Engine.Audio
{
	/// <summary>
	/// A sound and how SoundSystem plays it: loop, pitch and the callbacks of its instances.
	/// </summary>
	public class SoundClip
	{
		/// <summary>
		/// The clip at a resource path (see SoundResourceLibrary).
		/// </summary>
		public SoundClip(string resourcePath, Action<SoundClipInstance> onComplete = null)
			: this(Resources.Load<AudioClip>(resourcePath), onComplete)
		{
		}

		public SoundClip(AudioClip audioClip, Action<SoundClipInstance> onComplete = null)
		{
			AudioClip = audioClip;
			OnComplete = onComplete;
			Pitch = 1f;
		}

		public AudioClip AudioClip { get; private set; }
		public bool Loop { get; private set; }
		public float Pitch { get; private set; }

		/// <summary>
		/// Runs when an instance that does not loop plays to its end.
		/// </summary>
		public Action<SoundClipInstance> OnComplete { get; private set; }

		/// <summary>
		/// Runs when an instance is stopped by SoundSystem.Stop.
		/// </summary>
		public Action<SoundClipInstance> OnCancel { get; private set; }

		public SoundClip SetLoop(bool loop)
		{
			Loop = loop;
			return this;
		}

		public SoundClip SetPitch(float pitch)
		{
			Pitch = pitch;
			return this;
		}

		public SoundClip SetOnComplete(Action<SoundClipInstance> onComplete)
		{
			OnComplete = onComplete;
			return this;
		}

		public SoundClip SetOnCancel(Action<SoundClipInstance> onCancel)
		{
			OnCancel = onCancel;
			return this;
		}
	}
}
