using System.Collections;
using System.Collections.Generic;
using Braravex.Extensions;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

namespace Braravex {
	public class UITextGlitchAnimator : MonoBehaviour {
		
		[SerializeField, Range(0.01f, 10)] 
		private float checkInterval = 1f;

		[Range(0, 1), SerializeField] 
		private double chancePerCheck = 0.5;

		[SerializeField] private bool includeChildren = true;
		[SerializeField] private bool includeInactive = true;
		[SerializeField] private bool permitDynamic = false;
		[SerializeField] private float minGlitchDuration = 0.01f;
		[SerializeField] private float maxGlitchDuration = 0.2f;

		public class Glitch {
			const int minGlitches = 1; //min glitches per target field
			const float maxGlitchesPerChar = 0.3f; //percentage of total chars that will glitch for each write-enabled UI field
			readonly Text targetText;
			private string originalString;
			private readonly Random rnd;

			public Glitch(Text targetText, Random rnd) {
				this.targetText = targetText;
				this.rnd = rnd;
			}

			public Text TargetText {
				get { return targetText; }
			}
			
			public void Apply() {
				originalString = this.targetText.text;

				if (string.IsNullOrEmpty(originalString)) return; //if no message, don't glitchify it

				//calc amount of glitches for this field
				int glitches = Mathf.Max(minGlitches, Mathf.RoundToInt(maxGlitchesPerChar * originalString.Length));
				var newString = this.targetText.text;

				for (var i = 0; i < glitches; i++) {
					//index of the char we want to modify
					int selectedCharIndex = rnd.Next(0, this.targetText.text.Length);

					//pick a random printable char
					int ascii = rnd.Next(33, 126);
					char c = (char) ascii;

					newString = newString.ReplaceAt(selectedCharIndex, c);
				}

				this.targetText.text = newString;
			}

			public void Restore() {
				//Set the new string to its original
				this.targetText.text = originalString;
			}
		}

		private Text[] texts;
		private Random rnd;
		private float checkCounter;
		private HashSet<Text> lockedTexts;
		private readonly List<Glitch> activeGlitches = new List<Glitch>();

		private void Start() {
			this.rnd = new Random();
			
			this.texts = GetTextFields();
			this.lockedTexts = new HashSet<Text>();
		}

		private void Update() {
			checkCounter += Time.deltaTime;
			
			if (checkCounter > checkInterval) {
				// Subtracting rather than resetting keeps the leftover time, so checks stay on a
				// steady cadence.
				checkCounter -= checkInterval;
								
				if (rnd.NextDouble() < chancePerCheck) {
					// Re-scanning catches Text fields created after Start, at the cost of a
					// hierarchy search per check.
					if (permitDynamic) this.texts = GetTextFields();
					ApplyGlitch();
				}
			}
		}

		private void ApplyGlitch() {
			if (texts.Length == 0) return;

			var target = texts.Random();
			
			//Already used, skip
			if (lockedTexts.Contains(target)) return;

			// A new Glitch per target captures the text as it is now, so Restore puts back exactly
			// what was replaced.
			Glitch glitch = new UITextGlitchAnimator.Glitch(target, rnd);
			glitch.Apply();
			
			// Random duration within the min/max range, e.g. 0.01 + 0.5 * 0.19 = 0.105 seconds.
			float delay = minGlitchDuration + ((float)rnd.NextDouble() * (maxGlitchDuration - minGlitchDuration));
			StartCoroutine(EndGlitch(glitch, delay));
			activeGlitches.Add(glitch);
			
			// Locked until EndGlitch restores it, so a second glitch cannot capture the glitched
			// text as its original.
			lockedTexts.Add(target);
		}

		private IEnumerator EndGlitch(Glitch glitch, float delay) {
			yield return new WaitForSeconds(delay);
			
			glitch.Restore();
			
			lockedTexts.Remove(glitch.TargetText);
			activeGlitches.Remove(glitch);
		}

		/// <summary>
		/// Deactivation stops the EndGlitch coroutines, so the glitches still showing are restored here.
		/// </summary>
		private void OnDisable() {
			foreach (var glitch in activeGlitches) {
				glitch.Restore();
				lockedTexts.Remove(glitch.TargetText);
			}
			activeGlitches.Clear();
		}

		private Text[] GetTextFields() {
			return includeChildren
				? transform.GetComponentsInChildren<Text>(includeInactive)
				: transform.GetComponents<Text>();
		}

	}
}
