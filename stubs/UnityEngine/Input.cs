// Stand-in for Unity: Input with keys, the location service and the compass, all fed by the Host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift = 304
	}

	/// <summary>Keys held and pressed or released this frame; a down or up edge lasts one frame.</summary>
	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		public static readonly LocationService location = new LocationService();
		public static readonly Compass compass = new Compass();

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

		internal static void Press(KeyCode key) { if (held.Add(key)) down.Add(key); }
		internal static void Release(KeyCode key) { if (held.Remove(key)) up.Add(key); }

		internal static void Reset()
		{
			held.Clear();
			down.Clear();
			up.Clear();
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
		public float latitude, longitude, altitude, horizontalAccuracy, verticalAccuracy;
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
				latitude = (float)latitude, longitude = (float)longitude, horizontalAccuracy = 5f, verticalAccuracy = 5f,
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
