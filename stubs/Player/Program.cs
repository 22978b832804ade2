// Stand-in for the Unity player: loads a scene (or one object per component type named), runs frames in real time
// and runs the commands read from standard input on the frame thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

/// <summary>
/// Bad or missing option values and unknown component types print the usage and exit with 2; with
/// no target it loads Scenes/Main.scene beside the program, and the end of standard input queues
/// quit so the frame loop ends.
/// </summary>
public static class Program
{
	private const string Usage = "usage: Player [--editor] [--data DIR] [--language NAME] [--sdk N] [SCENE_FILE | COMPONENT_TYPE...]";

	public static int Main(string[] args)
	{
		var targets = new List<string>();
		try
		{
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					case "--editor": Host.Editor = true; break;
					case "--data": Host.DataPath = Path.GetFullPath(args[++i]); break;
					case "--language": Host.Language = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), args[++i], true); break;
					case "--sdk": Host.Sdk = int.Parse(args[++i], CultureInfo.InvariantCulture); break;
					case "--help": Console.WriteLine(Usage); return 0;
					default: targets.Add(args[i]); break;
				}
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
		{
			Console.Error.WriteLine(Usage);
			return 2;
		}
		if (targets.Count == 0) targets.Add(Path.Combine(AppContext.BaseDirectory, "Scenes", "Main.scene"));
		if (targets.Count == 1 && (File.Exists(targets[0]) || targets[0].EndsWith(".scene"))) Host.LoadScene(targets[0]);
		else if (targets.Find(t => Host.FindType(t) == null) is string unknown)
		{
			Console.Error.WriteLine("Unknown component type: " + unknown);
			Console.Error.WriteLine(Usage);
			return 2;
		}
		else Host.CreateObjects(targets.ToArray());

		var commands = new BlockingCollection<string>();
		new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null) commands.Add(line);
			commands.Add("quit");
		}) { IsBackground = true }.Start();

		var clock = Stopwatch.StartNew();
		double next = 0;
		while (!Host.QuitRequested)
		{
			Host.Frame();
			while (!Host.QuitRequested && commands.TryTake(out var command)) Run(command);
			next += Host.FrameTime * 1000.0;
			// An overrun frame resets the schedule to now instead of queuing catch-up frames.
			double delay = next - clock.Elapsed.TotalMilliseconds;
			if (delay > 0) Thread.Sleep((int)delay);
			else next = clock.Elapsed.TotalMilliseconds;
		}
		Console.WriteLine("Player: quit");
		return 0;
	}

	/// <summary>wait S, tap/down/up NAME, key K, hold K S, gps LAT LNG, heading DEG, screen, pause, resume, quit.</summary>
	private static void Run(string command)
	{
		var parts = command.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0 || parts[0].StartsWith("#")) return;
		Console.WriteLine("> " + command.Trim());
		var rest = parts.Length > 1 ? parts[1].Trim() : "";
		var words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			switch (parts[0])
			{
				case "wait": Host.Wait((float)Number(words[0])); break;
				case "tap": Host.Tap(rest); break;
				case "down": Host.Down(rest); break;
				case "up": Host.Up(rest); break;
				case "key": Host.Key(words[0]); break;
				case "hold": Host.Hold(words[0], (float)Number(words[1])); break;
				case "gps": Host.Gps(Number(words[0]), Number(words[1])); break;
				case "heading": Host.Heading((float)Number(words[0])); break;
				case "screen": Console.Write(Host.Screen()); break;
				case "pause": Host.Pause(); break;
				case "resume": Host.Resume(); break;
				case "quit": Host.Quit(); break;
				default: Console.WriteLine("Unknown command: " + parts[0]); break;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
		{
			Console.WriteLine("Bad command: " + command.Trim() + " (" + e.Message + ")");
		}
	}

	private static double Number(string s) { return double.Parse(s, CultureInfo.InvariantCulture); }
}
