/*
 * Moves a simulated GPS position with the keyboard instead of the device service. Initialize
 * schedules activation and a start point at Berlin after 1.5 seconds. Each Tick first lets Y and X
 * switch the running state. Then, while running, it applies one step per held W, A, S or D key
 * through the bindings table and pushes the result with SetGPSPosition. Running is decided by the
 * Status that SetGPSActive sets here rather than by the device.
 */
using System;
using System.Collections.Generic;
using Braravex.Engine.Map;
using UnityEngine;

namespace Braravex.Engine.Input
{
	public class KeyboardOverrideLocationInputProvider : LocationInputProvider
	{
		private const float START_LOCATION_DELAY = 1.5f;
		/// <summary>
		/// Step size per second before frame scaling; holding Shift makes it ten times larger.
		/// </summary>
		private const float INPUT_CHANGE_PER_SECOND = 0.002f;
		private const float SHIFT_KEY_SPEED_MULTIPLIER = 10f;

		/// <summary>
		/// Of these points, only BERLIN is read in this class, through DEFAULT_START_LOCATION.
		/// </summary>
		private static readonly GeoPoint CHUR = new GeoPoint (9.4627803, 46.8531586);
		private static readonly GeoPoint ZUERICH = new GeoPoint (8.5209685, 47.3894824);
		private static readonly GeoPoint BERN = new GeoPoint (7.3562, 46.9154);
		private static readonly GeoPoint LUZERN = new GeoPoint (8.2122654, 47.0547336);
		private static readonly GeoPoint BASEL = new GeoPoint (7.5594406, 47.5546097);
		private static readonly GeoPoint WINTERTHUR = new GeoPoint (8.6631654, 47.4987886);
		private static readonly GeoPoint LEIPZIG = new GeoPoint (12.2535525, 51.3416989);
		private static readonly GeoPoint FRAUENFELD = new GeoPoint (8.89875410000002, 47.5535997);
		private static readonly GeoPoint STGALLEN = new GeoPoint (9.2933304, 47.4240436);
		private static readonly GeoPoint SILSIMENGADIN = new GeoPoint (9.765689899999984, 46.4321555);
		private static readonly GeoPoint NESSLAUKRUMMENAU = new GeoPoint (9.198864800000024, 47.2262651);
		private static readonly GeoPoint BERLIN = new GeoPoint (13.404953999999975, 52.52000659999999);
		private static readonly GeoPoint STUTTGART = new GeoPoint (9.182932100000016, 48.7758459);

		private static GeoPoint DEFAULT_START_LOCATION {
			get { return BERLIN; }
		}
		
		private readonly Dictionary<KeyCode, Func<GeoPoint, float, GeoPoint>> keyBindings;

		public KeyboardOverrideLocationInputProvider ()
		{
			Status = LocationServiceStatus.Initializing;

			// W and S change the second MoveBy argument and D and A the first, each by the scaled
			// step.
			keyBindings = new Dictionary<KeyCode, Func<GeoPoint, float, GeoPoint>> {
				{ KeyCode.W, (geoPoint, delta) => geoPoint.MoveBy (0, delta) },
				{ KeyCode.D, (geoPoint, delta) => geoPoint.MoveBy (delta, 0) },
				{ KeyCode.S, (geoPoint, delta) => geoPoint.MoveBy (0, -delta) },
				{ KeyCode.A, (geoPoint, delta) => geoPoint.MoveBy (-delta, 0) },
			};
		}

		public override void Initialize ()
		{
			SlaveMB.Self.ExecuteDelayed (() => {
				SetGPSActive (true);
				// Passes ignoreLockPosition as false, so a position locked before the delay
				// elapses keeps the start point from being set.
				SetGPSPosition (DEFAULT_START_LOCATION, false);
			}, START_LOCATION_DELAY);
		}

		public override void Tick ()
		{
			if (UnityEngine.Input.GetKeyDown(KeyCode.Y))
			{
				SetGPSActive(true);
			}

			if (UnityEngine.Input.GetKeyDown(KeyCode.X))
			{
				SetGPSActive(false);
			}

			if (!IsRunning) {
				return;
			}

			// With deltaTime 0.02 this is 0.00004 per held key, or 0.0004 with Shift.
			var changePerSecond = INPUT_CHANGE_PER_SECOND * Time.deltaTime;

			if (UnityEngine.Input.GetKey (KeyCode.LeftShift)) {
				changePerSecond *= SHIFT_KEY_SPEED_MULTIPLIER;
			}

			foreach (var keyBinding in keyBindings) {
				var keyCode = keyBinding.Key;
				var action = keyBinding.Value;
				
				if (!UnityEngine.Input.GetKey (keyCode)) {
					continue;
				}
				
				// The location is read again for each binding, so W and D held together both apply
				// in the same frame.
				var oldLocation = CurrentLocation;
				var newLocation = action(oldLocation, changePerSecond);

				// Ignores the lock, so keyboard moves still go through while the position is
				// locked.
				SetGPSPosition(newLocation, true);
			}
		}

		public override void SetGPSActive (bool active)
		{
			// Sets Status directly and leaves the device service untouched; the setter raises
			// OnStatusChanged only on a real change.
			Status = active ? LocationServiceStatus.Running : LocationServiceStatus.Stopped;
		}
	}
}
