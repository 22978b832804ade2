/*
 * Pins down engine rules by driving real systems and asserting on what they report: the system
 * locator, the ticker, time windows, geographic math, quest progress, the compass, localization
 * fallback, file IO handlers, UI back history, save file names and the password field. Several
 * tests share process-wide state. Rig.Fresh gives a data directory that tests write save files
 * into, Rig.Boot registers systems, and Main.GetSystem fetches them afterwards, so a test that
 * needs a file present when a system loads writes it between Fresh and Boot. The localization test
 * swaps Resources.RootPath and clears a cached table, restoring both in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Braravex;
using Braravex.DP;
using Braravex.DP.AudioQuestSystem;
using Braravex.Engine;
using Braravex.Engine.Examples;
using Braravex.Engine.Input;
using Braravex.Engine.Map;
using Braravex.Engine.Testing;
using Braravex.IO;
using Braravex.IO.Testing;
using Braravex.Unity.Engine.Localization;
using Braravex.Unity.Engine.UI.ViewSystem.Examples;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace EngineTests
{
	/// <summary>
	/// The rules the jobs rest on, read from the code and its comments.
	/// </summary>
	public class RuleTests
	{
		/// <summary>Records the order of dependency wiring and initialization, and its ticks.</summary>
		private class Recorder : IDependencySystem, ITickableSystem
		{
			/// <summary>
			/// Both recorders in a test share this list, so it shows how the dependency and init
			/// phases interleave across systems, not just within one.
			/// </summary>
			private readonly List<string> order;
			private readonly string name;
			/// <summary>
			/// Counts Tick calls, so the test can tell that a single locator.Tick reached each
			/// registered tickable system.
			/// </summary>
			public int Ticks;

			public Recorder(List<string> order, string name)
			{
				this.order = order;
				this.name = name;
			}

			/// <summary>
			/// The " deps" and " init" suffixes let the test check the phases by suffix alone,
			/// whatever the system name.
			/// </summary>
			public void SetSystemDependencies() { order.Add(name + " deps"); }
			public void Initialize() { order.Add(name + " init"); }
			public void Reset() { }
			public void Tick() { Ticks++; }
		}

		/// <summary>
		/// A distinct concrete type gives the locator a second key, which shows that lookups by the
		/// base type and by the subtype resolve separately.
		/// </summary>
		private class OtherRecorder : Recorder
		{
			public OtherRecorder(List<string> order, string name) : base(order, name) { }
		}

		/// <summary>The quest control system without its app dependencies, for systems that only subscribe to it.</summary>
		private class BareQuestControl : AudioQuestControlSystem, IDependencySystem
		{
			/// <summary>
			/// Re-implementing the interface method explicitly means interface calls reach this
			/// empty body, so the locator's dependency phase wires nothing for this system.
			/// </summary>
			void IDependencySystem.SetSystemDependencies() { }
		}

		/// <summary>A self-test whose result is null.</summary>
		private class NullResultTest : Braravex.Testing.Test
		{
			public override TestResult Run()
			{
				// The actual value is null; the test below expects it to appear as empty text
				// after "Result: " in the failure message.
				Assert<string>(null, "expected", "name");
				return GetResult();
			}
		}

		[Fact]
		public void SelfTest_NullResultIsRecordedAsAFailure()
		{
			var result = new NullResultTest().Run();
			Assert.False(result.WasSuccessful);
			Assert.Contains("[name] Result: , Expected: expected", result.Result);
		}

		[Fact]
		public void SystemLocator_KeysLookupsAndDependencyOrder()
		{
			var order = new List<string>();
			var locator = new SystemLocator();
			var first = new Recorder(order, "first");
			var second = new OtherRecorder(order, "second");
			locator.Add(first);
			// Adding the same instance twice throws. The next line also throws because the
			// Recorder key is already taken, even though second is a different object.
			Assert.Throws<ArgumentException>(() => locator.Add(first));
			Assert.Throws<ArgumentException>(() => locator.Add<Recorder>(second));
			// Without an explicit key, second is stored under OtherRecorder, which is still free.
			locator.Add(second);
			locator.Tick();
			Assert.Equal(1, first.Ticks);
			Assert.Equal(1, second.Ticks);

			// Lookups match the key exactly: neither a base type nor a subtype finds a system.
			Assert.Same(first, locator.Get<Recorder>());
			Assert.Same(second, locator.Get<OtherRecorder>());
			// Nothing was registered under the ISystem interface itself, so TryGet fails and
			// leaves the out value null.
			Assert.False(locator.TryGet(out ISystem any));
			Assert.Null(any);
			// Registers the implementation under the key type, so only Get<PrintStringSystem>
			// finds it and asking by the implementation type throws.
			locator.Add<PrintStringSystem, PrintHelloWorldSystem>();
			Assert.IsType<PrintHelloWorldSystem>(locator.Get<PrintStringSystem>());
			Assert.Throws<Exception>(() => locator.Get<PrintHelloWorldSystem>());

			// Nested bundles add their systems; a second bundle with the same key throws.
			locator.AddBundle<ExampleSystemBundleA>();
			// The constructor argument does not separate bundles: after "D", an "E" instance of
			// the same bundle type still collides.
			locator.AddBundle(new ExampleSystemBundleC("D"));
			Assert.NotNull(locator.Get<ExampleSystemC>());
			Assert.Throws<ArgumentException>(() => locator.AddBundle(new ExampleSystemBundleC("E")));

			// Only the two recorders write to order, giving four entries. Every dependency entry
			// precedes every init entry, so all systems are wired before any is initialized.
			locator.Initialize();
			Assert.Equal(4, order.Count);
			Assert.All(order.GetRange(0, 2), entry => Assert.EndsWith("deps", entry));
			Assert.All(order.GetRange(2, 2), entry => Assert.EndsWith("init", entry));
		}

		[Fact]
		public void Ticker_CallbackModesCarryAndRateChange()
		{
			// Both tickers run at 100 ms. The flag decides whether an update that spans several
			// ticks raises OnTick once per tick or once in total. ElapsedTicks counts every tick
			// either way: 300 ms gives 3 for both.
			var multiple = new Ticker(100, true);
			var single = new Ticker(100, false);
			int multipleCalls = 0, singleCalls = 0;
			multiple.OnTick += t => multipleCalls++;
			single.OnTick += t => singleCalls++;

			multiple.Update(300);
			single.Update(300);
			Assert.Equal(3, multipleCalls);
			Assert.Equal(1, singleCalls);
			Assert.Equal(3UL, multiple.ElapsedTicks);
			Assert.Equal(3UL, single.ElapsedTicks);

			// Leftover time carries over to the next update.
			multiple.Update(50);
			Assert.Equal(3, multipleCalls);
			// The first 50 ms was carried, and 50 + 50 reaches the 100 ms rate, giving the fourth
			// call.
			multiple.Update(50);
			Assert.Equal(4, multipleCalls);

			// Lowering the rate clamps the carry: 80 ms at a new 50 ms rate ticks once, not more.
			single.Update(80);
			single.SetTickRate(50);
			single.Update(0);
			Assert.Equal(2, singleCalls);
			Assert.Equal(4UL, single.ElapsedTicks);

			// Calls stay at 2: 40 ms is short of a 50 ms tick, and Reset drops that carried 40 ms,
			// so the next 40 ms is short again.
			single.Update(40);
			single.Reset();
			single.Update(40);
			Assert.Equal(2, singleCalls);
		}

		[Fact]
		public void TimeFrameHandler_BoundsAreInclusive()
		{
			var start = new DateTime(2020, 5, 1, 10, 0, 0);
			// A one-hour window with both ends inclusive; one DateTime tick outside either end
			// already leaves ACTIVE.
			var window = new TimeFrameHandler(start, TimeSpan.FromHours(1));
			Assert.Equal(TimeFrameHandler.State.BEFORE, window.GetStateAt(start.AddTicks(-1)));
			Assert.Equal(TimeFrameHandler.State.ACTIVE, window.GetStateAt(start));
			Assert.Equal(TimeFrameHandler.State.ACTIVE, window.GetStateAt(start.AddHours(1)));
			Assert.Equal(TimeFrameHandler.State.AFTER, window.GetStateAt(start.AddHours(1).AddTicks(1)));
			// The window lies in the past, and TimeUntilEnd reports zero rather than a negative
			// span.
			Assert.Equal(TimeSpan.Zero, window.TimeUntilEnd);

			// Start is tested first, so a reversed window is never active.
			window.SetEndTime(start.AddHours(-1));
			// With the end before the start, a time before start is still BEFORE, and the start
			// itself is already AFTER.
			Assert.Equal(TimeFrameHandler.State.BEFORE, window.GetStateAt(start.AddMinutes(-30)));
			Assert.Equal(TimeFrameHandler.State.AFTER, window.GetStateAt(start));

			Assert.Equal(TimeFrameHandler.State.BEFORE, new TimeFrameHandler().CurrentState);
			// A window starting tomorrow reports a TimeSinceStart of zero, not a negative span.
			Assert.Equal(TimeSpan.Zero, new TimeFrameHandler(DateTime.Now.AddDays(1), TimeSpan.FromDays(1)).TimeSinceStart);
		}

		[Fact]
		public void GeoPoint_DistanceBearingAndEquality()
		{
			var origin = new GeoPoint(0, 0);
			// A one-degree step along either axis from the origin gives 111.195 km, which matches
			// 6371 km × π / 180 on a sphere.
			Assert.Equal(111.195, origin.GetDistanceKm(new GeoPoint(0, 1)), 3);
			Assert.Equal(111.195, new GeoPoint(1, 0).GetDistanceKm(origin), 3);

			// GetBearing is the bearing from this point toward the other one.
			var here = new GeoPoint(13.4, 52.5);
			// Translate moves the given distance along a bearing, and Turn compares modulo 360, so
			// 0 and 360 count as equal.
			Assert.Equal(0, Turn(0, here.GetBearing(here.Translate(1000, 0))), 2);
			Assert.Equal(0, Turn(90, here.GetBearing(here.Translate(1000, 90))), 2);
			Assert.Equal(0, Turn(225, here.GetBearing(here.Translate(1000, 225))), 2);
			Assert.InRange(here.GetDistanceKm(here.Translate(1000, 90)), 0.995, 1.005);

			// Equal on the position rounded to 6 decimals; time and accuracy do not count.
			var same = new GeoPoint(13.4000004, 52.5, 0L, 9f);
			Assert.Equal(here, same);
			Assert.Equal(here.GetHashCode(), same.GetHashCode());
			Assert.NotEqual(here, new GeoPoint(13.400002, 52.5));
			Assert.NotEqual(here, new GeoPoint(13.4, 52.500002));
			Assert.False(here.Equals(null));
			Assert.Equal(GeoPoint.Zero, origin);
		}

		/// <summary>The signed difference of two bearings, within -180..180.</summary>
		private static double Turn(double from, double to) { return ((to - from) % 360 + 540) % 360 - 180; }

		[Fact]
		public void AudioQuestProgress_PrerequisitesLockUntilSolved()
		{
			var data = Rig.Fresh();
			// The progress file holds a JSON array of solved quest ids. It is written before Boot
			// so that the progress system's load sees "tower" as solved.
			File.WriteAllText(Path.Combine(data, "AudioQuestProgress_1.0.0.gbnga"), "[\"tower\"]");
			Rig.Boot(l =>
			{
				l.Add(new IOSystem());
				// Registered under the base type so that systems looking up
				// AudioQuestControlSystem find it.
				l.Add<AudioQuestControlSystem>(new BareQuestControl());
				l.Add(new AudioQuestProgressSystem());
			});
			var progress = Main.GetSystem<AudioQuestProgressSystem>();
			Assert.Equal(QuestState.SOLVED, progress.GetQuestState("tower"));
			Assert.Equal(QuestState.UNSOLVED, progress.GetQuestState("past"));
			Assert.Equal(QuestState.UNSOLVED, progress.GetQuestState("epilogue", new[] { "tower" }));
			Assert.Equal(QuestState.LOCKED, progress.GetQuestState("epilogue", new[] { "tower", "past" }));
			// An unsolved prerequisite outranks a solved state: "tower" itself reports LOCKED once
			// "past" is required.
			Assert.Equal(QuestState.LOCKED, progress.GetQuestState("tower", new[] { "past" }));
			// The AudioQuest overload takes its prerequisites from prerequisite_quests.
			Assert.Equal(QuestState.LOCKED, progress.GetQuestState(new AudioQuest { id = "x", prerequisite_quests = new List<string> { "past" } }));
		}

		[Fact]
		public void CompassDisplay_DeltaBearingAndTargetArea()
		{
			Rig.Fresh();
			Rig.Boot(l =>
			{
				l.Add(new LocationInputProvider(5, 1, true));
				l.Add(new CompassInputProvider(5));
				l.Add(new DPRuntimeContextSystem(true));
				l.Add<AudioQuestControlSystem>(new BareQuestControl());
				l.Add(new CompassDisplaySystem());
			});
			var compass = Main.GetSystem<CompassDisplaySystem>();
			var location = Main.GetSystem<LocationInputProvider>();
			var areaChanges = new List<bool>();
			compass.OnIsInTargetAreaUpdated += areaChanges.Add;

			var target = new GeoPoint(13.4, 52.5);
			// Trace: 100 m south of the target is 0.1 km, minus the 0.015 area radius, giving the
			// 0.085 that TargetDistance reports below, so the distance is measured to the area's
			// edge.
			compass.SetTarget(target, 0.015);
			// Locking before the first fix republishes no position, which leaves the target as it is.
			location.EnableLockGPSPosition(true);
			location.EnableLockGPSPosition(false);
			location.SetGPSPosition(target.Translate(100, 180));
			// The target lies due north: the needle turns by heading minus target bearing, the short way round.
			Host.Heading(350);
			Host.Wait(1f);
			// Heading 350 against a target bearing of 0 gives 350, taken the short way round as
			// −10.
			Assert.Equal(-10, compass.Bearing, 1);
			Host.Heading(30);
			Host.Wait(1f);
			Assert.Equal(30, compass.Bearing, 1);
			Assert.InRange(compass.TargetDistance, 0.084f, 0.086f);
			Assert.False(compass.IsInTargetArea);

			// 14 m is inside the 15 m radius, so the point counts as in the area and the distance
			// to it is zero.
			location.SetGPSPosition(target.Translate(14, 180));
			Assert.True(compass.IsInTargetArea);
			Assert.Equal(0f, compass.TargetDistance);
			location.SetGPSPosition(target.Translate(10, 90));
			location.SetGPSPosition(target.Translate(17, 180));
			Assert.False(compass.IsInTargetArea);
			// The 10 m east move stays inside and raises no event, so the handler fires only on
			// changes: entering at 14 m and leaving at 17 m.
			Assert.Equal(new[] { true, false }, areaChanges);
		}

		[Fact]
		public void AudioChoice_ProbabilityEnds()
		{
			var always = new AudioChoice { target_success = 1, target_failure = 2, probability = 1 };
			var never = new AudioChoice { target_success = 1, target_failure = 2, probability = 0 };
			// 500 draws at probabilities 1 and 0 would show quickly if either end could pick the
			// other target.
			for (int i = 0; i < 500; i++)
			{
				Assert.Equal(1, always.ChooseAndGetTarget());
				Assert.Equal(2, never.ChooseAndGetTarget());
			}
		}

		[Fact]
		public void LocalizationKey_FallbacksAndPlaceholders()
		{
			var root = Rig.TempDir();
			// A tab-separated term table whose language columns carry "Name [code]" headers. EMPTY
			// has an empty English cell but a German one.
			File.WriteAllText(Path.Combine(root, "I2Languages.txt"),
				"Key\tEnglish [en]\tGerman [de]\n" +
				"Localization/GREET\tHello {0}, {{0}}\tHallo {0}, {{0}}\n" +
				"Localization/NAME\tWorld\tWelt\n" +
				"Localization/YOU\tyou\tdu\n" +
				"Localization/EMPTY\t\tLeer\n");
			var realRoot = Resources.RootPath;
			try
			{
				Resources.RootPath = root;
				ReloadTerms();
				LocalizationKey.SetLanguage("German");
				// Trace: {0} takes NAME's translation and {{0}} ends up holding YOU's, giving
				// "Hallo Welt, du".
				Assert.Equal("Hallo Welt, du", new LocalizationKey("GREET", "NAME", "YOU").GetTranslation());
				// An unknown language name or code falls back to English, while the code "de"
				// finds German by its column header.
				LocalizationKey.SetLanguage("Klingon");
				Assert.Equal("English", LocalizationManager.CurrentLanguage);
				Assert.Equal("Hello World, you", (string)new LocalizationKey("GREET", "NAME", "YOU"));
				LocalizationKey.SetLanguageCode("de");
				Assert.Equal("German", LocalizationManager.CurrentLanguage);
				LocalizationKey.SetLanguageCode("xx");
				Assert.Equal("English", LocalizationManager.CurrentLanguage);

				// The current language is English again here, so the empty English cell yields a
				// MISSING_TRANSLATION text even though German has a value.
				Assert.StartsWith("MISSING_TRANSLATION", new LocalizationKey("EMPTY").GetTranslation());
			}
			finally
			{
				// Restores the language and the real root, then clears the cache so later lookups
				// read the real terms again.
				LocalizationManager.CurrentLanguage = "English";
				Resources.RootPath = realRoot;
				ReloadTerms();
			}
		}

		/// <summary>The terms are read once a process; this makes the next lookup read them again.</summary>
		private static void ReloadTerms()
		{
			// Clears the private static "terms" field by name through reflection; a renamed field
			// would make GetField return null here.
			typeof(LocalizationManager).GetField("terms", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}

		[Fact]
		public void IOSystem_HandlersAndEncryption()
		{
			var data = Rig.Fresh();
			var io = new IOSystem();
			// Encrypted, so the file on disk does not contain the plain text, yet LoadText returns
			// it. With Host.Editor set, the same file is written and read as plain text.
			var secret = new SaveFileInfo("Secret", ".txt", "1.0.0", true);
			var secretPath = Path.Combine(data, "Secret_1.0.0.txt");
			io.SaveText(secret, "hidden words");
			Assert.DoesNotContain("hidden", File.ReadAllText(secretPath));
			Assert.Equal("hidden words", io.LoadText(secret));
			Host.Editor = true;
			io.SaveText(secret, "plain words");
			Assert.Equal("plain words", File.ReadAllText(secretPath));
			Assert.Equal("plain words", io.LoadText(secret));
			Host.Editor = false;

			// Persistent first; a missing or empty file falls back to Resources/Data.
			var test = new SaveFileInfo("TestData", ".json");
			var fallback = new PersistentFallbackLoadHandler();
			// Without a handler, a missing file loads as null.
			Assert.Null(io.LoadText(test));
			// An empty persistent file counts as missing for the fallback handler, which returns
			// Value 10 from Resources/Data.
			File.WriteAllText(Path.Combine(data, "TestData_1.0.0.json"), "");
			Assert.Equal(10, io.LoadJSON<IOTestData>(test, fallback).Value);
			Assert.NotEmpty(io.LoadBytes(test, fallback));
			io.SaveJSON(test, new IOTestData { Value = 3 });
			// DiscardSaveHandler drops the save of 4, so the next load still sees the 3 saved just
			// before.
			io.SaveJSON(test, new IOTestData { Value = 4 }, new DiscardSaveHandler());
			Assert.Equal(3, io.LoadJSON<IOTestData>(test, fallback).Value);

			var blob = new SaveFileInfo("Blob");
			io.SaveBytes(blob, new byte[] { 1, 2, 3 });
			Assert.Equal(new byte[] { 1, 2, 3 }, io.LoadBytes(blob));
			// An empty string is rejected with ArgumentNullException, not written as an empty
			// file.
			Assert.Throws<ArgumentNullException>(() => io.SaveText(blob, ""));

			Assert.True(io.TryDelete(test));
			Assert.False(io.TryDelete(test));
			// The engine throws its own FileNotFoundException, not the System.IO one. After the
			// delete, loading falls back to the resource value 10 again.
			Assert.Throws<Braravex.FileNotFoundException>(() => io.Delete(test));
			Assert.Equal(10, io.LoadJSON<IOTestData>(test, fallback).Value);
		}

		[Fact]
		public void UIController_BackHistory()
		{
			Rig.Fresh();
			Host.LoadScene(Rig.Scene("ViewSystemDemo"));
			// One frame runs before any tap; the text helper reads a named object's Text
			// component.
			Host.Frame();
			Func<string, string> text = name => Host.FindObject(name).GetComponent<Text>().text;

			// B has no back route of its own: back goes to the top of the history.
			Host.Tap("PnlTestA/BtnToTestB");
			Host.Tap("BtnBack");
			Assert.Equal("StateA", text("TxtCurrentState"));
			Assert.Equal("", text("TxtCallStack"));

			Host.Tap("PnlTestA/BtnToTestC");
			Host.Tap("PnlTestC/BtnToTestB");
			// The call stack lists the newest entry first, separated by newlines.
			Assert.Equal("StateC\nStateA", text("TxtCallStack"));
			Host.Tap("BtnBack");
			Assert.Equal("StateC", text("TxtCurrentState"));
			Assert.Equal("StateA", text("TxtCallStack"));
			// C goes back to A directly and pops the history down to it.
			Host.Tap("BtnBack");
			Assert.Equal("StateA", text("TxtCurrentState"));
			Assert.Equal("", text("TxtCallStack"));
			Host.Tap("BtnBack");
			Assert.Equal("StateA", text("TxtCurrentState"));
			// Back on A with an empty history stays on A, and its panel still exists.
			Assert.NotNull(Host.FindObject("PnlTestA"));

			// B's button to A goes to A.
			Host.Tap("PnlTestA/BtnToTestB");
			// Rig.Log captures the log during the tap; no OnUnhandledTrigger entry means the
			// trigger was handled.
			var log = Rig.Log(() => Host.Tap("PnlTestB/BtnToTestA"));
			Assert.DoesNotContain("OnUnhandledTrigger", log);
			Assert.Equal("StateA", text("TxtCurrentState"));

			// Once the history that a back route was made from is used up, back finds it empty again.
			var example = new ExampleUIController();
			// The controller is built directly, outside the scene. One forced push followed by two
			// GoBack calls still ends on ExampleStateA.
			example.ForcePushStack(example.CurrentState);
			example.GoBack();
			example.GoBack();
			Assert.Equal("ExampleStateA", example.CurrentState.Name);
		}

		[Fact]
		public void SaveFileInfo_Names()
		{
			var info = new SaveFileInfo("TestData");
			Assert.Equal("TestData_1.0.0", info.Filename);
			// Filename joins name and version; FullFilename adds the default ".svdat" extension.
			Assert.Equal("TestData_1.0.0.svdat", info.FullFilename);
			var slot = info.AppendIndex(2);
			// AppendIndex returns new info with "_2" after the version and leaves the original
			// unchanged. An empty version drops its part entirely, and the Encrypted flag carries
			// over.
			Assert.Equal("TestData_1.0.0_2.svdat", slot.FullFilename);
			Assert.Equal("TestData_1.0.0", info.Filename);
			Assert.Equal("Plain_3", new SaveFileInfo("Plain", ".json", "").AppendIndex(3).Filename);
			Assert.True(new SaveFileInfo("Secret", encrypted: true).AppendIndex(1).Encrypted);
		}

		[Fact]
		public void UIPasswordField_InputUndoAndCheck()
		{
			Rig.Fresh();
			int valid = 0, invalid = 0;
			var display = new GameObject("Display").AddComponent<Text>();
			// The expected "AbC" is matched without case here, since "aBc" passes Check. The exact
			// field below, built with true, rejects "ab" against "Ab".
			var field = new UIPasswordField(display, '_', 1, "AbC", false, () => valid++, () => invalid++);
			Assert.Equal("_ _ _ ", display.text);

			var key = KeyButton();
			var undo = KeyButton();
			field.RegisterButton(key, 'a').RegisterUndoButton(undo);
			// RegisterButton writes its character into the button's child label and returns the
			// field, which allows the chained call.
			Assert.Equal("a", key.GetComponentInChildren<Text>().text);
			key.onClick.Invoke();
			field.RegisterInput('B');
			field.RegisterInput('c');
			Assert.Equal("a B c ", display.text);
			Assert.True(field.Check());
			field.RegisterInput('x');
			// The field is full, so the extra 'x' leaves the display unchanged.
			Assert.Equal("a B c ", display.text);
			Assert.Equal(3, valid);
			Assert.Equal(1, invalid);

			undo.onClick.Invoke();
			// Undo removes only the last character, "c".
			Assert.Equal("a B _ ", display.text);
			Assert.False(field.Check());
			field.Clear();
			field.Delete();
			Assert.Equal(2, invalid);
			field.Destroy();
			key.onClick.Invoke();
			// After Destroy, the key's click no longer enters 'a', so the cleared display stays
			// all placeholders.
			Assert.Equal("_ _ _ ", display.text);

			var exact = new UIPasswordField(new GameObject("Exact").AddComponent<Text>(), '*', 0, "Ab", true);
			exact.RegisterInput('a');
			exact.RegisterInput('b');
			Assert.False(exact.Check());
		}

		private static Button KeyButton()
		{
			// The child Text gives RegisterButton a label to write the character into.
			var button = new GameObject("Key").AddComponent<Button>();
			new GameObject("Label").AddComponent<Text>().transform.SetParent(button.transform);
			return button;
		}
	}
}
