/*
 * Runs a fixed pool of three OneTimeAnimation objects built from a prefab loaded from Resources.
 * PlayAnimation moves one from the queue to the active list and passes Return as its completion
 * callback, so a finished effect goes back to the queue on its own. Update must be called each
 * frame to advance the active effects.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Braravex.Unity.Engine.Animation.SpriteSheetAnimation
{
	public class OneTimeAnimationController {
		
		private const string PREFAB_PATH = "LoadablePrefabs/Effects/OneTimeAnimation";
		private const int POOLED_ANIMATION_COUNT = 3;

		private GameObject prefab;
		private List<OneTimeAnimation> activeAnimations;
		private Queue<OneTimeAnimation> pooledAnimations;
		
		public OneTimeAnimationController() {
			prefab = Resources.Load<GameObject>(PREFAB_PATH);
			activeAnimations = new List<OneTimeAnimation>();
			pooledAnimations = new Queue<OneTimeAnimation>();

			for (int i = 0; i < POOLED_ANIMATION_COUNT; i++) {
				OneTimeAnimation animation = new OneTimeAnimation(prefab);
				pooledAnimations.Enqueue(animation);
			}
		}
		
		public void PlayAnimation (Vector3 worldPosition, Vector3 eulerAngles, SimpleAnimationType type) {
			// With all three effects busy, further requests are dropped instead of creating more
			// objects.
			if (pooledAnimations.Count == 0) {
				return;
			}
			OneTimeAnimation animation = pooledAnimations.Dequeue();
			activeAnimations.Add(animation);
			animation.Play(worldPosition, eulerAngles, type, Return);
		}
		
		public void Update () {
			// Backwards, so an effect that ends and leaves the list does not skip the next one.
			for (int i = activeAnimations.Count - 1; i >= 0; i--) {
				if (activeAnimations[i] != null){
					activeAnimations[i].Update();
				}
			}
		}

		public void Return (OneTimeAnimation animation) {
			activeAnimations.Remove(animation);
			pooledAnimations.Enqueue(animation);
		}
	}
	
}
