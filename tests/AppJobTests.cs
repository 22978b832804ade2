/*
 * Runs the app's Main scene once per job, each run inside a using block of Game, and steps it with
 * Host calls. Those calls pass game time, tap, hold or release named buttons and keys, and set the
 * GPS position and heading. Checks are made on the Game's log text, on what Shown gives for a
 * named object (the tests treat an empty string as not on screen), and on files the app writes
 * under DataPath. Giving a second Game the first one's DataPath checks what a later launch reads
 * back. serverData points a run at an edited copy of the sample server files. Within one test,
 * each Wait carries on from where the previous one stopped, so times add up.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Braravex.DP;
using Braravex.Engine;
using Braravex.Engine.Input;
using Braravex.Unity.Engine.Audio;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static AppTests.Game;

namespace AppTests
{
	/// <summary>
	/// One test a job of the DP app (JOBS.md 1-17): Main.scene against the game server stand-in, driven like the
	/// player, device mode unless the job names the editor. The sample quests: q_prologue (global, two choices),
	/// q_epilogue (global, needs q_prologue), q_tower (in the active event, 111 m north of 52.520, 13.405).
	/// </summary>
	public class AppJobTests
	{
		[Fact]
		public void Job01_LaunchRunsSelfTestsStartsAmbientBuildsUiAndFetchesMain()
		{
			using (var game = new Game())
			{
				Host.Wait(1f);
				var log = game.Log;
				Assert.Contains("Language= English / en", log);
				// Two self-tests run at launch, and both must pass.
				Assert.Contains("TOTAL: 2, <color=green>SUCCESS: 2, FAILURE: 0", log);
				Assert.Contains("Braravex.Testing.ExampleTest: <color=green>SUCCESS", log);
				Assert.Contains("SoundSystemTest: <color=green>SUCCESS", log);
				Assert.Contains("Currently running version is", log);
				Assert.Contains("Audio: play (loop) Ambient", log);
				Assert.Contains("HandleOnMainDataReceived", log);
				// Any exception written to the log fails the test, even one that did not stop the
				// launch.
				Assert.DoesNotContain("Exception", log);
				Assert.NotEqual("", Shown("PnlEntryAnimation"));
			}
		}

		[Fact]
		public void Job02_EntryAnimationShowsTitleLoadingDoneThenHandsOverAfter14s()
		{
			using (var game = new Game())
			{
				Host.Wait(1f);
				Assert.NotEqual("", Shown("PnlTitle"));
				Assert.Equal("", Shown("PnlLoading"));
				// At 11 s the bar has moved off zero: the pattern rejects fill=0.00 and any fill
				// of 1 or more.
				Host.Wait(10f);
				var loading = Shown("PnlLoading");
				Assert.Matches("ImgHorizontalProgressBar img=- fill=0\\.(?!00)[0-9]{2}", loading);
				Assert.Contains("TxtConsole \"> Booting system...", loading);
				Assert.Contains("Audio: play ShortTick", game.Log);
				// At 13.5 s the bar reads 0.99 and the hand-over has not happened yet; one more
				// second, at 14.5 s, is past it.
				Host.Wait(2.5f);
				Assert.Contains("fill=0.99", Shown("ImgHorizontalProgressBar"));
				Assert.DoesNotContain("personalityScan", game.Log);
				Host.Wait(1f);
				Assert.Contains("EntryAnimation -> personalityScan", game.Log);
				Assert.NotEqual("", Shown("PnlPersonalityScan"));
			}
		}

		[Fact]
		public void Job03_ScanNeedsA5sHoldThenLoadsAndIsDone()
		{
			using (var game = new Game())
			{
				// 14.5 s is just past the 14 s hand-over of Job02, so the scan screen is up.
				Host.Wait(14.5f);
				Host.Down("BtnScan");
				// A 2 s hold is short of the 5 s the scan needs, so releasing the button
				// interrupts it.
				Host.Wait(2f);
				Host.Up("BtnScan");
				Host.Wait(1.2f);
				Assert.Contains("Scan interrupted!", Shown("PnlInputPhase"));
				Assert.Contains("Audio: play Error", game.Log);
				Host.Wait(4f);
				// The expected text holds a backslash followed by n, not a line break.
				Assert.Contains("> Reinitializing scan...\\n> Waiting for input...", Shown("PnlInputPhase"));
				Host.Down("BtnScan");
				// A 5.2 s hold clears the 5 s threshold, so Success sounds on release.
				Host.Wait(5.2f);
				Host.Up("BtnScan");
				Assert.Contains("Audio: play Success", game.Log);
				Host.Wait(0.5f);
				Assert.Matches("TxtConsole \"(Read|Meas|Anal|Comp|Chec|Eval|Buil|Savi)", Shown("PnlLoadingPhase"));
				Host.Tap("BtnOpenLink");
				Assert.Contains("OpenURL: https://example.com/advertisement", game.Log);
				// At 0.5 + 10.5 = 11 s into loading, the scan reports complete but has not moved
				// on; 1.5 s later it has.
				Host.Wait(10.5f);
				Assert.Contains("Scan complete.", Shown("PnlLoadingPhase"));
				Assert.DoesNotContain("-> agb", game.Log);
				Host.Wait(1.5f);
				Assert.Contains("personalityScan -> agb", game.Log);
			}
		}

		[Fact]
		public void Job04_TermsAcceptedOnceAreSkippedOnTheNextLaunch()
		{
			string dir;
			using (var game = new Game())
			{
				dir = game.DataPath;
				game.ToTerms();
				Assert.Contains("#00FF00 [button]", Shown("BtnConfirm"));
				Host.Tap("BtnConfirm");
				Assert.Contains("agb -> audioQuestList", game.Log);
				Assert.Equal("true", File.ReadAllText(Path.Combine(dir, "AGBAccepted_1.0.0.gbnga")));
			}
			// The same data folder is reused, so the saved acceptance is read and the terms screen
			// is skipped.
			using (var game = new Game(dataPath: dir))
			{
				game.ToTerms();
				Assert.Contains("personalityScan -> audioQuestList", game.Log);
			}
		}

		[Fact]
		public void Job05_QuestListLoadsOnceLocatedHighestPriorityFirstWithStateAndDistance()
		{
			using (var game = new Game())
			{
				game.ToTerms();
				Host.Tap("BtnConfirm");
				Host.Wait(1f);
				Assert.Contains("eventCount=2", game.Log);
				Assert.NotEqual("", Shown("PnlGPSMessage"));
				// Without a GPS fix the list stays empty and the GPS message shows.
				Assert.Equal("", Entries());
				Host.Gps(52.520, 13.405);
				Host.Wait(1.5f);
				Assert.Equal("", Shown("PnlGPSMessage"));
				Assert.Equal("q_prologue q_tower q_epilogue", Entries());
				var tower = Shown("q_tower");
				Assert.Contains("\"The Tower\"", tower);
				Assert.Contains("\"UNSOLVED\"", tower);
				// The tower is 111 m north of this point; 81 m is that distance less a 30 m area
				// radius, the same radius that Job06's numbers give.
				Assert.Contains("\"81 m\"", tower);
				// q_epilogue needs q_prologue, which is still unsolved, so its entry is locked and
				// its button disabled.
				Assert.Contains("[button disabled]", Shown("q_epilogue"));
				Assert.Contains("\"LOCKED\"", Shown("q_epilogue"));
			}
		}

		[Fact]
		public void Job06_CompassTurnsTowardTheTargetAndEnablesStartInsideItsArea()
		{
			using (var game = new Game())
			{
				// Entering and leaving the area before the instruction track has loaded leaves it silent.
				var compass = Main.GetSystem<CompassDisplaySystem>();
				var here = Main.GetSystem<LocationInputProvider>().CurrentLocation;
				compass.SetTarget(here, 0.015);
				compass.SetTarget(here.Translate(1000, 0), 0.015);
				compass.SetTarget(here, 0.015);
				compass.SetTarget(here.Translate(1000, 0), 0.015);
				// The player is at 52.521, 13.410. 0.005° of longitude at 52.52° N is about 339 m,
				// which less the 30 m radius gives the 308 m below, with the target due west.
				game.ToQuestList(52.521, 13.410);
				Assert.DoesNotContain("Audio: play (loop) instruction", game.Log);
				Host.Tap("q_tower");
				Host.Wait(1.5f);
				// 308 m east of the area's edge, facing north: the needle turns a quarter left.
				Assert.Contains("rot=90", Shown("PnlCompassObject"));
				Assert.Contains("img=T_UI_compass_N_2", Shown("ImgDistanceIndicator"));
				// Far away, the distance indicator is not switched off within a second; close in,
				// it is, at least once.
				Assert.False(Until(() => Shown("ImgDistanceIndicator").Contains("(off)"), 1f));
				Assert.Equal("", Shown("PnlGPSWarning"));
				Assert.Contains("#808080 [button disabled]", Shown("BtnStart"));

				Host.Gps(52.520, 13.405);
				Host.Heading(45);
				Host.Wait(1.5f);
				// The needle angle works out as heading minus bearing to the target: 0 − 270 gives
				// 90 before, and 45 − 0 gives 45 here, with the target 111 m due north.
				Assert.Contains("rot=45", Shown("PnlCompassObject"));
				Assert.Contains("img=T_UI_compass_N_1", Shown("ImgDistanceIndicator"));
				Assert.True(Until(() => Shown("ImgDistanceIndicator").Contains("(off)"), 1f));

				// 52.521 is the target's latitude, so the player now stands inside the area and
				// Start turns green.
				Host.Gps(52.521, 13.405);
				Host.Wait(1.5f);
				Assert.Contains("#00FF00 [button]", Shown("BtnStart"));
				Assert.Contains("#00FF00", Shown("ImgGlyph0"));
				// Exactly one instruction loop may play: entering and leaving before the list
				// loaded must not add a second.
				Assert.Single(Regex.Matches(game.Log, "Audio: play \\(loop\\) instruction"));
				Host.Tap("BtnStart");
				Assert.Contains("compass -> audioPlayback", game.Log);
				Assert.Contains("Audio: stop instruction", game.Log);
			}
		}

		[Fact]
		public void Job07_PlaybackLoadsTheTrackPlaysPausesStopsOnA5sHoldAndReturnSkips()
		{
			using (var game = new Game())
			{
				game.ToQuestList();
				Host.Tap("q_prologue");
				Assert.NotEqual("", Shown("PnlLoading"));
				Host.Wait(0.5f);
				Assert.Equal("", Shown("PnlLoading"));
				Assert.Contains("Audio: play prologue_1", game.Log);
				Assert.True(File.Exists(Path.Combine(game.DataPath, "AudioTrack_prologue_1.mp3")));
				Assert.Contains("img=AudioPause", Shown("BtnPlay"));
				var bars = Shown("PnlAudioVisualizer");
				Host.Wait(0.5f);
				Assert.NotEqual(bars, Shown("PnlAudioVisualizer"));

				// Three taps mean pause, resume and pause, so the button ends on the play image.
				Host.Tap("BtnPlay");
				Host.Tap("BtnPlay");
				Host.Tap("BtnPlay");
				Assert.Contains("Audio: resume prologue_1", game.Log);
				Assert.Contains("img=AudioPlay", Shown("BtnPlay"));
				Host.Down("BtnStop");
				// 2.5 s of the 5 s hold fills half the bar; 2.6 s more makes 5.1 s, and the
				// release stops the track.
				Host.Wait(2.5f);
				Assert.Contains("fill=0.50", Shown("ImgStopFillBar"));
				Host.Wait(2.6f);
				Host.Up("BtnStop");
				Assert.Contains("Audio: stop prologue_1", game.Log);
				// Stopping keeps the playback screen open.
				Assert.NotEqual("", Shown("PnlAudioPlayback"));

				// Play after a stop starts the track from the beginning again, which logs a second
				// play line.
				Host.Tap("BtnPlay");
				Assert.Equal(2, Regex.Matches(game.Log, "Audio: play prologue_1").Count);
				// A 0.1 s Return hold skips the rest of the track.
				Host.Hold("Return", 0.1f);
				Assert.Contains("audioPlayback -> audioQuestChoice", game.Log);
			}
		}

		[Fact]
		public void Job08_ChoiceButtonsAreTranslatedAndACertainChoiceLeadsToSuccess()
		{
			using (var game = new Game())
			{
				game.ToQuestList();
				Host.Tap("q_prologue");
				Host.Wait(0.5f);
				Host.Hold("Return", 0.1f);
				var buttons = Shown("PnlButtonArea");
				Assert.Contains("TxtLabel \"Follow the voice\"", buttons);
				Assert.Contains("TxtLabel \"Ignore it\"", buttons);
				// The choice tapped leads to prologue_success and, in Job09, to the ending for
				// following the voice.
				Host.Tap("BtnGeneric(Clone)");
				Host.Wait(0.5f);
				Assert.Contains("Audio: play prologue_success", game.Log);
				Assert.NotEqual("", Shown("PnlAudioPlayback"));
				// The node has no choices: once its track ends, the ending follows.
				Host.Wait(3f);
				Assert.Contains("audioPlayback -> audioQuestEnding", game.Log);
			}
		}

		[Fact]
		public void Job09_EndingShowsTheSolutionSavesTheQuestAndUnlocksTheNext()
		{
			using (var game = new Game())
			{
				game.ToQuestList();
				Host.Tap("q_prologue");
				Host.Wait(0.5f);
				Host.Hold("Return", 0.1f);
				Host.Tap("BtnGeneric(Clone)");
				Host.Wait(0.5f);
				Host.Hold("Return", 0.1f);
				Assert.Contains("\"A\"", Shown("TxtLetter"));
				Assert.Contains("\"You followed the voice.\"", Shown("TxtBody"));
				// The progress file is a JSON array of solved quest ids, already written by the
				// time the ending shows.
				Assert.Equal("[\"q_prologue\"]", File.ReadAllText(Path.Combine(game.DataPath, "AudioQuestProgress_1.0.0.gbnga")));
				Host.Tap("BtnLink");
				Assert.Contains("OpenURL: https://example.com/solution", game.Log);
				Host.Tap("BtnProceed");
				Host.Wait(0.5f);
				// Solving q_prologue unlocks q_epilogue, which needs it.
				Assert.Contains("\"SOLVED\"", Shown("q_prologue"));
				Assert.Contains("\"UNSOLVED\"", Shown("q_epilogue"));
				Assert.Contains("[button]", Shown("q_epilogue"));
			}
		}

		[Fact]
		public void Job10_ImprintOpensFromTheVersionPanelAndGoesBack()
		{
			using (var game = new Game())
			{
				game.ToQuestList();
				Host.Tap("q_tower");
				Host.Tap("BtnImprint");
				Host.Wait(0.2f);
				Assert.NotEqual("", Shown("PnlImprint"));
				Assert.Equal("", Shown("PnlCompass"));
				Host.Tap("PnlImprint/BtnBack");
				Host.Wait(0.2f);
				Assert.NotEqual("", Shown("PnlCompass"));
			}
		}

		[Fact]
		public void Job11_BackKeyOpensTheQuitDialogueWhichCancelsOrQuitsInTwoSteps()
		{
			using (var game = new Game())
			{
				game.ToQuestList();
				Host.Key("Escape");
				Host.Wait(1f);
				Assert.Contains("Do you really want to quit?", Shown("PnlEndGameDialogue"));
				Host.Tap("BtnCancel");
				Host.Wait(0.2f);
				Assert.NotEqual("", Shown("PnlAudioQuestList"));
				Host.Key("Escape");
				// The path picks the dialogue's own BtnConfirm; the terms screen uses the same
				// button name.
				Host.Tap("PnlEndGameDialogue/BtnConfirm");
				// 3 s after confirming, the dialogue is saving and no quit has been asked for; by
				// 5 s it is shutting down and the quit has been requested.
				Host.Wait(3f);
				Assert.Contains("> Saving progress...", Shown("PnlEndGameDialogue"));
				Assert.False(Host.QuitRequested);
				Host.Wait(2f);
				Assert.Contains("> Shutting down", Shown("PnlEndGameDialogue"));
				Assert.True(Host.QuitRequested);
				// Where quitting is ignored (the editor), back still leaves the dialogue.
				GameController.Self.UIController.GoBack();
				Assert.Equal("", Shown("PnlEndGameDialogue"));
			}
		}

		[Fact]
		public void Job12_GlyphsPerScreenButtonSoundF1AndTitleGlitch()
		{
			using (var game = new Game())
			{
				Host.Wait(14.5f);
				// The second space-separated word of each glyph's text is its image; the scan
				// screen shows 011, 101 and 100.
				Assert.Equal("img=T_UI_sign_011 img=T_UI_sign_101 img=T_UI_sign_100",
					string.Join(" ", Enumerable.Range(0, 3).Select(i => Shown("ImgGlyph" + i).Split(' ')[1])));
				Host.Key("F1");
				Assert.Contains("InputActionHandler Test", game.Log);
				Host.Down("BtnScan");
				Host.Wait(5.2f);
				Host.Up("BtnScan");
				// The 5.2 s hold plus 12.5 s matches Job03's 0.5 + 10.5 + 1.5 s, which lands on
				// the terms screen.
				Host.Wait(12.5f);
				Assert.Contains("img=T_UI_sign_000", Shown("ImgGlyph0"));
				// The key sound comes only from tapping a button, not from the screen change.
				Assert.DoesNotContain("KeyStroke", game.Log);
				Host.Tap("BtnConfirm");
				Assert.Contains("Audio: play KeyStroke", game.Log);
				// A glitch flashes a logo image for a frame or two, about every 7 s at random.
				var logos = Host.FindObject("PnlTitleGlitch").GetComponentsInChildren<Image>(true);
				// 100 s of game time spans many of the roughly 7 s glitch periods, so one can land
				// on a frame the check sees.
				Assert.True(Until(() => logos.Any(l => l.enabled), 100f));

				// Typing text switched off mid-animation stops its looping sound.
				var typing = new GameObject("Typing");
				typing.AddComponent<Text>().text = "Typing away";
				typing.AddComponent<Braravex.PolderUITextAnimatorMB>();
				Host.Wait(0.1f);
				int stops = Regex.Matches(game.Log, "Audio: stop TextDisplayLoop").Count;
				// Deactivating the object must log exactly one more stop of the loop.
				typing.SetActive(false);
				Assert.Equal(stops + 1, Regex.Matches(game.Log, "Audio: stop TextDisplayLoop").Count);
			}
		}

		[Fact]
		public void Job13_TermsShowInEnglishForAnUnknownLanguageAndMissingKeysSaySo()
		{
			var data = CopyOfSampleData();
			// Index 1 of the global quests is q_epilogue, so its title becomes a key with no
			// translation.
			EditJson(Path.Combine(data, "dp16", "main.json"), m => m["global_audio_quests"][1]["title"] = "TXT_NO_SUCH_TERM");
			using (var game = new Game(serverData: data, language: SystemLanguage.Japanese))
			{
				game.ToQuestList();
				// Japanese falls back to English.
				Assert.Contains("Language= English / en", game.Log);
				Assert.Contains("TxtTitle \"Prologue\"", Shown("q_prologue"));
				Assert.Contains("TxtTitle \"MISSING_KEY (Key:TXT_NO_SUCH_TERM", Shown("q_epilogue"));
			}
		}

		[Fact]
		public void Job14_ProfileStoryIdIsMadeOnFirstLaunchAndKept()
		{
			string dir, profile;
			using (var game = new Game())
			{
				dir = game.DataPath;
				profile = File.ReadAllText(Path.Combine(dir, "PlayerProfile_1.0.0.gbnga"));
			}
			// The profile holds only a numeric StoryId.
			Assert.Matches("^\\{\"StoryId\":[0-9]+\\}$", profile);
			using (var game = new Game(dataPath: dir))
			{
				// The second launch reads the stored profile, logs it and leaves the file
				// unchanged.
				Assert.Contains("string=" + profile, game.Log);
				Assert.Equal(profile, File.ReadAllText(Path.Combine(dir, "PlayerProfile_1.0.0.gbnga")));
			}
		}

		[Fact]
		public void Job15_DeviceGpsStartsOncePermittedLocatesLocksAndCompassAveragesAngles()
		{
			using (var game = new Game())
			{
				// Switched off while still starting, the service stays off.
				var gps = Main.GetSystem<LocationInputProvider>();
				gps.SetGPSActive(false);
				Host.Wait(2f);
				Assert.False(gps.IsRunning);
			}
			using (var game = new Game(locationAllowed: false))
			{
				var gps = Main.GetSystem<LocationInputProvider>();
				Host.Gps(52.520, 13.405);
				Host.Wait(2f);
				// With location not allowed, the service fails and reports no fix, even though a
				// position was fed.
				Assert.Equal(LocationServiceStatus.Failed, gps.Status);
				Assert.False(gps.IsLocated);
				Host.LocationEnabledByUser = true;
				// Within 5 s of the user allowing location, the service runs and has a fix at the
				// fed position.
				Host.Wait(5f);
				Assert.True(gps.IsRunning);
				Assert.True(gps.IsLocated);
				Assert.Equal(52.520, gps.CurrentLocation.Latitude, 3);
				// While locked, the reported position stays at 52.520 though the device moved to
				// 52.530.
				gps.EnableLockGPSPosition(true);
				Host.Gps(52.530, 13.405);
				Host.Wait(2f);
				Assert.Equal(52.520, gps.CurrentLocation.Latitude, 3);

				var compass = Main.GetSystem<CompassInputProvider>();
				// A plain mean of 350 and 10 is 180, so the check passes only if the angles are
				// averaged around the circle.
				Host.Heading(350);
				Host.Wait(1f);
				Host.Heading(10);
				Host.Wait(0.25f);
				// A mix of 350 and 10 averages near north, neither 10 nor 214.
				Assert.True(compass.Bearing > 350.5f || compass.Bearing < 9.5f, "bearing " + compass.Bearing);
			}
		}

		[Fact]
		public void Job15_EditorKeysMoveTheLocationSwitchItAndTurnTheCompass()
		{
			using (var game = new Game(editor: true))
			{
				Assert.DoesNotContain("Exception", game.Log);
				var location = Main.GetSystem<LocationInputProvider>();
				var compass = Main.GetSystem<CompassInputProvider>();
				Host.Wait(2f);
				var start = location.CurrentLocation.Latitude;
				Assert.Equal(52.520, start, 3);
				// Holding W for one second moves the location 0.002° north.
				Host.Hold("W", 1f);
				Assert.Equal(start + 0.002, location.CurrentLocation.Latitude, 5);
				// X switches the location off, so S moves nothing; Y switches it back on, and S
				// then returns it to the start.
				Host.Key("X");
				Assert.False(location.IsRunning);
				Host.Hold("S", 1f);
				Assert.Equal(start + 0.002, location.CurrentLocation.Latitude, 5);
				Host.Key("Y");
				Host.Hold("S", 1f);
				Assert.Equal(start, location.CurrentLocation.Latitude, 5);
				Host.Hold("E", 2f);
				// 45 degrees a second, averaged over the last 5 frames' samples.
				Assert.InRange(compass.Bearing, 85f, 90f);
				// 2 s of E reach 90° with the average trailing just under it; 1 s of Q turns back
				// to 45° with the average trailing just above.
				Host.Hold("Q", 1f);
				Assert.InRange(compass.Bearing, 45f, 50f);
			}
		}

		[Fact]
		public void Job16_TrackLoadsAreJoinedQueuedCachedAndUnloadedButTheInstructionTrack()
		{
			string dir;
			var data = CopyOfSampleData();
			// "Not found" is 9 bytes, too few for a track, so downloading tiny fails.
			File.WriteAllText(Path.Combine(data, "dp16", "tracks", "en", "tiny.mp3"), "Not found");
			using (var game = new Game(serverData: data))
			{
				dir = game.DataPath;
				Host.Wait(0.5f);
				var tracks = Main.GetSystem<AudioTrackManagementSystem>();
				AudioClip first = null, joined = null, queued = null, instruction = null;
				tracks.RequestAudioClip("tower_2", c => first = c);
				// A second request for a track that is already loading joins the first: both
				// callbacks get the same clip, and only one network load is logged.
				tracks.RequestAudioClip("tower_2", c => joined = c);
				tracks.RequestAudioClip("tower_1", c => queued = c);
				// tower_1 waits in the queue until tower_2 has loaded.
				Assert.DoesNotContain("data=[AudioClipData: Id=tower_1", game.Log);
				Host.Wait(0.5f);
				Assert.NotNull(first);
				Assert.Same(first, joined);
				Assert.Equal("tower_1", queued.name);
				Assert.Single(Regex.Matches(game.Log, "LoadFromNetworkAsync: \\S*tower_2"));
				tracks.RequestAudioClip("instruction", c => instruction = c);
				// There is no Wait here: the instruction clip is held in memory and handed over at
				// once.
				Assert.NotNull(instruction);
				Assert.Contains("Loaded from RAM", game.Log);
				tracks.UnloadAllAudioTracks();
				Host.Wait(0.1f);
				// Unloaded clips are destroyed, so they compare equal to null; the instruction
				// clip is kept.
				Assert.True(first == null);
				Assert.False(instruction == null);

				bool downloaded = false;
				Main.GetSystem<AudioClipIOSystem>().DownloadAudioClipAsync(new AudioClipData("epilogue_1"), () => downloaded = true, e => throw e);
				Host.Wait(0.5f);
				Assert.True(downloaded);
				Assert.True(File.Exists(Path.Combine(dir, "AudioTrack_epilogue_1.mp3")));

				// A response too small to be a track is reported and neither saved nor completed.
				System.Exception failure = null;
				downloaded = false;
				Main.GetSystem<AudioClipIOSystem>().DownloadAudioClipAsync(new AudioClipData("tiny"), () => downloaded = true, e => failure = e);
				Host.Wait(0.5f);
				Assert.Contains("File too small", failure.Message);
				Assert.False(downloaded);
				Assert.False(File.Exists(Path.Combine(dir, "AudioTrack_tiny.mp3")));
			}
			// The same data folder is reused: tower_2 was saved during the first run, so it now
			// loads from the cache.
			using (var game = new Game(dataPath: dir))
			{
				AudioClip cached = null;
				Main.GetSystem<AudioTrackManagementSystem>().RequestAudioClip("tower_2", c => cached = c);
				Host.Wait(0.5f);
				Assert.NotNull(cached);
				Assert.Contains("LoadFromCacheAsync: data=[AudioClipData: Id=tower_2", game.Log);
			}
			using (var game = new Game())
			{
				// A started quest's tracks are unloaded together.
				game.ToQuestList();
				Host.Tap("q_prologue");
				Host.Wait(0.5f);
				Main.GetSystem<AudioTrackManagementSystem>().UnloadAllAudioQuestTracks();
				// Three quest clips are held when the unload runs.
				Assert.Contains("audioQuestClips.Count=3", game.Log);
				Assert.Contains("UnloadAudioTrack: prologue_1", game.Log);
			}
		}

		[Fact]
		public void Job17_SoundSystemPlaysFromATimePausesResumesLoopsStopsWithCallbacks()
		{
			using (var game = new Game())
			{
				var sound = GameController.Self.SoundSystem;
				int completed = 0, cancelled = 0;
				// Success lasts 0.5 s.
				var clip = new SoundClip(SoundResourceLibrary.SUCCESS).SetOnComplete(i => completed++).SetOnCancel(i => cancelled++);
				// The clip is paused at once, so a second later it still counts as playing and has
				// not completed.
				sound.Play(clip);
				sound.Pause(clip);
				Host.Wait(1f);
				Assert.True(sound.IsPlaying(clip));
				Assert.Equal(0, completed);
				sound.Resume(clip);
				// 0.6 s more covers the 0.5 s clip.
				Host.Wait(0.6f);
				Assert.Equal(1, completed);
				Assert.False(sound.IsPlaying(clip));
				// Starting at 0.4 s leaves 0.1 s to play, inside the 0.2 s wait.
				sound.PlayFrom(clip, 0.4f);
				Host.Wait(0.2f);
				Assert.Equal(2, completed);
				// Double pitch halves 0.5 s to 0.25 s, inside the 0.3 s wait.
				sound.Play(clip.SetPitch(2f));
				Host.Wait(0.3f);
				Assert.Equal(3, completed);
				// A looping clip never completes, so Stop yields the only cancel and the completed
				// count stays at 3.
				sound.Play(clip.SetPitch(1f).SetLoop(true));
				Host.Wait(2f);
				Assert.True(sound.IsPlaying(clip));
				sound.Stop(clip);
				Assert.False(sound.IsPlaying(clip));
				Assert.Equal(3, completed);
				Assert.Equal(1, cancelled);
			}
		}

		/// <summary>
		/// Quest loading: only the nearest active event's quests join the global ones (a far active event and a
		/// near past one are left out); with no events the global quests still arrive.
		/// </summary>
		[Theory]
		[InlineData("far_now,berlin_now,berlin_past", "q_prologue q_tower q_epilogue")]
		[InlineData("", "q_prologue q_epilogue")]
		public void QuestLoading_NearestActiveEventOrNone(string events, string expected)
		{
			var data = CopyOfSampleData();
			var dp16 = Path.Combine(data, "dp16");
			// An empty events string splits into one empty name, which is filtered out, leaving no
			// events.
			EditJson(Path.Combine(dp16, "main.json"), m => m["events"] = new JArray(events.Split(',').Where(e => e != "")));
			File.Copy(Path.Combine(dp16, "events", "berlin_now.json"), Path.Combine(dp16, "events", "far_now.json"));
			// far_now copies berlin_now but moves it to far-away coordinates and gives its quest,
			// q_far, priority 50; q_far must still stay out of the list, since only the nearest
			// active event counts.
			EditJson(Path.Combine(dp16, "events", "far_now.json"), e =>
			{
				e["geoPoint"] = new JObject { ["lat"] = 48.137, ["lng"] = 11.575 };
				e["audio_quests"][0]["id"] = "q_far";
				e["audio_quests"][0]["priority"] = 50;
			});
			using (var game = new Game(serverData: data))
			{
				game.ToQuestList();
				Assert.Equal("", Shown("PnlGPSMessage"));
				Assert.Equal(expected, Entries());
			}
		}
	}
}
