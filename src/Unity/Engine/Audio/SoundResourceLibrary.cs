/*
 * Resource paths with no file extension, as Resources.Load expects, each one for the SoundClip
 * constructor that takes a path.
 */
namespace Braravex.Unity.Engine.Audio
{
	/// <summary>
	/// Resource paths of the game's sounds, for SoundClip.
	/// </summary>
	public static class SoundResourceLibrary
	{
		/// <summary>
		/// For example, "Sounds/Ambient" names the asset Ambient in a Sounds folder under a
		/// Resources folder.
		/// </summary>
		public const string AMBIENT = "Sounds/Ambient";
		public const string KEY_STROKE = "Sounds/KeyStroke";
		public const string SHORT_TICK = "Sounds/ShortTick";
		public const string APPLICATION_LAUNCH = "Sounds/ApplicationLaunch";
		public const string LOADING_BEEP = "Sounds/LoadingBeep";
		public const string ERROR = "Sounds/Error";
		public const string SUCCESS = "Sounds/Success";
		public const string GLITCH_1 = "Sounds/Glitch1";
		public const string GLITCH_2 = "Sounds/Glitch2";
		public const string GLITCH_3 = "Sounds/Glitch3";
		public const string TEXT_DISPLAY_LOOP = "Sounds/TextDisplayLoop";
		public const string TEST = "Sounds/Test";
	}
}
