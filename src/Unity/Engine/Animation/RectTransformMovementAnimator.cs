/*
 * Tweens a RectTransform's anchorMin and anchorMax in a straight line from start to target
 * anchors. Play stores all state and the start time. The caller's Update then sets the anchors
 * each frame from CustomTime.Time until the fraction reaches 1, when playing stops and the
 * callback runs once. Calling Play again replaces whatever animation was running.
 */
using System;
using UnityEngine;

namespace Braravex.Unity.Engine.Animation
{
    public class RectTransformMovementAnimator
    {
        private Action onAnimationComplete;
        private bool isPlaying;

        private float animationStartTime;
        private Vector2 startAnchorMin;
        private Vector2 startAnchorMax;
        private Vector2 targetAnchorMin;
        private Vector2 targetAnchorMax;
        private float animationDuration;
        private float initialDelay;
        private RectTransform rectTransform;

        public void Play(RectTransform rectTransform, Vector2 targetAnchorMin, Vector2 targetAnchorMax,
                         float initialDelay, float animationDuration, Action onAnimationComplete)
        {
            // This overload starts from the anchors the transform has right now.
            Vector2 startAnchorMin = rectTransform.anchorMin;
            Vector2 startAnchorMax = rectTransform.anchorMax;
            Play(rectTransform, startAnchorMin, startAnchorMax, targetAnchorMin, targetAnchorMax, initialDelay, animationDuration, onAnimationComplete);
        }

        public void Play(RectTransform rectTransform, Vector2 startAnchorMin, Vector2 startAnchorMax, Vector2 targetAnchorMin, Vector2 targetAnchorMax,
                         float initialDelay, float animationDuration, Action onAnimationComplete)
        {
            this.rectTransform = rectTransform;
            this.isPlaying = true;
            this.onAnimationComplete = onAnimationComplete;
            this.startAnchorMin = startAnchorMin;
            this.startAnchorMax = startAnchorMax;
            this.targetAnchorMin = targetAnchorMin;
            this.targetAnchorMax = targetAnchorMax;
            this.animationDuration = animationDuration;
            this.initialDelay = initialDelay;
            // The delay is folded into the start time, so during the delay the fraction is
            // negative, clamps to 0, and the anchors sit at the start values.
            animationStartTime = LorriDex.Engine.CustomTime.Time + initialDelay;
        }

		public void Update ()
		{
			if (!isPlaying) {
				return;
			}

            UpdateAnimation();
		}

        private void UpdateAnimation()
        {
            // Example: Play at time 10 with delay 0.5 and duration 2 gives a start of 10.5; at
            // time 11.5, t is 0.5 and the anchors are halfway.
            float t = Mathf.Clamp01((LorriDex.Engine.CustomTime.Time - animationStartTime) / animationDuration);
            Vector2 anchorMin = Vector2.Lerp(startAnchorMin, targetAnchorMin, t);
            Vector2 anchorMax = Vector2.Lerp(startAnchorMax, targetAnchorMax, t);
            rectTransform.anchorMin = anchorMin;
            rectTransform.anchorMax = anchorMax;

            if (t == 1) {
                OnAnimationComplete();
            }
        }

        private void OnAnimationComplete()
        {
            // Cleared before the callback, so a callback that calls Play to chain another move
            // keeps that new move running.
            isPlaying = false;
            if (onAnimationComplete != null) {
                onAnimationComplete();
            }
        }
    }
}
