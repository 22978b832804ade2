/*
 * One reusable sprite-sheet effect object. The constructor instantiates the prefab and hides it.
 * Play places and configures it from a SimpleAnimationType and shows the first sprite. Update
 * steps through frames on CustomTime.DeltaTime, and after the last frame the callback runs and the
 * object is hidden again.
 */
using System;
using UnityEngine;

namespace Braravex.Unity.Engine.Animation.SpriteSheetAnimation
{
	public class OneTimeAnimation {
		
		private SimpleAnimationType type;

		private GameObject go;
		private SpriteRenderer renderer;

		private Action<OneTimeAnimation> onAnimationComplete;
		
		private int index;
		private float counter;

		public OneTimeAnimation (GameObject prefab) {
			go = (GameObject)GameObject.Instantiate(prefab);
			renderer = go.GetComponent<SpriteRenderer>();
			go.SetActive(false);
		}

		/// <summary>
		/// onAnimationComplete is invoked without a null check, and type.sprites must not be empty,
		/// because frame 0 is shown at once.
		/// </summary>
		public void Play (Vector3 worldPosition, Vector3 eulerAngles, SimpleAnimationType type, Action<OneTimeAnimation> onAnimationComplete) {
			this.type = type;
			this.onAnimationComplete = onAnimationComplete;

			index = 0;
			counter = 0;
			go.transform.position = worldPosition;
			UpdateSprite(index);
			go.SetActive(true);
			renderer.sortingOrder = type.orderInLayer;
			go.transform.localScale = Vector3.one * type.scale;

			if (!string.IsNullOrEmpty(type.layer)) {
						go.layer = LayerMask.NameToLayer(type.layer);
			}

			go.transform.eulerAngles = eulerAngles;
		}

		public void Update () {
			counter += LorriDex.Engine.CustomTime.DeltaTime;
			// At most one frame advances per Update and the surplus carries over: with 0.1 seconds
			// per frame and a counter of 0.12, the frame advances and 0.02 remains.
			if (counter > type.secondsPerFrame) {
				counter -= type.secondsPerFrame;
				NextFrame();
			}
		}

		private void NextFrame () {
			index++;
			if (index >= type.sprites.Length) {
				OnAnimationComplete();
			} else {
				UpdateSprite(index);
			}
		}

		private void UpdateSprite (int index) {
			renderer.sprite = type.sprites[index];
		}

		private void OnAnimationComplete () {
			onAnimationComplete(this);
			go.SetActive(false);
		}
	}
}
