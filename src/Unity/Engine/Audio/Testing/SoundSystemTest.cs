/*
 * Drives one clip through Play, Pause, Resume and Stop on its own SoundSystem, asserting the
 * playing state after each step and that Stop fires the clip's cancel callback.
 */
using Braravex.Testing;

namespace Braravex.Unity.Engine.Audio.Testing
{
	/// <summary>
	/// Checks SoundSystem's play, pause and stop rules on a pool of its own.
	/// </summary>
	public class SoundSystemTest : Test
	{
		public override TestResult Run()
		{
			var soundSystem = new SoundSystem(1, false, false);
			bool cancelled = false;
			var clip = new SoundClip(SoundResourceLibrary.TEST).SetOnCancel(instance => cancelled = true);

			Assert(soundSystem.Play(clip) != null, true, "Play returns an instance");
			Assert(soundSystem.IsPlaying(clip), true, "Playing after Play");
			soundSystem.Pause(clip);
			// Pause is expected to leave the clip counted as playing.
			Assert(soundSystem.IsPlaying(clip), true, "Playing while paused");
			soundSystem.Resume(clip);
			Assert(soundSystem.IsPlaying(clip), true, "Playing after Resume");
			soundSystem.Stop(clip);
			Assert(soundSystem.IsPlaying(clip), false, "Playing after Stop");
			Assert(cancelled, true, "OnCancel after Stop");

			soundSystem.Destroy();
			return GetResult();
		}
	}
}
