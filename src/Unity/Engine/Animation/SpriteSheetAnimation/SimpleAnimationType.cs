/*
 * Immutable settings for a one-shot sprite effect: frame time, sprites loaded once from a
 * Resources path, an optional layer name, sorting order and uniform scale. The constructor is
 * private, so only code inside this class can create instances.
 */
using UnityEngine;

namespace Braravex.Unity.Engine.Animation.SpriteSheetAnimation {
	public sealed class SimpleAnimationType {
		public readonly float secondsPerFrame;
		public readonly Sprite[] sprites;
		public readonly string layer;
		public readonly int orderInLayer;
		public readonly float scale;

		private SimpleAnimationType (float secondsPerFrame, string spritePath, float scale, string layer = null, int orderInLayer = 0) {
			this.secondsPerFrame = secondsPerFrame;
			sprites = Resources.LoadAll<Sprite>(spritePath); 
			this.layer = layer;
			this.orderInLayer = orderInLayer;
			this.scale = scale;
		}
	}	
}
