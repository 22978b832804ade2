/*
 * Tests that run the engine and its examples on a simulated host, driven by a small shared rig.
 * The rig resets the static Host, gives it a fresh temporary data folder, captures console output
 * as the log, and boots a RigBootstrapper whose app controller registers whatever systems a lambda
 * adds. Game time moves only through Host.Frame and Host.Wait, so each assertion about ticks or
 * animation follows from the seconds waited. Host, Console.Out and RigBootstrapper.Setup are
 * process-wide, so every test starts with Rig.Fresh, and the assembly attribute turning off test
 * parallelization keeps tests from overlapping.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Braravex;
using Braravex.DP;
using Braravex.DP.AudioQuestSystem;
using Braravex.Engine;
using Braravex.Engine.Examples;
using Braravex.Engine.Map;
using Braravex.Engine.Networking;
using Braravex.Engine.Testing;
using Braravex.Engine.UI;
using Braravex.IO.Testing;
using Braravex.Unity.Engine;
using Braravex.Unity.Engine.Animation;
using Braravex.Unity.Engine.Animation.SpriteSheetAnimation;
using Braravex.Unity.Engine.UI.ViewSystem.Examples;
using SQLite;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace EngineTests
{
	/// <summary>
	/// Shared by the engine job tests and the rule tests: a clean host, log capture and a bootstrapper with chosen systems.
	/// </summary>
	internal static class Rig
	{
		/// <summary>A clean host in device mode (or editor mode) with a fresh data folder.</summary>
		public static string Fresh(bool editor = false)
		{
			// Reset comes first so that the editor flag and data path set next are the ones the
			// test runs with.
			Host.Reset();
			Host.Editor = editor;
			Host.DataPath = TempDir();
			return Host.DataPath;
		}

		public static string TempDir()
		{
			// A GUID in "N" format is 32 hex digits with no hyphens, so every call gets its own
			// folder and no test sees another's files; the folders are left in place afterwards.
			var dir = Path.Combine(Path.GetTempPath(), "dp-rules-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>What the action prints to the console (Debug.Log goes there).</summary>
		public static string Log(Action action)
		{
			// The previous writer is kept so the finally block can restore it even when the action
			// throws; otherwise every later test would write into this StringWriter.
			var old = Console.Out;
			var writer = new StringWriter();
			Console.SetOut(writer);
			try { action(); }
			finally { Console.SetOut(old); }
			// Read after restoring, this holds everything written during the action, including by
			// code it starts, such as the frames run inside a Host.Wait.
			return writer.ToString();
		}

		/// <summary>Starts a bootstrapper whose AppController registers what setup adds.</summary>
		public static void Boot(Action<SystemLocator> setup)
		{
			// Setup is static and App.InitializeSystems reads it, so it has to be set before the
			// bootstrapper component is created; each Boot replaces what the previous test set.
			RigBootstrapper.Setup = setup;
			new GameObject("Boot").AddComponent<RigBootstrapper>();
		}

		/// <summary>
		/// CallerFilePath supplies this source file's path at compile time, and the two
		/// GetDirectoryName calls climb from it to the repository root, e.g.
		/// /repo/tests/EngineJobTests.cs gives /repo.
		/// </summary>
		public static string Repo([CallerFilePath] string file = "") { return Path.GetDirectoryName(Path.GetDirectoryName(file)); }

		/// <summary>
		/// Scenes are looked up next to the test binaries, e.g. Scene("ViewSystemDemo") gives
		/// &lt;output&gt;/Scenes/ViewSystemDemo.scene.
		/// </summary>
		public static string Scene(string name) { return Path.Combine(AppContext.BaseDirectory, "Scenes", name + ".scene"); }
	}

	public class RigBootstrapper : UnityBootstrapper
	{
		public static Action<SystemLocator> Setup;

		protected override AppController GetAppController() { return new App(); }

		private class App : AppController
		{
			/// <summary>
			/// Hands the controller's own Locator to the rig's lambda; if no Boot has set Setup,
			/// invoking the null delegate throws a NullReferenceException.
			/// </summary>
			protected override void InitializeSystems() { Setup(Locator); }
		}
	}

	/// <summary>
	/// Jobs 18-26 of JOBS.md: the engine and its examples, run as the host runs them.
	/// </summary>
	public class EngineJobTests
	{
		[Fact]
		public void Job18_BootstrappersBuildTheirSystemsAndTickThem()
		{
			Rig.Fresh();
			var log = Rig.Log(() => Host.CreateObjects("Braravex.Engine.Testing.SystemBundleTestBootstrapper"));
			// Iterating the string yields the chars A to D, so each of the four example systems
			// must log its Initialize line with a value equal to its own letter.
			foreach (var x in "ABCD") Assert.Contains("Initialize@Braravex.Engine.Testing.ExampleSystem" + x + ": value=" + x, log);
			Assert.True(Main.TryGetSystem(out ExampleSystemC nested));

			Rig.Fresh();
			Host.CreateObjects("Braravex.Engine.Examples.ExampleUnityBootstrapper");
			Assert.IsType<ExampleAppController>(Main.Controller);
			Rig.Fresh();
			Host.CreateObjects("Braravex.Engine.Examples.TemplateUnityBootstrapper");
			Assert.IsType<TemplateAppController>(Main.Controller);

			Rig.Fresh();
			log = Rig.Log(() =>
			{
				Rig.Boot(l =>
				{
					l.Add(new PrintHelloWorldSystem());
					l.Add(new PrintReverseStringSystem("abc"));
					l.Add(new PrintStringIntervalSystem("tick", 0.5f));
				});
				// 2.1 s of game time completes four 0.5 s intervals (at 0.5, 1.0, 1.5 and 2.0 s)
				// with some margin, which together with the Initialize print gives the five lines
				// counted below.
				Host.Wait(2.1f);
			});
			Assert.Contains("Hello World!", log);
			Assert.Contains("cba", log);
			// Once from Initialize, then every 0.5 s of ticking.
			Assert.Equal(5, log.Split('\n').Count(line => line.Trim() == "tick"));
		}

		[Fact]
		public void Job19_TickerTestMBAndAutoTicker()
		{
			Rig.Fresh();
			var log = Rig.Log(() =>
			{
				Host.CreateObjects("Braravex.Engine.Testing.TickerTestMB");
				Host.Wait(1.2f);
			});
			// Each row captures the ticker name, its internal tick count, the ticks counted
			// through callbacks, and the expected count.
			var rows = Regex.Matches(log, @"(\w+): ElapsedTicksInternal=(\d+), ElapsedTicksFromCallbacks=(\d+) \(Expected=(\d+)\)");
			Assert.Equal(4, rows.Count);
			foreach (Match row in rows)
			{
				// Callback counts may be one off the expected value either way, since a frame
				// boundary can fall just before or after a tick.
				Assert.InRange(int.Parse(row.Groups[3].Value), int.Parse(row.Groups[4].Value) - 1, int.Parse(row.Groups[4].Value) + 1);
			}
			// One callback per frame at 1 ms, though about 1000 ticks elapse.
			var noOverflow1ms = rows.Cast<Match>().Single(m => m.Groups[1].Value == "tickerNoOverflow1ms");
			Assert.InRange(int.Parse(noOverflow1ms.Groups[2].Value), 990, 1001);

			Rig.Fresh();
			// The assertions pin the timing: 1.05 s gives exactly 10 ticks, one per 100 ms, and
			// the extra 0.05 s keeps the tenth tick from hinging on frame rounding.
			var ticker = new AutoTicker(100, false);
			int ticks = 0;
			ticker.OnTick += t => ticks++;
			Host.Wait(1.05f);
			Assert.Equal(10, ticks);
			ticker.Pause();
			Host.Wait(1f);
			Assert.Equal(10, ticks);
			// After resuming, 0.5 s adds four or five ticks depending on where the remaining time
			// falls relative to the period, hence the range 14 to 15.
			ticker.Resume();
			Host.Wait(0.5f);
			Assert.InRange(ticks, 14, 15);
			ticker.Stop();
			// Stop differs from Pause here only in that no Resume follows; the count must stay
			// where it was.
			Host.Wait(1f);
			Assert.InRange(ticks, 14, 15);
		}

		[Fact]
		public void Job20_BraravexIOTestMBRunsItsThreeChecks()
		{
			// The data folder is kept so the test can check afterwards that the IO checks left no
			// file behind in it.
			var data = Rig.Fresh();
			var log = Rig.Log(() =>
			{
				Host.CreateObjects("Braravex.IO.Testing.BraravexIOTestMB");
				Host.Frame();
			});
			// The leading newline makes the plain line match only on a line of its own, not inside
			// the prefixed Fallback or Result lines.
			Assert.Contains("\n[IOTestData: Value=10]", log);
			Assert.Contains("Fallback: [IOTestData: Value=10]", log);
			Assert.Contains("From File: [IOTestData: Value=50]", log);
			Assert.Contains("Source: [IOTestData: Value=100]", log);
			Assert.Contains("Result: [IOTestData: Value=100]", log);
			Assert.DoesNotContain("Exception", log);
			Assert.Empty(Directory.GetFiles(data));
		}

		[Fact]
		public void Job21_ViewSystemDemoSwitchesStatesWithTheGlobalPanel()
		{
			Rig.Fresh();
			var log = Rig.Log(() =>
			{
				Host.LoadScene(Rig.Scene("ViewSystemDemo"));
				Host.Frame();
			});
			Assert.DoesNotContain("Error", log);
			Func<string, string> text = name => Host.FindObject(name).GetComponent<Text>().text;
			Assert.Equal("StateA", text("TxtCurrentState"));
			// Only the active state's panel is in the scene, so B's panel does not exist while A
			// shows.
			Assert.Null(Host.FindObject("PnlTestB"));

			// Tap returns whether an object at that path was found and tapped; the path names the
			// button under A's panel.
			Assert.True(Host.Tap("PnlTestA/BtnToTestC"));
			Assert.Equal("StateC", text("TxtCurrentState"));
			// After moving from A to C, the call stack text lists the state that was left.
			Assert.Equal("StateA", text("TxtCallStack"));
			Assert.Null(Host.FindObject("PnlTestA"));
			// The global panel stays in the scene across state changes, while A's panel is
			// removed.
			Assert.NotNull(Host.FindObject("PnlGlobal"));

			// The example controller finds its panel under the same UIRoot and starts in A, without it.
			ExampleUIController example = null;
			log = Rig.Log(() =>
			{
				example = new ExampleUIController();
				Assert.Null(Host.FindObject("PnlExample"));
				// Firing the A-to-B trigger creates the example panel; GoBack then removes it
				// again, with no unhandled-trigger log.
				example.FireUITrigger(example.ExampleTriggerAB);
				Assert.NotNull(Host.FindObject("PnlExample"));
				example.GoBack();
			});
			Assert.DoesNotContain("Error", log);
			Assert.DoesNotContain("OnUnhandledTrigger", log);
			Assert.Null(Host.FindObject("PnlExample"));
		}

		[Fact]
		public void Job22_WidgetsAndAnimatorsRunOverFrames()
		{
			Rig.Fresh();
			var root = new GameObject("Root").AddComponent<RectTransform>();

			var typed = new GameObject("Typed");
			typed.AddComponent<Text>().text = "Hi there.";
			typed.AddComponent<UITextAnimatorMB>();
			// The text is cleared as soon as the animator is added and is then typed back out over
			// frames.
			Assert.Equal("", typed.GetComponent<Text>().text);
			Host.Wait(0.5f);
			Assert.Equal("Hi there.", typed.GetComponent<Text>().text);
			// Text set without animation replaces what is still being typed.
			var retyped = new UITextAnimator(typed.GetComponent<Text>(), 0.02f, 0.2f, 100, null, null);
			retyped.SetText("Hello");
			Host.Frame();
			retyped.Update();
			retyped.SetText("Bye", false);
			for (int i = 0; i < 10; i++) retyped.Update();
			Assert.Equal("Bye", typed.GetComponent<Text>().text);

			var logger = new DataLoggerWidget(root);
			logger.Register("Speed", () => 42);
			logger.Tick();
			Assert.Equal("Speed: 42", root.GetComponentInChildren<Text>().text);

			var grid = new UIGrid(2, 2, root, Resources.Load<GameObject>("SimpleTextWidget"), UIGrid.FillDirection.RIGHT_DOWN, 3);
			Assert.Null(grid.Get(1, 1));
			// With three items filling right then down, cells (0,0), (1,0) and (0,1) are used and
			// (1,1) stays empty; column 1 of two starts at x 0.5, and row 0 is the upper half,
			// starting at y 0.5.
			Assert.Equal(new Vector2(0.5f, 0.5f), grid.Get(1, 0).GetComponent<RectTransform>().anchorMin);

			var moved = new GameObject("Moved").AddComponent<RectTransform>();
			bool arrived = false;
			var mover = new RectTransformMovementAnimator();
			mover.Play(moved, Vector2.zero, Vector2.zero, Vector2.one, Vector2.one, 0.2f, 0.5f, () => arrived = true);
			for (int i = 0; i < 10; i++)
			{
				Host.Frame();
				mover.Update();
			}
			// Ten frames in, the move is only partly done, so the anchor is checked by range
			// rather than by an exact value; the fifteen further frames finish it and run the
			// callback.
			Assert.InRange(moved.anchorMax.x, 0.2f, 0.5f);
			for (int i = 0; i < 15; i++)
			{
				Host.Frame();
				mover.Update();
			}
			Assert.True(arrived);
			Assert.Equal(Vector2.one, moved.anchorMin);

			var walker = new GameObject("Walker").transform;
			var walk = new TransformMovementAnimator();
			walk.Play(walker, Vector3.zero, new Vector3(10, 0, 0), 0f, 0.5f, null);
			// Forty frames run well past the 0.5 s given to the walk, so it ends exactly at x 10.
			for (int i = 0; i < 40; i++)
			{
				Host.Frame();
				walk.Update();
			}
			Assert.Equal(10f, walker.position.x);
			// In local space the walk starts where the child stands under its moved parent.
			var child = new GameObject("Child").transform;
			child.SetParent(walker);
			child.localPosition = new Vector3(1, 0, 0);
			walk.Play(child, new Vector3(1, 5, 0), 0f, 0.5f, null, true);
			Assert.Equal(new Vector3(1, 0, 0), child.localPosition);
			for (int i = 0; i < 40; i++)
			{
				Host.Frame();
				walk.Update();
				// Only y changes between start and target, so x holds at 1 on every frame.
				Assert.Equal(1f, child.localPosition.x);
			}
			Assert.Equal(new Vector3(1, 5, 0), child.localPosition);
			// A wiggle with its defaults rests at its origin.
			new RectTransformWiggleAnimator(child);
			Assert.Equal(0f, child.eulerAngles.z);

			int taps = 0;
			var listener = new GameObject("Listener").AddComponent<UIEventListener>();
			listener.SetOnTap(e => taps++);
			// Two handlers are set; a count of 1 after one tap shows that only the first one runs.
			listener.SetOnTap(e => taps += 10);
			Assert.True(Host.Tap("Listener"));
			Assert.Equal(1, taps);

			var glitched = new GameObject("Glitched");
			glitched.AddComponent<Text>().text = "Glitch me";
			glitched.AddComponent<UITextGlitchAnimator>();
			bool seen = false;
			// The glitch comes at random moments, so frames run until the text differs, for at
			// most 600 frames.
			for (int i = 0; i < 600 && !seen; i++)
			{
				Host.Frame();
				seen = glitched.GetComponent<Text>().text != "Glitch me";
			}
			Assert.True(seen);
			// 0.3 s later the glitch is over and the original text is back.
			Host.Wait(0.3f);
			Assert.Equal("Glitch me", glitched.GetComponent<Text>().text);
			// Switched off while a glitch shows, the text is restored at once.
			seen = false;
			for (int i = 0; i < 600 && !seen; i++)
			{
				Host.Frame();
				seen = glitched.GetComponent<Text>().text != "Glitch me";
			}
			Assert.True(seen);
			glitched.SetActive(false);
			Assert.Equal("Glitch me", glitched.GetComponent<Text>().text);

			var glow = new GameObject("Glow").AddComponent<SpriteRenderer>().gameObject.AddComponent<GlowAnimator>();
			glow.glowMax = Color.white;
			var sprites = new SimpleSpriteAnimator(0.05f, glow.GetComponent<SpriteRenderer>());
			sprites.SetAnimation(Resources.LoadAll<Sprite>("Images/Sprites/UI/Compass"));
			var colors = new System.Collections.Generic.HashSet<Color>();
			var names = new System.Collections.Generic.List<string>();
			for (int i = 0; i < 12; i++)
			{
				Host.Frame();
				sprites.Update();
				colors.Add(glow.GetComponent<SpriteRenderer>().color);
				names.Add(glow.GetComponent<SpriteRenderer>().sprite.name);
			}
			// The glow shifts the renderer colour on most frames, so twelve frames give more than
			// five distinct colours.
			Assert.True(colors.Count > 5);
			Assert.Equal(new[] { "T_UI_compass_N_1", "T_UI_compass_N_2", "T_UI_compass_N_3" }, names.Distinct().OrderBy(n => n));
			// At 0.05 s per sprite the animation advances between frames, so consecutive names
			// differ and all three compass sprites appear.
			Assert.NotEqual(names[0], names[1]);

			VersionNumberHandler.Init(true, 1f);
			Assert.Equal(VersionNumberHandler.VersionNumber, Host.FindObject("VersionNumber/TxtVersionNumber").GetComponent<Text>().text);
			Assert.NotNull(Host.FindObject("VersionNumber/TxtVersionNumber").GetComponent<Text>().font);
			// The label is shown for 1 s; after 1.1 s its whole VersionNumber object is gone.
			Host.Wait(1.1f);
			Assert.Null(Host.FindObject("VersionNumber"));
		}

		[Fact]
		public void Job23_GeoAndTimeHelpersWorkTogether()
		{
			var center = new GeoPoint(13.4, 52.5);
			var ring = center.GetCircleArea(100, 10);
			Assert.Equal(63, ring.Length);
			// 100 in the call and a distance of 0.1 km agree, so each ring point lies 100 m from
			// the centre to within half a metre.
			Assert.All(ring, p => Assert.InRange(center.GetDistanceKm(p), 0.0995, 0.1005));
			var box = GeoRect.FromContainedPoints(0.1f, 0.1f, ring);
			Assert.True(box.ContainsPoint(center));
			// 150 m exceeds the 100 m ring radius, so the translated point falls outside the box
			// built around the ring.
			Assert.False(box.ContainsPoint(center.Translate(150, 0)));
			Assert.True(box.ContainsPoint(box.RandomInsideArea(new System.Random(1))));

			Assert.Same(Direction.EAST, Direction.NORTH.Get90DegCW());
			Assert.Same(Direction.SOUTH, Direction.EAST.Get90DegCW());
			Assert.Same(Direction.WEST, Direction.NORTH.Get90DegCCW());
			Assert.Same(Direction.NORTH, Direction.SOUTH.Get180Deg());
			Assert.Equal(Path.Combine("a", "b", "c"), PathUtil.Combine("a", "b", "c"));

			// The window opened a minute ago and lasts two minutes: active now and 30 s ago, and
			// no longer active two minutes from now, since it ends in one.
			var window = new TimeFrameHandler(DateTime.Now.AddMinutes(-1), TimeSpan.FromMinutes(2));
			Assert.True(window.IsActive);
			Assert.True(window.WasActiveBefore(TimeSpan.FromSeconds(30)));
			Assert.False(window.WillBeActiveIn(TimeSpan.FromMinutes(2)));

			// An event's epoch window holds in any time zone.
			var zone = Environment.GetEnvironmentVariable("TZ");
			try
			{
				Environment.SetEnvironmentVariable("TZ", "Europe/Berlin");
				// TimeZoneInfo caches the local zone, so the cache is cleared for the changed TZ
				// variable to take effect, and cleared again after restoring it.
				TimeZoneInfo.ClearCachedData();
				var now = EpochTime.CurrentMilliseconds;
				// Epoch milliseconds ±1,200,000 is ±20 minutes around now, a window that contains
				// the present whatever the local offset.
				Assert.True(new DPEvent(now - 1200000, now + 1200000, center, null).timeFrameHandler.IsActive);
			}
			finally
			{
				Environment.SetEnvironmentVariable("TZ", zone);
				TimeZoneInfo.ClearCachedData();
			}

			int[] got = null;
			// The collector expects two responses and fires OnComplete only with the second,
			// passing them in arrival order.
			var collector = new EventResponseCollector<int>(2);
			collector.OnComplete += r => got = r;
			collector.HandleResponse(5);
			Assert.Null(got);
			collector.HandleResponse(7);
			Assert.Equal(new[] { 5, 7 }, got);
		}

#pragma warning disable CS0618 // AudioSaveDataHandler is obsolete, and still a job.
		[Fact]
		public void Job24_PlayerReachesTheEventStationAndAudioIsCached()
		{
			Rig.Fresh();
			var player = new PlayerStateHandler(0.1f, 0.1f, 10f, 0.05f, true);
			Assert.Equal(PlayerStateHandler.State.PRE_EVENT, player.CurrentState);
			// The event point at 0.0002, 0.0002 lies close to where the player is placed, so a few
			// frames bring the player into the event radius.
			var polderEvent = new PolderEvent(new ServerEventData
			{
				Name = "Here", GeoPoint = new GeoPoint(0.0002, 0.0002),
				StartTime = DateTime.Now.AddMinutes(-1), EndTime = DateTime.Now.AddMinutes(5)
			});
			player.SetEvent(polderEvent, polderEvent.Location);
			for (int i = 0; i < 6; i++)
			{
				Host.Frame();
				player.Update();
			}
			// Reaching the location moves the player to the at-location state and activates the
			// event's station as well.
			Assert.Equal(PlayerStateHandler.State.DURING_EVENT_AT_LOCATION, player.CurrentState);
			Assert.Equal(Station.State.ACTIVE, polderEvent.Station.CurrentState);

			var gps = new PlayerStateHandler(0.1f, 0.1f, 10f, 0.05f, false);
			Host.Gps(52.5, 13.4);
			for (int i = 0; i < 40; i++)
			{
				Host.Frame();
				gps.Update();
			}
			// Forty frames give the GPS handler time to take the fix; latitude is compared to four
			// decimal places.
			Assert.Equal(52.5, gps.CurrentPlayerLocation.Latitude, 4);
			Assert.False(gps.IsInEventRadius);

			var audio = new AudioSaveDataHandler();
			audio.SaveBytestreamToWav("42", File.ReadAllBytes(Path.Combine(Rig.Repo(), "stubs/GameServer/data/dp16/tracks/en/instruction.mp3")));
			// The file is written on a worker thread, in real time.
			for (int i = 0; i < 200 && !audio.HasAudioClip("42"); i++)
			{
				Host.Frame();
				System.Threading.Thread.Sleep(10);
			}
			// The short sleep after the clip shows up gives the worker thread time to finish
			// writing the file.
			System.Threading.Thread.Sleep(50);
			AudioClip clip = null;
			Assert.NotNull(audio.LoadAudioClipAsync("42", c => clip = c));
			Host.Wait(0.1f);
			Assert.True(clip.length > 0);
			// An id that was never saved gives null rather than a pending load.
			Assert.Null(audio.LoadAudioClipAsync("43", c => clip = null));
		}
#pragma warning restore CS0618

		[Fact]
		public void Job25_DataServiceCopiesTheDatabaseFromStreamingAssets()
		{
			var data = Rig.Fresh();
			var dir = Path.Combine(AppContext.BaseDirectory, "StreamingAssets", "Databases");
			Directory.CreateDirectory(dir);
			var bundled = Path.Combine(dir, "rules-test.db");
			// The using block closes the bundled database so the file is complete when DataService
			// copies it.
			using (var db = new SQLiteConnection(bundled))
			{
				db.Execute("create table Person (Name text)");
				db.Execute("insert into Person values (?)", "Ada");
			}
			try
			{
				DataService loaded = null;
				// Load reports through a callback, so the test waits a little game time before
				// reading the result.
				new DataService("rules-test.db").Load(s => loaded = s);
				Host.Wait(0.1f);
				Assert.Equal("Ada", loaded.Connection.ExecuteScalar<string>("select Name from Person"));
				loaded.Connection.Close();
				Assert.True(File.Exists(Path.Combine(data, "Databases", "rules-test.db")));

				// A database missing from the package is not saved as an empty one.
				loaded = null;
				new DataService("missing.db").Load(s => loaded = s);
				Host.Wait(0.1f);
				Assert.Null(loaded);
				Assert.False(File.Exists(Path.Combine(data, "Databases", "missing.db")));
			}
			finally
			{
				// The bundled file sits in the shared output folder, so it is deleted even when an
				// assertion fails.
				File.Delete(bundled);
			}
		}

		[Fact]
		public void Job26_BackKeyOnAndroidAndTheNetworkingBundle()
		{
			Rig.Fresh();
			Rig.Boot(l => l.AddBundle<BraravexBaseCrossPlatformSystemBundle>());
			int backs = 0;
			Main.GetSystem<AndroidButtonEventDispatcher>().OnBack += () => backs++;
			Host.Key(KeyCode.Escape);
			Host.Hold(KeyCode.Escape, 0.5f);
			// A key press and a 0.5 s hold of Escape each count as one back event.
			Assert.Equal(2, backs);

			Rig.Fresh(editor: true);
			Rig.Boot(l => l.AddBundle<BraravexBaseCrossPlatformSystemBundle>());
			// In editor mode the same bundle leaves the Android back dispatcher out.
			Assert.False(Main.TryGetSystem(out AndroidButtonEventDispatcher none));

			var served = Rig.TempDir();
			File.WriteAllText(Path.Combine(served, "hello.json"), "{ \"Value\": 7 }");
			Rig.Fresh();
			Rig.Boot(l =>
			{
				l.AddBundle<BraravexBaseNetworkingSystemBundle>();
				// FolderUri is added as UriBuilderSystem, so the networking systems resolve
				// request paths against the served folder.
				l.Add<UriBuilderSystem>(new FolderUri(served));
			});
			IOTestData got = null;
			// The relative path "/hello.json" resolves under the folder's base path, and the JSON
			// is read into IOTestData.
			Main.GetSystem<DataProvider>().Request(new GetRequest<IOTestData>("/hello.json"), r => got = r);
			Host.Wait(0.1f);
			Assert.Equal(7, got.Value);
			Assert.True(Main.TryGetSystem(out UserManagementSystem users));
		}

		/// <summary>A server base that is a local folder, read through file://.</summary>
		private class FolderUri : UriBuilderSystem
		{
			private readonly string folder;
			public FolderUri(string folder) { this.folder = folder; }
			protected override string Scheme { get { return "file://"; } }
			/// <summary>
			/// Inside this class the name Host refers to this property, not to the static Host used
			/// by the tests.
			/// </summary>
			protected override string Host { get { return ""; } }
			protected override int Port { get { return -1; } }
			protected override string BasePath { get { return folder + "/"; } }
		}
	}
}
