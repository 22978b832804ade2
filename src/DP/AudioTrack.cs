/*
 * Holds the immutable text and clip of one audio track, set once in the constructor.
 */
using UnityEngine;

namespace Braravex.DP
{
	public class AudioTrack
	{
		private readonly string id;
		private readonly string title;
		private readonly string body;
		private readonly AudioClip audioClip;

		public AudioTrack(string id, string title, string body, AudioClip audioClip)
		{
			this.id = id;
			this.title = title;
			this.body = body;
			this.audioClip = audioClip;
		}

		public string Title
		{
			get { return title; }
		}

		public string Body
		{
			get { return body; }
		}

		public AudioClip AudioClip
		{
			get { return audioClip; }
		}
	}
}
