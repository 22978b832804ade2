/*
 * Animates a set of UI Image bars as a fake audio level meter. The owner must call Update every
 * frame; Play and Stop only switch the mode. While playing, each bar follows its own sine wave.
 * After Stop, every bar's target drops to 0, and the eased display value sinks toward it over the
 * following updates.
 */
using System;
using System.Collections.Generic;
using Braravex.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace Braravex
{
	public class PolderUIAudioVisualizer
	{
// Fields
		private readonly List<AudioBar> bars;

		private bool isPlaying;

// Constructors
		public PolderUIAudioVisualizer(Transform target)
		{
			// One Random is shared by all bars, because separate instances created in quick
			// succession could start from the same seed and animate in lockstep.
			var rnd = new System.Random();
			// Passing true also collects Images on inactive children, and GetComponentsInChildren
			// includes the target's own Image if it has one.
			var imageBars = target.GetComponentsInChildren<Image>(true);
			bars = new List<AudioBar>();
			foreach (var imageBar in imageBars)
			{
				bars.Add(new AudioBar(imageBar, rnd));
			}
		}

// Methods
		public void Update()
		{
			if(isPlaying)
			{
				foreach (var audioBar in bars)
				{
					audioBar.UpdatePlaying();
				}
			}
			else
			{
				foreach (var audioBar in bars)
				{
					audioBar.UpdateStopped();
				}
			}
		}

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
			foreach (var audioBar in bars)
			{
				audioBar.Stop();
			}
		}

// Nested Classes
		private class AudioBar
		{
		/// <summary>
		/// Each bar draws its own cycle duration from this range, so the bars oscillate at
		/// different speeds.
		/// </summary>
		private readonly floatRange cycleDurationRange = new floatRange(.1f, .3f);
		private readonly floatRange fillAmountRange = new floatRange(.1f, 1f);

		private const float DECAY_STRENGTH = .98f;

// Fields
			private readonly Image imgBar;
			private readonly float duration;
			private readonly System.Random rnd;
			private readonly float cycleDuration;

			private float value;
			private float trueFillPercentage;
			private float delayedFillPercentage;

// Constructors
			public AudioBar(Image imgBar, System.Random rnd)
			{
				this.imgBar = imgBar;
				this.rnd = rnd;

				// A random starting phase, so the bars don't rise and fall together.
				value = rnd.NextFloat();
				cycleDuration = cycleDurationRange.GetRandom(rnd);

				UpdateSprite();
			}

// Methods
			public void UpdatePlaying()
			{
				// Advances the phase by deltaTime / cycleDuration radians. With a cycle duration
				// of 0.2, one full sine period of 2π takes about 1.26 s.
				value += Time.deltaTime / cycleDuration;
				// Maps the sine from -1..1 to 0..1.
				trueFillPercentage = .5f + Mathf.Sin(value) * .5f;
				UpdateSprite();
			}

			public void Stop()
			{
				// Only the target is reset here; the visible drop happens in later UpdateStopped
				// calls.
				trueFillPercentage = 0;
			}

			public void UpdateStopped()
			{
				UpdateSprite();
			}

// Private Methods
			private void UpdateSprite()
			{
				// Each update moves 10% of the remaining gap: starting from 1.0 with a target of
				// 0, the value goes 0.9, 0.81 and so on, a smooth decay that depends on frame
				// rate.
				delayedFillPercentage = Mathf.Lerp(delayedFillPercentage, trueFillPercentage, .1f);
				imgBar.fillAmount = fillAmountRange.Lerp(delayedFillPercentage);
			}
		}
	}
}
