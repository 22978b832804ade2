using UnityEngine;

namespace Braravex.Unity.Engine.Audio
{
	/// <summary>
	/// One playback of a SoundClip on an AudioSource of the SoundSystem's pool.
	/// </summary>
	public class SoundClipInstance
	{
		public SoundClipInstance(SoundClip soundClip, AudioSource source)
		{
			SoundClip = soundClip;
			Source = source;
		}

		public SoundClip SoundClip { get; private set; }
		public AudioSource Source { get; private set; }

		/// <summary>
		/// Unity reports a paused source as not playing, so the pause is kept here.
		/// </summary>
		public bool IsPaused { get; set; }
	}
}
