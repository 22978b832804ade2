/*
 * Moves a Rigidbody in a straight line from a start to a target position by setting
 * Rigidbody.position each time the caller's Update runs. Play snaps the body to the start and sets
 * a start time that includes the delay. When the interpolation fraction reaches 1, playing stops
 * and the callback runs once.
 */
using System;
using UnityEngine;

namespace Braravex.Unity.Engine.Animation
{
    public class RigidbodyMovementAnimator
    {
        private Action onAnimationComplete;
        private bool isPlaying;

        private float animationStartTime;
        private Vector3 startPosition;
        private Vector3 targetPosition;
        private float animationDuration;
        private float initialDelay;
        private Rigidbody rigidbody;
        private bool localSpace;

        public void Play(Rigidbody rigidbody, Vector3 targetPosition, 
                         float initialDelay, float animationDuration, Action onAnimationComplete)
        {
            // Starts from the body's current position.
            Play(rigidbody, rigidbody.position, targetPosition, initialDelay, animationDuration, onAnimationComplete);
        }

        public void Play(Rigidbody rigidbody, Vector3 startPosition, Vector3 targetPosition, 
                         float initialDelay, float animationDuration, Action onAnimationComplete)
        {
            this.rigidbody = rigidbody;
            this.isPlaying = true;
            this.onAnimationComplete = onAnimationComplete;
            this.startPosition = startPosition;
            this.targetPosition = targetPosition;
            this.animationDuration = animationDuration;
            this.initialDelay = initialDelay;
            animationStartTime = LorriDex.Engine.CustomTime.Time + initialDelay;
            // Snapping here keeps the body at the start during the delay, while the clamped
            // fraction stays 0.
            this.rigidbody.position = this.startPosition;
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
            // Example: a start time of 5 and a duration of 1 give t = 0.25 at time 5.25, a quarter
            // of the way to the target.
            float t = Mathf.Clamp01((LorriDex.Engine.CustomTime.Time - animationStartTime) / animationDuration);
            Vector3 newPosition = Vector3.Lerp(startPosition, targetPosition, t);
            rigidbody.position = newPosition;

            if (t == 1) {
                OnAnimationComplete();
            }
        }

        private void OnAnimationComplete()
        {
            // Cleared first, so a callback that starts another Play is not cancelled.
            isPlaying = false;
            if (onAnimationComplete != null) {
                onAnimationComplete();
            }
        }
    }
}
