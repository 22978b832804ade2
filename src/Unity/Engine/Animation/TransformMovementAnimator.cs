/*
 * Moves a Transform in a straight line from a start to a target position over a duration, after a
 * delay, each time the caller's Update runs. localSpace picks localPosition or position, and the
 * same choice is used for the snap in Play and for every frame. When the interpolation fraction
 * reaches 1, playing stops and the callback runs once. A new Play replaces the running move.
 */
using System;
using UnityEngine;

namespace Braravex.Unity.Engine.Animation
{
    public class TransformMovementAnimator
    {
        private Action onAnimationComplete;
        private bool isPlaying;

        private float animationStartTime;
        private Vector3 startPosition;
        private Vector3 targetPosition;
        private float animationDuration;
        private float initialDelay;
        private Transform transform;
        private bool localSpace;

        public void Play(Transform transform, Vector3 targetPosition, 
                         float initialDelay, float animationDuration, Action onAnimationComplete, bool localSpace = false)
        {
            // This overload starts from the current position, local or world as localSpace says.
            Play(transform, localSpace ? transform.localPosition : transform.position, targetPosition, initialDelay, animationDuration, onAnimationComplete, localSpace);
        }

        public void Play(Transform transform, Vector3 startPosition, Vector3 targetPosition, 
                         float initialDelay, float animationDuration, Action onAnimationComplete, bool localSpace = false)
        {
            this.transform = transform;
            this.isPlaying = true;
            this.onAnimationComplete = onAnimationComplete;
            this.startPosition = startPosition;
            this.targetPosition = targetPosition;
            this.animationDuration = animationDuration;
            this.initialDelay = initialDelay;
            animationStartTime = LorriDex.Engine.CustomTime.Time + initialDelay;
            this.localSpace = localSpace;
            // Snapping to the start at once keeps the transform there through the delay, while the
            // clamped fraction stays 0.
            if (localSpace) {
                transform.localPosition = this.startPosition;
            } else {
                transform.position = this.startPosition;
            }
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
            // Example: Play at time 2 with delay 1 and duration 4 starts at 3; at time 4, t is
            // 0.25.
            float t = Mathf.Clamp01((LorriDex.Engine.CustomTime.Time - animationStartTime) / animationDuration);
            Vector3 newPosition = Vector3.Lerp(startPosition, targetPosition, t);
            if (localSpace) {
                transform.localPosition = newPosition;
            } else {
                transform.position = newPosition;
            }

            if (t == 1) {
                OnAnimationComplete();
            }
        }

        private void OnAnimationComplete()
        {
            // Cleared before the callback, so a callback that chains another Play keeps it
            // running.
            isPlaying = false;
            if (onAnimationComplete != null) {
                onAnimationComplete();
            }
        }
    }
}
