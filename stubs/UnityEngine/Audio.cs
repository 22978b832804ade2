// Stand-in for Unity: AudioSource plays nothing aloud; it prints what starts and stops and advances its time each frame.
using System;

namespace UnityEngine
{
	public enum AudioType { MPEG = 13, WAV = 20 }

	/// <summary>Plays a clip in game time: it ends once the clip's length has passed, unless it loops.</summary>
	public class AudioSource : Behaviour
	{
		private bool playing, paused;
		public AudioClip clip;
		public bool loop;
		public float pitch = 1f;

		public float time { get; set; }

		/// <summary>False while paused, as in Unity.</summary>
		public bool isPlaying { get { return playing && !paused; } }

		public void Play()
		{
			if (clip == null) return;
			time = 0f;
			playing = true;
			paused = false;
			Print(loop ? "play (loop)" : "play");
		}

		public void Stop()
		{
			if (playing) Print("stop");
			playing = paused = false;
			time = 0f;
		}

		public void Pause()
		{
			if (!isPlaying) return;
			paused = true;
			Print("pause");
		}

		public void UnPause()
		{
			if (!playing || !paused) return;
			paused = false;
			Print("resume");
		}

		internal void Advance(float dt)
		{
			if (!isPlaying || clip == null || !isActiveAndEnabled) return;
			time += dt * pitch;
			if (time < clip.length) return;
			if (loop && clip.length > 0f)
			{
				time %= clip.length;
				return;
			}
			Print("end");
			playing = false;
			time = 0f;
		}

		private void Print(string what)
		{
			Console.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Audio: {0} {1} ({2:0.0} s)",
				what, clip == null ? "-" : clip.name.Length > 0 ? clip.name : "(downloaded)", clip == null ? 0f : clip.length));
		}
	}
}
