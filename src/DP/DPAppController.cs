using Braravex.Engine;
using Braravex.DP.AudioQuestSystem;
using Braravex.DP.Networking;

namespace Braravex.DP
{
	public class DPAppController : AppController
	{
		/**
		 * NOTE: Makes sure to run both client and server locally when set to true.
		 * This is to be used for development only, use properly set up applications for release builds.
		 */
		const bool USE_LOCAL_RESOURCES = false;
		
		protected override void InitializeSystems()
		{
			base.InitializeSystems();
			
			// Registration order here is not the order in which dependencies are resolved; each
			// system gets its dependencies in SetSystemDependencies.
			Locator.Add<DPRuntimeContextSystem>(new DPRuntimeContextSystem(true));
			Locator.Add<DPMainDataHandler>();
			Locator.Add<PasswordSystem>();
			Locator.Add<CompassDisplaySystem>();
			Locator.Add<CompassAudioLoopPlaybackSystem>();
			Locator.Add<AudioPlaybackControlSystem>();
			Locator.Add<AGBScreenControlSystem>();
			Locator.Add<ButtonSoundSystem>();

			Locator.Add<Braravex.IO.IOSystem>();

			Locator.AddBundle<LocationSystemBundle>();
			// The same flag makes both networking and audio clip loading use local resources.
			Locator.AddBundle(new DPNetworkingSystemBundle(USE_LOCAL_RESOURCES));
			Locator.AddBundle(new AudioQuestSystemBundle(USE_LOCAL_RESOURCES));
		}
	}
}
