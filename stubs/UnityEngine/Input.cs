// Stand-in for Unity: Input with keys, the location service and the compass, all fed by the Host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Return = 13, Escape = 27, A = 97, D = 100, E = 101, Q = 113, S = 115, W = 119, X = 120, Y = 121, F1 = 282, LeftShift = 304 }

	/// <summary>Keys held and pressed this frame; a down edge lasts one frame.</summary>
	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		public static readonly LocationService location = new LocationService();
		public static readonly Compass compass = new Compass();

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

		internal static void Press(KeyCode key) { if (held.Add(key)) down.Add(key); }
		internal static void Release(KeyCode key) { held.Remove(key); }

		internal static void Reset()
		{
			held.Clear();
			down.Clear();
			location.status = LocationServiceStatus.Stopped;
			location.fix = default(LocationInfo);
			compass.enabled = false;
			compass.heading = 0f;
		}
	}

	public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }

	/// <summary>A position fix; timestamp is in seconds since 1970, 0 while there is none.</summary>
	public struct LocationInfo
	{
		public float latitude, longitude, horizontalAccuracy;
		public double timestamp;
	}

	/// <summary>Starts Initializing and runs one second of game time later; lastData is the Host's latest fix.</summary>
	public class LocationService
	{
		internal LocationInfo fix;
		private double startedAt;

		public bool isEnabledByUser { get { return Host.LocationEnabledByUser; } }
		public LocationServiceStatus status { get; internal set; }
		public LocationInfo lastData { get { return status == LocationServiceStatus.Running ? fix : default(LocationInfo); } }

		public void Start() { Start(10f, 10f); }

		public void Start(float desiredAccuracyInMeters) { Start(desiredAccuracyInMeters, 10f); }

		public void Start(float desiredAccuracyInMeters, float updateDistanceInMeters)
		{
			if (!isEnabledByUser) status = LocationServiceStatus.Failed;
			else if (status == LocationServiceStatus.Stopped || status == LocationServiceStatus.Failed)
			{
				status = LocationServiceStatus.Initializing;
				startedAt = Time.now;
			}
		}

		public void Stop() { status = LocationServiceStatus.Stopped; }

		internal void Tick()
		{
			if (status == LocationServiceStatus.Initializing && Time.now - startedAt >= 1.0 - 1e-6) status = LocationServiceStatus.Running;
		}

		internal void Set(double latitude, double longitude)
		{
			fix = new LocationInfo
			{
				latitude = (float)latitude, longitude = (float)longitude, horizontalAccuracy = 5f,
				timestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000.0
			};
		}
	}

	/// <summary>The heading set by the Host, true and magnetic alike.</summary>
	public class Compass
	{
		internal float heading;

		public bool enabled { get; set; }
		public float trueHeading { get { return enabled ? heading : 0f; } }
		public float magneticHeading { get { return enabled ? heading : 0f; } }
	}
}
