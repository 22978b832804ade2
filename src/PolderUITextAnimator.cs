using System;
using Braravex.Unity.Engine.Animation;
using Braravex.Unity.Engine.Audio;
using UnityEngine;
using UnityEngine.UI;

namespace Braravex
{
	/// <summary>
	/// Text animator that plays a looping sound while characters appear.
	/// </summary>
	public class PolderUITextAnimator : UITextAnimator
	{
// Fields
		private SoundClip textAnimationSoundClip;

		/// <summary>
		/// 0.02 s per character, with a longer 0.2 s pause after punctuation and a 1000-character
		/// cap.
		/// </summary>
		private const float UPDATE_INTERVAL = .02f;
		private const float UPDATE_INTERVAL_AFTER_PUNCTUATION = .2f;
		private const int MAX_CHAR_COUNT = 1000;


// Constructors
		/// <param name="textContainer">The Unity Text to display on.</param>
		/// <param name="onDisplayStringUpdated">Called when the text in the container updates.</param>
		/// <param name="onAnimationStopped">Called when the text stops animating.</param>
		public PolderUITextAnimator(Text textContainer,
			Action<string> onDisplayStringUpdated = null,
			Action onAnimationStopped = null) : base (textContainer, UPDATE_INTERVAL,
				UPDATE_INTERVAL_AFTER_PUNCTUATION, MAX_CHAR_COUNT,
				onDisplayStringUpdated,
				onAnimationStopped)
		{
			// The clip loops, so it has to be stopped explicitly when the animation ends.
			textAnimationSoundClip = new SoundClip(SoundResourceLibrary.TEXT_DISPLAY_LOOP, null).SetLoop(true);
		}

// Methods
		protected override void OnAnimationStarted()
		{
			base.OnAnimationStarted();
			// Start and stop calls come in pairs; an animation that never reports stopped would
			// leave the loop playing.
			GameController.Self.SoundSystem.Play(textAnimationSoundClip);
		}

		protected override void OnAnimationStopped()
		{
			base.OnAnimationStopped();
			GameController.Self.SoundSystem.Stop(textAnimationSoundClip);
		}
	}
}
