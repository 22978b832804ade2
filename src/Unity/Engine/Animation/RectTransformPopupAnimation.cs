/*
 * Pops a RectTransform open from its center. The constructor records the current anchors as the
 * full size and at once collapses both anchors to their midpoint. Update, called each frame, adds
 * CustomTime.DeltaTime to a counter and, after the initial delay, lerps the anchors back out over
 * duration. onComplete receives the instance when the counter passes the total, or when
 * EndInstantly jumps straight to full size.
 */
using System;
using UnityEngine;
using LorriDex.Engine;

namespace Braravex.Unity.Engine.Animation {
	public class RectTransformPopupAnimation {

		private RectTransform transform;
		private float duration;
		private float initialDelay;
		private float totalDuration;
		private Action<RectTransformPopupAnimation> onComplete;

		private float counter;

		private Vector2 anchorMinTarget;
		private Vector2 anchorMaxTarget;

		private Vector2 anchorOrigin;

		public RectTransformPopupAnimation (RectTransform transform, float duration, 
		                                    float initialDelay = 0, Action<RectTransformPopupAnimation> onComplete = null) {
			this.transform = transform;
			this.duration = duration;
			this.initialDelay = initialDelay;
			this.totalDuration = duration + initialDelay;
			this.onComplete = onComplete;
			this.anchorMinTarget = this.transform.anchorMin;
			this.anchorMaxTarget = this.transform.anchorMax;
			// Midpoint of the anchor box: anchors (0.2,0.4) to (0.6,0.8) give (0.4,0.6).
			this.anchorOrigin = new Vector2 (this.transform.anchorMin.x + (this.transform.anchorMax.x - this.transform.anchorMin.x) / 2f, 
			                                     this.transform.anchorMin.y + (this.transform.anchorMax.y - this.transform.anchorMin.y) / 2f);
			this.transform.anchorMin = this.anchorOrigin;
			this.transform.anchorMax = this.anchorOrigin;
		}

		public void Update () {
			// Once finished, Update returns here, so Update invokes onComplete at most once.
			if (counter >= totalDuration) {
				return;
			}

			counter += CustomTime.DeltaTime;
			if (counter < initialDelay) {
				return;
			}
			
			HandleTransformScaling();

			// Checked after scaling, so the last frame has already set the anchors to full size
			// through the clamp.
			if (counter >= totalDuration) {
				OnComplete();
			}
		}

		public void EndInstantly () {
			SetScaling(1);
			// Moving the counter to the total makes later Update calls return at once.
			counter = totalDuration;
			OnComplete();
		}

		private void HandleTransformScaling () {
			float percentage = Mathf.Clamp01((counter - initialDelay) / duration);
			SetScaling(percentage);
		}

		private void OnComplete () {
			if (onComplete != null) {
				onComplete(this);
			}			
		}

		private void SetScaling (float percentage) {
			Vector2 anchorMin = Vector2.Lerp(this.anchorOrigin, this.anchorMinTarget, percentage);
			Vector2 anchorMax = Vector2.Lerp(this.anchorOrigin, this.anchorMaxTarget, percentage);

			this.transform.anchorMin = anchorMin;
			this.transform.anchorMax = anchorMax;
		}
	}
}
