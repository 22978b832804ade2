using LorriDex.Engine;
using UnityEngine;

namespace Braravex.Unity.Engine.Animation
{
	/// <summary>
	/// Performs color glow animation.
	/// </summary>
	public class GlowAnimator: MonoBehaviour
	{
		/// <summary>
		/// Divisor of the sine argument; smaller values pulse faster.
		/// </summary>
		private const float GLOW_INTERVAL = 0.2f;
		private SpriteRenderer spriteRenderer;

		/// <summary>
		/// Color min.
		/// </summary>
		public Color32 glowMin;

		/// <summary>
		/// Color max.
		/// </summary>
		public Color32 glowMax;

		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start ()
		{
			spriteRenderer = GetComponent<SpriteRenderer>();
		}

		/// <summary>
		/// Upate this instance.
		/// </summary>
		void Update ()
		{	
			UpdateGlow ();
				
		}

		/// <summary>
		/// Updates the glow.
		/// </summary>
		private void UpdateGlow()
		{
			// Maps the sine from [-1,1] to [0,1]. One full cycle takes 2π × 0.2 ≈ 1.26 units of
			// CustomTime.Time, and frac is 0.5 at time zero.
			float frac = 0.5f + Mathf.Sin (CustomTime.Time / GLOW_INTERVAL) * 0.5f;
			var color = Color32.Lerp(glowMin, glowMax, frac) ;
			spriteRenderer.color = color;
		}

	} // class GlowAnimator

} // namespace Braravex.Unity.Engine.Animation
