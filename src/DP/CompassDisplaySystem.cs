/*
 * Turns compass bearing and GPS updates into guidance toward a target point. It provides the
 * signed angle between the heading and the target, the distance to the edge of the target area,
 * and a notification when the player crosses into or out of that area. The control system sets the
 * target when a quest is started, and SetTarget recomputes at once from the last known bearing and
 * location. GPS is switched off while quest playback runs and back on when a quest completes.
 */
using System;
using Braravex.Engine.Map;
using Braravex.Engine;
using UnityEngine;
using Braravex.Engine.Input;
using Braravex.Unity.Engine.Audio;
using Braravex.DP.AudioQuestSystem;

namespace Braravex.DP
{
	public class CompassDisplaySystem : IDependencySystem, ITickableSystem
	{
		public event Action<float> OnTargetBearingUpdated;
		public event Action<float> OnTargetDistanceUpdated;
		public event Action<GeoPoint> OnTargetPositionUpdated;
		public event Action<Boolean> OnIsInTargetAreaUpdated;

		private GeoPoint target;
		public GeoPoint Target { get { return target; } }

		private Engine.Input.CompassInputProvider compassInputProvider;

		private Engine.Input.LocationInputProvider locationInputProvider;

		private float bearing;
		public float Bearing { get { return bearing; } }

		private float pureTargetBearing;
		public float PureTargetBearing { get { return pureTargetBearing; } }

		private bool isInTargetArea = false;
		public bool IsInTargetArea { get { return isInTargetArea; } }

		private float targetDistance;
		public float TargetDistance { get { return targetDistance; } }

		/// <summary>
		/// Default radius of 0.015 km, i.e. 15 m, used until SetTarget replaces it.
		/// </summary>
		private double targetRadiusKm = 0.015;

		public void SetSystemDependencies()
		{
			compassInputProvider = Main.GetSystem<CompassInputProvider>();
			compassInputProvider.OnBearingUpdated += HandleOnBearingUpdated;

			locationInputProvider = Main.GetSystem<LocationInputProvider>();
			locationInputProvider.OnLocationUpdated += HandleOnLocationUpdated;

			Main.GetSystem<Braravex.DP.AudioQuestSystem.AudioQuestControlSystem>().OnQuestPlaybackStarted += HandleOnQuestPlaybackStarted;
			Main.GetSystem<Braravex.DP.AudioQuestSystem.AudioQuestControlSystem>().OnQuestCompleted += HandleOnQuestCompleted;
		}

		void HandleOnQuestCompleted(AudioQuest obj)
		{
			locationInputProvider.SetGPSActive(true);
		}

		void HandleOnQuestPlaybackStarted(AudioQuest obj)
		{
			locationInputProvider.SetGPSActive(false);
		}

		public void Initialize()
		{
			var context = Main.GetSystem<DPRuntimeContextSystem>().Context;
			if (context.DoUseMockTargetLocation)
			{
				var mockTargetLocation = new GeoPoint(8.52147091, 47.38936313);
				SetTarget(mockTargetLocation, 0.015);
			}

		}

		public void Reset()
		{
			// Only the target is cleared; the radius and the last computed values remain.
			target = null;
		}

		public void Tick()
		{
		}

		public void SetTarget(GeoPoint target, double targetRadiusKm)
		{
			this.target = target;
			this.targetRadiusKm = targetRadiusKm;

			// Update compass with last orientation and position
			HandleOnBearingUpdated(compassInputProvider.Bearing);
			HandleOnLocationUpdated(locationInputProvider.CurrentLocation);

			if (OnTargetPositionUpdated != null)
			{
				OnTargetPositionUpdated(target);
			}
		}

		private void HandleOnBearingUpdated(float bearing)
		{
			UpdateCompassOrientation(bearing, locationInputProvider.CurrentLocation);
		}

		private void HandleOnLocationUpdated(GeoPoint location)
		{
			UpdateCompassOrientation(compassInputProvider.Bearing, location);
			UpdateTargetDistance(location);
		}

		private void UpdateCompassOrientation(float bearing, GeoPoint location)
		{
			// Without a location or a target, no values or events are produced.
			if (location == null) return;
			if (target == null) return;

			var targetBearing = (float) location.GetBearing(target);
			// Absolute bearing from the player to the target, before the device heading is taken
			// into account.
			pureTargetBearing = targetBearing;

			var deltaBearing = CalculateDeltaToReferenceBearing(targetBearing, bearing);
			this.bearing = deltaBearing;

			if (OnTargetBearingUpdated != null)
			{
				OnTargetBearingUpdated(deltaBearing);
			}
		}

		private void UpdateTargetDistance(GeoPoint location)
		{
			if (location == null) return;
			if (target == null) return;

			var destinationDistanceKm = target.GetDistanceKm(location);
			// Recalculate to have 0 inside the target area
			destinationDistanceKm -= targetRadiusKm;
			// Example: 0.05 km from the target with radius 0.015 gives 0.035; any point inside the
			// area clamps to 0.
			destinationDistanceKm = Math.Max(destinationDistanceKm, 0);

			this.targetDistance = (float)destinationDistanceKm;

			if (OnTargetDistanceUpdated != null)
			{
				OnTargetDistanceUpdated(targetDistance);
			}

			// Eventually call event
			var isInTargetArea = IsGeopointInTargetArea(location);
			// Fires only on a change, so repeated updates on the same side stay silent.
			if (this.isInTargetArea != isInTargetArea)
			{
				this.isInTargetArea = isInTargetArea;

				if (OnIsInTargetAreaUpdated != null)
				{
					OnIsInTargetAreaUpdated(isInTargetArea);
				}
			}
		}

		/// <summary>
		/// Yields the current bearing minus the reference, wrapped into -180..180 for bearings in
		/// 0..360. Example: reference 350, current 10 gives clockwise 340 and counter-clockwise 20;
		/// the minimum of 20 on the counter-clockwise arc gives -20, and the flip for reference
		/// &gt; current makes it +20. Reference 30, current 10 gives -20.
		/// </summary>
		private float CalculateDeltaToReferenceBearing(float referenceBearing, float currentBearing)
		{
			float smallerBearing = referenceBearing < currentBearing ? referenceBearing : currentBearing;
			float higherBearing = referenceBearing > currentBearing ? referenceBearing : currentBearing;
			bool isClockwise = referenceBearing > currentBearing;

			float clockwistDistance = higherBearing - smallerBearing;
			float counterClockwiseDistance = smallerBearing + 360 - higherBearing;

			float minDistance = clockwistDistance < counterClockwiseDistance ? clockwistDistance : counterClockwiseDistance;
			bool isMinDistanceClockwise = clockwistDistance < counterClockwiseDistance;

			float result = isMinDistanceClockwise ? minDistance : -minDistance;
			// When both arcs are equal (180 apart), the result is +180 if the reference is larger,
			// else -180; equal bearings give 0.
			result = !isClockwise ? result : -result;

			return result;
		}

		private bool IsGeopointInTargetArea(GeoPoint geoPoint)
		{
			// Uses the raw distance, so a point exactly on the radius counts as inside.
			double distance = target.GetDistanceKm(geoPoint);
			return distance <= targetRadiusKm;
		}
	}
}
