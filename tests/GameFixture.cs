using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using GameServer;
using Newtonsoft.Json.Linq;
using EngineTests;
using UnityEngine;

namespace AppTests
{
	/// <summary>
	/// One run of the DP app as the player starts it: the game server stand-in on a free loopback port with the
	/// proxy setting pointing at it, a clean host with its own data folder, Main.scene loaded, and the console
	/// captured as the log.
	/// </summary>
	internal sealed class Game : IDisposable
	{
		/// <summary>The game server stand-in's sample data, copied next to the tests (they reference GameServer).</summary>
		public static readonly string SampleData = Path.Combine(AppContext.BaseDirectory, "data");

		private readonly StaticFileServer server = new StaticFileServer();
		private readonly StringWriter log = new StringWriter();
		private readonly TextWriter logWriter;
		private readonly TextWriter console = Console.Out;

		public readonly string DataPath;

		public Game(bool editor = false, string dataPath = null, string serverData = null,
			SystemLanguage language = SystemLanguage.English, bool locationAllowed = true)
		{
			server.Start(0, serverData ?? SampleData);
			HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + server.Port);
			Console.SetOut(logWriter = TextWriter.Synchronized(log));
			Host.Reset();
			Host.Editor = editor;
			Host.Language = language;
			Host.LocationEnabledByUser = locationAllowed;
			Host.DataPath = DataPath = dataPath ?? Rig.TempDir();
			Host.LoadScene(Path.Combine(AppContext.BaseDirectory, "Scenes", "Main.scene"));
		}

		/// <summary>Everything printed since launch (Debug.Log, audio, OpenURL).</summary>
		public string Log { get { lock (logWriter) return log.ToString(); } }

		/// <summary>What Host.Screen() shows of the first active object so named: its line and its children's ("" if none).</summary>
		public static string Shown(string name)
		{
			var lines = Host.Screen().Split('\n');
			int at = Array.FindIndex(lines, l => l.Trim() == name || l.Trim().StartsWith(name + " "));
			if (at < 0) return "";
			int indent = lines[at].Length - lines[at].TrimStart().Length;
			var block = lines.Skip(at + 1).TakeWhile(l => l.Length - l.TrimStart().Length > indent);
			return string.Join("\n", new[] { lines[at].Trim() }.Concat(block));
		}

		/// <summary>The quest list's entries (named after their quests) in the order shown.</summary>
		public static string Entries()
		{
			return string.Join(" ", Host.Screen().Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("q_")).Select(l => l.Split(' ')[0]));
		}

		/// <summary>A copy of the sample data to change for one test.</summary>
		public static string CopyOfSampleData()
		{
			var dir = Rig.TempDir();
			foreach (var file in Directory.GetFiles(SampleData, "*", SearchOption.AllDirectories))
			{
				var to = Path.Combine(dir, Path.GetRelativePath(SampleData, file));
				Directory.CreateDirectory(Path.GetDirectoryName(to));
				File.Copy(file, to);
			}
			return dir;
		}

		public static void EditJson(string file, Action<JObject> edit)
		{
			var json = JObject.Parse(File.ReadAllText(file));
			edit(json);
			File.WriteAllText(file, json.ToString());
		}

		/// <summary>Runs frames for up to this much game time until the condition holds; whether it did.</summary>
		public static bool Until(Func<bool> condition, float seconds)
		{
			for (float t = 0; t < seconds; t += Host.FrameTime)
			{
				Host.Wait(Host.FrameTime);
				if (condition()) return true;
			}
			return false;
		}

		/// <summary>Through the entry animation (14 s) and the 5 s scan hold, to the end of loading and done (12 s).</summary>
		public void ToTerms()
		{
			Host.Wait(14.5f);
			Host.Down("BtnScan");
			Host.Wait(5.2f);
			Host.Up("BtnScan");
			Host.Wait(12.5f);
		}

		/// <summary>With a GPS fix here, on to the quest list, accepting the terms if they show.</summary>
		public void ToQuestList(double latitude = 52.520, double longitude = 13.405)
		{
			Host.Gps(latitude, longitude);
			ToTerms();
			if (Host.FindObject("PnlAGB") != null) Host.Tap("PnlAGB/BtnConfirm");
			Host.Wait(1f);
		}

		public void Dispose()
		{
			Console.SetOut(console);
			server.Stop();
		}
	}
}
