// Stand-in for Unity: Application, Time, Debug, Screen, QualitySettings, LayerMask, Camera, AndroidJavaClass and small engine types.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { LinuxEditor = 16, Android = 11 }

	public enum SystemLanguage { English = 10, Japanese = 22 }

	/// <summary>The running application; editor or device mode, paths and language come from the Host settings.</summary>
	public static class Application
	{
		public static bool isEditor { get { return Host.Editor; } }
		public static RuntimePlatform platform { get { return Host.Editor ? RuntimePlatform.LinuxEditor : RuntimePlatform.Android; } }
		public static bool isMobilePlatform { get { return !Host.Editor; } }
		public static string persistentDataPath { get { Directory.CreateDirectory(Host.DataPath); return Host.DataPath; } }
		/// <summary>On Android the files sit inside the package, so device mode gives a file:// address.</summary>
		public static string streamingAssetsPath { get { var path = Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); return Host.Editor ? path : "file://" + path; } }
		public static SystemLanguage systemLanguage { get { return Host.Language; } }
		public static int targetFrameRate = -1;

		/// <summary>Prints the address instead of opening a browser.</summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

		/// <summary>Sends OnApplicationQuit and ends the player.</summary>
		public static void Quit() { Host.Quit(); }
	}

	/// <summary>Game time: a fixed step of 1/30 s a frame.</summary>
	public static class Time
	{
		internal const float step = 1f / 30f;
		internal static double now, unscaledNow;
		public static float deltaTime { get { return step; } }
		public static float unscaledDeltaTime { get { return step; } }
		public static float time { get { return (float)now; } }
		public static float unscaledTime { get { return (float)unscaledNow; } }
		public static int frameCount { get; internal set; }

		internal static void Advance()
		{
			frameCount++;
			now += deltaTime;
			unscaledNow += step;
		}
	}

	/// <summary>Prints to standard output; warnings and errors get a prefix.</summary>
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class QualitySettings
	{
		public static int vSyncCount = 1;
	}

	public struct LayerMask
	{
		/// <summary>Only the built-in layers; -1 for any other name, as Unity gives for an unknown layer.</summary>
		public static int NameToLayer(string layerName)
		{
			return Array.IndexOf(new[] { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" }, layerName ?? "x");
		}
	}

	public enum TextAnchor { UpperLeft = 0, LowerLeft = 6 }

	public enum RenderMode { ScreenSpaceOverlay }

	/// <summary>Renders nothing here; the first enabled camera of an active object is the main one.</summary>
	public class Camera : Behaviour
	{
		public static Camera main { get { return Array.Find(Object.FindObjectsOfType<Camera>(), c => c.enabled); } }
	}

	public class Font : Object { }

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
		public int sortingOrder;
	}

	public class Rigidbody : Component
	{
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Vector3 velocity;
		public bool isKinematic;
		public float drag;
		public void Sleep() { velocity = Vector3.zero; }
	}

	/// <summary>Answers android.os.Build$VERSION.SDK_INT from the Host setting; on Android only.</summary>
	public class AndroidJavaClass : IDisposable
	{
		private readonly string className;

		public AndroidJavaClass(string className)
		{
			// As in Unity, there is no Java VM to reach outside Android.
			if (Application.platform != RuntimePlatform.Android) throw new Exception("AndroidJavaClass stand-in: no JNI outside Android");
			this.className = className;
		}

		public T GetStatic<T>(string fieldName)
		{
			if (className == "android.os.Build$VERSION" && fieldName == "SDK_INT") return (T)(object)Host.Sdk;
			throw new Exception("AndroidJavaClass stand-in: unknown " + className + "." + fieldName);
		}

		public void Dispose() { }
	}
}
