/*
 * Loops a sprite array on a SpriteRenderer at a fixed frame duration, wrapping from the last frame
 * back to the first. SetAnimation must run before the first frame change and needs a non-empty
 * array. It restarts at frame 0 but keeps the leftover frame time.
 */
using UnityEngine;

namespace Braravex.Unity.Engine.Animation.SpriteSheetAnimation
{
	public class SimpleSpriteAnimator {

		private float frameDuration;

		private Sprite[] sprites;
		private SpriteRenderer target;

		private float timeSinceLastFrame;
		private int frameIndex;

		public SimpleSpriteAnimator (float frameDuration, SpriteRenderer target) {
			this.frameDuration = frameDuration;
			this.target = target;
		}	

		public void SetAnimation (Sprite[] animation) {
			frameIndex = 0;
			sprites = animation;
			target.sprite = sprites[0];
		}

		public void Update () {
			timeSinceLastFrame += LorriDex.Engine.CustomTime.DeltaTime;

			if (timeSinceLastFrame > frameDuration) {
				timeSinceLastFrame -= frameDuration;
				NextFrame();
			}
		}

		private void NextFrame () {
			this.frameIndex++;
			if (frameIndex >= sprites.Length) {
				frameIndex = 0;
			}
			target.sprite = sprites[frameIndex];
		}
	}
}
