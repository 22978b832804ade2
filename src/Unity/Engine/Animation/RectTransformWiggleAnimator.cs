/*
 * Rocks a Transform about its z axis on a sine wave around origin, keeping the x and y of its
 * euler angles. Update advances the elapsed time only while playing. PauseAtOrigin asks for a stop
 * the next time the angle comes near origin. StartWiggleCroutine is a separate timed wiggle with
 * its own elapsed counter, and it runs whatever the play state is.
 */
using System.Collections;
using UnityEngine;

namespace Braravex.Unity.Engine.Animation
{
    public class RectTransformWiggleAnimator
    {
        private Transform rectTransform;
        private float interval;
        private float amplitude;
        private float phase;
        private float origin;

        private bool isPlaying;
        private bool doPauseAtOrigin;
        private float timeElapsed;

		public RectTransformWiggleAnimator (Transform rectTransform, float interval = 1, float amplitude = 0, float phase = 0, float origin = 0)
		{
            this.rectTransform = rectTransform;
            this.interval = interval;
            this.amplitude = amplitude;
            this.phase = phase;
            this.origin = origin;
            // Applies the starting angle at once, which is origin plus sin(phase / interval) times
            // amplitude.
            UpdateRotation();
		}

		public void Update ()
		{
			if (!isPlaying) {
				return;
			}

            timeElapsed += LorriDex.Engine.CustomTime.DeltaTime;
			UpdateRotation ();
		}

        private void UpdateRotation()
        {
            // interval divides time inside the sine, so one full swing takes 2π times interval: an
            // interval of 1 gives about 6.28 seconds.
            float angle = origin + Mathf.Sin((timeElapsed + phase) / interval) * amplitude;
            // Within 1 degree of origin the angle snaps to origin and playing stops; with an
            // amplitude under 1, any frame qualifies once the stop is requested.
            if (doPauseAtOrigin && Mathf.Abs(angle - origin) < 1) {
                doPauseAtOrigin = false;
                angle = origin;
                Pause();
            }
            rectTransform.eulerAngles = new Vector3(rectTransform.eulerAngles.x, rectTransform.eulerAngles.y, angle);
        }

        public void Play()
        {
            isPlaying = true;
        }
        
        public void Pause()
        {
            isPlaying = false;
        }

        public void PauseAtOrigin()
        {
            doPauseAtOrigin = true;
        }

        public IEnumerator StartWiggleCroutine(float time)
        {
            // This local hides the field, so the coroutine leaves Update's timeline untouched.
            float timeElapsed = 0;
            while (timeElapsed < time) {
                timeElapsed += LorriDex.Engine.CustomTime.DeltaTime;
                float angle = origin + Mathf.Sin((timeElapsed + phase) / interval) * amplitude;
                rectTransform.eulerAngles = new Vector3(rectTransform.eulerAngles.x, rectTransform.eulerAngles.y, angle);
                yield return null;
            }
            // Ends with z at 0 whatever origin is.
            rectTransform.eulerAngles = new Vector3(rectTransform.eulerAngles.x, rectTransform.eulerAngles.y, 0);
        }
	}
}
