/*
 * Lets the Q and E keys turn the compass reading instead of device data: each Tick adds or
 * subtracts 45 per second, scaled by frame time, to a running total that starts at zero, then
 * copies that total into both Heading and Bearing.
 */
using UnityEngine;

namespace Braravex.Engine.Input
{
	public class KeyboardOverrideCompassInputProvider : CompassInputProvider
	{
		private const float INPUT_CHANGE_PER_SECOND = 45f;
		private const KeyCode KEY_CODE_NEGATIVE = KeyCode.Q;
		private const KeyCode KEY_CODE_POSITIVE = KeyCode.E;

		private float value;

		public KeyboardOverrideCompassInputProvider ()
		{
			Heading = 0;
			Bearing = 0;
		}
		
		public KeyboardOverrideCompassInputProvider (double tickRateMs) : base (tickRateMs)
		{
			Heading = 0;
			Bearing = 0;
		}
		
		public KeyboardOverrideCompassInputProvider (int sampleCount) : base (sampleCount)
		{
			Heading = 0;
			Bearing = 0;
		}
		
		public KeyboardOverrideCompassInputProvider (double tickRateMs, int sampleCount) : base (tickRateMs, sampleCount)
		{
			Heading = 0;
			Bearing = 0;
		}

		public override void Tick ()
		{
			if (UnityEngine.Input.GetKey (KEY_CODE_POSITIVE)) {
				// At 60 frames per second one frame adds about 0.75; holding both keys cancels
				// out.
				value += INPUT_CHANGE_PER_SECOND * Time.deltaTime;
				Heading = value;
				Bearing = value;
			}
			
			if (UnityEngine.Input.GetKey (KEY_CODE_NEGATIVE)) {
				value -= INPUT_CHANGE_PER_SECOND * Time.deltaTime;
				Heading = value;
				Bearing = value;
			}
		}
	}
}
