/*
 * Main data payload: the event ids the control system requests one by one, the compass loop's
 * instruction track id, and the global quests.
 */
using System.Collections.Generic;
using Braravex.DP.AudioQuestSystem;

namespace Braravex.DP
{
	public class MainData
	{
		public MainData() {}

		public string version { get; set; }
		public string passcode { get; set; }
		public IList<char> keyboard { get; set; }
		public IList<string> events { get; set; }

		public string instruction_track { get; set; }

		public IList<AudioQuest> global_audio_quests { get; set; }

	}
}
