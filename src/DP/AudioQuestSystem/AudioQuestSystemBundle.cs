/*
 * Registers the five audio quest systems; only the clip IO system gets an explicit instance, which
 * carries the resource-loading flag through.
 */
using Braravex.Engine;

namespace Braravex.DP.AudioQuestSystem
{
	public class AudioQuestSystemBundle : SystemBundle
	{
		public AudioQuestSystemBundle(bool doLoadFromResources)
		{
			Add<AudioQuestControlSystem>();
			Add<AudioQuestListManagementSystem>();
			Add<AudioQuestProgressSystem>();
			Add<AudioTrackManagementSystem>();
			Add<AudioClipIOSystem>(new AudioClipIOSystem(true, true, doLoadFromResources));
		}
	}
}
