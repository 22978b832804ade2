/*
 * Drives a UITextAnimator bound to the first Text found on this object or its children, capturing
 * that Text's starting string in Awake and forwarding Update each frame. AddText and SetText run
 * the OnStartAnimation hook before passing text on, OnEndAnimation goes to the animator as a
 * callback, and enabling replays the captured string when animateOnEnable is set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Braravex.Unity.Engine.Animation {
	public class UITextAnimatorMB : MonoBehaviour {
		
		private UITextAnimator uiTextAnimator;
		private string content;
		
		[SerializeField]
		private float updateInterval = 0.01f;
		[SerializeField]
		private float updateIntervalAfterPunctuation = 0.2f;
		[SerializeField]
		private int maxChars = 1000;

		[SerializeField] private bool animateOnEnable = true;
		
		public void AddText(string text) {
			OnStartAnimation();
			uiTextAnimator.AddText(text, false, true);
		}

		public void SetText(string text) {
			OnStartAnimation();
			uiTextAnimator.SetText(text, true);
		}
		
		protected virtual void OnStartAnimation() { }

		protected virtual void OnEndAnimation() { }
		
		protected void Awake() {
			Text textComponent = gameObject.GetComponentInChildren<Text>();
			// content is set only here, so OnEnable replays the text present at Awake.
			this.content = textComponent.text;
			// Intervals and maxChars are copied once here, so later changes to them don't reach
			// the animator.
			this.uiTextAnimator = new UITextAnimator(textComponent, this.updateInterval, this.updateIntervalAfterPunctuation, this.maxChars, null, OnEndAnimation);
		}

		private void OnEnable() {
			if (animateOnEnable) SetText(content);
		}

		private void Update() {
			this.uiTextAnimator.Update();
		}

	}
}
